namespace GtLegacy.Protocols
{
	/// <summary>
	/// ユーザー情報
	/// </summary>
	public enum UserState : byte
	{
		/// <summary>
		/// Every nonzero value is a separate bit, so several can be OR-ed into one byte. For
		/// example, ONLINE | PLAYING = 2 + 4 = 6.
		/// </summary>
		NONE				= 0,	// なし
		MALE				= 1,	// 性別
		ONLINE				= 2,	// オンライン
		PLAYING				= 4,	// プレイ中
		GM					= 8,	// GM
	}
}
