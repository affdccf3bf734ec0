namespace Bralefen.User.Inventory
{
	/// <summary>
	/// 倉庫の売却結果を表します。
	/// </summary>
	public enum DepotSoldResult : sbyte
	{
		/// <summary>
		/// データベース上のエラー
		/// </summary>
		DB_ERROR = -3,

		/// <summary>
		/// 有効な物品が残っている倉庫を捨てた
		/// </summary>
		DEPOT_WITH_ITEM = -2,

		/// <summary>
		/// 存在しない倉庫を指定した
		/// </summary>
		WITHOUT_DEPOT = -1,

		/// <summary>
		/// 売却成功
		/// </summary>
		SUCCESS = 1,
	}
}
