using Bralefen.Serialization;


namespace Bralefen.User.Finance
{
	/// <summary>
	/// 刮刮卡領取實物獎勵的協議
	/// 注:直接與協議掛鉤,不作修改
	/// </summary>
	public class ScratchCardWebPrizeAgreement : Jsonlizable
	{		
		/// <summary>
		/// 構造函數
		/// </summary>		
		public ScratchCardWebPrizeAgreement()
		{
			exchangeIcoin = false;
			// Starts empty rather than null, so an unset email is still sent as a string.
			email = string.Empty;
		}
		
		/// <summary>
		/// 是否兌換虛擬遊戲幣
		/// </summary>
		public bool exchangeIcoin { get; set; }
		
		/// <summary>
		/// 郵箱
		/// </summary>
		public string email { get; set; }

		public virtual void GetObjectData(JsonlizationInfo info)
		{
			info.rootName = "agreement";			
			// The short keys are the wire names the protocol expects.
			info.AddValue<bool>(() => exchangeIcoin, "exi");
			info.AddValue<string>(() => email, "em");
		}
	}
}
