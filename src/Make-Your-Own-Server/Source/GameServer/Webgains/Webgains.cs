/*
 * Holds one constant: a cap of 8 games per user.
 */
#region Using Directives


using Ishtar;

#endregion

namespace Bralefen
{
	public class BaseUserProtocol
	{
		#region Constant

		public const uint MAX_GAMES_PER_USER = 8;

		#endregion
	}
}
