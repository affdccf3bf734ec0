/*
 * Key grades run from IRON (1) to DIAMOND (5), with NONE at 0 and MAX at 6 as the upper bound.
 */
namespace Bralefen.User.TreasureChest
{
	public enum ChestKeyKind : byte
	{
		/// <summary>
		/// 不明
		/// </summary>
		NONE	= 0,

		IRON	= 1,
		COPPER	= 2,
		SILVER	= 3,
		GOLD	= 4,
		DIAMOND	= 5,
		MAX		= 6
	}
}
