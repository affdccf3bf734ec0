namespace Bralefen.User.Finance
{
	/// <summary>
	/// Values run from 0 to 8 without gaps. SERVER_TIME is 0, so a default-initialised request type
	/// reads as SERVER_TIME, not as "no request".
	/// </summary>
	internal enum SendRequestType : byte
	{
		/// <summary>
		/// 获取服务器时间
		/// </summary>
		SERVER_TIME = 0,		
		/// <summary>
		/// 获取首批数据
		/// </summary>
		FIRST_DATA = 1,		
		/// <summary>
		/// 获取缺少数据项索引条目
		/// </summary>
		GET_ITEM = 2,		
		/// <summary>
		/// 删除项索引条目
		/// </summary>
		DELETE_ITEM = 3,
		/// <summary>
		/// 锁定包裹条目
		/// </summary>
		LOCK = 4,
		/// <summary>
		/// 释放包裹条目中的锁定
		/// </summary>
		REMOVE_LOCK	 = 5,
		/// <summary>
		/// 等待返回结果
		/// </summary>
		WAIT_RESULT  = 6,
		/// <summary>
		/// 由于process没有返回执行结果，所以使用扫描方
		/// 式每隔一段时间需要去查找etentime之前的请求以
		/// 误失存在的情况
		/// </summary>
		SEND_REQ_LOSS_REQ = 7,
		/// <summary>
		/// 断线之后退人的情况下，将条目缓存分为需要在登
		/// 录之后去从新请求首批数据，还是不需要或已进行
		/// 了的条目
		/// </summary>

		NEED_REQ_FIRST_DATA = 8
	}
}
