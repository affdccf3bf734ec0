/*
 * User-to-service inventory codes numbered from 0. SELL_VITEM is 6 here but 4 in the reply
 * direction.
 */
namespace Bralefen.Protocols
{
	public enum InventoryUserToServiceCommandType : byte
	{
		CHEST_VITEM_INFO,
		COMPOSE_VITEM,
		FILE_DATA,
		VITEM_MOVE,
		RECIPE_DATA,
		SELL_DEPOT,
		SELL_VITEM,
		VITEMS_DATA_BY_RECIPE,
		USER_DEPOT,
		VITEM_ATTRIBUTE,
		COMPOSE_VITEMS_DATA
	}
}
