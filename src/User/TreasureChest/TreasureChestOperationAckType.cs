/*
 * Chest operation acknowledgements: SUCCESS is 0, so an unset value reads as success; error codes
 * run from 1 to 12, and UNDEF is 0xff.
 */
namespace Bralefen.User.TreasureChest
{
	public enum TreasureChestOperationAckType : byte
	{
		SUCCESS						= 0,
		FAIL						= 1,
		CHEST_KIND_ERROR			= 2,
		KEY_KIND_ERROR				= 3,
		EXPIRED_ERROR				= 4,
		TRADING_EXPIRED_ERROR		= 5,
		TRADING_ERROR				= 6,
		NOT_TRADING_ERROR			= 7,
		TRADE_TOO_MUCH_TIMES_ERROR	= 8,
		USED_ERROR					= 9,
		NOT_USED_ERROR				= 10,
		MONEY_NOT_ENOUGH_ERROR		= 11,
		NO_EMPTY_GRID_ERROR			= 12,
		UNDEF						= 0xff
	}
}
