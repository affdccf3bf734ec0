/*
 * Mail blink states use negative values, which leaves UNDEFINED at 0 as the unset value.
 */
namespace Bralefen.User.Message
{
	/// <summary>
	/// メール点滅の種類。
	/// </summary>
	public enum MailFilckerType : int
	{
		FILCKER_NORMAL_MAIL = -3,
		FILCKER_OFF = -2,
		FLICKER_ON = -1,
		UNDEFINED = 0
	}
}
