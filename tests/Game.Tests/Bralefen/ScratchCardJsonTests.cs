/*
 * Round-trips a ScratchCardClaimAllPermission through JSON. It is written to a stream, the bytes
 * become a Command's content, and JDeserialize reads them back into a fresh object whose nested
 * rest fields and single prize entry are checked.
 */
using System.IO;
using Bralefen.Common;
using Bralefen.Serialization;
using Bralefen.User.Finance;
using Xunit;

namespace Game.Tests
{
	public class ScratchCardJsonTests
	{
		[Fact]
		public void ClaimAllPermissionIsWrittenAndReadBack()
		{
			var permit = new ScratchCardClaimAllPermission { result = 1 };
			permit.rest.totalCards = 4;
			permit.rest.hintMessage = "再刮一次";
			var category = new ScratchCardCategory { amount = 50, total = 2, isRare = true };
			// The prize code is set by parsing "gold", and it is expected back as isGold.
			category.code.TryParse("gold");
			permit.prizeList.Add(category);

			var stream = new MemoryStream();
			Serializer.JSerialize(stream, permit);
			var command = new Command(9, stream.ToArray());

			var received = new ScratchCardClaimAllPermission();
			// JDeserialize takes a ref Jsonlizable, so the object is passed through a variable of
			// that type. The asserts then read received, so the object itself is expected to be
			// filled.
			Jsonlizable json = received;
			Serializer.JDeserialize(new MemoryStream(command.contentData), ref json);

			Assert.Equal(1, received.result);
			Assert.Equal(4u, received.rest.totalCards);
			Assert.Equal("再刮一次", received.rest.hintMessage);
			ScratchCardCategory back = Assert.Single(received.prizeList);
			Assert.Equal(50, back.amount);
			Assert.Equal(2, back.total);
			Assert.True(back.isRare);
			Assert.True(back.code.isGold);
		}
	}
}
