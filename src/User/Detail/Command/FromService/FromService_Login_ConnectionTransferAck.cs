namespace GtLegacy
{
	/// <summary>
	/// ログイン転送処理で発生するイベントの種類。
	/// </summary>
	public enum Gt1LoginTransceiverEventType : int
	{
		/// <summary>
		/// The first value is 0, so a default-initialised field of this type reads as
		/// FOUND_CENTRAL_STATUS.
		/// </summary>
		FOUND_CENTRAL_STATUS = 0,				// L2C_CONNECTION_TRANSFER_ACK
		CONNECT_FAILED = 1,						// 接続失敗
		TRANSFER_FAILED_NO_NICKNAME = 2,		// ニックネームが登録されていないアカウントで転送された
		RESUME_PLAY_FAILURE = 3,
		ACCOUNT_TRANSFERED = 4,					// アカウント転送が成功した。
		TRANSFER_FAILED_VERSION_INVALID = 5,	// バージョンが無効です	
	}
}
