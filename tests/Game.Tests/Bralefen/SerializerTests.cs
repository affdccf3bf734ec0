/*
 * Round-trips binary packets through Serializer. Packets of several types are written back to back
 * into one stream, the stream is rewound, and they are read into fresh instances in the same
 * order. They cover nested packets, lists, string arrays and a list of nested records. The second
 * test adds members without public setters and a command wrapped inside a redirect command.
 */
using System.Collections.Generic;
using System.IO;
using Bralefen;
using Bralefen.Common;
using Bralefen.Serialization;
using Bralefen.Types;
using Bralefen.User.Ranking;
using Bralefen.User.Transceiver;
using GtLegacy.Protocols;
using Xunit;

namespace Game.Tests
{
	public class SerializerTests
	{
		[Fact]
		public void PacketsWithNestedPacketsStringsArraysAndListsRoundTrip()
		{
			var join = new iG01_JoinLobbyComplete { m_result = 1, m_curJPBoardValue = 900 };
			// The nested packets are members the new object already holds, so their lists can be
			// filled in place.
			join.m_ThemeSetting.m_vecLineBetRange.AddRange(new short[] { 1, 5, 10 });
			join.m_ThemeSetting.m_pjpLevel.Add(new iG01_PJPLevel { m_bet = 100, m_percent = 7 });
			join.m_recoverData.m_mainReelFace.Add(8);
			var central = new CentralServerStatus { name = "遊戲塔", ip = "127.0.0.1", port = 7000 };
			var ranking = new HaveRankingMsg { rankName = "週賽", beginMessage = "開始", webLink = "http://rank" };
			var result = new ResultInfo { message = "結果" };
			// Only the third entry is set. The assertion below expects exactly three entries, with
			// the two unset ones back as empty strings.
			result.prizeMesssage[2] = "第三名";
			// Three players with only the middle one filled, so the read must keep each player in
			// its place.
			var top = new TopPlayerInfo(new List<PlayerInfo> { new PlayerInfo(), new PlayerInfo { nickname = "小明", score = 30 }, new PlayerInfo() });

			var stream = new MemoryStream();
			Serializer.Serialize(stream, join);
			long before = stream.Position;
			Serializer.Serialize(stream, central);
			// Measures the bytes of this one packet: 32 + 16 + 4 + 4 = 56 between the positions
			// before and after it.
			Assert.Equal(32 + 16 + 4 + 4, stream.Position - before);
			Serializer.Serialize(stream, ranking);
			Serializer.Serialize(stream, result);
			Serializer.Serialize(stream, top);
			// Rewound to the start. The Deserialize calls follow the write order, each reading
			// from where the previous one stopped.
			stream.Position = 0;

			var join2 = new iG01_JoinLobbyComplete();
			var central2 = new CentralServerStatus();
			var ranking2 = new HaveRankingMsg();
			var result2 = new ResultInfo();
			var top2 = new TopPlayerInfo();
			Serializer.Deserialize(stream, ref join2);
			Serializer.Deserialize(stream, ref central2);
			Serializer.Deserialize(stream, ref ranking2);
			Serializer.Deserialize(stream, ref result2);
			Serializer.Deserialize(stream, ref top2);

			Assert.Equal(900, join2.m_curJPBoardValue);
			Assert.Equal(new List<short> { 1, 5, 10 }, join2.m_ThemeSetting.m_vecLineBetRange);
			Assert.Equal(7, Assert.Single(join2.m_ThemeSetting.m_pjpLevel).m_percent);
			Assert.Equal(8, Assert.Single(join2.m_recoverData.m_mainReelFace));
			Assert.Equal("遊戲塔", central2.name);
			Assert.Equal("127.0.0.1", central2.ip);
			Assert.Equal(7000, central2.port);
			Assert.Equal("週賽", ranking2.rankName);
			Assert.Equal("http://rank", ranking2.webLink);
			Assert.Equal(new[] { "", "", "第三名" }, result2.prizeMesssage);
			Assert.Equal("小明", top2.topPlayer[1].nickname);
			Assert.Equal(30u, top2.topPlayer[1].score);
		}

		[Fact]
		public void PacketsWithPrivateSettersAndFieldsComeBackFilled()
		{
			var stream = new MemoryStream();
			// The values go in through the constructor. The read fills an empty GameProfile, which
			// the asserts check through name and userClientKey.
			Serializer.Serialize(stream, new GameProfile("大廳", new UserClientKey(2)));
			stream.Position = 0;
			var profile = new GameProfile();
			Serializer.Deserialize(stream, ref profile);

			Assert.Equal("大廳", profile.name);
			Assert.Equal(2, profile.userClientKey.gameId);

			// The redirect wraps a type-5 command that holds a wide string. The 3 comes back as
			// someIndex; the 8 is not checked here.
			Command redirect = RedirectCommand.OutputRedirectCommand(8, 3, new Command(5, "三國", StringType.WIDE));
			// Only the redirect's content bytes are passed, and the inner command comes back with
			// its type and a readable string.
			RedirectContent content = RedirectCommand.InputRedirectCommand(redirect.contentData);

			Assert.Equal(3u, content.someIndex);
			Assert.Equal(5, content.packageCommand.type);
			Assert.Equal("三國", content.packageCommand.ReadString(StringType.WIDE));
		}
	}
}
