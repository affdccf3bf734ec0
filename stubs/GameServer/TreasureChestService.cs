// Stand-in for the FINANCE service's treasure chests: each user's chests, keys and grid from a small table, and one trading market for all.
using System;
using System.Collections.Generic;
using Bralefen;
using Bralefen.Common;
using Bralefen.Protocols;
using Bralefen.Types;
using Bralefen.User.TreasureChest;

public class TreasureChestService
{
	const uint GRID = 5;
	const uint PRICE = 100;
	static readonly TreasureChestKind[] GRID_CHESTS = { TreasureChestKind.IRON, TreasureChestKind.IRON, TreasureChestKind.COPPER, TreasureChestKind.SILVER, TreasureChestKind.GOLD };

	UserModels m_models;
	uint m_lastChestIndex;
	uint m_lastTradingIndex;
	List<Trading> m_market = new List<Trading>();

	public TreasureChestService(UserModels models)
	{
		m_models = models;
	}

	// a full grid, one chest waiting to move into it, one expired, and a key each of iron and copper
	public void Seed(Player player)
	{
		player.grid = GRID;
		foreach (TreasureChestKind kind in GRID_CHESTS)
		{
			AddChest(player, kind, true, false);
		}
		AddChest(player, TreasureChestKind.DIAMOND, false, false);
		AddChest(player, TreasureChestKind.IRON, true, true);
		player.keys[(int)ChestKeyKind.IRON] = 1;
		player.keys[(int)ChestKeyKind.COPPER] = 1;
	}

	public bool OnCommand(Player player, Command command)
	{
		switch ((FinanceUserToServiceCommandType)command.type)
		{
		case FinanceUserToServiceCommandType.QUERY_TIME:
			Send(player, new Command((byte)FinanceServiceToUserCommandType.SERVER_TIME, DateTime.Now));
			break;
		case FinanceUserToServiceCommandType.TREASURE_CHEST_MIN:
			Send(player, new Command((byte)FinanceServiceToUserCommandType.TREASURE_CHEST_MIN, player.grid));
			break;
		case FinanceUserToServiceCommandType.TREASURE_CHEST_REQUEST_CHESTES:
			new SequenceCommandSender<TreasureChest, EmptyType>(c => Send(player, c), (byte)FinanceServiceToUserCommandType.TREASURE_CHEST_REQUEST_CHESTS_ACK).Send(player.chests);
			break;
		case FinanceUserToServiceCommandType.TREASURE_CHEST_REQUEST_KEYS:
		{
			List<ChestKey> keys = new List<ChestKey>();
			for (ChestKeyKind kind = ChestKeyKind.IRON; kind < ChestKeyKind.MAX; kind++)
			{
				ChestKey key = new ChestKey();
				key.kind = kind;
				key.amount = player.keys[(int)kind];
				keys.Add(key);
			}
			Command reply = new Command((byte)FinanceServiceToUserCommandType.TREASURE_CHEST_REQUEST_KEYS_ACK);
			reply.WriteVector(keys);
			Send(player, reply);
			break;
		}
		case FinanceUserToServiceCommandType.TREASURE_CHEST_REQUEST_TRADING_LIST:
		{
			TreasureChestKind kind = (TreasureChestKind)command.ReadUint8();
			List<Trading> list = m_market.FindAll(t => TreasureChestKind.NONE == kind || (byte)kind == t.chestKind);
			new SequenceCommandSender<Trading, TreasureChestKind>(c => Send(player, c), (byte)FinanceServiceToUserCommandType.TREASURE_CHEST_REQUEST_TRADING_LIST_ACK).Send(list, kind);
			break;
		}
		case FinanceUserToServiceCommandType.TREASURE_CHEST_OPEN_CHEST:
			Open(player, command.ReadUint32());
			break;
		case FinanceUserToServiceCommandType.TREASURE_CHEST_MOVE_CHEST:
			Move(player, command.ReadUint32());
			break;
		case FinanceUserToServiceCommandType.TREASURE_CHEST_DELETE_CHEST:
			Delete(player, command.ReadUint32());
			break;
		case FinanceUserToServiceCommandType.TREASURE_CHEST_SELL_CHEST:
			Sell(player, command.ReadUint32());
			break;
		case FinanceUserToServiceCommandType.TREASURE_CHEST_CANCEL_SELL_CHEST:
			CancelSell(player, command.ReadUint32());
			break;
		case FinanceUserToServiceCommandType.TREASURE_CHEST_BUY_CHEST:
			Buy(player, command.ReadUint32());
			break;
		default:
			return false;
		}
		return true;
	}

	// a chest in the grid, opened with a key of its kind
	void Open(Player player, uint index)
	{
		TreasureChest chest = player.chests.Find(c => c.index == index);
		TreasureChestOperationAckType result = Check(chest, true);
		if (TreasureChestOperationAckType.SUCCESS == result && 0 == player.keys[(int)chest.kind])
		{
			result = TreasureChestOperationAckType.KEY_KIND_ERROR;
		}
		if (TreasureChestOperationAckType.SUCCESS == result)
		{
			player.chests.Remove(chest);
			player.keys[(int)chest.kind]--;
		}
		Command reply = Ack(FinanceServiceToUserCommandType.TREASURE_CHEST_OPEN_CHEST_ACK, index, result);
		reply.WriteObject(new TreasureChestPrize());
		Send(player, reply);
	}

	// a waiting chest into a free place of the grid
	void Move(Player player, uint index)
	{
		TreasureChest chest = player.chests.Find(c => c.index == index);
		TreasureChestOperationAckType result = Check(chest, false);
		if (TreasureChestOperationAckType.SUCCESS == result && !HasFreeGrid(player))
		{
			result = TreasureChestOperationAckType.NO_EMPTY_GRID_ERROR;
		}
		if (TreasureChestOperationAckType.SUCCESS == result)
		{
			chest.isUsed = true;
		}
		Send(player, Ack(FinanceServiceToUserCommandType.TREASURE_CHEST_MOVE_CHEST_ACK, index, result));
	}

	void Delete(Player player, uint index)
	{
		TreasureChest chest = player.chests.Find(c => c.index == index);
		TreasureChestOperationAckType result = (null == chest) ? TreasureChestOperationAckType.FAIL
			: chest.isOnTrading ? TreasureChestOperationAckType.TRADING_ERROR : TreasureChestOperationAckType.SUCCESS;
		if (TreasureChestOperationAckType.SUCCESS == result)
		{
			player.chests.Remove(chest);
		}
		Send(player, Ack(FinanceServiceToUserCommandType.TREASURE_CHEST_DELETE_CHEST_ACK, index, result));
	}

	// a chest of the grid goes on the market at its price until its end time
	void Sell(Player player, uint index)
	{
		TreasureChest chest = player.chests.Find(c => c.index == index);
		TreasureChestOperationAckType result = Check(chest, true);
		if (TreasureChestOperationAckType.SUCCESS == result)
		{
			chest.isOnTrading = true;
			Trading trading = new Trading();
			trading.tradingIndex = ++m_lastTradingIndex;
			trading.chestIndex = chest.index;
			trading.chestKind = (byte)chest.kind;
			trading.price = chest.sellCost;
			trading.isLightening = chest.isLightening;
			trading.sellerNickname = player.name;
			trading.deadline = chest.endTime;
			m_market.Add(trading);
		}
		Send(player, Ack(FinanceServiceToUserCommandType.TREASURE_CHEST_SELL_CHEST_ACK, index, result));
	}

	void CancelSell(Player player, uint index)
	{
		TreasureChest chest = player.chests.Find(c => c.index == index);
		TreasureChestOperationAckType result = (null == chest) ? TreasureChestOperationAckType.FAIL
			: chest.isOnTrading ? TreasureChestOperationAckType.SUCCESS : TreasureChestOperationAckType.NOT_TRADING_ERROR;
		if (TreasureChestOperationAckType.SUCCESS == result)
		{
			chest.isOnTrading = false;
			m_market.RemoveAll(t => t.chestIndex == index);
		}
		Send(player, Ack(FinanceServiceToUserCommandType.TREASURE_CHEST_CANCEL_SELL_CHEST_ACK, index, result));
	}

	// another user's chest from the market into a free place of the grid; the seller hears it was sold
	void Buy(Player player, uint index)
	{
		Trading trading = m_market.Find(t => t.chestIndex == index);
		Player seller = (null == trading) ? null : m_models.Find(trading.sellerNickname);
		TreasureChestOperationAckType result = (null == seller) ? TreasureChestOperationAckType.NOT_TRADING_ERROR
			: (seller == player) ? TreasureChestOperationAckType.FAIL
			: !HasFreeGrid(player) ? TreasureChestOperationAckType.NO_EMPTY_GRID_ERROR : TreasureChestOperationAckType.SUCCESS;
		Command reply = Ack(FinanceServiceToUserCommandType.TREASURE_CHEST_BUY_CHEST_ACK, index, result);
		if (TreasureChestOperationAckType.SUCCESS == result)
		{
			TreasureChest chest = seller.chests.Find(c => c.index == index);
			seller.chests.Remove(chest);
			m_market.Remove(trading);
			chest.isOnTrading = false;
			player.chests.Add(chest);
			reply.WriteObject(chest);
			Send(seller, new Command((byte)FinanceServiceToUserCommandType.TREASURE_CHEST_SOLD_NOTIFY, index));
		}
		Send(player, reply);
	}

	// a known chest, neither expired nor on the market, in the grid (used) or waiting
	static TreasureChestOperationAckType Check(TreasureChest chest, bool used)
	{
		return (null == chest) ? TreasureChestOperationAckType.FAIL
			: chest.isExpired ? TreasureChestOperationAckType.EXPIRED_ERROR
			: chest.isOnTrading ? TreasureChestOperationAckType.TRADING_ERROR
			: (used == chest.isUsed) ? TreasureChestOperationAckType.SUCCESS
			: used ? TreasureChestOperationAckType.NOT_USED_ERROR : TreasureChestOperationAckType.USED_ERROR;
	}

	static bool HasFreeGrid(Player player)
	{
		return player.chests.FindAll(c => c.isUsed && !c.isExpired).Count < player.grid;
	}

	void AddChest(Player player, TreasureChestKind kind, bool used, bool expired)
	{
		TreasureChest chest = new TreasureChest();
		chest.index = ++m_lastChestIndex;
		chest.kind = kind;
		chest.isUsed = used;
		chest.isExpired = expired;
		chest.endTime = DateTime.Now.AddDays(expired ? -1 : 7);
		chest.isLightening = TreasureChestKind.GOLD <= kind;
		chest.sellCost = PRICE * (uint)kind;
		player.chests.Add(chest);
	}

	static Command Ack(FinanceServiceToUserCommandType type, uint index, TreasureChestOperationAckType result)
	{
		TreasureChestOperationAck ack = new TreasureChestOperationAck();
		ack.chestIndex = index;
		ack.result = result;
		return new Command((byte)type, ack);
	}

	void Send(Player player, Command command)
	{
		m_models.Send(player, ServiceType.FINANCE, command);
	}
}
