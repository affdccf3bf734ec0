/*
 * Keeps a player's reward records sorted into three page lists (not yet claimed, already claimed
 * and overdue) and turns one page of a list into display rows. Callers first put each record's
 * details into itemDataMap under its uint key. They then queue that key with SetNotYetItemData,
 * SetAlreadyItemData or SetOverdueItemData, which keep each list latest-first.
 * GetRetrieveSectionList reads a 1-based page of seven entries through GetItemIndexNumber and the
 * map. CheckNotyetIsOverdue moves expired unclaimed entries to the overdue list and raises
 * AddItemEvent and RemoveItemEvent with the affected page numbers. The remaining classes are
 * serializable request and result payloads and plain data holders.
 */
using System;
using System.Collections.Generic;
using Bralefen.Types;
using Bralefen.Serialization;

using Ishtar;

namespace Bralefen.User.Finance
{
	// FinanceModel
	internal class FinanceModel
	{
		/// <summary>
		/// Both events start with an empty handler, so CheckNotyetIsOverdue can raise them without
		/// a null check. The int argument is a 1-based page number, with seven entries per page.
		/// </summary>
		internal event UpdateEventHandler AddItemEvent = delegate { };
		internal event UpdateEventHandler RemoveItemEvent = delegate { };
		
		/// <summary>
		/// Each list holds uint keys into itemDataMap in display order. Not-yet entries are sorted
		/// by createTime, already-claimed entries by getTime and overdue entries by getDeadline,
		/// latest first.
		/// </summary>
		private List<uint> m_notYetItems = new List<uint>();
		private List<uint> m_alreadyItems = new List<uint>();
		private List<uint> m_overdueItems = new List<uint>();

		internal FinanceModel()
		{
			this.itemDataMap = new Dictionary<uint, ExchangeItemData>();
			this.DataMap = new Dictionary<uint, GetData>();
			
			this.isFirstDataReady = false;
		}

		/// <summary>
		/// The Set*ItemData methods and CheckNotyetIsOverdue index this map directly, so a record
		/// must be stored here before its key is queued, or those lookups throw
		/// KeyNotFoundException.
		/// </summary>
		internal Dictionary<uint, ExchangeItemData> itemDataMap { get; set; }
		internal Dictionary<uint, GetData> DataMap { get; set; }
		internal bool isFirstDataReady { get; set; }

		/// <summary>
		/// Builds the rows for one 1-based page of seven entries from the chosen list. Keys that
		/// are 0 or missing from itemDataMap are skipped, so a page can hold fewer than seven rows,
		/// and a page number below 1 or past the last entry yields an empty list.
		/// </summary>
		internal List<RetrieveSection> GetRetrieveSectionList(PageType pageType, int pageNumber)
		{
			var list = new List<RetrieveSection>();
			
			//目前該頁面有的項目數量
			int maxItemAmount = this.GetItemAmount(pageType);
			
			//該頁面的第一個資料的Queue索引位置
			int itemQueueIndex = (pageNumber - 1) * 7;

			//找出最後一個資料的Queue索引位置
			int endIndex = (((pageNumber) * 7) > maxItemAmount) ? (maxItemAmount - 1) : ((pageNumber * 7) - 1);

			// Example with 10 entries: page 1 covers positions 0 to 6. Page 2 starts at 7 and,
			// since 14 exceeds 10, ends at 9. Page 3 starts at 14, which is past the end of 9, so
			// the loop never runs. Page 0 gives a start of -7 and returns here.
			if ( 0 > itemQueueIndex) 
				return list;
			
			while (itemQueueIndex <= endIndex)
			{
				RetrieveSection section = new RetrieveSection();

				
				//從服務端server queue中獲取該index，以便到map資料結構中找寶物資料
				uint index = (uint)GetItemIndexNumber(pageType, itemQueueIndex);

				// 0 is treated as "no entry"; it is also what GetItemIndexNumber returns for a
				// page type outside the three lists.
				if (0 == index)
				{
					itemQueueIndex += 1;
					continue;
				}

				ExchangeItemData data;

				// A queued key with no details in the map is skipped rather than failing the whole
				// page.
				if (this.itemDataMap.ContainsKey(index))
				{
					data = this.itemDataMap[index];
				}
				else
				{
					itemQueueIndex += 1;
					continue;
				}

				//獲得時間
				if (DateTime.MinValue != data.createTime)
				{
					// DateTime.MinValue is the unset value from ExchangeItemData's constructor, so
					// it is shown as placeholder text. The dt fields below still carry the raw
					// value, MinValue included.
					section.createTime = data.createTime.ToString();
				}
				else
				{
					section.createTime = "DATE ERROR";
				}
				
				section.dtCreateTime = data.createTime;
			
				//PrizeName
				var pcode = new PrizeCode(data.itemName);
				// The PrizeCode flags are tested in this order and the first true one picks the
				// label. Money, diamond and gold prizes get a fixed label plus the amount, vitem
				// prizes get prizeName plus the amount, and anything else shows prizeName alone;
				// onlyPrizeName is the label without the amount.
				if (pcode.isMoney)
				{
                    section.prizeName = "i幣 " + data.itemAmount + " 枚";
                    section.onlyPrizeName = "i幣";
				}
                else if (pcode.isDiamond)
                {
                    section.prizeName = "鑽石 " + data.itemAmount + " 顆";
                    section.onlyPrizeName = "鑽石";
                }
                else if (pcode.isGold)
                {
                    section.prizeName = "金幣 " + data.itemAmount + " 枚";
                    section.onlyPrizeName = "金幣";
                }
                else if (pcode.isVitem)
                {
                    section.prizeName = data.prizeName + " " + data.itemAmount + " 顆";
                    section.onlyPrizeName = data.prizeName;
                }
				else
				{
					section.prizeName = data.prizeName;
					section.onlyPrizeName = data.prizeName;
				}
                section.prizeAmount = data.itemAmount;

				//發放來源
				section.gainSource = data.gainSource;

				//過期時間
				if (data.getDeadline != DateTime.MinValue)
				{
					section.getDeadLine = data.getDeadline.ToString();
				}
				else
				{
					// Unlike the create and get times, an unset deadline is shown as the
					// no-deadline text rather than as an error.
					section.getDeadLine = "無期限";
				}
				section.dtGetDeadLine = data.getDeadline;

				//領取時間
				if (data.getTime != DateTime.MinValue)
				{
					section.getTime = data.getTime.ToString();
				}
				else
				{
					section.getTime = "DATE ERROR";
				}
				section.dtGetTime = data.getTime;

				// prizeIndex is the record's own indexNo as decimal text, and prizeCode is the raw
				// item code that was handed to PrizeCode.
				section.prizeIndex = data.indexNo.ToString();

				section.prizeCode = data.itemName;

				list.Add(section);
				itemQueueIndex += 1;
			} // while

			return list;
		}

		/// <summary>
		/// The position must lie within the chosen list, or List indexing throws
		/// ArgumentOutOfRangeException. An unknown page type gives 0, which callers treat as no
		/// entry.
		/// </summary>
		private int GetItemIndexNumber(PageType type, int index)
		{
			switch(type)
			{
				case PageType.NOT_YET:
					return (int)this.m_notYetItems[index];
					
				case PageType.ALREADY:
					return (int)this.m_alreadyItems[index];
					
				case PageType.OVERDUE:
					return (int)this.m_overdueItems[index];
				
				default:
                    return 0;
			} // switch
		}
		
		/// <summary>
		/// Gives 0 for a page type outside the three lists, which makes GetRetrieveSectionList
		/// return nothing for it.
		/// </summary>
		internal int GetItemAmount(PageType type)
		{
			switch(type)
			{
				case PageType.NOT_YET:
					return this.m_notYetItems.Count;
					
				case PageType.ALREADY:
					return this.m_alreadyItems.Count;
					
				case PageType.OVERDUE:
					return this.m_overdueItems.Count;
				
				default:
					return 0;
			} // switch
		}
		
		/// <summary>
		/// Linear search for a key's position, giving -1 when it is absent. The Set*ItemData
		/// methods use it to ignore keys that are already queued, and CheckNotyetIsOverdue uses it
		/// to find an entry's overdue page.
		/// </summary>
		internal int GetItemQueueIndex(PageType type, uint index)
		{
			int size = GetItemAmount(type);
			
			for (int i = 0 ; i < size ; i++)
			{
				if (index == GetItemIndexNumber(type, i))
				{
					return i;
				}
			}
			return -1;
		}
	
		/// <summary>
		/// Removes by queue position, not by key. It returns false only for an unknown page type;
		/// an out-of-range position throws from List.RemoveAt.
		/// </summary>
		internal bool DeleteQueueIndex(PageType type, int index)
		{
			switch(type)
			{
				case PageType.NOT_YET:
					m_notYetItems.RemoveAt(index);
					return true;
					
				case PageType.ALREADY:
					m_alreadyItems.RemoveAt(index);
					return true;
					
				case PageType.OVERDUE:
					m_overdueItems.RemoveAt(index);
					return true;
				
				default:
					return false;
			} // switch
		}

		/// <summary>
		/// Inserts the key before the first entry with an earlier createTime, keeping the list
		/// latest-first; an entry with an equal time goes after the existing ones. Example: with
		/// 10:00 and 08:00 queued, a 09:00 entry goes in at position 1. A key already queued is
		/// left where it is.
		/// </summary>
		internal void SetNotYetItemData(uint indexNo)
		{
			if (this.GetItemQueueIndex(PageType.NOT_YET, indexNo) != -1)
			{
				return;
			}
			
			ExchangeItemData data = this.itemDataMap[indexNo];

			for (int i = 0 ; i < this.m_notYetItems.Count ; i++)
			{
				if (data.createTime > this.itemDataMap[this.m_notYetItems[i]].createTime)
				{
					this.m_notYetItems.Insert(i, indexNo);
					return;
				}
			}

			this.m_notYetItems.Add(indexNo);
		}

		/// <summary>
		/// Same ordered insert as SetNotYetItemData, but ordered by getTime; indexNo and every
		/// queued key must be in itemDataMap.
		/// </summary>
		internal void SetAlreadyItemData(uint indexNo)
		{
			if (this.GetItemQueueIndex(PageType.ALREADY, indexNo) != -1)
			{
				return;
			}
			
			ExchangeItemData data = itemDataMap[indexNo];
			
			for (int i = 0; i < this.m_alreadyItems.Count; i++)
			{
				if (data.getTime > this.itemDataMap[this.m_alreadyItems[i]].getTime)
				{
					this.m_alreadyItems.Insert(i, indexNo);
					return;
				}
			}

			this.m_alreadyItems.Add(indexNo);
		}

		/// <summary>
		/// Same ordered insert, ordered by getDeadline, so the latest deadlines come first.
		/// </summary>
		internal void SetOverdueItemData(uint indexNo)
		{
			if (this.GetItemQueueIndex(PageType.OVERDUE, indexNo) != -1)
			{
				return;
			}
			
			ExchangeItemData data = itemDataMap[indexNo];
			
			for (int i = 0; i < this.m_overdueItems.Count; i++)
			{
				if (data.getDeadline > this.itemDataMap[this.m_overdueItems[i]].getDeadline)
				{
					this.m_overdueItems.Insert(i, indexNo);
					return;
				}
			}

			this.m_overdueItems.Add(indexNo);
		}

		// 檢查尚未領取的資料是否過期
		internal void CheckNotyetIsOverdue()
		{
			// The bound is re-read on every pass because entries are removed inside the loop.
			for (int itemQueueIndex = 0; itemQueueIndex < this.GetItemAmount(PageType.NOT_YET); itemQueueIndex++)
			{

				int index = this.GetItemIndexNumber(PageType.NOT_YET, itemQueueIndex);
				
				// Key 0 has no record, so it is skipped before the map lookup.
				if (1 > index) continue;
				
				ExchangeItemData data = this.itemDataMap[(uint)index];
		
				//過期日期小於現在時間
				if (DateTime.Now > data.getDeadline && data.getDeadline != DateTime.MinValue)
				{
					// Only entries with a real deadline earlier than the local time now expire;
					// MinValue means no deadline and never expires. The entry is queued as overdue
					// before it is removed here, so both lists are already updated when the events
					// fire.
					this.SetOverdueItemData(data.indexNo);
					this.DeleteQueueIndex(PageType.NOT_YET, itemQueueIndex);

					// 若該獎勵於目前的已過期頁面上 就會進行加入項目的條件
					int overduePagenumber = GetItemQueueIndex(PageType.OVERDUE, data.indexNo);
					if( overduePagenumber != -1)
					{
						// Pages hold seven entries and are numbered from 1: an overdue position of
						// 8 is page 2, because 1 + 8 / 7 = 2.
						AddItemEvent(PageType.OVERDUE, 1 + (overduePagenumber / 7));
					}

					// The removed entry's old position gives the not-yet page that changed; for
					// example, position 7 is page 2.
					this.RemoveItemEvent(PageType.NOT_YET , 1 + (itemQueueIndex / 7));
					itemQueueIndex--;	// the next item has moved into this place
				}
			}
		}

		/// <summary>
		/// Shared signature of both events: the list that changed and its 1-based page number.
		/// </summary>
		internal delegate void UpdateEventHandler(PageType pageType, int pageNumber);
	}

	// 已經領取的獎勵
	public class AttainIcoin : Serializable
	{
		public AttainIcoin()
		{
			totalIcoin = 0;
			count = 0;
		}

        public int totalIcoin { get; set; }
        public int count { get; set; }

        /// <summary>
        /// Values are written in this order, so the reading side must read total before count.
        /// </summary>
        public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<int>(() => this.totalIcoin);
			info.AddValue<int>(() => this.count);
		}
	}

	// 已經領取的獎勵
	public class AttainMoney : Serializable
	{
		public AttainMoney()
		{
			totalIcoin = 0;
			countIcoin = 0;
            totalGold = 0;
            countGold = 0;
		}

        public int totalIcoin { get; set; }
        public int countIcoin { get; set; }
        public int totalGold { get; set; }
        public int countGold { get; set; }

        /// <summary>
        /// Wire order is total and count for icoin first, then for gold.
        /// </summary>
        public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<int>(() => this.totalIcoin);
			info.AddValue<int>(() => this.countIcoin);
            info.AddValue<int>(() => this.totalGold);
			info.AddValue<int>(() => this.countGold);
		}
		
	}

	// 到期交易資訊
	public class ExpiredTradingInfo : Serializable
	{
		public ExpiredTradingInfo()
		{
			tradeIndex = 0;
			chestIndex = 0;
		}

		public uint tradeIndex { get; set; }	 //trading_record id
		public uint chestIndex { get; set; }     //獎勵索引

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<uint>(() => this.tradeIndex);
			info.AddValue<uint>(() => this.chestIndex);
		}
	}
	
	// 領取獎勵結果(一筆)
	public class GetPrizeItemResultContent : Serializable
	{
		public GetPrizeItemResultContent()
		{
			getResult = ExchangeRequestResultType.SUCCESS;
			prizeId = 0;
		}

        public ExchangeRequestResultType getResult { get; set; }	//領取結果
        public uint prizeId { get; set; }						//什麼東西的結果
		
		/// <summary>
		/// getResult starts as SUCCESS, so an entry sent without setting it reports success.
		/// </summary>
		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<ExchangeRequestResultType>(() => this.getResult);
            info.AddValue<uint>(() => this.prizeId);
		}
	}

	// 領取獎勵結果
	public class GetPrizeItemResult : Serializable
	{
		public GetPrizeItemResult()
		{
            // The array always has seven slots, which start as null, and GetObjectData writes it
            // with that same fixed length.
            itemList = new GetPrizeItemResultContent[MAX_ITEM_LIST_LENGHT];
		}

		//領取結果清單
        public GetPrizeItemResultContent[] itemList { get; private set; }
		
		private const short MAX_ITEM_LIST_LENGHT = 7;

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<GetPrizeItemResultContent[]>(() => this.itemList, MAX_ITEM_LIST_LENGHT);
		}
	}

	// 領取prize條目
	public class PrizeItemContent : Serializable
	{
		/// <summary>
		/// deadlineType starts at 0, which equals PD_NO_DEADLINE.
		/// </summary>
		public const byte PD_NO_DEADLINE = 0;
		public const byte PD_HAS_DEADLINE = 1;

		public PrizeItemContent()
		{
			prizeId = 0;
			prizeItemIndex = string.Empty;
			itemCount = 0;
			hasGotton = false;
			getFrom = string.Empty;
			createTime = DateTime.MinValue;
			getTime = DateTime.MinValue;
			deadline = DateTime.MinValue;
			deadlineType = 0;
		}

        public uint prizeId { get; set; }			//獎勵資料DB的index
        public string prizeItemIndex { get; set; }	//寶物代號
        public uint itemCount { get; set; }			//寶物數量
        public bool hasGotton { get; set; }			//這個是有沒有領取過的旗標
        public string getFrom { get; set; }
        public DateTime createTime { get; set; }
        public DateTime getTime { get; set; }
        public DateTime deadline { get; set; }
        public byte deadlineType { get; set; }
		
		/// <summary>
		/// Field order here is the wire order. prizeItemIndex is written as a narrow string and
		/// getFrom as a wide one, so the reader must match both the order and each string width.
		/// </summary>
		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<uint>(() => this.prizeId);
			info.AddValue<string>(() => this.prizeItemIndex, StringType.NARROW);
            info.AddValue<uint>(() => this.itemCount);
    		info.AddValue<bool>(() => this.hasGotton);
            info.AddValue<string>(() => this.getFrom, StringType.WIDE);
            info.AddValue<DateTime>(() => this.createTime);
            info.AddValue<DateTime>(() => this.getTime);
			info.AddValue<DateTime>(() => deadline);
			info.AddValue<byte>(() => deadlineType);
		}
	}

	// 刪除獎勵資料的結果(條目)
	public class RemovePrizeResult : Serializable
	{
		public RemovePrizeResult()
		{
			prizeId = 0;
			isSuccess = false;
		}

        public uint prizeId { get; set; }	//什麼東西
        public bool isSuccess { get; set; }	//進行刪除後是否成功
		
		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<uint>(() => prizeId);
			info.AddValue<bool>(() => isSuccess);    
		}
	}

	// 刪除獎勵資料的結果
	public class RemovePrizeResultInfo : Serializable
	{
		public RemovePrizeResultInfo()
		{
			resultList = new List<RemovePrizeResult>();
		}
		
		//刪除項目清單
		public List<RemovePrizeResult> resultList { get; private set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<List<RemovePrizeResult>>(() => resultList);
		}
	}

	// 要求領取prize
	public class ReqPrizeIds : Serializable
	{
		public ReqPrizeIds()
		{
			// The array always has seven slots, which stay 0 until set, and it is written with
			// that fixed length.
			prizeIdList = new uint[MAX_ID_LIST_LENGHT];
		}

		//交易項目索引，即a_prize_info.serial_no
		public uint[] prizeIdList { get; private set; }
		
		private const short MAX_ID_LIST_LENGHT = 7;

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue<uint[]>(() => this.prizeIdList, MAX_ID_LIST_LENGHT);
		}
	}

	// 用戶交易表
	public class ExchangeItemData
	{
		/// <summary>
		/// MinValue is the unset value for all three times; GetRetrieveSectionList and
		/// CheckNotyetIsOverdue test for exactly this value.
		/// </summary>
		public ExchangeItemData()
		{
			indexNo = 0;
			createTime = DateTime.MinValue;;
			getDeadline = DateTime.MinValue;
			getTime = DateTime.MinValue;
			itemAmount = 0;
			itemName = string.Empty;
			gainSource = string.Empty;
			prizeName = string.Empty;
		}

        public uint indexNo { get; set; }		//trading record
        public DateTime createTime { get; set; }
        public DateTime getDeadline { get; set; }
        public DateTime getTime { get; set; }
        public uint itemAmount { get; set; }
        public string itemName { get; set; }
        public string gainSource { get; set; }
        public string prizeName { get; set; }
	}

	// 獎勵過期索引
	public class GetData
	{
		public GetData()
		{
			indexNo = 0;
			result = RequestResultType.NULL;
		}

        public uint indexNo { get; set; }		//trading record
        public RequestResultType result { get; set; }
	}

	// Section 
	public class RetrieveSection
	{
		/// <summary>
		/// The string fields hold display text built by GetRetrieveSectionList; the dt fields and
		/// prizeAmount carry the raw values behind that text.
		/// </summary>
		public RetrieveSection ()
		{
			createTime = String.Empty;
			prizeName = String.Empty;
			gainSource = String.Empty;
			getDeadLine = String.Empty;
			getTime = String.Empty;
			prizeIndex = String.Empty;
			prizeCode = String.Empty;

			dtCreateTime = DateTime.MinValue;
			dtGetTime = DateTime.MinValue;
			dtGetDeadLine = DateTime.MinValue;
			onlyPrizeName = string.Empty;
			prizeAmount = 0;
		}
		
        public string createTime { get; set; }
        public string prizeName { get; set; }
        public string gainSource { get; set; }
        public string getDeadLine { get; set; }
        public string getTime { get; set; }
		
        public string prizeIndex { get; set; }
        public string prizeCode { get; set; }
        public DateTime dtCreateTime { get; set; }
        public DateTime dtGetTime { get; set; }
        public DateTime dtGetDeadLine { get; set; }
        public string onlyPrizeName { get; set; }
        public uint prizeAmount { get; set; }
	}

	public class Receipt
	{
		public Receipt ()
		{
		}

        public int vitemCount { get; set; }
        public int goldCount { get; set; }
        public int goldTotal { get; set; }
        public int icoinCount { get; set; }
        public int icoinTotal { get; set; }
        public int playerIcoin { get; set; }
        public int errorCount { get; set; }
        public bool isClientSendRequestInitiatively { get; set; }
        /// <summary>
        /// The empty constructor leaves dataMap null until it is assigned.
        /// </summary>
        public Dictionary<uint, GetData> dataMap { get; set; }
	}

	//Player picks up the prize information
	class PlayerGetData
	{
		public PlayerGetData()
		{
			playerIcoin = 0;
			totalIcoin = 0;
			countIcoin = 0;

			totalGold = 0;
			countGold = 0;
		}

        public int playerIcoin { get; set; }
        public int totalIcoin { get; set; }
        public int countIcoin { get; set; }
        public int totalGold { get; set; }
        public int countGold { get; set; }
	}

	// 交易結果(交易成功或失敗)
	class ExchangeRequestResult
	{
		public ExchangeRequestResult()
		{
			// Both arrays have seven slots, holding default values until they are filled.
			index = new uint[7];
			result = new ExchangeRequestResultType[7];
		}

		public uint[] index { get; private set; }
		public ExchangeRequestResultType[] result { get; private set; }
	}
}
