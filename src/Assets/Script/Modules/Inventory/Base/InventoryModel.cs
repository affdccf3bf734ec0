/*
 * Keeps a client-side cache of one user's inventory: item slots per account, depot counts, item
 * attributes, recipe lists and icon images, all filled from replies of an inventory service. The
 * public Request* methods send commands. OnCommand, registered as the service client's callback,
 * routes each reply to a Reply* method that updates the caches and may send follow-up commands.
 * RequestKeeper holds a single pending request kind and a queue of result objects, and a second
 * keeper-tracked request made before the first finishes throws. CallEvent runs at the end of each
 * reply chain, takes that kind and raises the matching event, so events fire only after the whole
 * chain has finished. Image requests do not go through the keeper and report through
 * OnImageReceived on their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bralefen.Common;
using Bralefen.Protocols;
using Bralefen.Types;

namespace Bralefen.User.Inventory
{
	public class InventoryModel
	{
		private IUserClient           m_userClient;
		private IServiceClientForUser m_serviceClient;

		public delegate void EventComposed(VitemComposedResult.Type resultType, uint recipeId);
		public delegate void EventDepotSold(DepotSoldResult result);
		public delegate void EventImageReceived(uint vitemId, ImageType imageType);
		public delegate void EventMoved(VitemMovedResult result);
		public delegate void EventRecipeReceived();
		public delegate void EventVitemAttributesReceived();
		public delegate void EventVitemAttributesReceivedByRecipe();
		public delegate void EventVitemReceived();
		public delegate void EventVitemSold(VitemSoldResult result);

		/// <summary>
		/// Each event starts with an empty handler, so it can be raised without a null check even
		/// when nothing has subscribed.
		/// </summary>
		public event EventComposed                          OnComposed                  = (resultType, recipeId) => {};
		public event EventDepotSold                         OnDepotSold                 = (result) => {};
		public event EventImageReceived                     OnImageReceived             = (vitemId, imageType) => {};
		public event EventMoved                             OnMoved                     = (result) => {};
		public event EventRecipeReceived                    OnRecipeReceived            = () => {};
		public event EventVitemReceived                     OnVitemReceived             = () => {};
		public event EventVitemAttributesReceived           OnVitemAttributesReceived   = () => {};
		public event EventVitemAttributesReceivedByRecipe   OnVitemAttributesReceivedByRecipe = () => {};
		public event EventVitemSold                         OnVitemSold                 = (result) => {};

		/// <summary>
		/// Cap on slots per chest request; RequestChestVitems trims wider ranges to this many
		/// slots.
		/// </summary>
		private const byte MAX_REQUEST_VITEM_COUNT = 100;

		/// <summary>
		/// Tracks the one outstanding request kind and the results that CallEvent later hands to
		/// events; every Request* method and reply handler shares it.
		/// </summary>
		private RequestKeeper m_requestKeeper = new RequestKeeper();

		/// <summary>
		/// Set on the first RequestRecipe; later calls answer from the cached recipes without
		/// contacting the service.
		/// </summary>
		private bool m_requestedRecipe;

		private List<Image> m_images = new List<Image>();
		/// <summary>
		/// Cache entry for one icon, keyed by id and ImageType; completed stays false until the
		/// final piece arrives, so FindImage and RequestImage treat partial entries as pending.
		/// </summary>
		private class Image
		{
			public Image()
			{
				profile   = null;
				completed = false;
			}

			public Image(uint id, ImageType type) : this()
			{
				var profile = new ImageData();
				profile.id   = id;
				profile.type = type;
				this.profile = profile;
			}

			public ImageData profile   { get; set; }
			public bool      completed { get; set; }
		}

		private List<Attribute> m_attributes = new List<Attribute>();
		/// <summary>
		/// Cache entry for one item attribute; a placeholder with completed false is added when the
		/// id is requested, which also stops the id from being requested twice.
		/// </summary>
		private class Attribute
		{
			public Attribute()
			{
				profile   = null;
				completed = false;
			}

			public Attribute(uint id) : this()
			{
				var profile = new VitemAttribute();
				profile.id = id;
				this.profile = profile;
			}

			public Attribute(VitemAttribute profile, bool completed) : this()
			{
				this.profile = profile;
				this.completed = completed;
			}

			public VitemAttribute  profile   { get; set; }
			public bool            completed { get; set; }
		}

		/// <summary>
		/// Recipe ids already sent with VITEMS_DATA_BY_RECIPE; entries are never removed, so each
		/// recipe is asked for at most once per model.
		/// </summary>
		private List<uint> m_requestedByRecipeAttributes = new List<uint>();

		/// <summary>
		/// Item lists per account; the current user's list comes from the compose-items flow, and
		/// chest replies can add lists for any account.
		/// </summary>
		private Dictionary<AccountId, List<VitemData>>	m_vitems		= new Dictionary<AccountId, List<VitemData>>();
		/// <summary>
		/// Depot counts per account from USER_DEPOT replies; accounts not present read as 0.
		/// </summary>
		private Dictionary<AccountId, byte>				m_depotCounts	= new Dictionary<AccountId, byte>();
		/// <summary>
		/// Incremented once per image request and sent with that request.
		/// </summary>
		private uint									m_imageSerialNumber = 0;		

		/// <summary>
		/// Same lookup as GetDepotCount for the current account; the setter does nothing.
		/// </summary>
		public byte depotCount
		{
			get
			{
				return (m_depotCounts.ContainsKey(m_userClient.accountId))
					? m_depotCounts[m_userClient.accountId]
					: (byte)0;
			}
			private set {}
		}

		/// <summary>
		/// Asserts that the current account's items were loaded; the cached list itself is
		/// returned, so changing it changes the cache.
		/// </summary>
		public List<VitemData> vitems
		{
			get
			{
				Ishtar.Assert.IsTrue(() => m_vitems.ContainsKey(m_userClient.accountId));
				return m_vitems[m_userClient.accountId];
			}
			private set {}
		}

		/// <summary>
		/// Replaced wholesale by each RECIPE_DATA reply; completedRecipes and collectionRecipes are
		/// rebuilt from it and the current item list by UpdateCompletedAndCollectionRecipes.
		/// </summary>
		public List<RecipeData> recipes { get; private set; }
		public List<RecipeData> completedRecipes  { get; private set; }
		public List<RecipeData> collectionRecipes { get; private set; }

		/// <summary>
		/// Recipe id to how many times it can be composed from owned items; 0 for recipes that
		/// cannot be completed.
		/// </summary>
		private Dictionary<uint, uint> m_recipeComposeCount = new Dictionary<uint, uint>();

		/// <summary>
		/// Collect multi-command replies; a list is handed on only when Receive returns true, and
		/// the receiver is then reset for the next sequence.
		/// </summary>
		private SequenceCommandReceiver<VitemData, EmptyType>		 m_vitemReceiver     = new SequenceCommandReceiver<VitemData, EmptyType>();
		private SequenceCommandReceiver<VitemAttribute, EmptyType>	 m_attributeReceiver = new SequenceCommandReceiver<VitemAttribute, EmptyType>();
		private SequenceCommandReceiver<RecipeData, EmptyType>		 m_recipeReceiver    = new SequenceCommandReceiver<RecipeData, EmptyType>();


		public InventoryModel()
		{
			recipes					= new List<RecipeData>();
			completedRecipes        = new List<RecipeData>();
			collectionRecipes       = new List<RecipeData>();
		}

		/// <summary>
		/// The service client is created here with OnCommand as its callback, so every reply
		/// arrives through OnCommand; the parameterless constructor leaves both clients unset.
		/// </summary>
		public InventoryModel(IUserClient userClient) : this()
		{
			m_userClient   = userClient;
			m_serviceClient= m_userClient.CreateServiceClient(ServiceType.INVENTORY, OnCommand);
		}

		/// <summary>
		/// The answer arrives as CHEST_VITEM_INFO, and OnVitemReceived fires once the attributes
		/// for the returned items are loaded.
		/// </summary>
		public void RequestChestVitems(AccountId id, uint beginIdx, uint endIdx) {
			m_requestKeeper.TryToRequestChestVitems();

			// A range whose index difference exceeds 100 is cut to 100 slots starting at beginIdx,
			// so 1..250 becomes 1..100. A difference of exactly 100 is sent unchanged and covers
			// 101 slots.
			if (Math.Abs((long)beginIdx - (long)endIdx) > MAX_REQUEST_VITEM_COUNT) {
				endIdx = beginIdx + MAX_REQUEST_VITEM_COUNT - 1;
			}

			var param = new RequestVitemInfo(id, beginIdx, endIdx);
			m_serviceClient.SendCommand(new Command((byte)InventoryUserToServiceCommandType.CHEST_VITEM_INFO, param));
		}

		public void RequestComposeVitem(uint id) {
			m_requestKeeper.TryToRequestComposeVitem();
			m_serviceClient.SendCommand(new Command((byte)InventoryUserToServiceCommandType.COMPOSE_VITEM, id));
		}

		/// <summary>
		/// An entry already in the cache is never requested again. If it is complete the event
		/// fires at once; if it is still loading the call just returns, and the event fires when
		/// the last piece arrives.
		/// </summary>
		public void RequestImage(uint id, ImageType type) {
			var image = m_images.Find(item => (item.profile.id == id) && (item.profile.type == type));
			if(image != null) {
				if(image.completed) OnImageReceived(id, type);
				return;
			}
			m_images.Add(new Image(id, type));

			var attribute = string.Empty;
			// The attribute string selects which icon of the item the service returns; an unknown
			// type is logged and asserted.
			switch (type) {
			case ImageType.SMALL:  attribute = "vitem[" + id + "].smallIcon";   break;
			case ImageType.BIG:    attribute = "vitem[" + id + "].icon";        break;
			case ImageType.RECIPE: attribute = "vitem[" + id + "].recipeIcon";  break;

			default:
				Ishtar.Tracer.WriteError(string.Format("Unknown type: {0}", type));
				Ishtar.Assert.InvalidArgument();
				break;
			}
			var param   = new ImageRequest(id, type, m_imageSerialNumber++, attribute);
			m_serviceClient.SendCommand(new Command((byte)InventoryUserToServiceCommandType.FILE_DATA, param));
		}

		/// <summary>
		/// Index 0 is rejected by assertion for both slots. An empty target slot is sent with item
		/// id uint.MaxValue, and ReplyMoveVitem applies the reply.
		/// </summary>
		public void RequestMoveVitem(uint fromIdx, uint toIdx)
		{
			m_requestKeeper.TryToRequestMoveVitem();

			Ishtar.Assert.IsTrue(() => m_vitems.ContainsKey(m_userClient.accountId));
			Ishtar.Assert.IsTrue(() => 0 != fromIdx);
			Ishtar.Assert.IsTrue(() => 0 != toIdx);

			var  fromVitem  = m_vitems[m_userClient.accountId].Find(item => item.slotIndex == fromIdx);
			Ishtar.Assert.IsNotNull(() => fromVitem);

			var  toVitem    = m_vitems[m_userClient.accountId].Find(item => item.slotIndex == toIdx);
			uint toId       = (toVitem != null) ? toVitem.vitemId : uint.MaxValue;

			var  param      = new RequestVitemMove(fromIdx, fromVitem.vitemId, toIdx, toId);
			m_serviceClient.SendCommand(new Command((byte)InventoryUserToServiceCommandType.VITEM_MOVE, param));
		}

		/// <summary>
		/// The first call loads recipes via RECIPE_DATA; each later call fires OnRecipeReceived
		/// from the cache through CallEvent, which also clears the pending request.
		/// </summary>
		public void RequestRecipe() {
			m_requestKeeper.TryToRequestRecipe();
			if(m_requestedRecipe) { CallEvent(); return; }
			m_requestedRecipe = true;
			m_serviceClient.SendCommand(new Command((byte)InventoryUserToServiceCommandType.RECIPE_DATA));
		}

		/// <summary>
		/// On success the reply triggers a full item reload before OnDepotSold fires; on failure
		/// the event fires at once.
		/// </summary>
		public void RequestSellDepot() {
			m_requestKeeper.TryToRequestSellDepot();
			m_serviceClient.SendCommand(new Command((byte)InventoryUserToServiceCommandType.SELL_DEPOT));
		}

		/// <summary>
		/// count must not exceed the stack in the slot, and the slot's serial number is sent with
		/// the sale. The keeper is claimed only after these checks.
		/// </summary>
		public void RequestSellVitem(uint idx, byte count)
		{
			Ishtar.Assert.IsTrue(() => m_vitems.ContainsKey(m_userClient.accountId));

			var vitem = m_vitems[m_userClient.accountId].Find(item => item.slotIndex == idx);
			Ishtar.Assert.IsNotNull(() => vitem);
			Ishtar.Assert.IsTrue(() => count <= vitem.count);

			m_requestKeeper.TryToRequestSellVitem();
			var vitemSellData = new VitemSellData(vitem.slotIndex, vitem.vitemId, vitem.serialNumber, count);
			m_serviceClient.SendCommand(new Command((byte)InventoryUserToServiceCommandType.SELL_VITEM, vitemSellData));
		}

		/// <summary>
		/// Starts the chain of depot count, then item list, then item attributes; OnVitemReceived
		/// fires at its end.
		/// </summary>
		public void RequestVitems() {
			m_requestKeeper.TryToRequestVitems();
			DoRequestVitems();
		}

		/// <summary>
		/// Ids that are already cached or pending are skipped; if none remain,
		/// OnVitemAttributesReceived fires at once.
		/// </summary>
		public void RequestVitemAttributes(List<uint> ids) {
			m_requestKeeper.TryToRequestVitemAttributes();
			DoRequestVitemAttributes(ids);
		}

		/// <summary>
		/// Returns false without sending when this recipe was asked for before, and the pending
		/// request is then cleared with no event. Returns true once the command is sent, and the
		/// event fires after the attributes are stored.
		/// </summary>
		public bool RequestVitemAttributesByRecipe(uint id) {
			m_requestKeeper.TryToRequestVitemAttributesByRecipe();
			if (m_requestedByRecipeAttributes.Contains(id)) { m_requestKeeper.TakeRequest(); return false; }

			m_requestedByRecipeAttributes.Add(id);
			m_serviceClient.SendCommand(new Command((byte)InventoryUserToServiceCommandType.VITEMS_DATA_BY_RECIPE, id));
			return true;
		}

		public byte GetDepotCount(AccountId id) {
			return (m_depotCounts.ContainsKey(id) ? m_depotCounts[id] : (byte)0);
		}

		public List<VitemData> GetVitems(AccountId id) {
			return (m_vitems.ContainsKey(id) ? m_vitems[id] : null);
		}

		/// <summary>
		/// Sums counts over every slot holding the item id, so stacks of 3 and 4 give 7. The total
		/// is a byte, so in the default unchecked context a sum above 255 wraps.
		/// </summary>
		public byte GetVitemCount(uint id) {
			Ishtar.Assert.IsTrue(() => m_vitems.ContainsKey(m_userClient.accountId));

			byte totalCount = 0;
			foreach (var item in m_vitems[m_userClient.accountId]) {
				if (id == item.vitemId) {
					totalCount += item.count;
				}
			}
			return totalCount;
		}

		/// <summary>
		/// Returns 0 for unknown recipes as well as for recipes that cannot be composed.
		/// </summary>
		public uint GetRecipesComposeCount(uint id) {
			return (m_recipeComposeCount.ContainsKey(id) ? m_recipeComposeCount[id] : 0);
		}

		public VitemData FindVitem(uint idx) {
			return FindVitem(m_userClient.accountId, idx);
		}

		public VitemData FindVitem(AccountId id, uint idx) {
			if (!m_vitems.ContainsKey(id)) {
				return null;
			}

			return m_vitems[id].Find(item => item.slotIndex == idx);
		}

		/// <summary>
		/// Returns null while the attribute is unknown or still loading; FindImage behaves the same
		/// way for partially received images.
		/// </summary>
		public VitemAttribute FindVitemAttribute(uint id) {
			var attribute = m_attributes.Find(item => item.profile.id == id);
			return (attribute != null && attribute.completed) ? attribute.profile : null;
		}

		public ImageData FindImage(uint id, ImageType type) {
			var image = m_images.Find(item => (item.profile.id == id) && (item.profile.type == type));
			return (image != null && image.completed) ? image.profile : null;
		}

		public RecipeData FindRecipe(uint id) {
			return recipes.Find(item => item.basic.recipeId == id);
		}

		/// <summary>
		/// Items load through the depot request: ReplyDepot for the current account then asks for
		/// COMPOSE_VITEMS_DATA.
		/// </summary>
		private void DoRequestVitems() {
			DoRequestDepots();
		}

		private void DoRequestDepots() {
			m_serviceClient.SendCommand(new Command((byte)InventoryUserToServiceCommandType.USER_DEPOT, m_userClient.accountId));
		}

		/// <summary>
		/// Each new id gets a placeholder with completed false before sending, so a later call for
		/// the same id skips it instead of asking again.
		/// </summary>
		private void DoRequestVitemAttributes(List<uint> ids) {
			var requestIds = new List<uint>();
			foreach (var id in ids) {
				var attribute = m_attributes.Find (item => item.profile.id == id);
				if (attribute != null)
					continue;
				requestIds.Add(id);
				m_attributes.Add(new Attribute(id));
			}
			// With nothing to send, no reply will come, so the pending request has to end here;
			// otherwise it would stay set and every later keeper-tracked request would throw.
			if (requestIds.Count == 0) {
				// CallEvent()がVitemAttributeを期待しているので
				CallEvent();
				return;
			}
			// The ids go out as a VITEM_ATTRIBUTE sequence, and the answer comes back through
			// m_attributeReceiver.
			var senderVitemAttribute = new SequenceCommandSender<uint, EmptyType>(m_serviceClient.SendCommand,
			                               (byte)InventoryUserToServiceCommandType.VITEM_ATTRIBUTE);
			senderVitemAttribute.Send(requestIds);
		}

		/// <summary>
		/// Single-command replies are read with ReadObject; multi-part replies are collected by the
		/// sequence receivers first. Unknown types are logged and asserted.
		/// </summary>
		void OnCommand(Command command) {
			switch ((InventoryServiceToUserCommandType)command.type) {
			case InventoryServiceToUserCommandType.COMPOSE_VITEMS_DATA:
				if (m_vitemReceiver.Receive(command)) {
					var param = new List<VitemData>();
					m_vitemReceiver.AssignTo(param);
					m_vitemReceiver.Reset();
					ReplyVitems(param);
				}
				break;

			case InventoryServiceToUserCommandType.CHEST_VITEM_INFO: {
				var param = command.ReadObject<ReplyChestVitemInfo>();
				ReplyChestVitemData(param);
				break;
			}

			case InventoryServiceToUserCommandType.VITEM_ATTRIBUTE: {
				if (m_attributeReceiver.Receive(command)) {
					var param = new List<VitemAttribute>();
					m_attributeReceiver.AssignTo(param);
					m_attributeReceiver.Reset();
					ReplyVitemAttributes(param);
				}
				break;
			}

			case InventoryServiceToUserCommandType.IMAGE: {
				var param = command.ReadObject<ImageData>();
				ReplyImage(param);
				break;
			}

			case InventoryServiceToUserCommandType.SELL_VITEM: {
				var param = command.ReadObject<VitemSoldResult>();
				ReplySellVitem(param);
				break;
			}

			case InventoryServiceToUserCommandType.VITEM_MOVE: {
				var param = command.ReadObject<VitemMovedResult>();
				ReplyMoveVitem(param);
				break;
			}

			case InventoryServiceToUserCommandType.USER_DEPOT: {
				var param = command.ReadObject<UserDepot>();
				ReplyDepot(param);
				break;
			}

			case InventoryServiceToUserCommandType.SELL_DEPOT: {
				var param = command.ReadObject<DepotSoldResult>();
				ReplySellDepot(param);
				break;
			}

			case InventoryServiceToUserCommandType.RECIPE_DATA: {
				if (m_recipeReceiver.Receive(command)) {
					var param = new List<RecipeData>();
					m_recipeReceiver.AssignTo(param);
					m_recipeReceiver.Reset();
					ReplyRecipes(param);
				}
				break;
			}

			case InventoryServiceToUserCommandType.VITEMS_DATA_BY_RECIPE: {
				var param = command.ReadObject<RecipeInfo>();
				ReplyVitemAttributes(param);
				break;
			}

			case InventoryServiceToUserCommandType.COMPOSE_ITEM_DATA: {
				var param = command.ReadObject<VitemComposedResult>();
				ReplyComposeVitem(param);
				break;
			}

			// REPORT replies are only logged; they change no state and do not call CallEvent.
			case InventoryServiceToUserCommandType.REPORT: {
				var param = command.ReadObject<InventoryReport>();
				ReplyImageReport(param);
				break;
			}

			default:
				Ishtar.Tracer.WriteWarn(string.Format("Unknown command: {0}", command.type));
				Ishtar.Assert.InvalidArgument();
				break;
			}
		}

		/// <summary>
		/// The result is queued for CallEvent and the items are reloaded, so OnComposed fires only
		/// after the new item list and its attributes have arrived.
		/// </summary>
		private void ReplyComposeVitem(VitemComposedResult reply)
		{
			m_requestKeeper.EnqueueParam(reply);
			DoRequestVitems();
		}

		/// <summary>
		/// Merges by slot index: a reply item replaces the cached item in the same slot or is
		/// added, and slots missing from the reply are kept. Recipe lists are then recomputed, and
		/// the attribute request for all received ids ends the chain.
		/// </summary>
		private void ReplyVitems(List<VitemData> reply)
		{
			if (!m_vitems.ContainsKey(m_userClient.accountId)) {
				m_vitems.Add(m_userClient.accountId, new List<VitemData>());
			}
			var ownerVitems = m_vitems[m_userClient.accountId];

			var ids = new List<uint>();
			foreach (var item in reply) {
				var found = ownerVitems.Find(subItem => subItem.slotIndex == item.slotIndex);
				if (found == null) {
					ownerVitems.Add(item);
				} else {
					ownerVitems[ownerVitems.IndexOf(found)] = item;
				}
				ids.Add(item.vitemId);
			}
			UpdateCompletedAndCollectionRecipes();
			DoRequestVitemAttributes(ids);
		}

		private void ReplyChestVitemData(ReplyChestVitemInfo reply)
		{
			// An empty reply finishes the request at once and leaves the cached slots untouched.
			if (reply.vitems.Count == 0) { CallEvent(); return; }

			if (!m_vitems.ContainsKey(reply.accountId)) {
				m_vitems[reply.accountId] = new List<VitemData>();
			}
			var ownerVitems = m_vitems[reply.accountId];

			var ids = new List<uint>();
			// Each slot in the inclusive range is emptied first and then refilled from the reply,
			// so slots the reply omits end up empty. For example, range 1..3 with a reply holding
			// only slot 2 leaves just slot 2 cached.
			for(uint i = reply.beginSlotIndex; i <= reply.endSlotIndex; ++i) {
				var vitem = ownerVitems.Find(item => item.slotIndex == i);
				ownerVitems.Remove(vitem);

				foreach(var item in reply.vitems) {
					if (i == item.slotIndex) {
						ownerVitems.Add(item);
						ids.Add(item.vitemId);
					}
				}
			}
			DoRequestVitemAttributes(ids);
		}

		void ReplyImage(ImageData reply)
		{
			switch(reply.type) {
			case ImageType.SMALL:
			case ImageType.BIG:
			case ImageType.RECIPE: {
				var image = m_images.Find(item => (item.profile.id == reply.id) && (item.profile.type == reply.type));
				Ishtar.Assert.IsNotNull(() => image);
				Ishtar.Assert.IsNotNull(() => image.profile);

				// A piece with serial number 0 replaces the whole profile. A later piece is
				// appended only if its serial number is above the one stored, so a repeated or
				// late piece is dropped: after pieces 0, 1 and 2, a second copy of 1 is ignored. A
				// reply for an image that is already complete skips the update but still raises
				// OnImageReceived.
				if(!image.completed) {
					if(reply.serialNumber == 0) {
						image.profile = reply;
					} else {
						if (image.profile.serialNumber < reply.serialNumber) {
							foreach (var subItem in reply.data) {
								image.profile.data.Add(subItem);
							}
							image.profile.serialNumber = reply.serialNumber;
							image.profile.isFinalPiece = reply.isFinalPiece;
						}
					}
				}

				// 最後まで取得できてない場合
				if(!image.profile.isFinalPiece) return;
				image.completed = true;
				OnImageReceived(reply.id, reply.type);
				break;
			}
			default:
				Ishtar.Tracer.WriteWarn(string.Format("Unknown type: {0}", reply.type));
				Ishtar.Assert.InvalidArgument();
				break;
			}
		}

		void ReplyImageReport(InventoryReport reply)
		{
			switch(reply.type) {
			case InventoryReport.Type.IMAGE_OK:                    Ishtar.Tracer.WriteVerbose("ReplyImageReport: INVENTORY_REPORT_IMAGE_OK");                     break;
			case InventoryReport.Type.IMAGE_ID_NOT_FOUND:          Ishtar.Tracer.WriteVerbose("ReplyImageReport: INVENTORY_REPORT_IMAGE_ID_NOT_FOUND");           break;
			case InventoryReport.Type.INVALID_FILE_FORMAT:         Ishtar.Tracer.WriteVerbose("ReplyImageReport: INVENTORY_REPORT_INVALID_FILE_FORMAT");          break;
			case InventoryReport.Type.FILE_NAME_NOT_SPECIFIC:      Ishtar.Tracer.WriteVerbose("ReplyImageReport: INVENTORY_REPORT_FILE_NAME_NOT_SPECIFIC");       break;
			case InventoryReport.Type.REQUEST_TIMEOUT:             Ishtar.Tracer.WriteVerbose("ReplyImageReport: INVENTORY_REPORT_REQUEST_TIMEOUT");              break;
			case InventoryReport.Type.RECIPE_IMAGE_ID_NOT_FOUND:   Ishtar.Tracer.WriteVerbose("ReplyImageReport: INVENTROY_REPORT_RECIPE_IMAGE_ID_NOT_FOUND");     break;

			default:
				Ishtar.Tracer.WriteWarn(string.Format("Unknown type: {0}", reply.type));
				break;
			}
		}

		/// <summary>
		/// Applies the result to the cached slots only on success; the result is queued either way,
		/// and OnMoved receives it.
		/// </summary>
		private void ReplyMoveVitem(VitemMovedResult reply)
		{
			Ishtar.Assert.IsTrue(() => m_vitems.ContainsKey(m_userClient.accountId));
			if (reply.succeeded) {
				var ownerVitems = m_vitems[m_userClient.accountId];
				var fromVitem = ownerVitems.Find(item => item.slotIndex == reply.from.slotIndex);
				var toVitem   = ownerVitems.Find(item => item.slotIndex == reply.to.slotIndex);

				// reply.to describes the target slot after the move and reply.from the source
				// slot, as the cached objects are rewritten from them.
				switch(reply.type) {
				case VitemMovedResult.Type.CHANGE://移動
					// CHANGE moves the item into an empty slot, so only its slot index changes.
					Ishtar.Assert.IsNull(() => toVitem);

					fromVitem.slotIndex	 	= reply.to.slotIndex;
					break;
				// The object found at the source slot is rewritten to become the target slot, and
				// the other way round; a resulting count of 0 removes the entry.
				case VitemMovedResult.Type.SWAP://入れ替え
					fromVitem.vitemId		= reply.to.vitemId;
					fromVitem.slotIndex	 	= reply.to.slotIndex;
					fromVitem.count		 	= reply.to.count;

					toVitem.vitemId		 	= reply.from.vitemId;
					toVitem.slotIndex	 	= reply.from.slotIndex;
					toVitem.count		 	= reply.from.count;

					if (fromVitem.count == 0) {
						ownerVitems.Remove(fromVitem);
					}
					if (toVitem.count == 0) {
						ownerVitems.Remove(toVitem);
					}
					break;
				// COMBINE rewrites both objects like SWAP and also exchanges their serial numbers,
				// so each serial stays with its slot after the objects trade places.
				case VitemMovedResult.Type.COMBINE://結合
					var serial = fromVitem.serialNumber;
					fromVitem.serialNumber	= toVitem.serialNumber;
					toVitem.serialNumber	= serial;

					fromVitem.vitemId		= reply.to.vitemId;
					fromVitem.slotIndex	 	= reply.to.slotIndex;
					fromVitem.count		 	= reply.to.count;

					toVitem.vitemId		 	= reply.from.vitemId;
					toVitem.slotIndex	 	= reply.from.slotIndex;
					toVitem.count		 	= reply.from.count;

					if (fromVitem.count == 0) {
						ownerVitems.Remove(fromVitem);
					}
					if (toVitem.count == 0) {
						ownerVitems.Remove(toVitem);
					}
					break;

				default:
					Ishtar.Tracer.WriteWarn(string.Format("Unknown type: {0}", reply.type));
					Ishtar.Assert.InvalidArgument();
					break;
				}
			}
			m_requestKeeper.EnqueueParam(reply);
			CallEvent();
		}

		/// <summary>
		/// The cached recipe list is replaced, and attributes are requested for each recipe's
		/// failedComposeId; OnRecipeReceived fires when they are stored.
		/// UpdateCompletedAndCollectionRecipes asserts that the current user's items are loaded, so
		/// items must be requested before recipes.
		/// </summary>
		private void ReplyRecipes(List<RecipeData> reply) {
			recipes = reply;
			var ids = new List<uint>();
			foreach(var item in reply) {
				ids.Add(item.basic.failedComposeId);
			}

			UpdateCompletedAndCollectionRecipes();
			DoRequestVitemAttributes(ids);
		}

		/// <summary>
		/// The result is queued before branching because CallEvent dequeues it on both paths.
		/// </summary>
		private void ReplySellDepot(DepotSoldResult reply)
		{
			m_requestKeeper.EnqueueParam(reply);
			// On success the depot count and items reload through ReplyDepot, and OnDepotSold
			// fires at the end of that chain.
			if (reply == DepotSoldResult.SUCCESS) {
				DoRequestDepots();
			} else {
				CallEvent();
			}
		}

		/// <summary>
		/// reply.count is what remains in the slot: 0 removes the entry, and any other value
		/// overwrites the stack size. Recipe lists are recomputed because owned counts changed.
		/// </summary>
		private void ReplySellVitem(VitemSoldResult reply) {
			Ishtar.Assert.IsTrue(() => m_vitems.ContainsKey(m_userClient.accountId));
			if (reply.succeeded) {
				var ownerVitems = m_vitems[m_userClient.accountId];
				var foundVitem = ownerVitems.Find(item => item.slotIndex == reply.slotIndex);
				Ishtar.Assert.IsNotNull(() => foundVitem);

				if (reply.count == 0) {
					ownerVitems.Remove(foundVitem);
				} else {
					foundVitem.count = reply.count;
				}
				UpdateCompletedAndCollectionRecipes();
			}
			m_requestKeeper.EnqueueParam(reply);
			CallEvent();
		}

		/// <summary>
		/// Stores the count for any account, but only a reply for the current account goes on to
		/// the item list; for other accounts the chain stops here without an event.
		/// </summary>
		private void ReplyDepot(UserDepot reply) {
			m_depotCounts[reply.accountId] = reply.count;
			if (reply.accountId == m_userClient.accountId) {
				m_serviceClient.SendCommand(new Command((byte)InventoryUserToServiceCommandType.COMPOSE_VITEMS_DATA));
			}
		}

		/// <summary>
		/// Fills placeholders or adds new entries, marks them complete, and then ends the pending
		/// request through CallEvent.
		/// </summary>
		private void ReplyVitemAttributes(List<VitemAttribute> reply) {
			// An empty list returns before CallEvent, which leaves the pending request set.
			if (reply.Count == 0) return;

			foreach (var attr in reply) {
				var foundAttribute = m_attributes.Find(item => item.profile.id == attr.id);
				if (foundAttribute == null) {
					m_attributes.Add(new Attribute(attr, true));
				} else {
					foundAttribute.profile   = attr;
					foundAttribute.completed = true;
				}
			}
			CallEvent();
		}

		/// <summary>
		/// The succeeded attribute is stored together with the material attributes.
		/// </summary>
		private void ReplyVitemAttributes(RecipeInfo reply)
		{
			var attributes = reply.attributes.ToList();
			attributes.Add(reply.succeededAttribute);
			ReplyVitemAttributes(attributes);
		}

		/// <summary>
		/// Rebuilds completedRecipes (every material owned in the required count),
		/// collectionRecipes (at least one material owned) and the compose counts from recipes and
		/// the current user's items.
		/// </summary>
		private void UpdateCompletedAndCollectionRecipes()
		{
			Ishtar.Assert.IsTrue(() => m_vitems.ContainsKey(m_userClient.accountId));
			completedRecipes.Clear();
			collectionRecipes.Clear();
			m_recipeComposeCount.Clear();
			foreach (var recipe in recipes) {
				m_recipeComposeCount[recipe.basic.recipeId] = 0;
				// At most the first six material slots are read, whatever kinds says.
				var kinds = Math.Min((byte)6, recipe.variation.kinds);
				var contained = false;
				var completedRecipe = true;
				uint minRecipeComposeCount = 0;
				for (byte i = 0; i < kinds; ++i) {
					// Material id 0 marks an unused slot that counts neither for nor against the
					// recipe, so a recipe with no materials counts as completed with compose count
					// 0.
					if (recipe.variation.materialIds[i] == 0) continue;
					var requiredCount = recipe.variation.materialCounts[i];
					var vitemCount = GetVitemCount(recipe.variation.materialIds[i]);
					if (0 < vitemCount) {
						contained = true;
					}
					if (vitemCount < requiredCount) {
						completedRecipe = false;
					} else {
						// Byte division already floors. Needing 2 of A with 5 owned gives 2, and
						// needing 3 of B with 10 owned gives 3, so the recipe can be composed
						// min(2, 3) = 2 times. A required count of 0 keeps the current minimum,
						// and because 0 also means no minimum yet, the first nonzero ratio always
						// replaces it.
						uint recipeComposeCount = requiredCount == 0 ? minRecipeComposeCount : (uint)Math.Floor((double)(vitemCount / requiredCount));
						if (minRecipeComposeCount == 0 || recipeComposeCount < minRecipeComposeCount) {
							minRecipeComposeCount = recipeComposeCount;
						}
					}
				}

				if (completedRecipe) {
					completedRecipes.Add(recipe);
					m_recipeComposeCount[recipe.basic.recipeId] = minRecipeComposeCount;
				}
				if (contained) {
					collectionRecipes.Add(recipe);
				}
			}
		}

		/// <summary>
		/// Ends the pending request: TakeRequest resets it to NONE so the next Request* can
		/// proceed. Kinds that carry a result dequeue it here, which pairs each EnqueueParam with
		/// one of these cases; a call with nothing pending reaches the default branch and is logged
		/// and asserted.
		/// </summary>
		private void CallEvent()
		{
			var request = m_requestKeeper.TakeRequest();
			switch(request) {
			case RequestKeeper.Request.VITEMS:
			case RequestKeeper.Request.CHEST_VITEMS:
				OnVitemReceived();
				break;

			case RequestKeeper.Request.VITEM_ATTRIBUTES:
				OnVitemAttributesReceived();
				break;

			case RequestKeeper.Request.VITEM_ATTRIBUTES_BY_RECIPE:
				OnVitemAttributesReceivedByRecipe();
				break;

			case RequestKeeper.Request.RECIPE:
				OnRecipeReceived();
				break;

			case RequestKeeper.Request.COMPOSE_VITEM: {
				var result = (VitemComposedResult)m_requestKeeper.DequeueParam();
				OnComposed(result.type, result.recipeId);
				break;
			}

			case RequestKeeper.Request.MOVE_VITEM: {
				var result = (VitemMovedResult)m_requestKeeper.DequeueParam();
				OnMoved(result);
				break;
			}

			case RequestKeeper.Request.SELL_DEPOT: {
				var result = (DepotSoldResult)((sbyte)m_requestKeeper.DequeueParam());
				OnDepotSold(result);
				break;
			}

			case RequestKeeper.Request.SELL_VITEM: {
				var result = (VitemSoldResult)m_requestKeeper.DequeueParam();
				OnVitemSold(result);
				break;
			}

			default:
				Ishtar.Tracer.WriteWarn(string.Format("Unknown type: {0}", request));
				Ishtar.Assert.InvalidArgument();
				break;
			}
		}

		/// <summary>
		/// One-slot guard: m_currRequest is NONE while idle, and TryToRequest throws while another
		/// kind is pending. Results pass first in, first out through m_queuedParams.
		/// </summary>
		private class RequestKeeper
		{
			public enum Request
			{
				NONE,

				CHEST_VITEMS,
				COMPOSE_VITEM,
				MOVE_VITEM,
				RECIPE,
				SELL_DEPOT,
				SELL_VITEM,
				VITEMS,
				VITEM_ATTRIBUTES,
				VITEM_ATTRIBUTES_BY_RECIPE,
			}

			private Request m_currRequest;
			Queue<Object>   m_queuedParams = new Queue<object>();

			public RequestKeeper()
			{
			}

			public void EnqueueParam(System.Object param)
			{
				m_queuedParams.Enqueue(param);
			}

			public System.Object DequeueParam()
			{
				return m_queuedParams.Dequeue();
			}

			/// <summary>
			/// Returns the pending kind and resets it to NONE; returns NONE if nothing was pending.
			/// </summary>
			public Request TakeRequest()
			{
				var result = m_currRequest;
				m_currRequest = Request.NONE;
				return result;
			}

			public void TryToRequestChestVitems()
			{
				TryToRequest(Request.CHEST_VITEMS);
			}

			public void TryToRequestComposeVitem()
			{
				TryToRequest(Request.COMPOSE_VITEM);
			}

			public void TryToRequestMoveVitem()
			{
				TryToRequest(Request.MOVE_VITEM);
			}

			public void TryToRequestRecipe()
			{
				TryToRequest(Request.RECIPE);
			}

			public void TryToRequestSellDepot()
			{
				TryToRequest(Request.SELL_DEPOT);
			}

			public void TryToRequestSellVitem()
			{
				TryToRequest(Request.SELL_VITEM);
			}

			public void TryToRequestVitems()
			{
				TryToRequest(Request.VITEMS);
			}

			public void TryToRequestVitemAttributes()
			{
				TryToRequest(Request.VITEM_ATTRIBUTES);
			}

			public void TryToRequestVitemAttributesByRecipe()
			{
				TryToRequest(Request.VITEM_ATTRIBUTES_BY_RECIPE);
			}

			/// <summary>
			/// A repeated request of the same kind also throws while it is pending.
			/// </summary>
			private void TryToRequest(Request request)
			{
				if (m_currRequest == Request.NONE) {
					m_currRequest = request;
				}else {
					var message =
								"Request is being made, any other requests will not be granted." + "\n" +
								"currentRequest: " + m_currRequest + "\n" +
								"newRequest: " + request;
					throw new System.Exception(message);
				}
			}
		}
	}
}
