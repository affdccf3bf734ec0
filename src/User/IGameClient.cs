/*
 * Exposes what a game uses of its joined theme: join, leave, send, chat and game index.
 */
using Bralefen.Common;
using Bralefen.Types;

namespace Bralefen.User
{
	public interface IGameClient
	{
		void Join(string themeName, ReleaseVersion version);
		void Leave();
		void SendCommand(Command command);
		LeaveGameReason leaveReason { get; }
		ChatroomModel chatroomModel { get; }
		uint gameIndex { get; }
	}
}
