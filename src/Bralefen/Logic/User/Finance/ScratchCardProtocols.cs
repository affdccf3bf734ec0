/*
 * Defines the scratch-card payloads that ScratchCardModel decodes from replies and sends in
 * requests. Each JSON GetObjectData sets the root name and keys that the serializer matches.
 */
using System;
using System.Linq.Expressions;
using Bralefen.Serialization;
using Bralefen.Types;
using Ishtar;

namespace Bralefen.User.Finance
{
	//刮刮樂資訊
	public class ScratchCardInfo : Jsonlizable
	{
		public ScratchCardInfo()
		{
			firstVisit = "NO";
			totalCards = 0;
			hintMessage = string.Empty;
		}
		
		public string firstVisit { get; set; }
		public string hintMessage { get; set; }
		public uint totalCards { get; set; }

		public void GetObjectData(JsonlizationInfo info)
		{
			// The JSON must use this root name and the short keys ft, hm and tc. firstVisit
			// defaults to "NO", which ProcessCommand handles like any value other than
			// "UpdateInfo".
			info.rootName = "info";
			info.AddValue<string>(() => this.firstVisit, "ft");
			info.AddValue<string>(() => this.hintMessage, "hm");
			info.AddValue<uint>(() => this.totalCards, "tc");
		}

	}

	//獎勵資料
	public class ScratchCardPrize : PrizeInfo
	{
		
		public ScratchCardPrize()
		{
			isRare = false;
		}

		//刮刮樂限定，按鈕蒙版值為翻開
        public bool isRare { get; set; }

		public override void GetObjectData(JsonlizationInfo info)
		{
			// The PrizeInfo fields are added first, then the root is set to prize and isRare is
			// added with no explicit key.
			base.GetObjectData(info);
			info.rootName = "prize";
			info.AddValue<bool>(() => this.isRare);
		}

	}

	//刮刮樂向url發送請求之序列化
	public class ScratchCardNextCard : Jsonlizable
	{

		public ScratchCardNextCard()
		{
			// info and prize are created up front, so ProcessCommand can set their fields directly
			// on a new card.
			info = new ScratchCardInfo();
			prize = new ScratchCardPrize();
            email = string.Empty;
		}

        public string email { get; set; }

        //Attirbute
        public ScratchCardInfo info { get; set; }

        //Attribute
        public ScratchCardPrize prize { get; set; }

        public void GetObjectData(SerializationInfo info)
		{
			// The binary and JSON forms write email, info and prize in the same order. Inside each
			// method, this.info is the property and the bare name info is the parameter.
			info.AddValue<string>(() => this.email);
			info.AddValue<ScratchCardInfo>(() => this.info);
			info.AddValue<ScratchCardPrize>(() => this.prize);
		}

        public void GetObjectData(JsonlizationInfo info)
        {
            info.rootName = "promotion";
            info.AddValue<string>(() => this.email);
            info.AddValue<ScratchCardInfo>(() => this.info);
            info.AddValue<ScratchCardPrize>(() => this.prize);
        }

	}

	//是否允許不手動抽卡
	public class ScratchCardClaimNextPermission : Jsonlizable
	{
		public ScratchCardClaimNextPermission()
		{
			result = 0;
			info = new ScratchCardInfo();
		}

        public int result { get; set; }
        public ScratchCardInfo info { get; set; }

        public void GetObjectData(JsonlizationInfo info)
		{
			info.rootName = "permit";
			// The parameter named info shadows the property here, so this.info is needed to reach
			// the nested ScratchCardInfo.
			info.AddValue<int>(() => this.result);
			info.AddValue<ScratchCardInfo>(() => this.info);
		}

	}
}
