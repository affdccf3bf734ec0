// Stand-in for the FINANCE service's scratch-card promotion: each user is dealt the cards of a small table and claims them in order.
using System.IO;
using Bralefen.Common;
using Bralefen.Protocols;
using Bralefen.Serialization;
using Bralefen.Types;
using Bralefen.User.Finance;

public class ScratchCardService
{
	const int GRANTED = 1;
	const int REFUSED = -1;
	static readonly string[] CODES = { "icoin", "gold", "diamond", "vitem1001", "mp3player" };	// the last is a physical ("web") prize
	static readonly int[] AMOUNTS = { 100, 50, 2, 1, 1 };

	UserModels m_models;

	public ScratchCardService(UserModels models)
	{
		m_models = models;
	}

	public void Seed(Player player)
	{
		for (int i = 0; i < CODES.Length; i++)
		{
			ScratchCardPrize prize = new ScratchCardPrize();
			prize.code.TryParse(CODES[i]);
			prize.amount = AMOUNTS[i];
			prize.isRare = 3 <= i;
			player.cards.Add(prize);
		}
	}

	public bool OnCommand(Player player, Command command)
	{
		if ((byte)FinanceServiceToUserCommandType.COMMON_PROMOTION_REQUEST == command.type)
		{
			MemoryStream stream = new MemoryStream();
			Serializer.JSerialize(stream, NextCard(player));
			Send(player, (byte)FinanceServiceToUserCommandType.COMMON_PROMOTION_REPLY, stream.ToArray());
			return true;
		}
		switch ((FinanceServiceToUserScratchCardCommand)command.type)
		{
		case FinanceServiceToUserScratchCardCommand.QUEST_NEXT_CARD:
			SendCard(player, FinanceServiceToUserScratchCardCommand.REPLY_NEXT_CARD);
			player.visited = true;
			break;
		case FinanceServiceToUserScratchCardCommand.CLAIM_NEXT:
		case FinanceServiceToUserScratchCardCommand.AGREE_WEB_PRIZE:
			ClaimNext(player, Read<ScratchCardWebPrizeAgreement>(command));
			break;
		case FinanceServiceToUserScratchCardCommand.CLAIM_ALL:
			ClaimAll(player);
			break;
		default:
			return false;
		}
		return true;
	}

	// a physical prize waits for an e-mail address or the choice of i-coins
	void ClaimNext(Player player, ScratchCardWebPrizeAgreement agreement)
	{
		ScratchCardClaimNextPermission permit = new ScratchCardClaimNextPermission();
		permit.result = (0 < player.cards.Count) ? GRANTED : REFUSED;
		if (0 < player.cards.Count)
		{
			if (IsWebPrize(player.cards[0]) && !agreement.exchangeIcoin && string.IsNullOrEmpty(agreement.email))
			{
				SendCard(player, FinanceServiceToUserScratchCardCommand.DEMAND_WEB_PRIZE);
				return;
			}
			if (!string.IsNullOrEmpty(agreement.email))
			{
				player.email = agreement.email;
			}
			player.cards.RemoveAt(0);
		}
		permit.info = Info(player);
		SendJson(player, FinanceServiceToUserScratchCardCommand.PERMIT_CLAIM_NEXT, permit);
	}

	// every card but the physical prizes, one category for each prize code
	void ClaimAll(Player player)
	{
		ScratchCardClaimAllPermission permit = new ScratchCardClaimAllPermission();
		foreach (ScratchCardPrize prize in player.cards.FindAll(p => !IsWebPrize(p)))
		{
			ScratchCardCategory category = permit.prizeList.Find(c => c.code.ToString() == prize.code.ToString());
			if (null == category)
			{
				permit.prizeList.Add(category = new ScratchCardCategory());
				category.code = new PrizeCode(prize.code.ToString());
				category.isRare = prize.isRare;
			}
			category.amount += prize.amount;
			category.total++;
		}
		player.cards.RemoveAll(p => !IsWebPrize(p));
		permit.result = (0 < permit.prizeList.Count) ? GRANTED : REFUSED;
		permit.rest = Info(player);
		SendJson(player, FinanceServiceToUserScratchCardCommand.PERMIT_CLAIM_ALL, permit);
	}

	ScratchCardNextCard NextCard(Player player)
	{
		ScratchCardNextCard card = new ScratchCardNextCard();
		card.email = player.email;
		card.info = Info(player);
		if (0 < player.cards.Count)
		{
			card.prize = player.cards[0];
		}
		return card;
	}

	ScratchCardInfo Info(Player player)
	{
		ScratchCardInfo info = new ScratchCardInfo();
		info.firstVisit = player.visited ? "NO" : "YES";
		info.totalCards = (uint)player.cards.Count;
		info.hintMessage = player.cards.Count + " cards left";
		return info;
	}

	static bool IsWebPrize(ScratchCardPrize prize)
	{
		return !(prize.code.isMoney || prize.code.isGold || prize.code.isDiamond || prize.code.isVitem);
	}

	// the next card as one JSON text with "info", "prize" and "email" at its top
	void SendCard(Player player, FinanceServiceToUserScratchCardCommand type)
	{
		Command reply = new Command((byte)type);
		reply.WriteString(JsonlizationInfo.ToNode(NextCard(player)).ToJsonString(), StringType.WIDE_UTF8);
		Send(player, reply);
	}

	void SendJson(Player player, FinanceServiceToUserScratchCardCommand type, Jsonlizable value)
	{
		MemoryStream stream = new MemoryStream();
		Serializer.JSerialize(stream, value);
		Send(player, (byte)type, stream.ToArray());
	}

	static T Read<T>(Command command) where T : Jsonlizable, new()
	{
		Jsonlizable value = new T();
		Serializer.JDeserialize(new MemoryStream(command.contentData, 0, command.contentLength), ref value);
		return (T)value;
	}

	void Send(Player player, byte type, byte[] json)
	{
		Send(player, new Command(type, json));
	}

	void Send(Player player, Command command)
	{
		m_models.Send(player, ServiceType.FINANCE, command);
	}
}
