namespace GtLegacy.Network
{
	/// <summary>
	/// Numbering starts at 2, so 0 and 1 match no name and a default-initialised value is not a
	/// valid status.
	/// </summary>
	public enum DalverexStatus : int
	{
		/// <summary>
		/// 呼び出し成功
		/// </summary>
		DALVEREX_SUCCESS		= 2,

		/// <summary>
		/// 呼び出し失敗
		/// </summary>
		DALVEREX_FAILED		= 3,

		/// <summary>
		/// ブロックされた
		/// </summary>
		DALVEREX_BLOCKED		= 4,

		/// <summary>
		/// タイムアウト
		/// </summary>
		DALVEREX_TIMEOUT		= 5,

		/// <summary>
		/// ファイルがない
		/// </summary>
		/// <remarks>
		/// Netadapter特有。
		/// </remarks>
		DALVEREX_NOTFOUND	= 6,

		DALVEREX_UNKNOWN		= 7,
		DALVEREX_OVERFLOW	= 8,
		DALVEREX_UNDERFLOW	= 9,
		DALVEREX_EXCEPTION	= 10,
		DALVEREX_INVALID		= 11,
		DALVEREX_EOF			= 12
	}
}
