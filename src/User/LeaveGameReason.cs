namespace Bralefen.User
{
	/// <summary>
	/// loginserverが伝達してくるログアウトの理由。
	/// </summary>
	public enum LeaveGameReason : byte
	{
		/// <summary>
		/// ユーザーリクエスト
		/// </summary>
		USER_REQUEST = 0,

		/// <summary>
		/// GameServerによる切断
		/// </summary>
		GAME_DISCONNECT = 0x02,

		/// <summary>
		/// BaseServerによる切断
		/// </summary>
		BASE_DISCONNECT = 0x03,

		/// <summary>
		/// 強制終了
		/// </summary>
		MASTER_KICK = 0x04,

		/// <summary>
		/// 接続終了
		/// </summary>
		USER_DISCONNECT = 0x07,		

		/// <summary>
		/// ゲームサーバーの電源OFFによる強制終了
		/// </summary>
		LEAVE_GAME_GAME_SERVER_SHUTDOWN = 0x19,

		/// <summary>
		/// 不正使用
		/// </summary>
		USING_SPEEDER = 0x28,

		/// <summary>
		/// タイムアウトによる強制終了
		/// </summary>
		TABLE_TIMEOUT = 0x29,

		/// <summary>
		/// ゲームサーバーのDBエラー
		/// </summary>
		GAME_DB_ERROR = 0x2c,

		/// <summary>
		/// パスワードの間違いによる切断
		/// </summary>
		TRY_PASSWORD = 0x2D,

		/// <summary>
		/// コマンドエラーによる切断
		/// </summary>
		COMMAND_ERROR = 0x2E,

		/// <summary>
		/// ゲームサーバーの通信が切断した為に、切断する
		/// </summary>
		GAME_SERVER_DISCONNECT = 0x3D,

		/// <summary>
		/// ゲームへ参加できないにより切断する
		/// </summary>
		JOIN_GAME_EXCEPTION = 0x42,

		/// <summary>
		/// 参加できない金額。
		/// </summary>
		MONEY_IS_BELOW_MINIMUM = 0x51,

		/// <summary>
		/// 参加できない金額。
		/// </summary>
		MONEY_IS_ABOVE_MAXIMUM = 0x52,

		/// <summary>
		/// 参加できないレベル。
		/// </summary>
		LEVEL_IS_BELOW_MINIMUM = 0x53,

		/// <summary>
		/// 参加できないレベル。
		/// </summary>
		LEVEL_IS_ABOVE_MAXIMUM = 0x54,

		/// <summary>
		/// 切断の繰り返し。
		/// </summary>
		REPEATED_DISCONNECT = 0x55,

		/// <summary>
		/// チャレンジCUP参加が終了しているため
		/// </summary>
		CONTEST_FINISHED = 0x56,

		/// <summary>
		/// チャレンジCUP参加料が支払われていないため
		/// </summary>
		CONTEST_ADMISSION_NOT_PAID = 0x57,

		/// <summary>
		/// ギルドに所属していない
		/// </summary>
		GUILD_CONTEST_HAS_NO_GUILD = 0x59,

		/// <summary>
		/// These byte codes are sent by the loginserver, so each value must match what it sends.
		/// The list is sparse: 0x58, for example, has no name. Casting an unlisted byte gives an
		/// unnamed value, not UNDEF.
		/// </summary>
		GUILD_CONTEST_AUDIT = 0x5a,

		/// <summary>
		/// ゲームログアウト。
		/// </summary>
		GT1ON2_GAME_LOGOUT_PLAYER = 100,

		/// <summary>
		/// まだ未退人
		/// </summary>
		UNLEFT = 254,

		/// <summary>
		/// それ以外
		/// </summary>
		UNDEF = 255
	}
}
