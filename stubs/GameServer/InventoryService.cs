// Stand-in for the INVENTORY service: each user's items, depot and recipes from a small table; item icons are blank placeholders sent in pieces.
using System;
using System.Collections.Generic;
using Bralefen;
using Bralefen.Common;
using Bralefen.Protocols;
using Bralefen.Types;
using Bralefen.User.Inventory;

public class InventoryService
{
	const uint SLOTS = 30;
	const byte STACK = 99;
	const byte DEPOT = 3;
	const int IMAGE_LENGTH = 2500;
	const int PIECE_LENGTH = 1000;
	const VitemComposedResult.Type COMPOSED = 0;
	const VitemComposedResult.Type NOT_COMPOSED = (VitemComposedResult.Type)1;
	static readonly uint[] ITEMS = { 1001, 1002, 1003, 2001, 2002 };
	// slot, item, count of a new user's items
	static readonly uint[,] FIRST_ITEMS = { { 1, 1001, 5 }, { 2, 1001, 3 }, { 3, 1002, 2 }, { 4, 1003, 1 } };

	UserModels m_models;
	uint m_lastSerialNumber;
	List<RecipeData> m_recipes = new List<RecipeData>();

	public InventoryService(UserModels models)
	{
		m_models = models;
		AddRecipe(2001, 1003, 1001, 2, 1002, 1);
		AddRecipe(2002, 1001, 1003, 2, 0, 0);
	}

	public void Seed(Player player)
	{
		for (int i = 0; i < FIRST_ITEMS.GetLength(0); i++)
		{
			player.vitems.Add(Item(FIRST_ITEMS[i, 0], FIRST_ITEMS[i, 1], (byte)FIRST_ITEMS[i, 2]));
		}
		player.depot = DEPOT;
	}

	public bool OnCommand(Player player, Command command)
	{
		switch ((InventoryUserToServiceCommandType)command.type)
		{
		case InventoryUserToServiceCommandType.USER_DEPOT:
		{
			AccountId id = command.ReadObject<AccountId>();
			Player owner = new List<Player>(m_models.players).Find(p => p.accountId == id);
			UserDepot depot = new UserDepot();
			depot.accountId = id;
			depot.count = (null == owner) ? (byte)0 : owner.depot;
			Send(player, InventoryServiceToUserCommandType.USER_DEPOT, depot);
			break;
		}
		case InventoryUserToServiceCommandType.COMPOSE_VITEMS_DATA:
			new SequenceCommandSender<VitemData, EmptyType>(c => Send(player, c), (byte)InventoryServiceToUserCommandType.COMPOSE_VITEMS_DATA).Send(player.vitems);
			break;
		case InventoryUserToServiceCommandType.VITEM_ATTRIBUTE:
			if (player.attributeRequests.Receive(command))
			{
				List<uint> ids = new List<uint>();
				player.attributeRequests.AssignTo(ids);
				player.attributeRequests.Reset();
				new SequenceCommandSender<VitemAttribute, EmptyType>(c => Send(player, c), (byte)InventoryServiceToUserCommandType.VITEM_ATTRIBUTE).Send(ids.ConvertAll(Attribute));
			}
			break;
		case InventoryUserToServiceCommandType.VITEM_MOVE:
			Send(player, InventoryServiceToUserCommandType.VITEM_MOVE, Move(player, command.ReadObject<RequestVitemMove>()));
			break;
		case InventoryUserToServiceCommandType.SELL_VITEM:
		{
			VitemSellData sale = command.ReadObject<VitemSellData>();
			VitemData item = Slot(player, sale.slotIndex);
			VitemSoldResult sold = new VitemSoldResult();
			sold.slotIndex = sale.slotIndex;
			sold.succeeded = null != item && item.vitemId == sale.vitemId && 0 < sale.count && sale.count <= item.count;
			if (sold.succeeded)
			{
				sold.count = item.count -= sale.count;
				player.vitems.RemoveAll(v => 0 == v.count);
			}
			Send(player, InventoryServiceToUserCommandType.SELL_VITEM, sold);
			break;
		}
		case InventoryUserToServiceCommandType.SELL_DEPOT:
			Send(player, InventoryServiceToUserCommandType.SELL_DEPOT, (0 == player.depot) ? DepotSoldResult.WITHOUT_DEPOT : DepotSoldResult.SUCCESS);
			player.depot = 0;
			break;
		case InventoryUserToServiceCommandType.RECIPE_DATA:
			new SequenceCommandSender<RecipeData, EmptyType>(c => Send(player, c), (byte)InventoryServiceToUserCommandType.RECIPE_DATA).Send(m_recipes);
			break;
		case InventoryUserToServiceCommandType.VITEMS_DATA_BY_RECIPE:
		{
			uint id = command.ReadUint32();
			RecipeData recipe = m_recipes.Find(r => r.basic.recipeId == id);
			RecipeInfo info = new RecipeInfo();
			for (int i = 0; null != recipe && i < recipe.variation.kinds; i++)
			{
				info.attributes.Add(Attribute(recipe.variation.materialIds[i]));
			}
			info.succeededAttribute = Attribute(id);
			Send(player, InventoryServiceToUserCommandType.VITEMS_DATA_BY_RECIPE, info);
			break;
		}
		case InventoryUserToServiceCommandType.COMPOSE_VITEM:
		{
			VitemComposedResult composed = new VitemComposedResult();
			composed.recipeId = command.ReadUint32();
			composed.type = Compose(player, m_recipes.Find(r => r.basic.recipeId == composed.recipeId)) ? COMPOSED : NOT_COMPOSED;
			Send(player, InventoryServiceToUserCommandType.COMPOSE_ITEM_DATA, composed);
			break;
		}
		case InventoryUserToServiceCommandType.FILE_DATA:
			SendImage(player, command.ReadObject<ImageRequest>());
			break;
		default:
			return false;
		}
		return true;
	}

	// into an empty slot (CHANGE), onto a stack of the same item (COMBINE) or with another item (SWAP); from and to tell what the two slots then hold
	VitemMovedResult Move(Player player, RequestVitemMove request)
	{
		VitemData from = Slot(player, request.fromSlotIndex);
		VitemData to = Slot(player, request.toSlotIndex);
		VitemMovedResult result = new VitemMovedResult();
		result.succeeded = null != from && from != to && from.vitemId == request.fromVitemId && 0 < request.toSlotIndex && SLOTS >= request.toSlotIndex
			&& ((null == to) ? uint.MaxValue : to.vitemId) == request.toVitemId;
		if (!result.succeeded)
		{
			return result;
		}
		if (null == to)
		{
			result.type = VitemMovedResult.Type.CHANGE;
			from.slotIndex = request.toSlotIndex;
			result.from.slotIndex = request.fromSlotIndex;
			result.to = Copy(from);
		}
		else if (from.vitemId == to.vitemId)
		{
			result.type = VitemMovedResult.Type.COMBINE;
			byte moved = (byte)Math.Min(from.count, STACK - to.count);
			to.count += moved;
			from.count -= moved;
			player.vitems.RemoveAll(v => 0 == v.count);
			result.from = Copy(from);
			result.to = Copy(to);
		}
		else
		{
			result.type = VitemMovedResult.Type.SWAP;
			from.slotIndex = request.toSlotIndex;
			to.slotIndex = request.fromSlotIndex;
			result.from = Copy(to);
			result.to = Copy(from);
		}
		return result;
	}

	// the materials go and the recipe's item comes, when all the materials are there
	bool Compose(Player player, RecipeData recipe)
	{
		for (int i = 0; null != recipe && i < recipe.variation.kinds; i++)
		{
			uint id = recipe.variation.materialIds[i];
			int count = 0;
			player.vitems.FindAll(v => v.vitemId == id).ForEach(v => count += v.count);
			if (count < recipe.variation.materialCounts[i])
			{
				return false;
			}
		}
		if (null == recipe || SLOTS < FreeSlot(player))
		{
			return false;
		}
		for (int i = 0; i < recipe.variation.kinds; i++)
		{
			int rest = recipe.variation.materialCounts[i];
			foreach (VitemData item in player.vitems.FindAll(v => v.vitemId == recipe.variation.materialIds[i]))
			{
				byte taken = (byte)Math.Min(rest, item.count);
				item.count -= taken;
				rest -= taken;
			}
		}
		player.vitems.RemoveAll(v => 0 == v.count);
		player.vitems.Add(Item(FreeSlot(player), recipe.basic.recipeId, 1));
		return true;
	}

	// a blank placeholder image, in pieces numbered from 0
	void SendImage(Player player, ImageRequest request)
	{
		if (0 > Array.IndexOf(ITEMS, request.id))
		{
			InventoryReport report = new InventoryReport();
			report.type = InventoryReport.Type.IMAGE_ID_NOT_FOUND;
			Send(player, InventoryServiceToUserCommandType.REPORT, report);
			return;
		}
		for (int start = 0, piece = 0; start < IMAGE_LENGTH; start += PIECE_LENGTH, piece++)
		{
			ImageData image = new ImageData();
			image.id = request.id;
			image.type = request.type;
			image.serialNumber = (uint)piece;
			image.isFinalPiece = IMAGE_LENGTH <= start + PIECE_LENGTH;
			image.data.AddRange(new byte[Math.Min(PIECE_LENGTH, IMAGE_LENGTH - start)]);
			Send(player, InventoryServiceToUserCommandType.IMAGE, image);
		}
	}

	void AddRecipe(uint id, uint failedId, uint material1, byte count1, uint material2, byte count2)
	{
		RecipeData recipe = new RecipeData();
		recipe.basic.recipeId = id;
		recipe.basic.failedComposeId = failedId;
		recipe.variation.kinds = (byte)((0 == material2) ? 1 : 2);
		recipe.variation.materialIds[0] = material1;
		recipe.variation.materialCounts[0] = count1;
		recipe.variation.materialIds[1] = material2;
		recipe.variation.materialCounts[1] = count2;
		m_recipes.Add(recipe);
	}

	VitemData Item(uint slot, uint id, byte count)
	{
		VitemData item = new VitemData();
		item.slotIndex = slot;
		item.vitemId = id;
		item.count = count;
		item.serialNumber = ++m_lastSerialNumber;
		return item;
	}

	static VitemData Copy(VitemData item)
	{
		VitemData copy = new VitemData();
		copy.slotIndex = item.slotIndex;
		copy.vitemId = item.vitemId;
		copy.count = item.count;
		copy.serialNumber = item.serialNumber;
		return copy;
	}

	static VitemAttribute Attribute(uint id)
	{
		VitemAttribute attribute = new VitemAttribute();
		attribute.id = id;
		return attribute;
	}

	static VitemData Slot(Player player, uint slot)
	{
		return player.vitems.Find(v => v.slotIndex == slot);
	}

	static uint FreeSlot(Player player)
	{
		uint slot = 1;
		while (SLOTS >= slot && null != Slot(player, slot))
		{
			slot++;
		}
		return slot;
	}

	void Send(Player player, InventoryServiceToUserCommandType type, object value)
	{
		Send(player, new Command((byte)type, value));
	}

	void Send(Player player, Command command)
	{
		m_models.Send(player, ServiceType.INVENTORY, command);
	}
}
