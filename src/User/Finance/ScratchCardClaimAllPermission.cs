/*
 * Holds a result code, a ScratchCardInfo rest state and a list of ScratchCardCategory prizes, and
 * serializes them to JSON under the root "permit" with the keys rt, rs and pl.
 */
using System.Collections.Generic;
using Bralefen.Serialization;

namespace Bralefen.User.Finance
{
	/// <summary>
	/// 一鍵領取獎勵許可
	/// 注:直接與協議交互,不作修改
	/// </summary>
	public class ScratchCardClaimAllPermission : Jsonlizable
	{	
		/// <summary>
		/// 構造函數
		/// </summary>
		public ScratchCardClaimAllPermission()
		{
			result = 0;
			// Because rest and prizeList start non-null, the getters passed in GetObjectData never
			// yield null unless a caller assigns null.
			rest = new ScratchCardInfo();
			prizeList = new List<ScratchCardCategory>();
		}		

		/// <summary>
		/// 結果
		/// </summary>
		public int result { get; set; }
		
		/// <summary>
		/// 剩餘狀態
		/// </summary>
		public ScratchCardInfo rest { get; set; }
		
		/// <summary>
		/// 獎勵列表
		/// </summary>
		public List<ScratchCardCategory> prizeList { get; set; }

		public void GetObjectData(JsonlizationInfo info)
		{
			info.rootName = "permit";			
			info.AddValue<int>(() => result, "rt");
			info.AddValue<ScratchCardInfo>(() => rest, "rs");
			info.AddValue<List<ScratchCardCategory>>(() => prizeList, "pl");

		}
	}
}
