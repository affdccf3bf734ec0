// Stand-in for the base server's MESSAGE service (ICallCall): friends and blacklist, whispers and mail, from each user's state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using Bralefen.Common;
using Bralefen.Protocols;
using Bralefen.Serialization;
using Bralefen.Types;
using Bralefen.User.Message;
using Bralefen.User.Message.ConstValue;
using GtLegacy.Protocols;

public class MessageService
{
	const int MAIL_PAGE = 10;			// GtMailList's MAX_MAIL_DL
	const int MAIL_NAME_LENGTH = 15;	// GtMailInfo's fixed fields
	const int MAIL_TITLE_LENGTH = 21;

	UserModels m_models;

	public MessageService(UserModels models)
	{
		m_models = models;
	}

	public void Seed(Player player)
	{
		AddMail(player, "GM", "Welcome", "Welcome to the stand-in server.", MailType.SYS_MGS_NOGIFT);
	}

	// the user's own login notice starts the mailbox; then the friend list, and the friends hear of it
	public void OnLogin(Player player)
	{
		Send(player, GtMessageServiceToUserCommandType.PLAYER_LOGIN, Notify(player));
		FriendList list = new FriendList();
		list.user = player.bio;
		foreach (KeyValuePair<string, FriendRelation> relation in player.relations)
		{
			list.friends.Add(Friend(m_models.Find(relation.Key), relation.Value));
		}
		Send(player, GtMessageServiceToUserCommandType.FRIEND_LIST, list);
		NotifyFriends(player, GtMessageServiceToUserCommandType.PLAYER_LOGIN);
	}

	public void OnLogout(Player player)
	{
		NotifyFriends(player, GtMessageServiceToUserCommandType.PLAYER_LOGOUT);
	}

	public bool OnCommand(Player player, Command command)
	{
		switch ((GtMessageUserToServiceCommandType)command.type)
		{
		case GtMessageUserToServiceCommandType.ADD_FRIEND:
			AddRelation(player, command.ReadObject<AddRelationRequest>());
			break;
		case GtMessageUserToServiceCommandType.CHANGE_RELATION:
			ChangeRelation(player, command.ReadObject<ChangeRelation>());
			break;
		case GtMessageUserToServiceCommandType.WHISPER:
			Whisper(player, command.ReadObject<TalkData>());
			break;
		case GtMessageUserToServiceCommandType.GET_MAIL_COUNT:
			MailCount(player, (IntDataType)command.ReadObject<IntData>().data);
			break;
		case GtMessageUserToServiceCommandType.GET_MAIL_LIST:
			MailList(player, command.ReadObject<IntData>().data);
			break;
		case GtMessageUserToServiceCommandType.GET_MAIL_CONTENT:
		{
			GtMailInfo mail = FindMail(player, command.ReadObject<IntData>().data);
			if (null == mail)
			{
				Result(player, false, MailSucessFailState.GETCONTENT_FAIL);
				break;
			}
			MailContentInfo content = new MailContentInfo();
			content.content = mail.content;
			Send(player, GtMessageServiceToUserCommandType.SEND_MAIL_CONTENT, content);
			break;
		}
		case GtMessageUserToServiceCommandType.SEND_MAIL_READED:
		{
			GtMailInfo mail = FindMail(player, command.ReadObject<IntData>().data);
			if (null != mail)
			{
				mail.isRead = true;
			}
			Result(player, null != mail, (null != mail) ? MailSucessFailState.UPDATE_SUCCESS : MailSucessFailState.UPDATE_FAIL);
			break;
		}
		case GtMessageUserToServiceCommandType.SEND_MAIL_DELETE:
		{
			GtMailInfo mail = FindMail(player, command.ReadObject<IntData>().data);
			player.mails.Remove(mail);
			Result(player, null != mail, (null != mail) ? MailSucessFailState.DELETE_SUCCESS : MailSucessFailState.DELETE_FAIL);
			break;
		}
		case GtMessageUserToServiceCommandType.SEND_MAIL_NEW:
			SendMail(player, ReadMail(command));
			break;
		default:
			return false;
		}
		return true;
	}

	void AddRelation(Player player, AddRelationRequest request)
	{
		Player other = m_models.Find(request.name);
		AddRelationPermit permit = new AddRelationPermit();
		permit.user = player.bio;
		if (null == other)
		{
			permit.friend = new FriendData_IG(new UserName(request.name, AccountId.INVALID), UserState.NONE);
			permit.friend.relation = FriendRelation.NOT_FOUND;
		}
		else if (other == player)
		{
			permit.friend = Friend(other, FriendRelation.ADD_SELF_AS_FRIEND_ERROR);
		}
		else
		{
			if (FriendRelation.FRIEND == request.relation && FriendRelation.FRIEND != other.RelationTo(player.name))
			{
				AddRelationPermit added = new AddRelationPermit();
				added.user = other.bio;
				added.friend = Friend(player, FriendRelation.BE_ADDED_AS_FRIEND);
				Send(other, GtMessageServiceToUserCommandType.ADD_FRIEND, added);
			}
			player.relations[other.name] = request.relation;
			permit.friend = Friend(other, request.relation);
		}
		Send(player, GtMessageServiceToUserCommandType.ADD_FRIEND, permit);
	}

	void ChangeRelation(Player player, ChangeRelation change)
	{
		Player other = m_models.Find(change.friend.nickname);
		if (null == other || !player.relations.ContainsKey(other.name))
		{
			change.relation = FriendRelation.NOT_FOUND;
		}
		else if (FriendRelation.NO_RELATION == change.relation)
		{
			player.relations.Remove(other.name);
		}
		else
		{
			player.relations[other.name] = change.relation;
		}
		change.user = player.bio;
		Send(player, GtMessageServiceToUserCommandType.CHANGE_RELATION, change);
	}

	// to a user who is on line and has not blacklisted the sender; else the sender hears that it did not reach
	void Whisper(Player player, TalkData talk)
	{
		Player other = m_models.Find(talk.toUser.nickname);
		if (null == other || !other.online || FriendRelation.IN_BLACK_LIST == other.RelationTo(player.name))
		{
			GtUserActionNotify missed = new GtUserActionNotify();
			missed.friend = talk.toUser;
			Send(player, GtMessageServiceToUserCommandType.WHISPER, missed);
			return;
		}
		talk.fromUser = player.bio;
		talk.toUser = other.bio;
		talk.state = UserState.ONLINE;
		Send(other, GtMessageServiceToUserCommandType.SEND_WHISPER, talk);
	}

	void NotifyFriends(Player player, GtMessageServiceToUserCommandType type)
	{
		foreach (Player other in m_models.players)
		{
			if (FriendRelation.FRIEND == other.RelationTo(player.name))
			{
				Send(other, type, Notify(player));
			}
		}
	}

	// the count, or for the flicker query whether an unread mail other than a system one waits
	void MailCount(Player player, IntDataType type)
	{
		int count = player.mails.Count;
		if (IntDataType.MAILCOUNT != type)
		{
			count = (int)(player.mails.Exists(m => !m.isRead && (byte)MailType.SYS_MGS_NOGIFT != m.type) ? MailFilckerType.FILCKER_NORMAL_MAIL : MailFilckerType.FILCKER_OFF);
		}
		IntData data = new IntData();
		data.self = player.bio;
		data.data = count;
		Send(player, GtMessageServiceToUserCommandType.SEND_MAIL_COUNT, data);
	}

	// a page of mails after the one numbered index (the first page for -1), newest first
	void MailList(Player player, int index)
	{
		List<GtMailInfo> page = player.mails.FindAll(m => 0 > index || m.mailIndex < index);
		page = page.GetRange(0, Math.Min(MAIL_PAGE, page.Count));
		MemoryStream stream = new MemoryStream();
		Serializer.Serialize(stream, player.bio);
		Serializer.Serialize(stream, index);
		Serializer.Serialize(stream, page.Count);
		for (int i = 0; i < MAIL_PAGE; i++)
		{
			WriteMail(stream, (i < page.Count) ? page[i] : new GtMailInfo());
		}
		Send(player, GtMessageServiceToUserCommandType.SEND_MAIL_LIST, stream.ToArray());
	}

	// the model names the receiver in senderName
	void SendMail(Player player, GtMailInfo sent)
	{
		Player receiver = m_models.Find(sent.senderName);
		Result(player, null != receiver, (null != receiver) ? MailSucessFailState.INSERT_SUCCESS : MailSucessFailState.INSERT_FAIL);
		if (null != receiver)
		{
			GtMailInfo mail = AddMail(receiver, player.name, sent.title, sent.content, MailType.NORMAL_MAIL_NO_GIFT);
			MemoryStream stream = new MemoryStream();
			WriteMail(stream, mail);
			Send(receiver, GtMessageServiceToUserCommandType.SEND_MAIL_NEW, stream.ToArray());
		}
	}

	static GtMailInfo AddMail(Player player, string sender, string title, string content, MailType type)
	{
		GtMailInfo mail = new GtMailInfo();
		mail.toUser = player.bio;
		mail.mailIndex = ++player.lastMailIndex;
		mail.senderName = sender;
		mail.title = title;
		mail.content = content;
		mail.type = (byte)type;
		mail.createTime = DateTime.Now;
		player.mails.Insert(0, mail);
		return mail;
	}

	static GtMailInfo FindMail(Player player, int index)
	{
		return player.mails.Find(m => m.mailIndex == index);
	}

	// the model writes the content as the whole fixed field and leaves size 0: read the content again as that field
	static GtMailInfo ReadMail(Command command)
	{
		MemoryStream stream = new MemoryStream(command.contentData, 0, command.contentLength);
		GtMailInfo mail = new GtMailInfo();
		mail.Deserialize(stream);
		char[] content = new char[MailBasicTypes.ICALL_MAILCONTENT_LENGTH];
		stream.Position -= 1;
		Serializer.Deserialize(stream, ref content, StringType.NARROW);
		mail.content = MailBasicTypes.changeToString(content);
		return mail;
	}

	// a mail as the model reads it (GtMailInfo.Deserialize): its fields, then size + 1 bytes of content; lists and pushes carry none
	static void WriteMail(Stream stream, GtMailInfo mail)
	{
		stream.AdjustGtAlignment(mail.toUser);
		Serializer.Serialize(stream, mail.toUser);
		stream.AdjustGtAlignment(mail.mailIndex);
		Serializer.Serialize(stream, mail.mailIndex);
		Serializer.Serialize(stream, 0);
		MailBasicTypes.SerializeString(stream, mail.senderName, MAIL_NAME_LENGTH);
		Serializer.Serialize(stream, mail.type);
		Serializer.Serialize(stream, (byte)(mail.isRead ? 1 : 0));
		Serializer.Serialize(stream, (byte)(mail.hasAttachment ? 1 : 0));
		MailBasicTypes.SerializeString(stream, mail.title, MAIL_TITLE_LENGTH);
		stream.AdjustGtAlignment(0);
		Serializer.Serialize(stream, CStyleDatetimeConverter.ConvertCShapDatetimeToCStyleTicks(mail.createTime));
		stream.WriteByte(0);
	}

	void Result(Player player, bool success, MailSucessFailState state)
	{
		IntData data = new IntData();
		data.self = player.bio;
		data.data = (int)state;
		Send(player, success ? GtMessageServiceToUserCommandType.MAIL_SUCCESS : GtMessageServiceToUserCommandType.MAIL_ERROR, data);
	}

	static FriendData_IG Friend(Player player, FriendRelation relation)
	{
		FriendData_IG friend = new FriendData_IG(player.bio, player.online ? UserState.ONLINE : UserState.NONE);
		friend.relation = relation;
		return friend;
	}

	static GtUserActionNotify Notify(Player player)
	{
		GtUserActionNotify notify = new GtUserActionNotify();
		notify.friend = player.bio;
		return notify;
	}

	// an ICallCall command inside the MESSAGE service's own
	void Send(Player player, GtMessageServiceToUserCommandType type, object value)
	{
		Command inner = new Command((byte)type, value);
		m_models.Send(player, ServiceType.MESSAGE, new Command((byte)MessageServiceToUserCommandType.ICALLCALL_COMMAND, inner));
	}
}
