/*
 * Splits a list of items into commands kept below MAX_PIECE_LENGTH where possible, then rebuilds
 * the list on the receiving side. The sender writes a SequenceCommandHeader followed by items into
 * a reused buffer. It sends a piece whenever the next item would reach the limit, and on End it
 * adds an Extends trailer, which only the ended piece carries. Every piece carries the sequence's
 * serial, its item count and an ended flag. The receiver groups pieces by serial and reports
 * completion on the ended piece. Sender calls must run Begin, then Add, then End.
 */
using System.Collections.Generic;
using System.IO;

using Bralefen.Common;
using Bralefen.Serialization;

using Ishtar;

namespace Bralefen
{
	sealed class SequenceCommandHeader : Serializable
	{
		#region Constructor

		public SequenceCommandHeader()
		{
			serialNumber = 0;
			ended = false;
			itemCount = 0;
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => serialNumber);
			info.AddValue(() => ended);
			info.AddValue(() => itemCount);
		}

		#endregion

		#region Public Methods

		public uint serialNumber
		{
			get;
			set;
		}

		public bool ended
		{
			get;
			set;
		}

		public ushort itemCount
		{
			get;
			set;
		}

		#endregion
	}

	public sealed class SequenceCommandSender<Item, Extends> where Item : new() where Extends : new()
	{
		#region Memeber variables

		/// <summary>
		/// A piece is sent once appending would bring the buffer position to 1024 or beyond;
		/// BUFFER_LENGTH only sets the initial capacity.
		/// </summary>
		const int MAX_PIECE_LENGTH = 1024;
		const int BUFFER_LENGTH = 2048;

		public delegate void CommandSenderDelegate(Command command);
		CommandSenderDelegate m_sendCommand;

		byte m_sendingCommand;
		bool m_sending;
		uint m_serialNumber;
		ushort m_itemCount;

		long m_writtenLength;
		/// <summary>
		/// This is the offset where the header is written; every path here sets it to 0.
		/// </summary>
		long m_skipedLength;
		Extends m_extends;

		MemoryStream m_buffer;

		#endregion
		#region Constructor

		public SequenceCommandSender(CommandSenderDelegate sender, byte sendingCommand)
		{
			Assert.IsNotNull(() => sender);

			m_sendCommand = sender;

			m_sendingCommand = sendingCommand;

			m_sending = false;

			m_serialNumber = 0;
			m_itemCount = 0;

			m_writtenLength = 0;
			m_skipedLength = 0;

			m_extends = new Extends();

			m_buffer = new MemoryStream(BUFFER_LENGTH);
		}

		#endregion

		#region Public Methods

		public void Begin()
		{
			Assert.IsTrue(() => !m_sending);

			m_sending = true;
			// Each sequence takes a new serial from a SerialNumber instance, so the receiver can
			// tell sequences apart.
			m_serialNumber = new SerialNumber().GetObjectNumber();
			m_itemCount = 0;
			m_skipedLength = 0;
		}

		public void Add(Item item)
		{
			Assert.IsTrue(() => m_sending);

			// A written length of zero means no piece is open yet, so a header must be reserved
			// first.
			if (m_writtenLength == 0)
			{
				AddFirstItemInPiece(item);
				return;
			}

			m_buffer.Seek(m_writtenLength, SeekOrigin.Begin);
			long p = m_buffer.Position;
			Serializer.Serialize(m_buffer, item);
			// For example, with a header of h bytes and 400-byte items, the second item ends at
			// h+800 and stays if that is below 1024. The third would end at h+1200, so it is cut
			// off, the two-item piece is sent unfinished, and the third item opens the next piece.
			if (m_buffer.Position < MAX_PIECE_LENGTH)
			{
				m_itemCount++;
				m_writtenLength = m_buffer.Position;
			}
			else
			{
				m_buffer.Position = p;
				m_buffer.SetLength(p);
				SendPiece(false);
				AddFirstItemInPiece(item);
			}
		}

		public void End()
		{
			Assert.IsTrue(() => m_sending);

			// With no items, only the empty ended piece is sent, and it still carries the Extends
			// trailer.
			if (m_itemCount == 0)
			{
				SendEmptyPiece();
			}
			else
			{
				SendPiece(true);
			}

			m_skipedLength = 0;

			m_sending = false;
		}

		public void End(Extends extends)
		{
			Assert.IsTrue(() => m_sending);

			// Replaces the stored trailer; the new value stays stored for later sequences that end
			// without one.
			m_extends = extends;
			End();
		}

		public void Send(List<Item> items)
		{
			Begin();
			for (int i = 0, c = items.Count; i < c; i++)
			{
				Add(items[i]);
			}
			End();
		}

		public void Send(List<Item> items, Extends extends)
		{
			Begin();
			for (int i = 0, c = items.Count; i < c; i++)
			{
				Add(items[i]);
			}
			End(extends);
		}

		#endregion

		#region Private methods

		void AddFirstItemInPiece(Item item)
		{
			Assert.IsTrue(() => m_sending);
			Assert.IsTrue(() => m_writtenLength == 0 && 0 == m_itemCount);

			// Writes a blank header to reserve its space, and SendPiece later overwrites it in
			// place. That overwrite relies on the header serializing to the same length whatever
			// its values. The first item is kept even if it alone passes the limit.
			m_buffer.Seek(m_skipedLength, SeekOrigin.Begin);
			SequenceCommandHeader seqHeader = new SequenceCommandHeader();
			Serializer.Serialize(m_buffer, seqHeader);

			Serializer.Serialize(m_buffer, item);

			m_itemCount = 1;
			m_writtenLength = m_buffer.Position;
		}

		void SendPiece(bool isEnded)
		{
			Assert.IsTrue(() => m_sending);
			Assert.IsTrue(() => 0 < m_itemCount);

			if (isEnded)
			{
				bool needSendEmptyPiece = true;

				// The trailer is first tried in the current piece. If it does not fit, the piece
				// goes out with ended false, and an empty piece follows to carry the trailer and
				// the ended flag.
				m_buffer.Seek(m_writtenLength, SeekOrigin.Begin);
				long p = m_buffer.Position;
				Serializer.Serialize(m_buffer, m_extends);
				if (m_buffer.Position < MAX_PIECE_LENGTH)
				{
					needSendEmptyPiece = false;
					m_writtenLength = m_buffer.Position;
				}
				else
				{
					m_buffer.Position = p;
					m_buffer.SetLength(p);
				}

				m_buffer.Seek(m_skipedLength, SeekOrigin.Begin);
				SequenceCommandHeader seqHeader = new SequenceCommandHeader();
				seqHeader.serialNumber = m_serialNumber;
				seqHeader.ended = !needSendEmptyPiece;
				seqHeader.itemCount = m_itemCount;
				Serializer.Serialize(m_buffer, seqHeader);

				// ToArray copies the whole buffer regardless of its position, so the rewind to
				// write the header does not shorten what is sent.
				m_sendCommand(new Command(m_sendingCommand, m_buffer.ToArray()));

				m_itemCount = 0;
				m_writtenLength = 0;

				m_buffer.Seek(0, SeekOrigin.Begin);
				m_buffer.SetLength(0);

				if (needSendEmptyPiece)
				{
					SendEmptyPiece();
				}
			}
			else
			{
				SequenceCommandHeader seqHeader = new SequenceCommandHeader();
				seqHeader.serialNumber = m_serialNumber;
				seqHeader.ended = isEnded;
				seqHeader.itemCount = m_itemCount;

				m_buffer.Seek(m_skipedLength, SeekOrigin.Begin);
				Serializer.Serialize(m_buffer, seqHeader);

				m_sendCommand(new Command(m_sendingCommand, m_buffer.ToArray()));

				m_buffer.Seek(0, SeekOrigin.Begin);
				m_buffer.SetLength(0);

				m_itemCount = 0;
				m_writtenLength = 0;
			}
		}

		void SendEmptyPiece()
		{
			Assert.IsTrue(() => m_sending);
			Assert.IsTrue(() => m_writtenLength == 0 && 0 == m_itemCount);

			SequenceCommandHeader seqHeader = new SequenceCommandHeader();
			seqHeader.serialNumber = m_serialNumber;
			seqHeader.ended = true;
			seqHeader.itemCount = 0;
			m_buffer.Seek(m_skipedLength, SeekOrigin.Begin);
			Serializer.Serialize(m_buffer, seqHeader);

			Serializer.Serialize(m_buffer, m_extends);

			m_sendCommand(new Command(m_sendingCommand, m_buffer.ToArray()));

			m_buffer.Seek(0, SeekOrigin.Begin);
			m_buffer.SetLength(0);
		}

		#endregion

		internal class SerialNumber : AutoNumbered<SerialNumber>
		{
		}
	}

	public sealed class SequenceCommandReceiver<Item, Extends> where Item : new() where Extends : new()
	{
		/// <summary>
		/// Zero means no sequence has been seen yet, and the first piece's serial is adopted.
		/// </summary>
		uint m_serialNumber;
		Extends m_extends;

		List<Item> m_items = new List<Item>();

		public SequenceCommandReceiver()
		{
			m_serialNumber = 0;
		}

		public void Reset()
		{
			// Advances the expected serial only if items were collected, so pieces still carrying
			// the old serial no longer match.
			if (0 < m_items.Count)
			{
				m_serialNumber++;
			}
			m_items.Clear();
		}

		public bool Receive(Command cmd)
		{
			SequenceCommandHeader seqHeader = cmd.ReadObject<SequenceCommandHeader>();

			// A piece with the same serial appends to the current list. An older one is ignored
			// and returns false. A newer one discards the partial items and restarts.
			if (m_serialNumber == 0)
			{
				m_serialNumber = seqHeader.serialNumber;
			}
			else if (Numeric.IsCyclicLessThan(seqHeader.serialNumber, m_serialNumber))
			{
				// skip this command
				return false;
			}
			else if (Numeric.IsCyclicLessThan(m_serialNumber, seqHeader.serialNumber))
			{
				m_serialNumber = seqHeader.serialNumber;
				m_items.Clear();
			}

			// Items, then the trailer on the ended piece, are read in the order the sender wrote
			// them after the header.
			m_items.Capacity = m_items.Count + seqHeader.itemCount;
			for (uint i = 0; i < seqHeader.itemCount; i++)
			{
				Item item = cmd.ReadObject<Item>();
				m_items.Add(item);
			}

			if (seqHeader.ended)
			{
				m_extends = cmd.ReadObject<Extends>();
			}

			// Returns true only for the ended piece; callers read the items and GetExtends after
			// that.
			return seqHeader.ended;
		}

		public int GetCount()
		{
			return m_items.Count;
		}

		public Item GetItemAt(int index)
		{
			Assert.IsTrue(() => m_items.Count > index);

			Item item = m_items[index];
			return item;
		}

		/// <summary>
		/// Appends to the given list. Setting Capacity below the list's current Count throws, so
		/// pass an empty list.
		/// </summary>
		public void AssignTo(List<Item> items)
		{
			items.Capacity = m_items.Count;
			items.AddRange(m_items);
		}

		/// <summary>
		/// Returns the trailer of the last ended piece, or default(Extends) before any ended piece
		/// has arrived.
		/// </summary>
		public Extends GetExtends()
		{
			return m_extends;
		}
	}
}
