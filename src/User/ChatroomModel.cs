/*
 * Keeps a theme's chat lines and mute flag. Game-server commands feed it through OnCommand and
 * service commands through OnServiceCommand.
 */
using System.Collections.Generic;
using Bralefen.Common;
using Bralefen.Protocols;
using Bralefen.Types;

namespace Bralefen.User
{
	// the chat lines and the mute state of a joined theme
	public class ChatroomModel
	{
		public ChatroomModel()
		{
			// Lines are only appended, and no member removes them.
			chatMessages = new List<ThemeChat>();
		}

		public List<ThemeChat> chatMessages { get; private set; }
		public bool isMuted { get; private set; }

		public void AddChatMessage(ThemeChat chat)
		{
			chatMessages.Add(chat);
		}

		// a chat line that the game server passes on
		public void OnCommand(Command command)
		{
			AddChatMessage(command.ReadObject<ThemeChat>());
		}

		public void OnServiceCommand(ServiceType serviceType, Command command)
		{
			if (ServiceType.ADMIN == serviceType)
			{
				// Every admin command sets the flag: true for MASTER_MUTE_USER and false for any
				// other admin type.
				isMuted = (AdminServiceToUserCommandType.MASTER_MUTE_USER == (AdminServiceToUserCommandType)command.type);
				return;
			}
			// Commands from other services are read as message-service types, and unmatched types
			// change nothing.
			switch ((MessageServiceToUserCommandType)command.type)
			{
			case MessageServiceToUserCommandType.UNMUTE:
				isMuted = false;
				break;
			case MessageServiceToUserCommandType.MUTE_DEADLINE:
				isMuted = true;
				break;
			case MessageServiceToUserCommandType.GAME_THEME_CHAT:
			case MessageServiceToUserCommandType.GAME_THEME_WHISPER:
				AddChatMessage(command.ReadObject<ThemeChat>());
				break;
			}
		}
	}
}
