/*
 * Byte-sized mail kinds, numbered 0 to 4 in declared order.
 */
namespace Bralefen.User.Message.ConstValue
{
	public enum MailType : byte
	{
		SYS_MGS_NOGIFT,
		NORMAL_MAIL_NO_GIFT,
		ALIVE_PRIZE_NO_NEED_LOC,
		ALIVE_HAS_NEED_LOC,
		ALIVE_PRIZE_NEED_LOC
	}
}
