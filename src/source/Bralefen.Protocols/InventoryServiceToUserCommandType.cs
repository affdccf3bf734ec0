/*
 * Service-to-user inventory codes numbered from 0. A shared name can differ from the other
 * direction: SELL_VITEM is 4 here.
 */
namespace Bralefen.Protocols
{
	public enum InventoryServiceToUserCommandType : byte
	{
		COMPOSE_VITEMS_DATA,
		CHEST_VITEM_INFO,
		VITEM_ATTRIBUTE,
		IMAGE,
		SELL_VITEM,
		VITEM_MOVE,
		USER_DEPOT,
		SELL_DEPOT,
		RECIPE_DATA,
		VITEMS_DATA_BY_RECIPE,
		COMPOSE_ITEM_DATA,
		REPORT
	}
}
