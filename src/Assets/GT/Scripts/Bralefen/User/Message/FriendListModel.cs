/*
 * Keeps the signed-in user's local list of friend and blacklist relations and turns user actions
 * and server replies into changes to it. Request methods check the local list first. They then
 * either raise a notification and stop, or build an add-relation or change-relation request and
 * hand it to the send delegate given at construction. Server replies come back through the Permit
 * and Notify methods, which update the shared friends list, a queue of names that added this user,
 * and a separate list of strangers who whispered. Changes to the friends list are reported through
 * OnUpdated with the whole list, and message text goes out through OnNotified.
 */
using System;
using System.Collections.Generic;

using Bralefen.Common;
using Bralefen.Protocols;
using Bralefen.Types;
using Bralefen.User.Detail;
using GtLegacy.Protocols;
using Ishtar;

namespace Bralefen.User.Message {
    public class FriendListModel {
        #region Event

        /// <summary>
        /// Listeners receive finished message text, already formatted with any user name.
        /// </summary>
        public delegate void EventNotified(string notification);

        /// <summary>
        /// Listeners receive the whole friends list, not only the entries that changed.
        /// </summary>
        public delegate void EventUpdated(List<FriendData_IG> friends);

        #endregion

        #region Delegate

        /// <summary>
        /// The model never sends anything itself; every request goes out through this delegate.
        /// </summary>
        public delegate void MessageClientSendCommand(Bralefen.Common.Command command);

        #endregion

        /// <summary>
        /// Each value maps to a text in one of the two TriggerEventNotified overloads, chosen by
        /// whether the text needs a user name.
        /// </summary>
        private enum NotificationType {
            ACCESS_DATABASE_FAILED,
            ACCESS_ICALLCALL_FAILED,
            ADD_FRIEND,
            ADD_SELF_FORBIDDENED,
            ADD_STAFF_FORBIDDENED,
            ADDED_FRIEND,
            BLACKLIST_SELF_FORBIDDENED,
            BLACKLISTED,
            FIND_FRIEND_FAILED,
            FRIEND_COUNT_EXCEEDED,
            REQUEST_FAILED,
        }

        /// <summary>
        /// Command id sent with each AddRelationRequest built by RequestAddRelation.
        /// </summary>
        private const byte ADD_RELATION_COMMAND = 202;

        /// <summary>
        /// Command id sent with each ChangeRelation request built by RequestChangeRelation.
        /// </summary>
        private const byte CHANGE_RELATION_COMMAND = 208;

        /// <summary>
        /// Supplies this user's nickname and account id, used to reject self actions and to assert
        /// that server replies are addressed to this user.
        /// </summary>
        private IUserClientSealed m_userClient;

        private MessageClientSendCommand m_sendCommand;

        /// <summary>
        /// People who whispered but have no entry in friends; they are kept apart and never passed
        /// to OnUpdated.
        /// </summary>
        private List<FriendData_IG> m_strangers = new List<FriendData_IG>();

        /// <summary>
        /// Both arguments are asserted non-null, and the public lists are created here so callers
        /// never see them as null.
        /// </summary>
        public FriendListModel(IUserClientSealed userClient, MessageClientSendCommand sendCommand) {
            Assert.IsNotNull(() => userClient);
            Assert.IsNotNull(() => sendCommand);

            m_userClient = userClient;
            m_sendCommand = sendCommand;

            friends = new List<FriendData_IG>();
            queuedToAddFriends = new Queue<string>();
        }

        #region Event

        /// <summary>
        /// Starting with an empty delegate lets the class raise the event without a null check when
        /// nothing has subscribed.
        /// </summary>
        public event EventUpdated OnUpdated = delegate {};

        public event EventNotified OnNotified = delegate {};

        #endregion

        /// <summary>
        /// Holds entries of several relations, such as friends and blacklisted users; IsFriend and
        /// IsBlacklisted tell them apart by the relation field.
        /// </summary>
        public List<FriendData_IG> friends {
            get;
            private set;
        }

        /// <summary>
        /// Names of users who reported adding this user; PermitAddRelation fills it and the caller
        /// is left to dequeue them.
        /// </summary>
        public Queue<string> queuedToAddFriends {
            get;
            private set;
        }

        /// <summary>
        /// Checks run in order: self, already a friend, then blacklisted. A blacklisted name
        /// already has an entry, so its relation is changed instead of a new one being added; for
        /// example, blacklisted "Kai" sends a change to FRIEND carrying Kai's stored account id.
        /// Only a request is sent; the list changes when the server's reply reaches a Permit
        /// method.
        /// </summary>
        public void RequestAddFriend(string name) {
            if (IsSelf(name)) {
                TriggerEventNotified(NotificationType.ADD_SELF_FORBIDDENED);
                return;
            }

            if (IsFriend(name)) {
                TriggerEventNotified(NotificationType.ADDED_FRIEND, name);
                return;
            }

            if (IsBlacklisted(name)) {
                RequestChangeRelation(name, FriendRelation.FRIEND);
            } else {
                RequestAddRelation(name, FriendRelation.FRIEND);
            }
        }

        public void RequestRemoveFriend(string name) {
            // A change needs an existing entry, so unknown names stop here and the account id sent
            // is taken from the list.
            if (!IsFriend(name) && !IsBlacklisted(name)) {
                TriggerEventNotified(NotificationType.FIND_FRIEND_FAILED, name);
                return;
            }

            RequestChangeRelation(name, FriendRelation.NO_RELATION);
        }

        /// <summary>
        /// Mirrors RequestAddFriend: an existing friend entry is switched in place, while a name
        /// with no relation gets a new one.
        /// </summary>
        public void RequestBlacklist(string name) {
            if (IsSelf(name)) {
                TriggerEventNotified(NotificationType.BLACKLIST_SELF_FORBIDDENED);
                return;
            }

            if (IsBlacklisted(name)) {
                TriggerEventNotified(NotificationType.BLACKLISTED, name);
                return;
            }

            if (IsFriend(name)) {
                // On this path the text is raised before the server answers; on the add-relation
                // path PermitAddRelation raises it when the reply arrives.
                TriggerEventNotified(NotificationType.BLACKLISTED, name);
                RequestChangeRelation(name, FriendRelation.IN_BLACK_LIST);
            } else {
                RequestAddRelation(name, FriendRelation.IN_BLACK_LIST);
            }
        }

        /// <summary>
        /// Handles the server's answer to an add-relation request, or a notice that someone added
        /// this user, after asserting that the reply belongs to this user. Successful relations are
        /// merged into the list by nickname, error relations become notifications, and rejected,
        /// timeout, connection-error and offline replies are ignored.
        /// </summary>
        public void PermitAddRelation(AddRelationPermit permit) {
            Assert.IsNotNull(() => permit);
            Assert.IsNotNull(() => permit.user);
            Assert.IsTrue(() => m_userClient.nickname == permit.user.nickname);
            Assert.IsTrue(() => m_userClient.accountId == permit.user.accountId);

            var friend = permit.friend;
            Assert.IsNotNull(() => friend);

            switch (friend.relation) {
            case FriendRelation.FRIEND:
            case FriendRelation.IN_BLACK_LIST:
            case FriendRelation.GUILD_LIST: {
                var name = friend.bio.nickname;
                // An existing entry with the same nickname is updated in place, keeping its own
                // bio and account id; otherwise the server's object is added.
                var oldFriend = FindFriend(name);
                if (oldFriend != null) {
                    oldFriend.relation = friend.relation;
                    oldFriend.state = friend.state;
                } else {
                    friends.Add(friend);
                }

                OnUpdated(friends);

                // Only FRIEND produces the added text; IN_BLACK_LIST and GUILD_LIST both raise
                // BLACKLISTED.
                if (friend.relation == FriendRelation.FRIEND) {
                    TriggerEventNotified(NotificationType.ADD_FRIEND, name);
                } else {
                    TriggerEventNotified(NotificationType.BLACKLISTED, name);
                }
            }
                break;
            case FriendRelation.NOT_FOUND:
                TriggerEventNotified(NotificationType.FIND_FRIEND_FAILED, friend.bio.nickname);
                break;
            case FriendRelation.ADD_FRIEND_REJECTED:
                break;
            case FriendRelation.ACCESS_DB_ERROR:
                TriggerEventNotified(NotificationType.ACCESS_DATABASE_FAILED);
                break;
            case FriendRelation.TIMEOUT:
                break;
            case FriendRelation.CONNECTION_ERROR:
                break;
            case FriendRelation.ADD_SELF_AS_FRIEND_ERROR:
                TriggerEventNotified(NotificationType.ADD_SELF_FORBIDDENED);
                break;
            case FriendRelation.ALREADY_BE_FRIEND:
                TriggerEventNotified(NotificationType.ADDED_FRIEND, friend.bio.nickname);
                break;
            case FriendRelation.REQUEST_RELATION_ERROR:
                TriggerEventNotified(NotificationType.REQUEST_FAILED);
                break;
            case FriendRelation.EXCEED_MAX_RELATION:
                TriggerEventNotified(NotificationType.FRIEND_COUNT_EXCEEDED);
                break;
            case FriendRelation.TARGET_IS_OFFLINE:
                break;
            // Another user added this one; the name is queued only when it is not self and has no
            // entry of any relation, and the list itself is not changed.
            case FriendRelation.BE_ADDED_AS_FRIEND: {
                var name = friend.bio.nickname;
                var oldFriend = FindFriend(name);
                if (!IsSelf(name) && oldFriend == null) {
                    queuedToAddFriends.Enqueue(name);
                }
            }
                break;
            case FriendRelation.CANNOT_MAKE_FRIEND_WITH_GM:
                //gm = GameMaster
                TriggerEventNotified(NotificationType.ADD_STAFF_FORBIDDENED, friend.bio.nickname);
                break;
            case FriendRelation.TARGET_CANNOT_USE_ICALLCALL:
                TriggerEventNotified(NotificationType.ACCESS_ICALLCALL_FAILED);
                break;
            // Any other relation value is logged and passed to Assert.InvalidArgument.
            default:
                Tracer.WriteError(string.Format("Unknown relation: {0}", friend.relation));
                Assert.InvalidArgument();
                break;
            }
        }

        /// <summary>
        /// Applies the server's answer to a change-relation request, looking the entry up by
        /// nickname alone. NO_RELATION and NOT_FOUND remove the entry. FRIEND and IN_BLACK_LIST
        /// rewrite only the relation of an existing entry and leave its state untouched. RESEND is
        /// ignored.
        /// </summary>
        public void PermitChangeRelation(ChangeRelation permit) {
            Assert.IsNotNull(() => permit);
            Assert.IsNotNull(() => permit.user);
            Assert.IsNotNull(() => permit.friend);
            Assert.IsTrue(() => m_userClient.nickname == permit.user.nickname);
            Assert.IsTrue(() => m_userClient.accountId == permit.user.accountId);

            var name = permit.friend.nickname;

            var relationCommand = permit.relation;
            switch (relationCommand) {
            case FriendRelation.NO_RELATION:
            case FriendRelation.NOT_FOUND:
                // When no entry matches, null is passed to Remove, nothing is removed, and
                // OnUpdated still fires.
                var removeThis = FindFriend(name);
                friends.Remove(removeThis);
                OnUpdated(friends);
                break;
            case FriendRelation.FRIEND:
            case FriendRelation.IN_BLACK_LIST:
                var updateThis = FindFriend(name);
                if (updateThis != null) {
                    updateThis.relation = relationCommand;
                    OnUpdated(friends);
                }
                break;
            case FriendRelation.REQUEST_RELATION_ERROR:
                TriggerEventNotified(NotificationType.REQUEST_FAILED);
                break;
            case FriendRelation.ACCESS_DB_ERROR:
                TriggerEventNotified(NotificationType.ACCESS_DATABASE_FAILED);
                break;
            case FriendRelation.RESEND:
                break;
            case FriendRelation.TARGET_CANNOT_USE_ICALLCALL:
                TriggerEventNotified(NotificationType.ACCESS_ICALLCALL_FAILED);
                break;
            default:
                Tracer.WriteError(string.Format("Unknown relation: {0}", relationCommand));
                Assert.InvalidArgument();
                break;
            }
        }

        /// <summary>
        /// Merges a list sent by the server. Entries are matched by nickname and account id, so
        /// entries already held are kept as they are and only new ones are appended. An empty list
        /// returns before OnUpdated, so listeners hear nothing.
        /// </summary>
        public void NotifyList(FriendList notify) {
            Assert.IsNotNull(() => notify);
            Assert.IsNotNull(() => notify.user);
            Assert.IsNotNull(() => notify.friends);
            Assert.IsTrue(() => m_userClient.nickname == notify.user.nickname);
            Assert.IsTrue(() => m_userClient.accountId == notify.user.accountId);

            if (notify.friends.Count == 0) {
                return;
            }

            foreach (var friend in notify.friends) {
                if (FindFriend(friend.bio.nickname, friend.bio.accountId) == null) {
                    friends.Add(friend);
                }
            }

            OnUpdated(friends);
        }

        /// <summary>
        /// Marks a known friend online; a login from anyone not in the list is only logged.
        /// </summary>
        public void NotifyLogin(UserActionNotify notify) {
            Assert.IsNotNull(() => notify);
            NotifyFriendAction(notify.nickname, notify.accountId);
        }

        public void NotifyLogout(UserActionNotify notify) {
            Assert.IsNotNull(() => notify);

            var name = notify.nickname;
            var id = notify.accountId;
            var friend = FindFriend(name, id);
            if (friend == null) {
                Tracer.WriteWarn(string.Format("Friend not found. (nickname: {0}, accountId: {1})", name, id));
                return;
            }

            // Clears the ONLINE and PLAYING bits and keeps the rest; for example, a state of
            // ONLINE plus PLAYING ends with neither bit set, and any other flags stay.
            friend.state = (UserState)((byte)friend.state & ~(byte)UserState.ONLINE);
            friend.state = (UserState)((byte)friend.state & ~(byte)UserState.PLAYING);
            OnUpdated(friends);
        }

        /// <summary>
        /// A sender found by nickname and account id is marked online like a login. Otherwise the
        /// sender is stored as a stranger with the state from the message, unless a stranger with
        /// that nickname exists; that stranger's state is not refreshed.
        /// </summary>
        public void NotifyWhisper(TalkData notify) {
            Assert.IsNotNull(() => notify);
            Assert.IsNotNull(() => notify.fromUser);

            var name = notify.fromUser.nickname;
            var id = notify.fromUser.accountId;
            var state = notify.state;
            var friend = FindFriend(name, id);
            if (friend != null) {
                NotifyFriendAction(name, id);
                return;
            }

            friend = FindStranger(name);
            if (friend == null) {
                AddStranger(name, id, state);
            }
        }

        /// <summary>
        /// Matches by nickname only, so a second account using the same nickname is refused and
        /// false is returned.
        /// </summary>
        public bool AddStranger(string name, AccountId accountId, UserState state) {
            var stranger = FindStranger(name);
            if (stranger != null) {
                return false;
            }

            m_strangers.Add(new FriendData_IG(new UserName(name, accountId), state));
            return true;
        }

        /// <summary>
        /// When no stranger matches, null is passed to Remove, which removes nothing because
        /// AddStranger stores only new objects.
        /// </summary>
        public void RemoveStranger(string name) {
            var stranger = FindStranger(name);
            m_strangers.Remove(stranger);
        }

        public FriendData_IG FindStranger(string name) {
            return m_strangers.Find(item => item.bio.nickname.Equals(name, StringComparison.Ordinal));
        }

        /// <summary>
        /// Ordinal comparison is case-sensitive, so "Kai" and "kai" are different users.
        /// </summary>
        public bool IsSelf(string name) {
            return m_userClient.nickname.Equals(name, StringComparison.Ordinal);
        }

        /// <summary>
        /// The relation is tested as a bit mask: an entry counts when all of FRIEND's bits are set
        /// in its relation and its nickname matches.
        /// </summary>
        public bool IsFriend(string name) {
            var friend = friends.Find(item =>
                item.bio.nickname.Equals(name, StringComparison.Ordinal) &&
                (item.relation & FriendRelation.FRIEND) == FriendRelation.FRIEND);
            return friend != null;
        }

        /// <summary>
        /// Same bit-mask test as IsFriend, using IN_BLACK_LIST's bits.
        /// </summary>
        public bool IsBlacklisted(string name) {
            var friend = friends.Find(item =>
                item.bio.nickname.Equals(name, StringComparison.Ordinal) &&
                (item.relation & FriendRelation.IN_BLACK_LIST) == FriendRelation.IN_BLACK_LIST);
            return friend != null;
        }

        /// <summary>
        /// Shared by login and known-friend whispers; ORing in ONLINE leaves other bits such as
        /// PLAYING as they were.
        /// </summary>
        private void NotifyFriendAction(string name, AccountId id) {
            var friend = FindFriend(name, id);
            if (friend == null) {
                Tracer.WriteWarn(string.Format("Friend not found. (nickname: {0}, accountId: {1})", name, id));
                return;
            }

            friend.state = (UserState)((byte)friend.state | (byte)UserState.ONLINE);
            OnUpdated(friends);
        }

        /// <summary>
        /// The target goes out as a bare nickname because no local entry, and so no account id, is
        /// known for it yet.
        /// </summary>
        private void RequestAddRelation(string name, FriendRelation relation) {
            var user = new UserName(m_userClient.nickname, m_userClient.accountId);
            var param = new AddRelationRequest(user, name, relation);
            m_sendCommand(new Bralefen.Common.Command(ADD_RELATION_COMMAND, param));
        }

        /// <summary>
        /// The target's account id comes from the existing entry, or AccountId.INVALID when the
        /// name has none.
        /// </summary>
        private void RequestChangeRelation(string name, FriendRelation relation) {
            var oldOne = FindFriend(name);
            var user = new UserName(m_userClient.nickname, m_userClient.accountId);
            var friend = new UserName(name, oldOne != null ? oldOne.bio.accountId : AccountId.INVALID);
            var param = new ChangeRelation(user, friend, relation);
            m_sendCommand(new Bralefen.Common.Command(CHANGE_RELATION_COMMAND, param));
        }

        /// <summary>
        /// Returns the first entry with this nickname whatever its account id; used where only a
        /// name is known.
        /// </summary>
        private FriendData_IG FindFriend(string name) {
            return friends.Find(item => item.bio.nickname.Equals(name, StringComparison.Ordinal));
        }

        /// <summary>
        /// Requires both nickname and account id to match; used for server notices that carry an
        /// account id.
        /// </summary>
        private FriendData_IG FindFriend(string name, AccountId id) {
            return friends.Find(item =>
                item.bio.nickname.Equals(name, StringComparison.Ordinal) &&
                item.bio.accountId == id);
        }

        #region EventNotified

        /// <summary>
        /// Handles the six types whose text needs no name; any other type is logged and passed to
        /// Assert.InvalidArgument before OnNotified is raised.
        /// </summary>
        private void TriggerEventNotified(NotificationType type) {
            var notification = string.Empty;

            switch (type) {
            case NotificationType.ACCESS_DATABASE_FAILED:
                notification = "資料庫忙碌，請稍後再試。";
                break;
            case NotificationType.ACCESS_ICALLCALL_FAILED:
                notification = "目前無法使用 ICallCall！";
                break;
            case NotificationType.ADD_SELF_FORBIDDENED:
                notification = "不可以將自己加入好友。";
                break;
            case NotificationType.BLACKLIST_SELF_FORBIDDENED:
                notification = "不可以將自己隔離。";
                break;
            case NotificationType.FRIEND_COUNT_EXCEEDED:
                notification = "你的好友數已達上限。";
                break;
            case NotificationType.REQUEST_FAILED:
                notification = "無法辨識你要執行的動作。";
                break;
            default:
                Tracer.WriteError(string.Format("Unknown type. notificationType: {0}", type));
                Assert.InvalidArgument();
                break;
            }

            OnNotified(notification);
        }

        /// <summary>
        /// Handles the five types whose text includes the given name through string.Format; any
        /// other type is logged and passed to Assert.InvalidArgument.
        /// </summary>
        private void TriggerEventNotified(NotificationType type, string name) {
            var notification = string.Empty;

            switch (type) {
            case NotificationType.BLACKLISTED:
                notification = string.Format("你已經將 {0} 隔離了。", name);
                break;
            case NotificationType.ADD_FRIEND:
                notification = string.Format("你將 {0} 加入好友。", name);
                break;
            case NotificationType.ADD_STAFF_FORBIDDENED:
                notification = string.Format("{0} 為官方服務人員，不可加入好友名單。", name);
                break;
            case NotificationType.ADDED_FRIEND:
                notification = string.Format("你和 {0} 已經是好友。", name);
                break;
            case NotificationType.FIND_FRIEND_FAILED:
                notification = string.Format("找不到你指定的玩家（{0}）。", name);
                break;
            default:
                Tracer.WriteError(string.Format("Unknown type. notificationType: {0}", type));
                Assert.InvalidArgument();
                break;
            }

            OnNotified(notification);
        }

        #endregion
    }
}
