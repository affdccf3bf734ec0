using Bralefen.Serialization;
using Bralefen.Types;

namespace Bralefen.User.Finance
{
	/// <summary>
	/// 刮刮卡獎勵
	/// 注:直接與協議掛鉤,不作修改
	/// </summary>
	public class PrizeInfo : Jsonlizable
	{										
		/// <summary>
		/// 構造函數
		/// </summary>		
		public PrizeInfo()
		{
			// By default the prize is zero Icoin.
			code = PrizeCode.Icoin();
			amount = 0;
		}
		
		/// <summary>
		/// 構造函數
		/// </summary>
		/// <param name="code">獎項</param>
		/// <param name="amount">數量</param>
		public PrizeInfo(PrizeCode code, int amount)
		{
			this.code = code;
			this.amount = amount;
		}		
				
		/// <summary>
		/// 數量
		/// </summary>
		public int amount { get; set; }
		
		/// <summary>
		/// 獎項
		/// </summary>
		public PrizeCode code { get; set; }
		
		/// <summary>
		/// 用於協議的PrizeCode字符串
		/// </summary>
		internal string prizeCodeString
		{
			get
			{
				// The code goes over the wire as its string form, not as the object.
				return code.ToString();
			}
			set
			{
				code.TryParse(value);
			}
		}

		/// <summary>
		/// Virtual so derived prize types can extend the same payload.
		/// </summary>
		public virtual void GetObjectData(JsonlizationInfo info)
		{
			info.rootName = "info";
			info.AddValue<int>(() => amount, "am");
			// Sent through prizeCodeString so the protocol sees the textual code under "cd".
			info.AddValue<string>(() => prizeCodeString, "cd");
		}
	}
}
