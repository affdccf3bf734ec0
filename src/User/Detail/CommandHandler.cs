/*
 * Declares the callback type that receives one command, as ServiceClient uses it.
 */
using Bralefen.Common;

namespace Bralefen.User.Detail
{
	public delegate void CommandHandler(Command command);
}
