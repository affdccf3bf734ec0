// Example of the user models: two users log in to the stand-in server as LoginStage does, call each model once or twice and print what its events report.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using Bralefen.Common;
using Bralefen.Serialization;
using Bralefen.Types;
using Bralefen.User.Detail;
using Bralefen.User.Finance;
using Bralefen.User.Inventory;
using Bralefen.User.Login;
using Bralefen.User.Message;
using Bralefen.User.TreasureChest;
using GameSpace;
using GtLegacy.Protocols;

static class Program
{
	/// <summary>
	/// Every client made by Login is added here, and Settle pumps all of them, so replies meant for
	/// the other user, such as a whisper, an arriving mail or a bought chest, are also processed
	/// during each wait.
	/// </summary>
	static List<UserClient> s_clients = new List<UserClient>();
	/// <summary>
	/// Count of printed lines, raised only by Print; Settle watches it to tell when events have
	/// stopped coming.
	/// </summary>
	static int s_events;

	static void Main(string[] args)
	{
		// The first argument is the port: an argument of 9400 gives 9400, and no argument gives
		// 9300; a non-numeric argument makes int.Parse throw before either user connects.
		int port = (0 < args.Length) ? int.Parse(args[0]) : 9300;
		UserClient tom = Login("tom", port), ann = Login("ann", port);
		// Later steps involve both users, so the run stops here unless both clients connected
		// within Login's wait.
		if (!tom.IsConnected() || !ann.IsConnected())
		{
			Console.WriteLine("Start the server first: dotnet run --project stubs/GameServer " + port);
			return;
		}

		Console.WriteLine("-- friends");
		Call("tom adds ann as a friend", () => tom.messageClient.friendListModel.RequestAddFriend("ann"));
		// Read right after the add's settle window, so it shows what the receiving model has
		// queued by then.
		Print("ann", "added as a friend by " + string.Join(", ", ann.messageClient.friendListModel.queuedToAddFriends));
		Call("tom whispers to ann, who has not added him", () => Whisper(tom, "ann", "hello ann"));
		// The whisper came from a user the receiver has not added, so the sender is looked up with
		// FindStranger rather than through the friend list events.
		Print("ann", "strangers: " + ann.messageClient.friendListModel.FindStranger("tom").bio.nickname);

		Console.WriteLine("-- mail");
		MailListModel tomMail = tom.messageClient.mailListModel, annMail = ann.messageClient.mailListModel;
		Call("tom mails ann", () => tomMail.RequestSendMail("ann", "Hello", "See you at the tables."));
		// An empty title shows which way a refusal comes back: an exception from the model is
		// printed by Call as refused, and a failure reported through the model's event prints as
		// mail refused.
		Call("tom mails ann with no title", () => tomMail.RequestSendMail("ann", "", "no title"));
		// Read outside Call, so the receiver's mail list must already be filled by the earlier
		// settles, and an empty list throws and ends the program; the index is captured once so
		// the read and the delete both target the same mail even if the list changes in between.
		int newest = annMail.mailList[0].mailIndex;
		Call("ann reads it", () => ann.messageClient.GetMailContent(newest));
		Call("ann deletes it", () => annMail.RequestDeleteMail(newest));

		Console.WriteLine("-- scratch card");
		ScratchCardModel cards = ScratchCard("tom", tom);
		Call("promotion info", cards.QueryPromotionInfo);
		Call("next card", cards.QueryNextCard);
		Call("claim it", () => cards.ClaimNextPrize(new ScratchCardWebPrizeAgreement()));
		Call("claim all", cards.ClaimAllPrize);
		// Asked again after claim all, so its printed result is what the model reports for the
		// next card once all have been claimed.
		Call("claim the last", () => cards.ClaimNextPrize(new ScratchCardWebPrizeAgreement()));
		ScratchCardWebPrizeAgreement agreement = new ScratchCardWebPrizeAgreement();
		agreement.email = "tom@example.com";
		// Unlike the empty agreements passed to ClaimNextPrize above, this one carries an e-mail
		// address.
		Call("agree to have it sent to " + agreement.email, () => cards.AgreeWebPrize(agreement));

		Console.WriteLine("-- treasure chests");
		TreasureChestModel tomChests = Chests("tom", tom), annChests = Chests("ann", ann);
		// The four requests go out together, and their replies are all printed within one settle
		// window.
		Call("tom: server time, grid, chests, keys", () => { tomChests.RequestServerTime(); tomChests.RequestMaxGrid(); tomChests.RequestChests(); tomChests.RequestKeys(); });
		// Read outside Call after the requests' settle, so an empty waiting list throws
		// ArgumentOutOfRangeException and ends the program; the index is kept for both move calls.
		uint waiting = tomChests.chestsTemporary[0].index;
		Call("tom moves the waiting chest into his grid", () => tomChests.RequestMoveChest(waiting));
		// Chest is called inside the lambda, so a grid with no iron chest is printed as refused
		// instead of ending the run.
		Call("tom opens an iron chest with his key", () => tomChests.RequestOpenChest(Chest(tomChests, TreasureChestKind.IRON)));
		// Same index as the first move, so this reply shows the result for an index that has
		// already been moved once.
		Call("tom moves the waiting chest again", () => tomChests.RequestMoveChest(waiting));
		// Both indices are fixed before either chest is offered, and gold is used again when the
		// other user buys it; with no chest of either kind First throws here, outside Call, and
		// the program ends.
		uint silver = Chest(tomChests, TreasureChestKind.SILVER), gold = Chest(tomChests, TreasureChestKind.GOLD);
		// Sell and cancel are sent back to back, so the cancel goes out before the sale's reply
		// has been processed.
		Call("tom puts a silver chest on sale and takes it back", () => { tomChests.RequestSellChest(silver); tomChests.RequestCancelSellChest(silver); });
		Call("tom puts a gold chest on sale", () => tomChests.RequestSellChest(gold));
		Call("ann: her chests", annChests.RequestChests);
		// The index is read inside the lambda after the chest list's settle, so an empty list is
		// caught and printed as refused.
		Call("ann deletes one to make room", () => annChests.RequestDeleteChest(annChests.chests[0].index));
		Call("ann looks at the market", () => annChests.RequestTradingList(TreasureChestKind.NONE));
		// If the seller's model reports the sale, it prints in this window too, because Settle
		// pumps both clients.
		Call("ann buys tom's gold chest", () => annChests.RequestBuyChest(gold));

		Console.WriteLine("-- inventory");
		InventoryModel items = Inventory("tom", tom);
		Call("tom's items", items.RequestVitems);
		// The sell is sent before the move's reply is processed, so each printed slot list is the
		// model's state at the moment that reply arrives.
		Call("stack slot 2 onto slot 1, and at once sell from slot 3", () => { items.RequestMoveVitem(2, 1); items.RequestSellVitem(3, 1); });
		Call("swap slots 3 and 4", () => items.RequestMoveVitem(3, 4));
		Call("move slot 4 into the empty slot 6", () => items.RequestMoveVitem(4, 6));
		Call("sell one from slot 1", () => items.RequestSellVitem(1, 1));
		// The attributes handler checks these two ids with FindVitemAttribute and prints the ones
		// it finds.
		Call("attributes of 1001 and 2001", () => items.RequestVitemAttributes(new List<uint> { 1001, 2001 }));
		Call("recipes", items.RequestRecipe);
		// 2001 is used here as a recipe id; the compose handler prints the composed type as a
		// number.
		Call("what recipe 2001 takes", () => items.RequestVitemAttributesByRecipe(2001));
		Call("compose 2001", () => items.RequestComposeVitem(2001));
		Call("sell the depot", items.RequestSellDepot);
		Call("icon of 1001", () => items.RequestImage(1001, ImageType.SMALL));

		Console.WriteLine("-- log out");
		Call("ann logs out", ann.Disconnect);
		// The other user has already logged out; events for this client still print because it
		// stays in the pumped list.
		Call("tom removes ann from his friends", () => tom.messageClient.friendListModel.RequestRemoveFriend("ann"));
		Call("tom logs out", tom.Disconnect);
	}

	// as LoginStage does: the L1 login finds the central server, then the user client connects to it
	static UserClient Login(string name, int port)
	{
		// The client is registered and its handlers attached before anything connects, so events
		// during login are printed and pumped by Settle.
		UserClient client = new UserClient(new UserCallbacks(name));
		s_clients.Add(client);
		Watch(name, client);
		LoginModelDesc desc = new LoginModelDesc();
		desc.gameKind = GameDefine.GAME_ID;
		LoginModel login = new LoginModel(desc);
		// The string encoding is a static setting; it is set again on each login and applies to
		// both clients.
		Serializer.stringEncoding = SerializationStringEncoding.BIG5;
		// Set by the denial and connect-failure handlers, which end the wait loop early.
		bool failed = false;
		// The client connects with the user name, password and check key from the login reply, not
		// the ones passed to DirectLogin, at the address and port that the reply names;
		// IPAddress.Parse throws on an address it cannot read.
		login.OnFoundCentralStatusEvent += found =>
		{
			ConnectParameters connect = new ConnectParameters();
			connect.userName = found.username;
			connect.password = found.password;
			connect.checkKey = found.checkKey;
			connect.ipEndpoint = new IPEndPoint(IPAddress.Parse(found.centralStatus.ip), found.centralStatus.port);
			connect.initialGameName = GameDefine.GAME_NAME;
			client.Connect(connect);
		};
		login.OnAccessDeniedEvent += () => failed = true;
		login.OnConnectFailedByGt1LoginEvent += () => failed = true;
		ConnectParameters param = new ConnectParameters();
		param.userName = name;
		param.password = "pw";
		// The first login goes to this machine at the given port; the central address comes later,
		// from the reply.
		param.ipEndpoint = new IPEndPoint(IPAddress.Loopback, port);
		Console.WriteLine("> " + name + " logs in");
		login.DirectLogin(param);
		// The login model and the client are both polled every 10 ms until a failure is reported,
		// the client connects, or 5000 ms pass; with no server the loop runs the full 5 s and
		// returns an unconnected client for Main to detect.
		for (Stopwatch watch = Stopwatch.StartNew(); !failed && !client.IsConnected() && watch.ElapsedMilliseconds < 5000; Thread.Sleep(10))
		{
			login.MainProcess();
			client.MainProcess();
		}
		// Events that follow the connection print here, before the next step begins.
		Settle();
		return client;
	}

	// the friend list and the mailbox start at login
	static void Watch(string name, UserClient client)
	{
		FriendListModel friends = client.messageClient.friendListModel;
		// Each handler captures the name, so every line shows whose client reported it; list
		// handlers print the model's state at event time.
		friends.OnUpdated += list => Print(name, "friends: " + string.Join(", ", list.Select(f => f.bio.nickname + " " + f.relation + " " + f.state)));
		friends.OnNotified += text => Print(name, text);
		// Only the last entry of the whisper list is printed; Last throws on an empty list.
		client.messageClient.OnReceiveICCWhisperEvent += list => Print(name, "whisper from " + list.Last().fromUser.nickname + ": " + list.Last().content);
		MailListModel mail = client.messageClient.mailListModel;
		mail.OnUpdateMailEvent += () => Print(name, "mails: " + string.Join(", ", mail.mailList.Select(m => m.mailIndex + " from " + m.senderName + " '" + m.title + "'")));
		mail.OnHaveNewMailEvent += () => Print(name, "new mail");
		mail.OnSendMailSucessEvent += () => Print(name, "mail sent");
		mail.OnSendMailFailEvent += () => Print(name, "mail refused");
		mail.OnUpdateMailContentEvent += (index, content) => Print(name, "mail " + index + " reads: " + content.content);
		mail.OnDeleteMailSucessEvent += () => Print(name, "mail deleted");
	}

	static void Whisper(UserClient from, string to, string text)
	{
		// The whisper is sent as a raw WHISPER command through SendCommand; only the recipient's
		// nickname is known, so its account id is AccountId.INVALID.
		TalkData talk = new TalkData();
		talk.fromUser = new UserName(from.nickname, from.accountId);
		talk.toUser = new UserName(to, AccountId.INVALID);
		talk.content = text;
		from.messageClient.SendCommand(new Command((byte)GtMessageUserToServiceCommandType.WHISPER, talk));
	}

	static ScratchCardModel ScratchCard(string name, UserClient client)
	{
		ScratchCardModel cards = new ScratchCardModel();
		cards.OnReceiveNextScratchCard += card => Print(name, "card (first visit " + card.info.firstVisit + "): " + card.info.hintMessage + ", next " + card.prize.amount + " " + card.prize.code);
		cards.OnClaimNextPermission += permit => Print(name, "claimed one: result " + permit.result + ", " + permit.info.hintMessage);
		cards.OnClaimAllPermission += permit => Print(name, "claimed all: " + string.Join(", ", permit.prizeList.Select(c => c.total + " card(s) of " + c.amount + " " + c.code)) + "; " + permit.rest.hintMessage);
		cards.OnDemandWebPrize += card => Print(name, "the prize " + card.prize.code + " wants an e-mail address or i-coins instead");
		cards.Start(client, new UserClientKey(GameDefine.GAME_ID));
		return cards;
	}

	static TreasureChestModel Chests(string name, UserClient client)
	{
		TreasureChestModel chests = new TreasureChestModel(client);
		// These handlers print the model's collections as they stand when the event fires, not the
		// update payload.
		chests.OnGridUpdated += update => Print(name, "grid " + chests.maxGrid);
		chests.OnChestUpdated += update => Print(name, "chests in the grid " + List(chests.chests) + ", waiting " + List(chests.chestsTemporary) + ", expired " + List(chests.chestsExpired));
		chests.OnKeyUpdated += update => Print(name, "keys " + string.Join(" ", chests.keys));
		chests.OnChestMoved += response => Print(name, "moved: " + response.result);
		chests.OnChestOpened += response => Print(name, "opened: " + response.result + ", keys " + string.Join(" ", chests.keys));
		chests.OnChestDeleted += response => Print(name, "deleted: " + response.result + ", chests in the grid " + List(chests.chests));
		chests.OnChestSold += response => Print(name, "on sale: " + response.result);
		chests.OnChestSoldCancel += response => Print(name, "sale cancelled: " + response.result);
		// chestKind is cast to TreasureChestKind so the market line shows the kind's name.
		chests.OnTradingUpdated += update => Print(name, "market: " + string.Join(", ", chests.tradingList.Select(t => t.chestIndex + " " + (TreasureChestKind)t.chestKind + " from " + t.sellerNickname + " for " + t.price)));
		chests.OnChestBought += response => Print(name, "bought: " + response.result + ", chests in the grid " + List(chests.chests));
		chests.OnChestBeBought += update => Print(name, "chest " + update.index + " was sold");
		return chests;
	}

	static string List(List<TreasureChest> chests)
	{
		// Formats index:kind pairs: chests 3 IRON and 5 GOLD give [3:IRON 5:GOLD], and an empty
		// list gives [].
		return "[" + string.Join(" ", chests.Select(c => c.index + ":" + c.kind)) + "]";
	}

	static uint Chest(TreasureChestModel chests, TreasureChestKind kind)
	{
		// Returns the index of the first grid chest of the kind; if there is none, First throws
		// InvalidOperationException, which is printed as refused inside Call and ends the program
		// outside it.
		return chests.chests.First(c => c.kind == kind).index;
	}

	static InventoryModel Inventory(string name, UserClient client)
	{
		InventoryModel items = new InventoryModel(client);
		// Items are ordered by slot so the printout does not depend on the model's order, for
		// example 1:1001x3, 4:2001x1.
		Func<string> list = () => string.Join(", ", items.vitems.OrderBy(v => v.slotIndex).Select(v => v.slotIndex + ":" + v.vitemId + "x" + v.count));
		items.OnVitemReceived += () => Print(name, "items " + list() + "; depot " + items.depotCount);
		// A failed move prints not moved; a successful one prints its result type.
		items.OnMoved += result => Print(name, (result.succeeded ? result.type.ToString() : "not moved") + ": " + list());
		items.OnVitemSold += result => Print(name, "sold: " + result.succeeded + ", " + list());
		items.OnVitemAttributesReceived += () => Print(name, "attributes of " + (null != items.FindVitemAttribute(1001) ? "1001 " : "") + (null != items.FindVitemAttribute(2001) ? "2001" : ""));
		items.OnRecipeReceived += () => Print(name, "recipes " + string.Join(" ", items.recipes.Select(r => r.basic.recipeId)) + ", can compose " + string.Join(" ", items.completedRecipes.Select(r => r.basic.recipeId + " x" + items.GetRecipesComposeCount(r.basic.recipeId))));
		items.OnVitemAttributesReceivedByRecipe += () => Print(name, "recipe attributes received");
		items.OnComposed += (type, recipeId) => Print(name, "composed " + recipeId + ": result " + (int)type + ", " + list());
		items.OnDepotSold += result => Print(name, "depot sold: " + result + ", depot " + items.depotCount);
		// Prints the byte count of the image that FindImage returns for the reported id and type.
		items.OnImageReceived += (id, type) => Print(name, "icon of " + id + ": " + items.FindImage(id, type).data.Count + " bytes");
		return items;
	}

	// makes the call and runs the clients until their events stop for a moment
	static void Call(string what, Action call)
	{
		Console.WriteLine("> " + what);
		// An exception from the call is caught, and only the first line of its message is printed
		// as refused; Settle then runs either way, so replies to anything already sent still
		// print.
		try
		{
			call();
		}
		catch (Exception e)
		{
			Print("refused", e.Message.Split('\n')[0]);
		}
		Settle();
	}

	static void Settle()
	{
		// seen starts at -1, below any count, so the first pass always restarts the quiet timer.
		int seen = -1;
		// Every client is pumped every 10 ms until either 300 ms pass with no new Print or 3000 ms
		// pass in all; one line printed at 120 ms restarts the quiet timer, and the wait ends near
		// 420 ms.
		for (Stopwatch all = Stopwatch.StartNew(), quiet = Stopwatch.StartNew(); all.ElapsedMilliseconds < 3000 && quiet.ElapsedMilliseconds < 300; Thread.Sleep(10))
		{
			s_clients.ForEach(c => c.MainProcess());
			if (seen != s_events)
			{
				seen = s_events;
				quiet.Restart();
			}
		}
	}

	public static void Print(string who, string what)
	{
		Console.WriteLine("  " + who + ": " + what);
		// Interlocked keeps the count exact even if a handler prints from another thread; Settle
		// only compares it for change.
		Interlocked.Increment(ref s_events);
	}
}
