using System.Collections.Generic;
using Bralefen.Types;

namespace Bralefen.User
{
	/// <summary>
	/// ユーザークライアントが呼び出すコールバックイベント群です。
	/// </summary>
	public interface IUserClientCallbacks
	{
		/// <summary>
		/// ユーザークライアントが接続に成功した時に呼び出されます。
		/// </summary>
		void OnConnected();
		
		/// <summary>
		/// ユーザークライアントが接続に失敗した時に呼び出されます。
		/// parametersは、次に再接続する時に利用するパラメーターセットに上書きされます。
		/// </summary>
		/// <param name="parameters">
		/// 次に再接続する時に利用するパラメーターセット
		/// </param>
		void OnConnectFailed(ReconnectParameters parameters);
		
		/// <summary>
		/// ユーザークライアントが切断された時に呼び出されます。
		/// </summary>
		void OnDisconnected();
		
		/// <summary>
		/// ユーザークライアントがアクセス拒否された時に呼び出されます。
		/// 特別な処理(ダイアログの表示など)が必要な場合に利用します。
		/// </summary>
		void OnAccessDenied();
		
		/// <summary>
		/// ユーザークライアントがサーバーからテーマ一覧の情報を受け取った時に呼び出されます。
		/// </summary>
		/// <param name="themes">
		/// テーマを含むゲームの情報が入っているリスト
		/// </param>
		void OnFoundThemes(List<ThemeInfo> themes);

		/// <summary>
		/// ユーザークライアントが、指定した種類のWebページのクエリに応答した時に呼び出されます。
		/// </summary>
		void OnReplyWebPage(string url, WebPageKind kind);

		/// <summary>
		/// ユーザークライアントが、指定した種類のWebページのクエリに応答した時に呼び出されます。
		/// </summary>
		void OnReplyLcEncode(string lc, WebPageKind kind, bool isWebFrame);

		/// <summary>
		/// キャリア統計情報のクエリーに対する応答があった場合に呼ばれるコールバックです。
		/// </summary>
		void OnReplyCareerStats(CareerStats status);

		/// <summary>
		/// 残高が変化した場合に呼ばれるコールバック。
		/// </summary>
		void OnMoneyChanged(int money);
		
		/// <summary>
		/// コインが増加した場合に呼ばれるコールバック。
		/// </summary>
		void OnMoneyAdded(int money, int addMoney);
		
		/// <summary>
		/// ライブコインが増加した場合に呼ばれるコールバック。
		/// </summary>
		void OnLiveMoneyAdded(int money, int addMoney);
		
		/// <summary>
		/// GTサーバーから飛んできたサービスからのイベントです。
		/// プロトコルの解析はここでは行われません。
		/// </summary>
		/// <param name="serviceEvent">
		/// GTサーバーから飛んできた情報
		/// </param>
		void OnServiceEvent(ServiceEvent serviceEvent);
		
		/// <summary>
		/// Client側で未対応なコマンドを受け取った時に呼び出されます。
		/// </summary>
		/// <param name="protocol">
		/// コマンドプロトコルバージョン
		/// </param>
		/// <param name="args">
		/// コマンドの内容。string型なのは判別しやすいためです。
		/// </param>
		void OnOtherCmd(uint protocol, string args);
	}
}
