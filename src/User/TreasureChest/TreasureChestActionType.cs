/*
 * Chest action codes; NO_OP is 0, so an unset value means no action.
 */
namespace Bralefen.User.TreasureChest
{
	public enum TreasureChestActionType : byte
	{
		NO_OP		= 0,

		DELETE		= 1,
		OPEN		= 2,
		MOVE		= 3,
		BUY			= 4,
		SELL		= 5,

		CANCEL_SELL	= 6
	}
}
