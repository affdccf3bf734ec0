namespace Bralefen.User.Finance
{
	/// <summary>
	/// Only SUCCESS is 0, and values 1 to 6 each name a reason the exchange did not succeed. A
	/// result can therefore be checked against 0.
	/// </summary>
	public enum ExchangeRequestResultType : byte
	{
		/// <summary>
		/// Exchange Successful
		///成功
		/// </summary>
		SUCCESS = 0,
		/// <summary>
		/// Doesn't have enough room for the item 
		/// </summary> 		
		NOT_ENOUGH_ROOM = 1,
		/// <summary>
		/// Server too busy to response 
		///服务器太忙
		/// </summary>
		SERVER_TOO_BUSY	= 2,
		/// <summary>
		/// Invalid exchange item index 
		///不合法的包裹索引
		/// </summary>
		INVALID_INDEX	= 3,
		/// <summary>
		/// Update User's Bill db failed
		///更新玩家Bill 数据库失败
		/// </summary>
		UPDATE_BILL_DB_FAILED = 4,
		/// <summary>
		///Update item DB failed 
		/// </summary>
		UPDATE_ITEM_DB_FAILED = 5,
		/// <summary>
		///User had gotten this item before 
		/// </summary>
		HAVE_GOT_THIS_ITEM_BEFORE = 6
	}
}
