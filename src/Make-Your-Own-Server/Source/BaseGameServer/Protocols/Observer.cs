/*
 * Keeps a client-side mirror of a keyed item set fed by the server. The constructor sends a link
 * command wrapped in the observer's sending command. OnCommand then unwraps export batches, the
 * export-end marker and update batches, and ReadItemsFromCommand parses each batch into ItemUpdate
 * entries for the subclass's UpdateItems. Updates that arrive before the end marker are held back
 * and flushed when it arrives. Unlink, which the finalizer also calls, sends the matching unlink
 * at most once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Bralefen.Common;
using Bralefen.Serialization;
using Bralefen.User;

namespace Bralefen
{
	public partial class ObserverFoundation<Key, Item> where Key : new() where Item : new()
	{
		/// <summary>
		/// Represents one keyed change: either a replacement item, or, when toErase is set, a
		/// removal that carries no item.
		/// </summary>
		public class ItemUpdate
		{
			#region Properties

			public Key key{ get; private set; }
			public Item item{ get; private set; }
			public bool toErase{ get; private set; }

			#endregion

			#region Public methods

			public ItemUpdate()
			{
				key = new Key();
				item = new Item();
				toErase = false;
			}

			public ItemUpdate(Key k, Item i)
			{
				key = k;
				item = i;
				toErase = false;
			}

			/// <summary>
			/// The ToErase argument only selects this overload; its value is never read, and item
			/// keeps its default.
			/// </summary>
			public ItemUpdate( Key k, ToErase e )
			{
				key = k;
				toErase = true;
			}

			#endregion

			#region Serialization

			/// <summary>
			/// Writes the key, then the erase flag, then the item only when not erasing;
			/// ReadFromStream must follow the same order.
			/// </summary>
			public void WriteToStream(MemoryStream sw)
			{
				Serializer.Serialize(sw, key);
				Serializer.Serialize(sw, toErase);
				if (!toErase)
				{
					Serializer.Serialize(sw, item);
				}
			}

			/// <summary>
			/// Reads into locals and assigns them only at the end, so a read that throws leaves the
			/// previous key, flag and item unchanged. For an erasure, item becomes a fresh Item.
			/// </summary>
			public void ReadFromStream(MemoryStream sr)
			{
				var k = new Key();
				var t = false;
				var i = new Item();

				Serializer.Deserialize(sr, ref k);
				Serializer.Deserialize(sr, ref t);
				if (!t)
				{
					Serializer.Deserialize(sr, ref i);
				}
				key = k;
				toErase = t;
				item = i;
			}

			#endregion
		}
	}

	/**
	* Observer 基底クラス
	**/
	public abstract class Observer<Key, Item, Header> : ObserverFoundation<Key, Item> where Key : new() where Item : new() where Header : new()
	{
		#region COMMANDS

		/// <summary>
		/// These command bytes travel nested inside the sending command: values 1 and 2 are sent by
		/// this class, and values 3 to 5 are handled in OnCommand.
		/// </summary>
		public const byte O2S_LINK = (byte)1;
		public const byte O2S_UNLINK = (byte)2;

		public const byte S2O_EXPORT = (byte)3;
		public const byte S2O_EXPORT_END = (byte)4;
		public const byte S2O_UPDATE_ITEMS = (byte)5;

		#endregion

		#region Member variables

		string m_name;

		IGameClient m_gameClient;

		byte m_sendingCommand;

		bool m_unlinked;

		bool m_exportEnded;

		Header m_header;

		#endregion

		Queue<ItemUpdate> m_exportQueue = new Queue<ItemUpdate>();

		Queue<ItemUpdate> m_updateQueue = new Queue<ItemUpdate>();

		#region protected methods

		protected Observer(string name, IGameClient gameClient, byte sendingCommand, Header header)
		{
			m_name = name;
			m_gameClient = gameClient;
			m_sendingCommand = sendingCommand;

			m_exportEnded = false;

			m_header = header;
			m_gameClient.SendCommand(new Command(m_sendingCommand, new Command(O2S_LINK, m_header)));
		}

		public static Header ReadHeader(Command cmd)
		{
			return cmd.ReadObject<Header>();
		}

		#endregion

		#region Public Methods

		~Observer()
		{
			Unlink();
		}

		public bool IsReady()
		{
			return m_exportEnded;
		}

		public void Unlink()
		{
			if (m_unlinked)
			{
				return;
			}

			m_unlinked = true;

			m_gameClient.SendCommand(new Command(m_sendingCommand, new Command(O2S_UNLINK, m_header)));
		}

		#endregion

		protected abstract void UpdateItems(Queue<ItemUpdate> items);

		#region Serialization

		public virtual void OnCommand(Command command)
		{
			// The outer command only wraps the real one; its payload is read as a nested Command,
			// and that command's type selects the case.
			Command cmd = command.ReadObject<Command>();

			switch (cmd.type)
			{
				case S2O_UPDATE_ITEMS:
					ReadItemsFromCommand(cmd, m_updateQueue);
					if (m_exportEnded)
					{
						UpdateItems(m_updateQueue);
					}
					break;

				case S2O_EXPORT:
					ReadItemsFromCommand(cmd, m_exportQueue);
					UpdateItems(m_exportQueue);
					break;

				case S2O_EXPORT_END:
					// Buffered updates are applied before the ready flag flips, so IsReady turns
					// true only after they have been handed over.
					UpdateItems(m_updateQueue);
					m_exportEnded = true;
					break;

				default:
					Ishtar.Tracer.WriteError("Unknown command");
					Ishtar.Tracer.WriteInfo(string.Format("  name: {0}", m_name));
					Ishtar.Tracer.WriteInfo(string.Format("  commandType: {0}, contentLength: {1}",
						cmd.type,
						cmd.contentLength));
					break;
			}
		}

		protected void ReadItemsFromCommand(Command cmd, Queue<ItemUpdate> items)
		{
			ushort c = cmd.contentLength;

			// Only the first contentLength bytes are parsed. The leading Header is read and
			// discarded, and the rest is read as ItemUpdate records until the stream is exhausted.
			MemoryStream sr = new MemoryStream(cmd.contentData, 0, c);

			Header header = new Header();
			Serializer.Deserialize<Header>(sr, ref header);

			while (0 < sr.Length - sr.Position)
			{
				try
				{
					ItemUpdate itemUpdate = new ItemUpdate();
					itemUpdate.ReadFromStream(sr);
					items.Enqueue(itemUpdate);
				}
				catch (Exception e)
				{
					// A malformed record is logged with the read position and rethrown; entries
					// already enqueued from this command stay in the queue.
					Ishtar.Tracer.WriteError(string.Format("Read ItemUpdate from command content failed, reason={0}", e.Message));
					Ishtar.Tracer.WriteInfo(string.Format("  name: {0}, ", m_name));
					Ishtar.Tracer.WriteInfo(string.Format("  cmdType: {0}", cmd.type));
					Ishtar.Tracer.WriteInfo(string.Format("  currentReadLength: {0}, totalLength: {1}", sr.Position, sr.Length));
					throw;
				}
			}
		}

		#endregion
	}
}
