/*
 * Implements IUserClient without any network. Every call does nothing, and the user is fixed as
 * "local" with constant money.
 */
using Bralefen.Types;
using Bralefen.User;

// 沒有大廳(iG_cmdSender.isLocalMode)時的玩家: 不連線, 只有固定的信用額給遊戲顯示
public class iG_LocalUserClient : IUserClient
{
	public const int START_MONEY = 100000;

	public void Connect(ConnectParameters parameters) { }
	public void MainProcess() { }
	public void Disconnect() { }
	public void FindThemes(string gameName) { }
	/// <summary>
	/// Both factories return null, so callers must cope with having no game or service client.
	/// </summary>
	public IGameClient CreateGameClient(IGameClientCallbacks callbacks) { return null; }
	public IServiceClientForUser CreateServiceClient(ServiceType type, Bralefen.User.Detail.CommandHandler handler) { return null; }
	public string userName { get { return "local"; } }
	/// <summary>
	/// Account 0, which equals AccountId.INVALID because both hold 0.
	/// </summary>
	public AccountId accountId { get { return new AccountId(0); } }
	public int money { get { return START_MONEY; } }
}
