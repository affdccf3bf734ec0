/*
 * Checks the Command buffer in two ways. Values of every supported kind are written into one
 * command, and a clone reads them back in the same order, each read giving the written value. A
 * wire header whose length field is one over MAX_CONTENT_LENGTH makes Deserialize throw
 * InvalidDataException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bralefen.Common;
using Bralefen.Serialization;
using Xunit;

namespace Game.Tests
{
	public class CommandTests
	{
		[Fact]
		public void CarriesEachKindOfValueAndReadsThemBackInOrder()
		{
			// The constructor's argument is the command type, which is read back below through
			// received.type.
			var command = new Command(9);
			command.WriteInt32(-7);
			command.WriteInt16(-300);
			command.WriteInt8(-2);
			command.WriteUint32(4000000000);
			command.WriteUint16(65000);
			command.WriteUint8(200);
			command.WriteFloat(1.5f);
			command.WriteDouble(-2.25);
			command.WriteBoolean(true);
			// The same kind of text goes in under three StringType encodings, and each is read
			// back with the StringType it was written with.
			command.WriteString("海豚樂園", StringType.NARROW);
			command.WriteString("三國", StringType.WIDE);
			command.WriteString("{\"tc\":3}", StringType.WIDE_UTF8);
			command.WriteObject(new iG01_PJPLevel { m_bet = 100, m_percent = 7 });
			command.WriteArray(new[] { 1, 2, 3 });
			command.WriteVector(new List<short> { 4, 5 });
			command.WriteArray(new[] { "甲", "乙" }, StringType.NARROW);
			command.WriteObject(new Command(3, 77u));

			// The clone is the side that reads. Each Read call matches the Write at the same place
			// in the sequence, so both lists must keep the same order.
			Command received = command.Clone();

			Assert.Equal(9, received.type);
			Assert.Equal(-7, received.ReadInt32());
			Assert.Equal(-300, received.ReadInt16());
			Assert.Equal(-2, received.ReadInt8());
			Assert.Equal(4000000000, received.ReadUint32());
			Assert.Equal(65000, received.ReadUint16());
			Assert.Equal(200, received.ReadUint8());
			Assert.Equal(1.5f, received.ReadFloat());
			Assert.Equal(-2.25, received.ReadDouble());
			Assert.True(received.ReadBoolean());
			Assert.Equal("海豚樂園", received.ReadString(StringType.NARROW));
			Assert.Equal("三國", received.ReadString(StringType.WIDE));
			Assert.Equal("{\"tc\":3}", received.ReadString(StringType.WIDE_UTF8));
			Assert.Equal(7, received.ReadObject<iG01_PJPLevel>().m_percent);
			// Arrays are read with an element count given by the reader (3 here), while the vector
			// read takes no count.
			Assert.Equal(new[] { 1, 2, 3 }, received.ReadArray<int>(3));
			Assert.Equal(new List<short> { 4, 5 }, received.ReadVector<short>());
			Assert.Equal(new[] { "甲", "乙" }, received.ReadArray(2, StringType.NARROW));
			// A whole Command written as an object comes back as a Command with its own type and
			// content.
			Command inner = received.ReadObject<Command>();
			Assert.Equal(3, inner.type);
			Assert.Equal(77u, inner.ReadUint32());
		}

		[Fact]
		public void RefusesAReceivedContentLongerThanMaxContentLength()
		{
			// The length field is two bytes in the host byte order that BitConverter uses, and its
			// value is one more than the allowed maximum.
			byte[] length = BitConverter.GetBytes((ushort)(Command.MAX_CONTENT_LENGTH + 1));
			// Wire layout: the type byte 9 followed by the two length bytes, with no content after
			// them.
			var wire = new MemoryStream(new byte[] { 9, length[0], length[1] });

			Assert.Throws<InvalidDataException>(() => new Command().Deserialize(wire));
		}
	}
}
