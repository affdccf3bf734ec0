/*
 * Pairs a chest index with its kind as a raw byte; it is not serializable.
 */
namespace Bralefen.User.TreasureChest
{
	public class TreasureChestUpdate
	{
		public TreasureChestUpdate()
		{
		}

		public TreasureChestUpdate(uint index, byte kind)
		{
			this.index = index;
			this.kind = kind;
		}

		public uint index { get; set; }
		public byte kind { get; set; }
	}
}
