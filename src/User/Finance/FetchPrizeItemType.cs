namespace Bralefen.User.Finance
{
	/// <summary>
	/// MAX is one past the last kind, HAS_ICOIN_OR_DIAMOND (4), so a valid kind satisfies value
	/// &lt; MAX.
	/// </summary>
	public enum HasNotGottenPrizeItemType : byte
	{
		/// <summary>
		/// 没有道具
		/// </summary>
		NO_ITEM 				= 0,
		/// <summary>
		/// 有V物品
		/// </summary>
		HAS_VITEM 			= 1,
		/// <summary>
		/// 有ICoin
		/// </summary>
		HAS_ICOIN 			= 2,
		/// <summary>
		/// 有ICoin或金币
		/// </summary>
		HAS_ICOIN_OR_GOLD 	= 3,		
		/// <summary>
		/// 有ICoin或钻石
		/// </summary>
		HAS_ICOIN_OR_DIAMOND = 4,		
		/// <summary>
		/// 最大值
		/// </summary>
		MAX					= 5
	}
}
