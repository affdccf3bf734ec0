/*
 * Describes the user's session: connect, pump with MainProcess, disconnect, find themes, and
 * create game and service clients, plus name, account and money.
 */
using Bralefen.Types;

namespace Bralefen.User
{
	public interface IUserClient
	{
		void Connect(ConnectParameters parameters);
		void MainProcess();
		void Disconnect();
		void FindThemes(string gameName);
		IGameClient CreateGameClient(IGameClientCallbacks callbacks);
		IServiceClientForUser CreateServiceClient(ServiceType type, Detail.CommandHandler handler);
		string userName { get; }
		AccountId accountId { get; }
		int money { get; }
	}
}
