/*
 * Exposes sending, handler removal and the owning user client of one service link.
 */
using Bralefen.Common;

namespace Bralefen.User
{
	public interface IServiceClientForUser
	{
		void SendCommand(Command command);
		void RemoveCommandHandler(Detail.CommandHandler handler);
		Detail.IUserClientSealed userClient { get; }
	}
}
