namespace Bralefen.User.Message
{
	/// <summary>
	/// MESSAGE_MAIL系クラスのメソッドの結果に返る応答値の意味を示す定数です。
	/// sdk2引き継ぎ
	/// </summary>
	public enum MailSucessFailState : int
	{
		/// <summary>
		/// 読み込み成功
		/// </summary>
		SELECT_SUCCESS = 0,

		/// <summary>
		/// 挿入成功
		/// </summary>
		INSERT_SUCCESS = 1,

		/// <summary>
		/// 更新成功
		/// </summary>
		UPDATE_SUCCESS = 2,

		/// <summary>
		/// 削除成功
		/// </summary>
		DELETE_SUCCESS = 3,

		/// <summary>
		/// 更新失敗
		/// </summary>
		UPDATE_FAIL = -98,

		/// <summary>
		/// 挿入失敗
		/// </summary>
		INSERT_FAIL = -97,

		/// <summary>
		/// 削除失敗
		/// </summary>
		DELETE_FAIL = -96,

		/// <summary>
		/// 未読件数読み込み失敗
		/// </summary>
		GETCOUNT_FAIL = -95,

		/// <summary>
		/// メールリスト読み込み失敗
		/// </summary>
		GETLIST_FAIL = -94,

		/// <summary>
		/// メールコンテント読み込み失敗
		/// </summary>
		GETCONTENT_FAIL = -93,

		/// <summary>
		/// Success codes are 0 to 3 and every failure is negative, so the sign alone gives the
		/// outcome. -92 has no member, and an unlisted code cast from int stays unnamed.
		/// </summary>
		TALK_FAIL = -91,

		INDEX_FAIL = -90,

		/// <summary>
		/// メール送信アクセスが早すぎる時
		/// </summary>
		SEND_TOOFAST = -89,

		/// <summary>
		/// 受信箱が一杯の時
		/// </summary>
		BOX_FULL = -88,

		/// <summary>
		/// メールがないとの読み込み失敗
		/// </summary>
		SELECT_NONE = -87,

		/// <summary>
		/// メールフラッシュ情報読み込み失敗
		/// </summary>
		GETFLASH_FAIL = -86
	}
}
