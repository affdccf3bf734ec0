namespace Bralefen.User.Message.ConstValue
{
	// one for each of MailListModel's six system mail texts
	public enum MailContentType
	{
		ALIVE_PRIZE_NO_NEED_LOC = 1,
		ALIVE_PRIZE_NEED_LOC = 6
	}
}
