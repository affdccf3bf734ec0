namespace Bralefen.Protocols
{
	// both ways on the finance service, after FinanceServiceToUserCommandType's first codes; replies between QUEST_NEXT_CARD and DEMAND_WEB_PRIZE
	public enum FinanceServiceToUserScratchCardCommand : byte
	{
		QUEST_NEXT_CARD = 3,
		CLAIM_NEXT,
		CLAIM_ALL,
		AGREE_WEB_PRIZE,
		REPLY_NEXT_CARD,
		PERMIT_CLAIM_NEXT,
		PERMIT_CLAIM_ALL,
		DEMAND_WEB_PRIZE
	}
}
