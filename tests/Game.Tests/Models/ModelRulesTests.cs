/*
 * Tests the user models' rules with no server. Commands that the models send go into a list, and
 * replies are built by hand and fed to the models' permit and notify methods or to a service
 * client's OnCommand. Received rewinds a command written by the sender so it can be read as if it
 * had arrived. The tests cover when the friend list sends a request and when it only notifies, how
 * chests are sorted and expired by the server's time, and how prizes are paged and moved once
 * overdue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bralefen;
using Bralefen.Common;
using Bralefen.Protocols;
using Bralefen.Types;
using Bralefen.User.Detail;
using Bralefen.User.Finance;
using Bralefen.User.Message;
using Bralefen.User.TreasureChest;
using GtLegacy.Protocols;
using Xunit;

namespace Game.Tests
{
	// the rules under the user models, fed the server's replies by hand
	public class ModelRulesTests
	{
		/// <summary>
		/// Rewinds the content position of a command just written, so ReadObject or OnCommand read
		/// it from the start.
		/// </summary>
		static Command Received(Command command)
		{
			command.ResetContentPosition();
			return command;
		}

		[Fact]
		public void FriendRelationsDecideWhatIsAskedOfTheServer()
		{
			var sent = new List<Command>();
			var notices = new List<string>();
			// sent.Add takes the place of sending, so each command the model sends shows up in
			// sent.
			var model = new FriendListModel(new UserClient(new UserCalls()), sent.Add);
			model.OnNotified += notices.Add;
			var me = new UserName(string.Empty, AccountId.INVALID);
			var bob = new FriendData_IG(new UserName("bob", new AccountId(2)), UserState.ONLINE) { relation = FriendRelation.FRIEND };

			model.RequestAddFriend("bob");
			Assert.Equal((byte)GtMessageUserToServiceCommandType.ADD_FRIEND, sent.Single().type);
			// Once the server permits the friend, asking again sends nothing and only raises a
			// notice.
			model.PermitAddRelation(new AddRelationPermit { user = me, friend = bob });
			model.RequestAddFriend("bob");
			Assert.Single(sent);
			Assert.Equal("你和 bob 已經是好友。", notices.Last());

			model.RequestBlacklist("bob");
			ChangeRelation change = Received(sent.Last()).ReadObject<ChangeRelation>();
			Assert.Equal(FriendRelation.IN_BLACK_LIST, change.relation);
			Assert.Equal(new AccountId(2), change.friend.accountId);
			// Permitting the change moves the user from the friends to the blacklist.
			model.PermitChangeRelation(change);
			Assert.True(model.IsBlacklisted("bob"));
			Assert.False(model.IsFriend("bob"));

			model.RequestAddFriend("bob");	// a blacklisted one changes back rather than being added
			Assert.Equal((byte)GtMessageUserToServiceCommandType.CHANGE_RELATION, sent.Last().type);
			// NO_RELATION drops the user entirely. Removing a non-friend then sends nothing, so
			// sent stays at three, and it raises a not-found notice.
			model.PermitChangeRelation(new ChangeRelation(me, bob.bio, FriendRelation.NO_RELATION));
			Assert.Empty(model.friends);
			model.RequestRemoveFriend("bob");
			Assert.Equal(3, sent.Count);
			Assert.Equal("找不到你指定的玩家（bob）。", notices.Last());

			// A whisper from someone not on the list keeps them as a stranger, with their state.
			model.NotifyWhisper(new TalkData { fromUser = bob.bio, state = UserState.ONLINE });
			Assert.Equal(UserState.ONLINE, model.FindStranger("bob").state);
			model.RemoveStranger("bob");
			Assert.Null(model.FindStranger("bob"));
		}

		/// <summary>
		/// Builds an iron chest that ends the given number of hours from now; a negative value ends
		/// it in the past.
		/// </summary>
		static TreasureChest Chest(uint index, bool used, bool expired, double hours)
		{
			return new TreasureChest { index = index, kind = TreasureChestKind.IRON, isUsed = used, isExpired = expired, endTime = DateTime.Now.AddHours(hours) };
		}

		[Fact]
		public void ChestsAreSortedByStateAndExpireByTheServersClock()
		{
			var client = new UserClient(new UserCalls());
			var model = new TreasureChestModel(client);
			var finance = (ServiceClient)client.CreateServiceClient(ServiceType.FINANCE, delegate { });
			model.RequestServerTime();
			// The server's time is an hour ahead of the local clock.
			finance.OnCommand(Received(new Command((byte)FinanceServiceToUserCommandType.SERVER_TIME, DateTime.Now.AddHours(1))));
			// Used chests 1 and 2 are kept, unused chest 3 is temporary, and chest 4 has already
			// expired.
			var chests = new List<TreasureChest> { Chest(1, true, false, 0.5), Chest(2, true, false, 2), Chest(3, false, false, 0.5), Chest(4, true, true, -1) };
			// Sends the list as the server's chest reply into the finance client, through the
			// sequence sender.
			new SequenceCommandSender<TreasureChest, EmptyType>(c => finance.OnCommand(Received(c)), (byte)FinanceServiceToUserCommandType.TREASURE_CHEST_REQUEST_CHESTS_ACK).Send(chests);

			Assert.Equal(new uint[] { 1, 2 }, model.chests.Select(c => c.index));
			Assert.Equal(new uint[] { 3 }, model.chestsTemporary.Select(c => c.index));
			Assert.Equal(new uint[] { 4 }, model.chestsExpired.Select(c => c.index));

			model.CheckIfChestsExpired();	// the server's clock is an hour ahead: half an hour is past
			Assert.Equal(new uint[] { 2 }, model.chests.Select(c => c.index));
			Assert.Empty(model.chestsTemporary);
			// Chests 1 and 3 end half an hour from now, before the server's time, so they join the
			// expired list ahead of 4. Chest 2 ends two hours away and stays.
			Assert.Equal(new uint[] { 3, 1, 4 }, model.chestsExpired.Select(c => c.index));
		}

		[Fact]
		public void PrizePagesHoldSevenNewestFirstAndOverduePrizesAllMove()
		{
			var model = new FinanceModel();
			for (uint i = 1; i <= 9; i++)
			{
				// Index i is created i days after the same start, so 9 is newest. Index 1 is a
				// vitem and index 3 has no deadline. Indexes 1 and 2 are a day overdue, and the
				// rest are due in three days.
				model.itemDataMap[i] = new ExchangeItemData
				{
					indexNo = i, itemAmount = i, itemName = (1 == i) ? "vitem55" : "icoin", prizeName = "Lamp",
					createTime = new DateTime(2024, 1, 1).AddDays(i),
					getDeadline = (3 == i) ? DateTime.MinValue : DateTime.Now.AddDays((2 < i) ? 3 : -1)
				};
				model.SetNotYetItemData(i);
			}
			// Nine prizes at seven per page: page 1 holds 9 down to 3, and page 2 holds 2 and 1.
			List<RetrieveSection> first = model.GetRetrieveSectionList(PageType.NOT_YET, 1), second = model.GetRetrieveSectionList(PageType.NOT_YET, 2);
			Assert.Equal(new[] { "9", "8", "7", "6", "5", "4", "3" }, first.Select(s => s.prizeIndex));
			Assert.Equal(new[] { "2", "1" }, second.Select(s => s.prizeIndex));
			Assert.Equal("i幣 9 枚", first[0].prizeName);
			Assert.Equal("Lamp 1 顆", second[1].prizeName);
			Assert.Equal("無期限", first[6].getDeadLine);
			Assert.Equal("DATE ERROR", first[0].getTime);

			var removed = new List<int>();
			model.RemoveItemEvent += (page, number) => removed.Add(number);
			// The two overdue prizes, 1 and 2, move to the overdue page. Each move raises
			// RemoveItemEvent with 2, and seven prizes are left not yet taken.
			model.CheckNotyetIsOverdue();
			Assert.Equal(new[] { 2, 2 }, removed);
			Assert.Equal(7, model.GetItemAmount(PageType.NOT_YET));
			Assert.Equal(new[] { "2", "1" }, model.GetRetrieveSectionList(PageType.OVERDUE, 1).Select(s => s.prizeIndex));
		}
	}
}
