/*
 * Lists the three server kinds: game, service and base.
 */
namespace Bralefen.User.Detail
{
	internal enum ServerType
	{
		GAME,
		SERVICE,
		BASE
	}
}
