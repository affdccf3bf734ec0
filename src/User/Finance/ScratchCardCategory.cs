/*
 * Adds a total count to ScratchCardPrize and serializes it after the base class's fields, under
 * the root name "info".
 */
using Bralefen.Serialization;

namespace Bralefen.User.Finance
{
	/// <summary>
	/// 刮刮卡類型
	/// 注:直接與協議掛鉤,不作修改
	/// </summary>
	public class ScratchCardCategory : ScratchCardPrize, Jsonlizable
	{										
		
		/// <summary>
		/// 構造函數
		/// </summary>		
		public ScratchCardCategory() : base()
		{
			total = 0;
		}
		
		/// <summary>
		/// 刮刮卡總次數
		/// </summary>
		public int total { get; set; }

		public override void GetObjectData(JsonlizationInfo info)
		{
 			base.GetObjectData(info);
			// Set after the base call, so this root name replaces any root name the base call
			// sets.
			info.rootName = "info";
			info.AddValue<int>(() => total);
		}
	}
}
