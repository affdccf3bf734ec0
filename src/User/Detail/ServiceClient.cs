/*
 * Links one service type to the user client. Sends go through SendCommandToService with the stored
 * type, and received commands reach every handler in the multicast delegate.
 */
using Bralefen.Common;
using Bralefen.Types;

namespace Bralefen.User.Detail
{
	// the user's link to one service of the base server
	internal class ServiceClient : IServiceClientForUser
	{
		private UserClient m_userClient;
		private ServiceType m_serviceType;
		private CommandHandler m_handlers;

		public ServiceClient(UserClient userClient, ServiceType serviceType, CommandHandler handler)
		{
			m_userClient = userClient;
			m_serviceType = serviceType;
			m_handlers = handler;
			userState = ServiceUserState.NotUsing;
		}

		public ServiceUserState userState { get; set; }

		public IUserClientSealed userClient
		{
			get { return m_userClient; }
		}

		public void AddCommandHandler(CommandHandler handler)
		{
			// Adding the same handler twice makes it run twice for each command.
			m_handlers += handler;
		}

		public void RemoveCommandHandler(CommandHandler handler)
		{
			m_handlers -= handler;
		}

		public void SendCommand(Command command)
		{
			m_userClient.SendCommandToService(m_serviceType, command);
		}

		public void OnCommand(Command command)
		{
			// Once every handler is removed the delegate is null, so the command is dropped.
			if (null != m_handlers)
			{
				m_handlers(command);
			}
		}
	}
}
