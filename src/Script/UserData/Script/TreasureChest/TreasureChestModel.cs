/*
 * Keeps a client-side copy of the player's treasure chests, chest keys, grid limit and the market
 * listings of chests for sale, and keeps that copy in step with the finance service. Public
 * Request methods send commands through the service client created in the constructor. Every reply
 * comes back through OnCommand, which routes it to a handler that updates the local collections
 * and then raises one of the events bound by Initial. Two bitmasks link the two sides.
 * m_requestingFlag stops a query from being sent again while it is open, and m_receivingOverFlag
 * records which data has arrived at least once, so the first full load raises no "new" events.
 * CheckIfChestsExpired depends on the clock offset that RequestServerTime obtains.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Ishtar;
using Bralefen.Common;
using Bralefen.Types;
using Bralefen.Serialization;
using Bralefen.Protocols;
using Bralefen.Protocols.Conversions;

namespace Bralefen.User.TreasureChest
{
	/// <summary>
	/// Plain event model with no threading of its own, so all reads and writes of its collections
	/// are expected to happen on the thread that delivers server commands and calls the public
	/// methods.
	/// </summary>
	public class TreasureChestModel {

		// -------------------------------------------------------------------------
		// 宣言
		// -------------------------------------------------------------------------
		public delegate void ResponseEvent (TreasureChestResponse chestResponse);
		/// <summary>
		/// Update events carry an index and kind where they apply; handlers that build a default
		/// TreasureChestUpdate use it only as a bare "data changed" signal.
		/// </summary>
		public delegate void UpdateEvent (TreasureChestUpdate chestUpdate);

		public event ResponseEvent OnChestDeleted;
		public event ResponseEvent OnChestMoved;
		public event ResponseEvent OnChestBought;
		public event ResponseEvent OnChestOpened;
		public event ResponseEvent OnChestSold;
		public event ResponseEvent OnChestSoldCancel;
		public event UpdateEvent OnChestNewed;
		public event UpdateEvent OnChestExpired;
		public event UpdateEvent OnChestBeBought;
		public event UpdateEvent OnKeyNewed;
		public event UpdateEvent OnGridUpdated;
		public event UpdateEvent OnChestUpdated;
		public event UpdateEvent OnKeyUpdated;
		public event UpdateEvent OnTradingUpdated;

		/// <summary>
		/// Created once in the constructor with OnCommand as its callback, so every finance-service
		/// reply for this user passes through this model.
		/// </summary>
		private IServiceClientForUser 	m_serviceClient;

		// for TreasureChest UI
		private MaxGrid m_maxGrid							    = new MaxGrid();		// 上限
		/// <summary>
		/// Chests keyed by index that are in use; opening a chest and moving a temporary chest both
		/// act on this set.
		/// </summary>
		private Chests m_chests									= new Chests();         // 鍵に対応した箱
		/// <summary>
		/// Chests received with isUsed false; moving one sets isUsed and transfers it to m_chests.
		/// </summary>
		private Chests m_chestsTemporary						= new Chests();         // 未使用の箱
		/// <summary>
		/// Filled from server data marked expired and by CheckIfChestsExpired, which moves chests
		/// out of the other two sets.
		/// </summary>
		private Chests m_chestsExpired							= new Chests();         // 期限切れの箱
		/// <summary>
		/// Key counts indexed by the kind cast to int; the constructor adds one zero per kind, so
		/// the list is never empty.
		/// </summary>
		private List<uint> m_keys 								= new List<uint>();     // 鍵
		// for TreasureChestTrading UI
		private Dictionary<uint, Trading> m_tradingMap			= new Dictionary<uint, Trading>();
		/// <summary>
		/// Cached snapshot of m_tradingMap values, rebuilt by the tradingList getter only when
		/// m_updateTradingList is set.
		/// </summary>
		private List<Trading> m_tradingList						= new List<Trading>();
		/// <summary>
		/// Kind of the trading list last requested; MAX means nothing has been requested yet.
		/// Replies for any other kind are discarded, and NONE makes sell acks add their chest to
		/// the local list whatever its kind.
		/// </summary>
		private TreasureChestKind m_requestTradingListChestKind = TreasureChestKind.MAX;
		/// <summary>
		/// Dirty flag set whenever m_tradingMap changes, so the snapshot is rebuilt lazily rather
		/// than on every change.
		/// </summary>
		private bool m_updateTradingList 						= false;

		// Time
		private DateTime m_serverTime							= DateTime.MinValue;
		/// <summary>
		/// Local clock minus server clock, taken when the server time reply arrives; subtracting it
		/// from DateTime.Now gives an estimate of server time.
		/// </summary>
		private TimeSpan m_diffTime 							= new TimeSpan(0);
		/// <summary>
		/// Bitmask of queries in flight, used to drop repeat requests; only the TRADING_LIST bit is
		/// cleared in this class, in OnReceiveTradingList.
		/// </summary>
		private uint m_requestingFlag 							= 0;
		/// <summary>
		/// Bitmask of data types received at least once; CheckIfChestsExpired waits for
		/// SERVER_TIME, and the chest and key handlers use it to skip "new" events on the first
		/// load.
		/// </summary>
		private uint m_receivingOverFlag						= 0;
		/// <summary>
		/// Set only by RequestServerTime, so OnReceiveServerTime ignores time replies this model
		/// did not ask for.
		/// </summary>
		private bool m_requestServerTime						= false;

		// Receiver
		private SequenceCommandReceiver<TreasureChest, EmptyType> m_chestsReceiver 					= new SequenceCommandReceiver<TreasureChest, EmptyType>();
		/// <summary>
		/// Collects a trading list sent across several commands; its extra value is the chest kind
		/// the list belongs to.
		/// </summary>
		private SequenceCommandReceiver<Trading, TreasureChestKind> m_tradingListReceiver 			= new SequenceCommandReceiver<Trading, TreasureChestKind>();
		private SequenceCommandReceiver<Bralefen.User.Finance.ExpiredTradingInfo, EmptyType> m_expiredTradingReceiver = new SequenceCommandReceiver<Bralefen.User.Finance.ExpiredTradingInfo, EmptyType>();

		/// <summary>
		/// Creating the service client here means replies can reach OnCommand before Initial binds
		/// any handlers, so every event is null-checked before it is raised.
		/// </summary>
		public TreasureChestModel(IUserClient userClinet) {
			m_serviceClient = userClinet.CreateServiceClient(ServiceType.FINANCE, OnCommand);

			// Adds one zero count for each kind value from NONE up to, but not including, byte
			// value 6; later code indexes m_keys by a kind cast to int, so a kind outside these
			// entries throws ArgumentOutOfRangeException.
			for(TreasureChestKind kind = TreasureChestKind.NONE; (byte) kind < 6; kind++) {
				m_keys.Add(0);
			}
		}

		/// <summary>
		/// Subscribes the handler to all 14 events; calling it twice with the same handler
		/// subscribes it twice, so each event then calls it twice.
		/// </summary>
		public void Initial(ITreasureChestHandler handle) {
			this.OnChestDeleted += handle.OnChestDeleted;
			this.OnChestMoved += handle.OnChestMoved;
			this.OnChestBought += handle.OnChestBought;
			this.OnChestOpened += handle.OnChestOpened;
			this.OnChestSold += handle.OnChestSold;
			this.OnChestSoldCancel += handle.OnChestSoldCancel;
			this.OnChestNewed += handle.OnChestNewed;
			this.OnChestExpired += handle.OnChestExpired;
			this.OnChestBeBought += handle.OnChestBeBought;
			this.OnKeyNewed += handle.OnKeyNewed;
			this.OnGridUpdated += handle.OnGridUpdated;
			this.OnChestUpdated += handle.OnChestUpdated;
			this.OnKeyUpdated += handle.OnKeyUpdated;
			this.OnTradingUpdated += handle.OnTradingUpdated;
		}

		// -------------------------------------------------------------------------
		// Request
		// -------------------------------------------------------------------------
		public void RequestServerTime() {
			// Sends only when the SERVER_TIME bit is not already set in the requesting mask, and
			// sets that bit first so repeat calls are dropped.
			if(MatchFlagsHelper.Forbid(m_requestingFlag, TreasureModelFlag.SERVER_TIME)) {
				m_requestingFlag |= (uint) TreasureModelFlag.SERVER_TIME;
				m_requestServerTime = true;
				SendCommand(FinanceUserToServiceCommandType.QUERY_TIME);
			}
		}

		public void RequestMaxGrid() {
			// The max-grid query goes out as the TREASURE_CHEST_MIN command type, and the server
			// replies with the same type, which OnTreasureChestCommand routes to OnReceiveMaxGrid.
			if(MatchFlagsHelper.Forbid(m_requestingFlag, TreasureModelFlag.MAX_GRID)) {
				m_requestingFlag |= (uint) TreasureModelFlag.MAX_GRID;
				SendCommand(FinanceUserToServiceCommandType.TREASURE_CHEST_MIN);
			}
		}


		public void RequestChests() {
			if(MatchFlagsHelper.Forbid(m_requestingFlag, TreasureModelFlag.CHESTS)) {
				m_requestingFlag |= (uint) TreasureModelFlag.CHESTS;
				SendCommand(FinanceUserToServiceCommandType.TREASURE_CHEST_REQUEST_CHESTES);
			}
		}

		public void RequestKeys() {
			if(MatchFlagsHelper.Forbid(m_requestingFlag, TreasureModelFlag.KEYS)) {
				m_requestingFlag |= (uint) TreasureModelFlag.KEYS;
				SendCommand(FinanceUserToServiceCommandType.TREASURE_CHEST_REQUEST_KEYS);
			}
		}

		public void RequestTradingList(TreasureChestKind kind) {
			if(MatchFlagsHelper.Forbid(m_requestingFlag, TreasureModelFlag.TRADING_LIST)) {
				m_requestingFlag |= (uint) TreasureModelFlag.TRADING_LIST;
				// The kind is stored before sending so that OnReceiveTradingList can reject a
				// completed list for any other kind.
				m_requestTradingListChestKind = kind;
				SendCommandWithChestKind(FinanceUserToServiceCommandType.TREASURE_CHEST_REQUEST_TRADING_LIST, kind);
			}
		}


		/// <summary>
		/// The chest operations carry no in-flight guard, so each call sends a command; every
		/// result arrives later as an ack through OnTreasureChestCommand.
		/// </summary>
		public void RequestOpenChest(uint chestIndex) {
			SendCommandWithChestIndex(FinanceUserToServiceCommandType.TREASURE_CHEST_OPEN_CHEST, chestIndex);
		}

		public void RequestMoveChest(uint chestIndex) {
			SendCommandWithChestIndex(FinanceUserToServiceCommandType.TREASURE_CHEST_MOVE_CHEST, chestIndex);
		}

		public void RequestDeleteChest(uint chestIndex) {
			SendCommandWithChestIndex(FinanceUserToServiceCommandType.TREASURE_CHEST_DELETE_CHEST, chestIndex);
		}

		public void RequestBuyChest(uint chestIndex) {
			SendCommandWithChestIndex(FinanceUserToServiceCommandType.TREASURE_CHEST_BUY_CHEST, chestIndex);
		}

		public void RequestSellChest(uint chestIndex) {
			SendCommandWithChestIndex(FinanceUserToServiceCommandType.TREASURE_CHEST_SELL_CHEST, chestIndex);
		}

		public void RequestCancelSellChest(uint chestIndex) {
			SendCommandWithChestIndex(FinanceUserToServiceCommandType.TREASURE_CHEST_CANCEL_SELL_CHEST, chestIndex);
		}

		// -------------------------------------------------------------------------
		// Getter & Setter
		// -------------------------------------------------------------------------
		// for UI
		public List<TreasureChest> chests {
			// Returns what Chests.Get returns; the expiry check and the ack handlers change these
			// sets later.
			get { return m_chests.Get(); }
		}

		public List<TreasureChest> chestsTemporary {
			get { return m_chestsTemporary.Get(); }
		}

		public List<TreasureChest> chestsExpired {
			get { return m_chestsExpired.Get(); }
		}

		public uint maxGrid {
			get { return m_maxGrid.amount; }
		}

		public List<uint> keys {
			get { return m_keys; }
		}

		/// <summary>
		/// Rebuilds only when the map changed since the last read, otherwise returns the same list
		/// instance. Its order follows the dictionary's enumeration order, which is not sorted by
		/// chest or trading index.
		/// </summary>
		public List<Trading> tradingList {
			get {
				if(m_updateTradingList) {
					m_tradingList = new List<Trading>();
					foreach(KeyValuePair<uint, Trading> element in m_tradingMap) {
						m_tradingList.Add(element.Value);
					}
					m_updateTradingList = false;
				}
				return m_tradingList;
			}
		}

		// -------------------------------------------------------------------------
		// for server
		// -------------------------------------------------------------------------
		public void CheckIfChestsExpired() {
			// Returns without doing anything until a server time reply has set m_diffTime, because
			// the comparison needs server-relative time.
			if(!MatchFlagsHelper.Match(m_receivingOverFlag, TreasureModelFlag.SERVER_TIME)) {
				return;
			}

			// Worked example: if the reply set the local clock 5 s ahead of the server, a local
			// reading of 12:10:05 gives now = 12:10:00 in server time.
			DateTime now = DateTime.Now - m_diffTime;
			// Expired chests are gathered here and removed only after each loop ends, so the list
			// being enumerated is not changed during the loop.
			List<TreasureChest> removalChests = new List<TreasureChest>();

			foreach(TreasureChest chest in m_chests.Get()) {
				// Strictly later than endTime, so a chest whose end time equals now stays put
				// until the next call.
				if(now > chest.endTime) {
					m_chestsExpired.UnshiftChest(chest);
					removalChests.Add(chest);
				}
			}

			foreach(TreasureChest chest in removalChests) {
				m_chests.RemoveChest(chest);
			}
			removalChests.Clear();

			// The same pass over temporary chests reuses the cleared removal list; chests from
			// both sets end up in m_chestsExpired.
			foreach(TreasureChest chest in m_chestsTemporary.Get()) {
				if(now > chest.endTime) {
					m_chestsExpired.UnshiftChest(chest);
					removalChests.Add(chest);
				}
			}

			foreach(TreasureChest chest in removalChests) {
				m_chestsTemporary.RemoveChest(chest);
			}
			removalChests.Clear();
		}

		// -------------------------------------------------------------------------
		// for request
		// -------------------------------------------------------------------------
		private void SendCommand(FinanceUserToServiceCommandType type) {
			// Command carrying only the type byte, used for queries that take no argument.
			Command command = new Command((byte) type);
			m_serviceClient.SendCommand(command);
		}

		private void SendCommandWithChestKind(FinanceUserToServiceCommandType type, TreasureChestKind kind) {
			// The kind goes out as a single byte after the command type.
			Command command = new Command((byte) type, (byte) kind);
			m_serviceClient.SendCommand(command);
		}

		private void SendCommandWithChestIndex(FinanceUserToServiceCommandType type, uint chestIndex) {
			// The chest index goes out as a uint argument; the server echoes it in the operation
			// ack.
			Command command = new Command((byte) type, chestIndex);
			m_serviceClient.SendCommand(command);
		}

		// -------------------------------------------------------------------------
		// for response
		// -------------------------------------------------------------------------
		/// <summary>
		/// サーバからのレスポンス
		/// </summary>
		private void OnCommand(Command command) {
			// Server time is handled first and returns at once, so even a type value inside the
			// chest range below is never handled twice.
			switch((FinanceServiceToUserCommandType) command.type) {
			case FinanceServiceToUserCommandType.SERVER_TIME :
				OnReceiveServerTime(command);
				return;
			}

			// Only types 128 to 159 go to chest handling; all other finance types are ignored here
			// without a log entry.
			if(128 <= command.type && 159 >= command.type) {
				OnTreasureChestCommand(command);
			}
		}

		private void OnReceiveServerTime(Command command) {
			// Drops replies this model did not ask for; the flag is cleared at once, so a
			// duplicate reply is also dropped.
			if(!m_requestServerTime) {
				return;
			}
			m_requestServerTime = false;

			m_receivingOverFlag |= (uint) TreasureModelFlag.SERVER_TIME;
			// The same server reading is kept in m_serverTime, and the offset is taken right after
			// it is read so network delay is the main error in m_diffTime.
			m_serverTime = command.ReadObject<DateTime>();
			m_diffTime = DateTime.Now - m_serverTime;
		}

		/// <summary>
		/// TreasureChestのレスポンス処理
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnTreasureChestCommand(Command command) {
			switch((FinanceServiceToUserCommandType) command.type) {
				case FinanceServiceToUserCommandType.TREASURE_CHEST_MIN :
					OnReceiveMaxGrid(command);
					break;
				case FinanceServiceToUserCommandType.TREASURE_CHEST_REQUEST_CHESTS_ACK :
					OnReceiveChests(command);
					break;
				case FinanceServiceToUserCommandType.TREASURE_CHEST_REQUEST_KEYS_ACK :
					OnReceiveKeys(command);
					break;
				case FinanceServiceToUserCommandType.TREASURE_CHEST_REQUEST_TRADING_LIST_ACK :
					OnReceiveTradingList(command);
					break;
				case FinanceServiceToUserCommandType.TREASURE_CHEST_DELETE_CHEST_ACK :
					OnReceiveTreasureChestDeleteAck(command);
					break;
				case FinanceServiceToUserCommandType.TREASURE_CHEST_OPEN_CHEST_ACK :
					OnReceiveTreasureChestOpenAck(command);
					break;
				case FinanceServiceToUserCommandType.TREASURE_CHEST_MOVE_CHEST_ACK :
					OnReceiveTreasureChestMoveAck(command);
					break;
				case FinanceServiceToUserCommandType.TREASURE_CHEST_BUY_CHEST_ACK :
					OnReceiveTreasureChestBuyAck(command);
					break;
				case FinanceServiceToUserCommandType.TREASURE_CHEST_SELL_CHEST_ACK :
					OnReceiveTreasureChestSellAck(command);
					break;
				case FinanceServiceToUserCommandType.TREASURE_CHEST_CANCEL_SELL_CHEST_ACK :
					OnReceiveTreasureChestCancelSellAck(command);
					break;
				case FinanceServiceToUserCommandType.TREASURE_CHEST_SOLD_NOTIFY :
					OnReceiveChestSoldNotice(command);
					break;
				case FinanceServiceToUserCommandType.TREASURE_CHEST_GRID_ADDED_NOTIFY :
					OnReceiveGridAddedNotice(command);
					break;
				case FinanceServiceToUserCommandType.TREASURE_CHEST_TRADING_EXPIRED_NOTIFY :
					OnReceiveExpiredTradingNotice(command);
					break;
				default :
					// Types in the 128 to 159 range with no case here are logged as a warning and
					// dropped.
					Tracer.WriteWarn("Unknown TreasureBox command type: " + command.type);
					break;
			}
		}

		private void OnReceiveMaxGrid(Command command) {
			// Replaces the grid limit with the server's absolute value, whereas
			// OnReceiveGridAddedNotice adds to it.
			m_maxGrid.amount = command.ReadUint32();
			m_receivingOverFlag |= (uint) TreasureModelFlag.MAX_GRID;

			if(this.OnGridUpdated != null) {
				TreasureChestUpdate chestUpdate = new TreasureChestUpdate();
				this.OnGridUpdated(chestUpdate);
			}
		}

		/// <summary>
		/// 宝箱一覧を取得する
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnReceiveChests(Command command) {
			// Processing goes on only when Receive returns true; otherwise this part has been
			// taken in and the method waits for later commands.
			if(!m_chestsReceiver.Receive(command)) {
				return;
			}

			List<TreasureChest> chestList = new List<TreasureChest>();
			m_chestsReceiver.AssignTo(chestList);

			// Merges by index rather than replacing the sets, so chests already held are updated
			// and chests missing from the reply are not removed.
			foreach(TreasureChest chest in chestList) {
				if(chest.isExpired) {
					if(!m_chestsExpired.IsExist(chest.index)) {
						m_chestsExpired.AddChest(chest);
					} else {
						m_chestsExpired.UpdateChest(chest);
					}
					continue;
				}

				if(chest.isUsed) {
					if(!m_chests.IsExist(chest.index)) {
						m_chests.AddChest(chest);
						// OnChestNewed fires only when the CHESTS bit was already set before this
						// reply, so the first full load raises no per-chest events.
						if(MatchFlagsHelper.Match(m_receivingOverFlag, TreasureModelFlag.CHESTS) && this.OnChestNewed != null) {
							TreasureChestUpdate chestUpdate = new TreasureChestUpdate(chest.index, ((byte) chest.kind));
							this.OnChestNewed(chestUpdate);
						}
					} else {
						m_chests.UpdateChest(chest);
					}
				} else {
					if(!m_chestsTemporary.IsExist(chest.index)) {
						m_chestsTemporary.AddChest(chest);
						if(MatchFlagsHelper.Match(m_receivingOverFlag, TreasureModelFlag.CHESTS) && this.OnChestNewed != null) {
							TreasureChestUpdate chestUpdate = new TreasureChestUpdate(chest.index, ((byte) chest.kind));
							this.OnChestNewed(chestUpdate);
						}
					} else {
						m_chestsTemporary.UpdateChest(chest);
					}
				}
			}

			// The bit is set after the loop, so new-chest events start with the second received
			// list.
			m_receivingOverFlag |= (uint) TreasureModelFlag.CHESTS;
			// Reset clears the gathered parts so that the next sequence starts empty.
			m_chestsReceiver.Reset();

			if(this.OnChestUpdated != null) {
				TreasureChestUpdate chestUpdate = new TreasureChestUpdate();
				this.OnChestUpdated(chestUpdate);
			}
		}

		/// <summary>
		/// 鍵一覧を取得する
		/// </summary>
		/// <param name="command">Command.</param>
		public void OnReceiveKeys(Command command) {
			// Public, unlike the other handlers. Counts are added to the stored values rather than
			// replacing them: if m_keys[2] is 1 and a key of kind 2 has amount 3, the count
			// becomes 4.
			List<ChestKey> keys = command.ReadVector<ChestKey>();
			foreach(ChestKey key in keys) {
				this.m_keys[(int) key.kind] += key.amount;

				if(MatchFlagsHelper.Match(m_receivingOverFlag, TreasureModelFlag.KEYS) && this.OnKeyNewed != null) {
					TreasureChestUpdate chestUpdate = new TreasureChestUpdate();
					// For key events the key kind travels in the index field, not in kind.
					chestUpdate.index = (byte) key.kind;
					this.OnKeyNewed(chestUpdate);
				}
			}

			m_receivingOverFlag |= (uint) TreasureModelFlag.KEYS;

			if(this.OnKeyUpdated != null) {
				TreasureChestUpdate chestUpdate = new TreasureChestUpdate();
				this.OnKeyUpdated(chestUpdate);
			}
		}

		/// <summary>
		/// 出品中の宝箱一覧を取得する
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnReceiveTradingList(Command command) {
			if(!m_tradingListReceiver.Receive(command)) {
				return;
			}

			// The kind comes from the received sequence, not from the model; a list for another
			// kind returns early before any state changes.
			TreasureChestKind kind = m_tradingListReceiver.GetExtends();
			if(kind != m_requestTradingListChestKind) {
				return;
			}

			List<Trading> tradingList = new List<Trading>();
			m_tradingListReceiver.AssignTo(tradingList);

			// The map is cleared and rebuilt from this list alone; Dictionary.Add throws if the
			// list holds the same chestIndex twice.
			m_tradingMap.Clear();
			foreach(Trading trading in tradingList) {
				m_tradingMap.Add(trading.chestIndex, trading);
			}
			m_updateTradingList = true;
			m_tradingListReceiver.Reset();

			// Clearing the bit lets RequestTradingList send again.
			m_requestingFlag &= ~((uint) TreasureModelFlag.TRADING_LIST);

			if(this.OnTradingUpdated != null) {
				// The listed kind travels in the kind field; index is 0.
				TreasureChestUpdate chestUpdate = new TreasureChestUpdate(0, (byte) m_requestTradingListChestKind);
				this.OnTradingUpdated(chestUpdate);
			}
		}

		/// <summary>
		/// 宝箱を削除するのAck受け取り時の処理
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnReceiveTreasureChestDeleteAck(Command command) {
			TreasureChestOperationAck ack = command.ReadObject<TreasureChestOperationAck>();

			// On failure the handler only reports the result code; local chests are left
			// unchanged.
			if(ack.result != TreasureChestOperationAckType.SUCCESS) {
				if(this.OnChestDeleted != null) {
					TreasureChestResponse chestRes = new TreasureChestResponse();
					chestRes.result = ack.result;
					this.OnChestDeleted(chestRes);
				}
				return;
			}

			// false means a chest on sale is not expected here; if the chest is on sale,
			// DoDeleteTreasureChest logs a warning but still deletes it.
			DoDeleteTreasureChest(ack.chestIndex, false);

			if(this.OnChestDeleted != null) {
				TreasureChestResponse chestRes = new TreasureChestResponse();
				this.OnChestDeleted(chestRes);
			}
		}

		/// <summary>
		/// 宝箱を開けるのAck受け取り時の処理
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnReceiveTreasureChestOpenAck(Command command) {
			TreasureChestOperationAck ack = command.ReadObject<TreasureChestOperationAck>();

			if(ack.result != TreasureChestOperationAckType.SUCCESS) {
				if(this.OnChestOpened != null) {
					TreasureChestResponse chestRes = new TreasureChestResponse(ack.result);
					this.OnChestOpened(chestRes);
				}
				return;
			}

			// Only chests in the used set can be opened; if the index is in another set, the
			// handler logs the mismatch and returns without raising OnChestOpened.
			if(!m_chests.IsExist(ack.chestIndex)) {
				Tracer.WriteError("OnReceiveTreasureChestOpenAck : Server - Client 資料不同步, chestIndex : " + ack.chestIndex);
				return;
			}

			TreasureChest foundChest = m_chests.GetChest(ack.chestIndex);
			m_chests.RemoveChest(foundChest);
			// The chest kind is cast to ChestKeyKind, so the two enums must share numeric values
			// for the right key count to drop.
			ReduceKeyAmount((ChestKeyKind) foundChest.kind);

			// The prize follows the ack in the same command, so it is read after it; on failure it
			// is never read.
			TreasureChestPrize prize = command.ReadObject<TreasureChestPrize>();

			if(this.OnChestOpened != null) {
				TreasureChestResponse chestRes = new TreasureChestResponse(ack.result, prize, foundChest.isLightening);
				this.OnChestOpened(chestRes);
			}
		}

		/// <summary>
		/// 宝箱を使うのAck受け取り時の処理
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnReceiveTreasureChestMoveAck(Command command) {
			TreasureChestOperationAck ack = command.ReadObject<TreasureChestOperationAck>();

			if(ack.result != TreasureChestOperationAckType.SUCCESS) {
				if(this.OnChestMoved != null) {
					TreasureChestResponse chestRes = new TreasureChestResponse(ack.result);
					this.OnChestMoved(chestRes);
				}
				return;
			}

			// A move only applies to a temporary chest; any other location logs an error and
			// raises no event.
			if(!m_chestsTemporary.IsExist(ack.chestIndex)) {
				Tracer.WriteError("OnReceiveTreasureChestMoveAck : Server - Client 資料不同步, chestIndex : " + ack.chestIndex);
				return;
			}

			TreasureChest foundChest = m_chestsTemporary.GetChest(ack.chestIndex);

			// isUsed is set before the chest is added, so m_chests never holds a chest still
			// marked unused by this path.
			foundChest.isUsed = true;
			m_chestsTemporary.RemoveChest(foundChest);
			AddOrUpdateChest(foundChest);

			if(this.OnChestMoved != null) {
				TreasureChestResponse chestRes = new TreasureChestResponse();
				this.OnChestMoved(chestRes);
			}
		}

		/// <summary>
		/// 宝箱を購入するのAck受け取り時の処理
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnReceiveTreasureChestBuyAck(Command command) {
			TreasureChestOperationAck ack = command.ReadObject<TreasureChestOperationAck>();

			if(ack.result != TreasureChestOperationAckType.SUCCESS) {
				if(this.OnChestBought != null) {
					TreasureChestResponse chestRes = new TreasureChestResponse(ack.result);
					this.OnChestBought(chestRes);
				}
				return;
			}

			// A chest already held locally gets only a warning; the bought chest still overwrites
			// it through AddOrUpdateChest.
			TreasureChest chest = FindChest(ack.chestIndex);
			if(chest != null) {
				Tracer.WriteWarn("[OnReceiveTreasureChestBuyAck] chest " + ack.chestIndex + " existed!");
			}

			// The bought chest is read from the command after the ack and always goes into the
			// used set, whatever its isUsed value.
			TreasureChest boughtChest = command.ReadObject<TreasureChest>();
			AddOrUpdateChest(boughtChest);

			// The chest leaves the trading list after purchase; if it was not listed locally,
			// DeleteTrading only logs a warning.
			DeleteTrading(boughtChest.index);

			if(this.OnChestBought != null) {
				TreasureChestResponse chestRes = new TreasureChestResponse();
				this.OnChestBought(chestRes);
			}
		}

		/// <summary>
		/// 宝箱を出品するのAck受け取り時の処理
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnReceiveTreasureChestSellAck(Command command) {
			TreasureChestOperationAck ack = command.ReadObject<TreasureChestOperationAck>();

			if(ack.result != TreasureChestOperationAckType.SUCCESS) {
				if(this.OnChestSold != null) {
					TreasureChestResponse chestRes = new TreasureChestResponse(ack.result);
					this.OnChestSold(chestRes);
				}
				return;
			}

			// Marks the chest as on sale first, so FindChest below returns the updated object.
			DoTradingTreasureChest(ack, true);

			TreasureChest foundChest = FindChest(ack.chestIndex);
			// The new listing is added locally only if the cached list covers all kinds (NONE) or
			// this chest's kind; with the initial MAX, no entry is added unless the chest's kind
			// is MAX.
			if(foundChest != null && (TreasureChestKind.NONE == m_requestTradingListChestKind || foundChest.kind == m_requestTradingListChestKind)) {
				Trading trading = new Trading();
				// The listing is built locally from the chest's own fields and the player's
				// nickname; its tradingIndex is 0.
				trading.tradingIndex	= 0;
				trading.chestIndex 		= foundChest.index;
				trading.chestKind 		= ((byte) foundChest.kind);
				trading.isLightening 	= foundChest.isLightening;
				trading.sellerNickname 	= m_serviceClient.userClient.userProfile.nickname;
				trading.deadline 		= foundChest.endTime;
				trading.price 			= foundChest.sellCost;
				// Dictionary.Add throws if this chest index is already in the map.
				m_tradingMap.Add(foundChest.index, trading);
				m_updateTradingList = true;
			}

			if(this.OnChestSold != null) {
				TreasureChestResponse chestRes = new TreasureChestResponse();
				this.OnChestSold(chestRes);
			}

			return;
		}

		/// <summary>
		/// 宝箱を出品キャンセルするのAck受け取り時の処理
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnReceiveTreasureChestCancelSellAck(Command command) {
			TreasureChestOperationAck ack = command.ReadObject<TreasureChestOperationAck>();

			if(ack.result != TreasureChestOperationAckType.SUCCESS) {
				if(this.OnChestSoldCancel != null) {
					TreasureChestResponse chestRes = new TreasureChestResponse(ack.result);
					this.OnChestSoldCancel(chestRes);
				}
				return;
			}

			// The listing is removed before the chest's on-sale mark is cleared; both happen only
			// on success.
			DeleteTrading(ack.chestIndex);
			DoTradingTreasureChest(ack, false);

			if(this.OnChestSoldCancel != null) {
				TreasureChestResponse chestRes = new TreasureChestResponse();
				this.OnChestSoldCancel(chestRes);
			}

			return;
		}

		/// <summary>
		/// 宝箱が売れたのお知らせ時の処理
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnReceiveChestSoldNotice(Command command) {
			uint chestIndex = command.ReadUint32();
			// The listing is removed before the chest is looked up, so it goes away even when this
			// client holds no such chest.
			DeleteTrading(chestIndex);

			TreasureChest chest = FindChest(chestIndex);
			if(chest != null) {
				// true means the sold chest is expected to be on sale; if not, only a warning is
				// logged and the chest is removed anyway.
				DoDeleteTreasureChest(chestIndex, true);

				if(this.OnChestBeBought != null) {
					TreasureChestUpdate chestUpdate = new TreasureChestUpdate();
					// The chest object is still held after its removal, so its index and kind
					// remain readable for the event.
					chestUpdate.index = chest.index;
					chestUpdate.kind = (byte) chest.kind;
					this.OnChestBeBought(chestUpdate);
				}
			}
		}

		/// <summary>
		/// 宝箱グリッドが増加のお知らせ時の処理
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnReceiveGridAddedNotice(Command command) {
			// Adds the received amount to the current limit; unlike OnReceiveMaxGrid it does not
			// set the MAX_GRID received bit.
			m_maxGrid.amount += command.ReadUint32();

			if(this.OnGridUpdated != null) {
				TreasureChestUpdate chestUpdate = new TreasureChestUpdate();
				this.OnGridUpdated(chestUpdate);
			}
		}

		/// <summary>
		/// 出品物の期限切れがの通知受け取り
		/// </summary>
		/// <param name="command">Command.</param>
		private void OnReceiveExpiredTradingNotice(Command command) {
			// The expired listings arrive as a sequence, so processing starts only when Receive
			// reports it complete.
			if(!m_expiredTradingReceiver.Receive(command)) {
				return;
			}

			List<Bralefen.User.Finance.ExpiredTradingInfo> expiredTradingList = new List<Bralefen.User.Finance.ExpiredTradingInfo>();
			m_expiredTradingReceiver.AssignTo(expiredTradingList);

			// Only the listings are removed here; the chests' own on-sale marks and sets stay
			// unchanged.
			foreach(Bralefen.User.Finance.ExpiredTradingInfo expiredTrading in expiredTradingList) {
				DeleteTrading(expiredTrading.chestIndex);
			}
			m_expiredTradingReceiver.Reset();

			// Raises OnChestExpired with an empty update once per completed sequence, not once per
			// listing.
			if(this.OnChestExpired != null) {
				TreasureChestUpdate chestUpdate = new TreasureChestUpdate();
				this.OnChestExpired(chestUpdate);
			}
		}

		// -------------------------------------------------------------------------
		// Utility
		// -------------------------------------------------------------------------
		public TreasureChest FindChest(uint chestIndex) {
			// Searches used, then temporary, then expired chests and returns the first match, so
			// an index held in two sets resolves to the earlier one.
			if(m_chests.IsExist(chestIndex)) {
				return m_chests.GetChest(chestIndex);
			}
			if( m_chestsTemporary.IsExist(chestIndex)) {
				return m_chestsTemporary.GetChest(chestIndex);
			}
			if( m_chestsExpired.IsExist(chestIndex)) {
				return m_chestsExpired.GetChest(chestIndex);
			}
			Tracer.WriteWarn("FindChest " + chestIndex + " not found!");
			return null;
		}

		public Trading FindTrading(uint chestIndex) {
			Trading trading = new Trading();
			// TryGetValue always assigns its out value, so the Trading built above never reaches
			// the caller; a missing entry returns null after a warning.
			if(m_tradingMap.TryGetValue(chestIndex, out trading)) {
				return trading;
			}
			Tracer.WriteWarn("FindTrading " + chestIndex + " not found!");
			return null;
		}

		/// <summary>
		/// Checks the sets in the same order as FindChest, so both resolve an index to the same
		/// set.
		/// </summary>
		private TreasureModelArea CheckBoxArea(uint chestIndex) {
			if(m_chests.IsExist(chestIndex)) {
				return TreasureModelArea.NORMAL;
			}
			if(m_chestsTemporary.IsExist(chestIndex)) {
				return TreasureModelArea.TEMPORARY;
			}
			if(m_chestsExpired.IsExist(chestIndex)) {
				return TreasureModelArea.EXPIRED;
			}
			return TreasureModelArea.UNKNOWN;
		}

		private void DeleteChest(TreasureChest chest) {
			// The set is chosen by index, and RemoveChest is then passed the chest object itself.
			TreasureModelArea area = CheckBoxArea(chest.index);
			switch(area) {
				case TreasureModelArea.NORMAL :
					m_chests.RemoveChest(chest);
					break;
				case TreasureModelArea.TEMPORARY :
					m_chestsTemporary.RemoveChest(chest);
					break;
				case TreasureModelArea.EXPIRED :
					m_chestsExpired.RemoveChest(chest);
					break;
				case TreasureModelArea.UNKNOWN :
				default :
					Tracer.WriteWarn("DeleteChest " + chest.index + " not found!");
					break;
			}
		}

		/// <summary>
		/// Writes only to the used set; callers must remove the chest from any other set first, as
		/// the move handler does.
		/// </summary>
		private void AddOrUpdateChest(TreasureChest chest) {
			if(!m_chests.IsExist(chest.index)) {
				m_chests.AddChest(chest);
			} else {
				m_chests.UpdateChest(chest);
			}
		}

		/// <summary>
		/// 宝箱を開けるのに対し、キーの消費計算
		/// </summary>
		/// <param name="keyKind">Key kind.</param>
		private void ReduceKeyAmount(ChestKeyKind keyKind) {
			// The count is a uint, so the guard stops 0 minus 1 from wrapping to 4294967295; a
			// mismatch is logged and the count stays at 0.
			if(m_keys[(int) keyKind] <= 0) {
				Tracer.WriteError("ReduceKeyAmount !! key資料與Server不同步, keyKind : " + keyKind);
				return;
			}
			m_keys[(int) keyKind] -= 1;
		}

		/// <summary>
		/// 宝箱を削除する
		/// </summary>
		/// <param name="chestIndex">Chest index.</param>
		private void DoDeleteTreasureChest(uint chestIndex, bool trading) {
			TreasureChest foundChest = FindChest(chestIndex);
			if(foundChest == null) {
				Tracer.WriteError("DoDeleteTreasureChest chestIndex : " + chestIndex + " not found !! ");
				return;
			}

			// A mismatch between the expected and actual on-sale state only logs a warning; the
			// deletion below still happens.
			if(trading && !foundChest.isOnTrading) {
				Tracer.WriteWarn("DoDeleteTreasureChest chest " + chestIndex + " is not trading!");
			} else if (!trading && foundChest.isOnTrading) {
				Tracer.WriteWarn("DoDeleteTreasureChest chest " + chestIndex + " is trading!");
			}

			DeleteChest(foundChest);
		}

		/// <summary>
		/// 宝箱を出品状態を処理
		/// </summary>
		/// <param name="ack">Ack.</param>
		/// <param name="trading">出品状態</param>
		private void DoTradingTreasureChest(TreasureChestOperationAck ack, bool trading) {
			TreasureChest foundChest = FindChest(ack.chestIndex);
			if(foundChest == null) {
				Tracer.WriteWarn("DoTradingTreasureChest chest " + ack.chestIndex + " not found!");
				return;
			}

			// A repeated state change only logs a warning; the value is assigned either way.
			if(foundChest.isOnTrading == trading) {
				Tracer.WriteWarn("DoTradingTreasureChest chest " + ack.chestIndex + " trading is " + foundChest.isOnTrading + "!");
			}

			foundChest.isOnTrading = trading;
		}

		private void DeleteTrading(uint chestIndex) {
			Trading trading = new Trading();
			if(m_tradingMap.TryGetValue(chestIndex, out trading)) {
				m_tradingMap.Remove(chestIndex);
				// The dirty flag is set only when an entry was actually removed, so a miss leaves
				// the cached list alone.
				m_updateTradingList = true;

			} else {
				Tracer.WriteWarn("DeleteTrading " + chestIndex + " not found! (Maybe correct..)");
			}
		}
	}

	/// <summary>
	/// A single market listing, filled from the server's trading list or built locally by the
	/// sell-ack handler.
	/// </summary>
	public class Trading : Serializable
	{
		public Trading() {
			tradingIndex = 0;
			chestIndex   = 0;
			chestKind    = 0;
			price        = 0;
			isLightening = false;
			sellerNickname = string.Empty;
			deadline     = DateTime.MinValue;
		}

		public uint		 tradingIndex   { get; set; }
		public uint 	 chestIndex     { get; set; }
		public byte 	 chestKind      { get; set; }
		public uint      price          { get; set; }
		public bool      isLightening   { get; set; }
		public string    sellerNickname { get; set; }
		public DateTime  deadline       { get; set; }

		public void GetObjectData (SerializationInfo info)
		{
			// Values are added in a fixed order; reordering these calls changes the sequence that
			// SerializationInfo receives.
			info.AddValue(() => tradingIndex);
			info.AddValue(() => chestIndex);
			info.AddValue(() => chestKind);
			info.AddValue(() => price);
			info.AddValue(() => isLightening);
			// Only the nickname is given an explicit string type, StringType.WIDE.
			info.AddValue(() => sellerNickname, StringType.WIDE);
			info.AddValue(() => deadline);
		}
	}

	/// <summary>
	/// Leading part of every chest-operation ack: the chest index, then the result code. Handlers
	/// read any extra data, such as a prize or a bought chest, from the same command afterward.
	/// </summary>
	public class TreasureChestOperationAck : Serializable {
		public TreasureChestOperationAck() {
			chestIndex 	  = 0;
			// UNDEF is the default until deserialization sets result; handlers treat anything but
			// SUCCESS as failure.
			result     = TreasureChestOperationAckType.UNDEF;
		}

		public uint chestIndex { get; set; }
		public TreasureChestOperationAckType result { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => chestIndex);
			info.AddValue(() => result);
		}
	}

	public class TreasureChestErrorResult {
		/// <summary>
		/// Pairs an action type with its ack; both properties have private setters, so they are
		/// fixed once the object is built.
		/// </summary>
		public TreasureChestErrorResult(TreasureChestActionType actionType, TreasureChestOperationAck operationAck) {
			action = actionType;
			ack    = operationAck;
		}

		public TreasureChestActionType    action { get; private set; }
		public TreasureChestOperationAck  ack    { get; private set; }
	}
}
