/*
 * Runs the user models against the local game server with two logged-in users: the base class's
 * client and a second one from Login. Each test sends requests through the models and pumps every
 * client with Run until the replies have arrived, then checks the models' state and events.
 * Together they cover friends and strangers across a disconnect, mail paging and reading, and
 * scratch-card claims. They also cover chest trades between the two users, and inventory moves,
 * sales and composing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Bralefen.Common;
using Bralefen.Types;
using Bralefen.User.Detail;
using Bralefen.User.Finance;
using Bralefen.User.Inventory;
using Bralefen.User.Message;
using Bralefen.User.TreasureChest;
using GameSpace;
using GtLegacy.Protocols;
using Xunit;

namespace Game.Tests
{
	// the user models of two logged-in users, alice and bob, against the stand-in server
	public class UserModelsTests : NetworkTest
	{
		/// <summary>
		/// Clients made by Login, which Run pumps along with the base class's ones.
		/// </summary>
		readonly List<UserClient> m_others = new List<UserClient>();

		UserClient Login(string name)
		{
			var client = new UserClient(new UserCalls());
			m_others.Add(client);
			// Cleared so that the wait below ends on this login's result, not on one left from an
			// earlier login.
			m_found = null;
			// The second user logs in through the same GT1 login model as the first, then connects
			// its own client with what was found.
			m_login.DirectLogin(Params(name, "127.0.0.1", m_server.l1Port));
			Until(() => null != m_found, m_login.MainProcess);
			client.Connect(Found());
			Run(client.IsConnected);
			return client;
		}

		/// <summary>
		/// Like Until, but it also pumps the extra clients and has its own timeout in seconds,
		/// three by default. The assertion fails the test once time runs out.
		/// </summary>
		void Run(Func<bool> done, int seconds = 3)
		{
			var watch = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
				Step();
				m_others.ForEach(c => c.MainProcess());
				Thread.Sleep(1);
			}
		}

		[Fact]
		public void FriendsHearOfEachOtherAndAStrangerIsKept()
		{
			Connect(USER);
			UserClient bob = Login("bob");
			FriendListModel alice = m_client.messageClient.friendListModel, bobs = bob.messageClient.friendListModel;
			var notices = new List<string>();
			alice.OnNotified += notices.Add;

			alice.RequestAddFriend("bob");
			// The request makes the two friends on the sender's side and queues the sender's name
			// on the receiver's side.
			Run(() => alice.IsFriend("bob") && 1 == bobs.queuedToAddFriends.Count);
			Assert.Equal(UserState.ONLINE, alice.friends[0].state);
			Assert.Equal(USER, bobs.queuedToAddFriends.Peek());

			var talk = new TalkData { fromUser = new UserName(USER, m_client.accountId), toUser = new UserName("bob", AccountId.INVALID), content = "hi" };
			// A whisper from a user not on the receiver's list makes that user a stranger there.
			m_client.messageClient.SendCommand(new Command((byte)GtMessageUserToServiceCommandType.WHISPER, talk));
			Run(() => null != bobs.FindStranger(USER));
			Assert.Equal("hi", bob.messageClient.whisperData[0].content);

			bobs.RequestAddFriend(USER);
			Run(() => bobs.IsFriend(USER));
			// The disconnect shows as state NONE on the friend's side. Logging in again shows
			// ONLINE and brings back the friend list with FRIEND.
			bob.Disconnect();
			Run(() => UserState.NONE == alice.friends[0].state);
			bob = Login("bob");
			Run(() => UserState.ONLINE == alice.friends[0].state && 1 == bob.messageClient.friendListModel.friends.Count);
			Assert.Equal(FriendRelation.FRIEND, bob.messageClient.friendListModel.friends[0].relation);

			alice.RequestAddFriend("nobody");
			Run(() => notices.Contains("找不到你指定的玩家（nobody）。"));
		}

		[Fact]
		public void MailIsRefusedSentPagedReadAndDeleted()
		{
			// The recipient logs in and out once, before any mail is sent to it.
			Login("bob").Disconnect();
			Connect(USER);
			MailListModel mail = m_client.messageClient.mailListModel;
			Run(() => 1 == mail.mailList.Count);
			Assert.False(mail.hasFlickerMail);	// the welcome mail is a system one
			int sent = 0, refused = 0;
			mail.OnSendMailSucessEvent += () => sent++;
			mail.OnSendMailFailEvent += () => refused++;
			// An empty title is refused at once, before the wait for any reply.
			mail.RequestSendMail("bob", string.Empty, "no title");
			Assert.Equal(1, refused);
			// Eleven mails, titled 1 to 11.
			for (int i = 1; i <= 11; i++)
			{
				mail.RequestSendMail("bob", "title " + i, "text " + i);
			}
			Run(() => 11 == sent);

			UserClient bob = Login("bob");
			MailListModel box = bob.messageClient.mailListModel;
			bool flicker = false;
			box.OnHaveNewMailEvent += () => flicker = true;
			// The first page holds ten of the twelve mails, newest first: the eleven sent plus the
			// welcome mail.
			Run(() => 10 == box.mailList.Count);
			Assert.Equal(12u, box.mailCount);
			Assert.True(box.hasFlickerMail);
			Assert.Equal("title 11", box.mailList[0].title);
			Run(() => 12 == box.mailList.Count, 8);	// the next page, on the list timer
			Assert.Equal("GM", box.mailList[11].senderName);

			string read = null;
			bool failed = false;
			box.OnUpdateMailContentEvent += (index, content) => read = content.content;
			box.OnGetContentFailEvent += () => failed = true;
			bob.messageClient.GetMailContent(-5);	// no such mail: refused, and the next request still goes
			Run(() => failed);
			// Reading the newest mail gives its text and marks it read.
			bob.messageClient.GetMailContent(box.mailList[0].mailIndex);
			Run(() => null != read);
			Assert.Equal("text 11", read);
			Assert.True(box.mailList[0].isRead);

			bool deleted = false;
			box.OnDeleteMailSucessEvent += () => deleted = true;
			// Deleting the newest mail leaves title 10 at the head.
			box.RequestDeleteMail(box.mailList[0].mailIndex);
			Run(() => deleted);
			Assert.Equal("title 10", box.mailList[0].title);

			// A mail that arrives while the recipient is on line goes to the top and raises the
			// new-mail event.
			mail.RequestSendMail("bob", "now", "while on line");
			Run(() => "now" == box.mailList[0].title && flicker);
		}

		[Fact]
		public void ScratchCardsAreShownAndClaimedOneOrAllAndAWebPrizeWaitsForAnAgreement()
		{
			Connect(USER);
			var cards = new ScratchCardModel();
			ScratchCardNextCard card = null, demanded = null;
			ScratchCardClaimNextPermission one = null;
			ScratchCardClaimAllPermission all = null;
			cards.OnReceiveNextScratchCard += c => card = c;
			cards.OnDemandWebPrize += c => demanded = c;
			cards.OnClaimNextPermission += p => one = p;
			cards.OnClaimAllPermission += p => all = p;
			// Start ties the model to the logged-in client under the game's key; the events above
			// report each reply.
			cards.Start(m_client, new UserClientKey(GameDefine.GAME_ID));

			// The server holds five cards, and the first is worth 100 of money.
			cards.QueryNextCard();
			Run(() => null != card);
			Assert.Equal(5u, card.info.totalCards);
			Assert.True(card.prize.code.isMoney);
			Assert.Equal(100, card.prize.amount);

			// Claiming one card leaves four; claiming all then takes three prizes and leaves one.
			cards.ClaimNextPrize(new ScratchCardWebPrizeAgreement());
			Run(() => null != one);
			Assert.Equal(4u, one.info.totalCards);

			cards.ClaimAllPrize();
			Run(() => null != all);
			Assert.Equal(new[] { "gold", "diamond", "vitem1001" }, all.prizeList.Select(c => c.code.ToString()));
			Assert.Equal(1u, all.rest.totalCards);

			one = null;
			// The last card's prize is a web prize. The model asks for an agreement and grants
			// nothing until AgreeWebPrize, after which no card remains.
			cards.ClaimNextPrize(new ScratchCardWebPrizeAgreement());
			Run(() => null != demanded);
			Assert.Null(one);
			cards.AgreeWebPrize(new ScratchCardWebPrizeAgreement { exchangeIcoin = true });
			Run(() => null != one);
			Assert.Equal(0u, one.info.totalCards);
		}

		[Fact]
		public void ChestsAreOpenedMovedSoldAndBought()
		{
			Connect(USER);
			UserClient bob = Login("bob");
			TreasureChestModel alice = new TreasureChestModel(m_client), bobs = new TreasureChestModel(bob);
			var results = new List<string>();
			alice.OnChestMoved += r => results.Add("moved " + r.result);
			alice.OnChestOpened += r => results.Add("opened " + r.result);
			alice.OnChestSold += r => results.Add("on sale " + r.result);
			alice.OnChestBeBought += u => results.Add("sold " + u.index);
			bobs.OnChestBought += r => results.Add("bought " + r.result);
			alice.RequestMaxGrid();
			alice.RequestChests();
			alice.RequestKeys();
			// Waits for the chests and keys; a max grid of 5 with five chests means the grid is
			// full.
			Run(() => 0 < alice.chests.Count && 0 < alice.keys.Sum(k => k));
			Assert.Equal(5u, alice.maxGrid);
			Assert.Equal(5, alice.chests.Count);
			Assert.True(alice.chestsExpired[0].isExpired);
			uint waiting = alice.chestsTemporary[0].index;
			uint gold = alice.chests.First(c => TreasureChestKind.GOLD == c.kind).index;

			// The four requests go out back to back and their results arrive in that order. Moving
			// the waiting chest fails for want of an empty grid. Opening the iron chest uses the
			// last iron key and frees a grid, so the same move then succeeds. Finally the gold
			// chest goes on sale.
			alice.RequestMoveChest(waiting);
			alice.RequestOpenChest(alice.chests.First(c => TreasureChestKind.IRON == c.kind).index);
			alice.RequestMoveChest(waiting);
			alice.RequestSellChest(gold);
			Run(() => 4 == results.Count);
			Assert.Equal(new[] { "moved NO_EMPTY_GRID_ERROR", "opened SUCCESS", "moved SUCCESS", "on sale SUCCESS" }, results);
			Assert.Equal(0u, alice.keys[(int)ChestKeyKind.IRON]);
			Assert.Empty(alice.chestsTemporary);

			bobs.RequestChests();
			Run(() => 0 < bobs.chests.Count);
			// The second user deletes a chest to make room, then buys the gold one. The seller is
			// told and no longer finds it, and the buyer's last chest is gold.
			bobs.RequestDeleteChest(bobs.chests[0].index);
			bobs.RequestBuyChest(gold);
			Run(() => 6 == results.Count);
			Assert.Contains("bought SUCCESS", results);
			Assert.Contains("sold " + gold, results);
			Assert.Null(alice.FindChest(gold));
			Assert.Equal(TreasureChestKind.GOLD, bobs.chests.Last().kind);
		}

		[Fact]
		public void ItemsAreMovedSoldComposedAndOneRequestIsMadeAtATime()
		{
			Connect(USER);
			var items = new InventoryModel(m_client);
			var events = new List<string>();
			items.OnVitemReceived += () => events.Add("items");
			items.OnMoved += r => events.Add(r.type.ToString());
			items.OnVitemSold += r => events.Add("sold " + r.count);
			items.OnRecipeReceived += () => events.Add("recipes");
			items.OnComposed += (type, id) => events.Add("composed " + id);
			items.OnDepotSold += r => events.Add("depot " + r);
			items.OnImageReceived += (id, type) => events.Add("image " + items.FindImage(id, type).data.Count);
			// Lists the slots in order as slot:item x count.
			Func<string> slots = () => string.Join(" ", items.vitems.OrderBy(v => v.slotIndex).Select(v => v.slotIndex + ":" + v.vitemId + "x" + v.count));
			// Runs a request and waits for at least one new event.
			Action<Action> call = request => { int n = events.Count; request(); Run(() => n < events.Count); };

			call(items.RequestVitems);
			Assert.Equal("1:1001x5 2:1001x3 3:1002x2 4:1003x1", slots());
			// Moving slot 2 onto slot 1, which holds the same item, combines 5 + 3 = 8. A second
			// request while this one is pending throws.
			items.RequestMoveVitem(2, 1);
			Assert.Throws<Exception>(() => items.RequestSellVitem(3, 1));
			Run(() => events.Contains("COMBINE"));
			Assert.Equal("1:1001x8 3:1002x2 4:1003x1", slots());
			// Different items in slots 3 and 4 swap places; moving to the empty slot 6 just moves.
			call(() => items.RequestMoveVitem(3, 4));
			Assert.Equal("1:1001x8 3:1003x1 4:1002x2", slots());
			call(() => items.RequestMoveVitem(4, 6));
			Assert.Equal("1:1001x8 3:1003x1 6:1002x2", slots());
			// Selling one from slot 1 leaves 7.
			call(() => items.RequestSellVitem(1, 1));
			Assert.Equal("sold 7", events.Last());

			call(items.RequestRecipe);
			// Item 2001 can be composed twice from what is held, and 2002 is not among the
			// completed recipes.
			Assert.Equal(2u, items.GetRecipesComposeCount(2001));
			Assert.DoesNotContain(items.completedRecipes, r => 2002 == r.basic.recipeId);
			call(items.RequestRecipe);	// from what it has, and the next request may go
			// Composing 2001 takes slot 1 from 7 to 5 and slot 6 from 2 to 1, and puts the new
			// item in the empty slot 2.
			call(() => items.RequestComposeVitem(2001));
			Assert.Equal("1:1001x5 2:2001x1 3:1003x1 6:1002x1", slots());
			// Selling the depot empties it, and the small image of 1001 arrives with 2500 bytes.
			call(items.RequestSellDepot);
			Assert.Equal(0, items.depotCount);
			call(() => items.RequestImage(1001, ImageType.SMALL));
			// Skips the first five events: the item list, the combine, two moves and the sale.
			Assert.Equal(new[] { "recipes", "recipes", "composed 2001", "depot SUCCESS", "image 2500" }, events.Skip(5));
		}
	}
}
