/*
 * Single-bit flags for model data parts that can be combined with | into a uint mask.
 */
namespace Bralefen.User.TreasureChest
{
	public enum TreasureModelFlag : uint
	{
		SERVER_TIME		= 1 << 0,
		MAX_GRID		= 1 << 1,
		CHESTS			= 1 << 2,
		KEYS			= 1 << 3,
		TRADING_LIST	= 1 << 4
	}
}
