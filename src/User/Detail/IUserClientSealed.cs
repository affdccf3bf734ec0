using Bralefen.Types;
using Bralefen.User.Message;

namespace Bralefen.User.Detail
{
	/// <summary>
	/// ユーザークライアントの内部実装
	/// </summary>
	public interface IUserClientSealed
	{
		/// <summary>
		/// (MainThread)
		/// </summary>
		void MainProcess();

		/// <summary>
		/// (MainThread)
		/// </summary>
		/// <param name="parameters">
		/// A <see cref="ConnectParameters"/>
		/// </param>
		void Connect(ConnectParameters parameters);

		/// <summary>
		/// (MainThread)
		/// </summary>
		void Disconnect();

		/// <summary>
		/// (MainThread)
		/// </summary>
		void FindThemes(string gameName);

		/// <summary>
		/// (MainThread)
		/// </summary>
		void QueryCareerStats(string gameName);

		/// <summary>
		/// (MainThread)
		/// </summary>
		void LaunchWebPage(WebPageKind kind, uint flag);

		/// <summary>
		/// (MainThread)
		/// </summary>
		void SetExceptionHandler(ExceptionHandler handler);

		/// <summary>
		/// (MainThread)
		/// </summary>
		void DestroyAllServiceClient();
		
		/// <summary>
		/// (MainThread)
		/// </summary>
		bool TakeDailyRefillResult(ref DailyRefillResult refill);
		
		/// <summary>
		/// ユーザー名を取得する。
		/// (MainThread)
		/// </summary>
		string userName { get; }

		/// <summary>
		/// ニックネームを取得する。
		/// (MainThread)
		/// </summary>
		string nickname { get; }

		/// <summary>
		/// アカウントIDを取得する。
		/// (MainThread)
		/// </summary>
		AccountId accountId { get; }

		/// <summary>
		/// 現在のネットワーク品質を取得する。
		/// (MainThread)
		/// </summary>
		uint GetNetworkQuality();

		/// <summary>
		/// 現在の通貨の値を取得する。
		/// </summary>
		int money { get; }

		/// <summary>
		/// 通貨の種類を取得する。
		/// </summary>
		CurrencyType currency { get; }

		/// <summary>
		/// ユーザープロファイル。
		/// </summary>
		UserProfile userProfile { get; }

		/// <summary>
		/// 接続中のステータス。
		/// </summary>
		UserStatus userStatus { get; }

		/// <summary>
		/// クライアントのパラメーター。
		/// </summary>
		ConnectParameters connectParameters { get; }

		/// <summary>
		/// ユーザーが切断された理由
		/// </summary>
		UserDisconnectReason disconnectReason { get; }

		/// <summary>
		/// アクセス拒否された時の理由
		/// </summary>
		AccessDenyReason accessDenyReason { get; }

		/// <summary>
		/// ユーザークライアントの出自ドメイン。
		/// </summary>
		WebDomainType comeFromDomain { get; }


		/// <summary>
		/// Messageサービスクライアントを取得する。
		/// </summary>
		MessageClient messageClient { get; }




		//
		// Service-related features
		//

		IGameClient CreateGameClient(IGameClientCallbacks callbacks);


		IServiceClientForUser CreateServiceClient(ServiceType type, CommandHandler handler);

		/// <summary>
		/// Unlike the members above, these state and send members carry no (MainThread) note.
		/// </summary>
		bool IsUnconnected();
		bool IsConnecting();
		bool IsConnected();
		bool IsDisconnecting();
		bool IsDisconnected();
		bool IsActive();
		bool IsServiceEnabled(ServiceType type);
		void SendCommandToService(ServiceType serviceType, Bralefen.Common.Command command);
		/// <summary>
		/// gameIndex is a uint, so a negative index cannot be passed.
		/// </summary>
		void SendPassCommandToGame(uint gameIndex, Bralefen.Common.Command command);
	}
}
