/*
 * Bundles a chest operation's acknowledgment with its prize and is not serializable. The
 * one-argument constructor leaves prize null and isLightening false.
 */
namespace Bralefen.User.TreasureChest
{
	public class TreasureChestResponse
	{
		public TreasureChestResponse()
		{
		}

		public TreasureChestResponse(TreasureChestOperationAckType result)
		{
			this.result = result;
		}

		public TreasureChestResponse(TreasureChestOperationAckType result, TreasureChestPrize prize, bool isLightening)
		{
			this.result = result;
			this.prize = prize;
			this.isLightening = isLightening;
		}

		public TreasureChestOperationAckType result { get; set; }
		public TreasureChestPrize prize { get; set; }
		public bool isLightening { get; set; }
	}
}
