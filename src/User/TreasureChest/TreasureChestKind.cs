/*
 * Chest grades run from IRON to DIAMOND (1-5), with NONE at 0 and MAX at 6.
 */
namespace Bralefen.User.TreasureChest
{
	public enum TreasureChestKind : byte
	{
		NONE	= 0,

		IRON	= 1,
		COPPER	= 2,
		SILVER	= 3,
		GOLD	= 4,
		DIAMOND	= 5,

		MAX		= 6
	}
}
