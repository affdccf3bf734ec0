/*
 * Tests how long lists are split and rejoined. SequenceCommandSender hands each piece to a
 * callback as a Command. SequenceCommandReceiver takes the pieces one by one and returns true only
 * on the piece that completes a sequence, after which AssignTo copies the items out. Each piece is
 * cloned before it is received.
 */
using System.Collections.Generic;
using System.Linq;
using Bralefen;
using Bralefen.Common;
using Bralefen.Types;
using Xunit;

namespace Game.Tests
{
	public class SequenceCommandTests
	{
		static List<uint> Numbers(int first, int count)
		{
			return Enumerable.Range(first, count).Select(i => (uint)i).ToList();
		}

		[Fact]
		public void LongListGoesInPiecesAndComesBackWhole()
		{
			var pieces = new List<Command>();
			List<uint> items = Numbers(0, 600);
			// At 254 items per piece, 600 items split as 254 + 254 + 92.
			new SequenceCommandSender<uint, EmptyType>(pieces.Add, 7).Send(items);

			// 1024-byte pieces: a 7-byte header and 254 items of 4 bytes each
			Assert.Equal(3, pieces.Count);
			var receiver = new SequenceCommandReceiver<uint, EmptyType>();
			// Receive gives false until the last piece arrives.
			Assert.False(receiver.Receive(pieces[0].Clone()));
			Assert.False(receiver.Receive(pieces[1].Clone()));
			Assert.True(receiver.Receive(pieces[2].Clone()));
			var whole = new List<uint>();
			receiver.AssignTo(whole);
			Assert.Equal(items, whole);
		}

		[Fact]
		public void OlderPieceIsSkippedAndNewerSequenceStartsOver()
		{
			var pieces = new List<Command>();
			var sender = new SequenceCommandSender<uint, EmptyType>(pieces.Add, 7);
			sender.Send(Numbers(0, 300));
			// Each 300-item list needs two pieces (254 + 46), so pieces 0 and 1 are the first
			// sequence and pieces 2 and 3 the second.
			sender.Send(Numbers(1000, 300));

			var receiver = new SequenceCommandReceiver<uint, EmptyType>();
			receiver.Receive(pieces[0].Clone());
			receiver.Receive(pieces[2].Clone());
			// Piece 1 belongs to the first sequence, which piece 2 has already replaced, so it
			// adds nothing.
			Assert.False(receiver.Receive(pieces[1].Clone()));
			Assert.True(receiver.Receive(pieces[3].Clone()));
			var whole = new List<uint>();
			receiver.AssignTo(whole);
			// Only the newer list comes back, with no items from piece 0.
			Assert.Equal(Numbers(1000, 300), whole);
		}
	}
}
