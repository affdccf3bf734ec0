/*
 * Holds the game kind that DirectLogin passes to the login transceiver.
 */
namespace Bralefen.User.Login
{
	public class LoginModelDesc
	{
		public short gameKind { get; set; }
	}
}
