/*
 * Plays SicBo in its GameFlow scene. Offline the scene runs on the data of its own AutoTest;
 * online, commands built as the server sends them are fed to SicBo3DGameClient, and what the
 * client sends back is recorded by a stub. Each test starts from reset statics, because the client
 * and GameFlow keep their state in static fields. It then finds objects by path, clicks them as
 * NGUI and the mouse do, and reads the labels. Credits show money divided by 100, so 100000 shows
 * as "1000.00".
 */
using System.Collections.Generic;
using System.Reflection;
using Bralefen.Common;
using Bralefen.Types;
using Bralefen.User;
using SicBo3D;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>SicBo played from its scene "GameFlow": offline on GameFlow.AutoTest's data, online on the server's commands.</summary>
    public class SicBoTests : UnityTest
    {
        /// <summary>
        /// P is the game panel's root and Top is the top frame's panel; every path below is built
        /// on one of them.
        /// </summary>
        const string P = "UI Root (2D)/Camera/Anchor/Panel/", Top = "TopframeContainer/UI Root (2D)/Camera/Anchor/Panel/";
        readonly GameFlow m_flow;

        // a clean SicBo (its state is static) and its scene built; it starts with the next frame
        public SicBoTests()
        {
            // Static fields of the client get a new instance of their type (0 or false for value
            // types), and interface fields get null.
            foreach (FieldInfo f in typeof(SicBo3DGameClient).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(null, f.FieldType.IsInterface ? null : System.Activator.CreateInstance(f.FieldType));
            // Every GameFlow static is reset the same way, except m_MaxNetOrderTime, which gets
            // 60.
            foreach (FieldInfo f in typeof(GameFlow).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(null, f.Name == "m_MaxNetOrderTime" ? 60f : System.Activator.CreateInstance(f.FieldType));
            LocalMode(true);
            PlayerLoop.sceneLoader = Scenes.Load;
            Application.LoadLevel("GameFlow");
            // A single frame is enough for GameFlow's object to be findable in the loaded scene.
            Frames(1);
            m_flow = GameObject.Find("GameFlow").GetComponent<GameFlow>();
        }

        public override void Dispose() { PlayerLoop.sceneLoader = null; base.Dispose(); }

        /// <summary>The scene's object at the path, an inactive one under an active parent included.</summary>
        static GameObject Go(string path)
        {
            // GameObject.Find sees only active objects; the fallback finds the active parent and
            // then the named child with Transform.Find, which also returns inactive children. The
            // path must contain a '/'.
            int i = path.LastIndexOf('/');
            return GameObject.Find(path) ?? GameObject.Find(path.Substring(0, i)).transform.Find(path.Substring(i + 1)).gameObject;
        }

        static string Text(string path) { return Go(path).GetComponent<UILabel>().text; }

        static string Credit() { return Text(Top + "Bar_MoneyLabel"); }

        static string Message() { return TopViewModel.Instance().IsShowMessageUI() ? TopViewModel.Instance().MessageUILabel.text : ""; }

        /// <summary>A host click with the mouse over the object: NGUI's events, and the left button for colliders' OnMouse messages.</summary>
        static void Press(string path, int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                GameObject go = GameObject.Find(path);
                Click(go);
                // Besides NGUI's click, the mouse is placed over the object and its left button is
                // pressed; three frames follow each press.
                PlayerLoop.mouseOver = go;
                Input.Press(KeyCode.Mouse0);
                Frames(3);
            }
        }

        /// <summary>
        /// A bet selects the chip first, then presses the disk area times times.
        /// </summary>
        static void Bet(string chip, string area, int times = 1) { Press(P + "Chips/" + chip); Press(P + "Disk/" + area, times); }

        /// <summary>
        /// Betting also needs more than 1 s left on the timer, so a bet made now is not lost to the
        /// round closing.
        /// </summary>
        bool Betting() { return m_flow.WorkInBetting() && !m_flow.isWaiting && m_flow.Timer > 1f; }

        // the dealer's pictures count as loaded, so the first round is played rather than watched
        void FirstRound()
        {
            // Marking the pictures as loaded lets the first round be played within 3 s.
            m_flow.woman.LoadPicFinish = true;
            Assert.True(PlayerLoop.RunUntil(Betting, 3f));
        }

        /// <summary>A command as the game server sends it, read from the wire.</summary>
        static Command Wire(byte type, object packet) { return new Command(type, packet).Clone(); }

        /// <summary>
        /// Log errors other than those that mention User32.
        /// </summary>
        List<string> Faults() { return Errors.FindAll(e => !e.Contains("User32")); }

        // Joining offline shows the player's credit, the table limits, the dice history and the hot numbers.
        [Fact]
        public void Join_ShowsCreditLimitsHistoryAndHotNumbers()
        {
            Frames(1);
            // The offline credit is 1000.00; the limits, history and hot-number labels are checked
            // against AutoTest's data.
            Assert.Equal("1000.00", Credit());
            Assert.Equal("2500 2 2500 2", Text(P + "TableLimits/Max0") + " " + Text(P + "TableLimits/Min0") + " " + Text(P + "TableLimits/Max1") + " " + Text(P + "TableLimits/Min1"));
            Press(P + "TableLimits/Button");
            PlayerLoop.Run(0.6f);
            Assert.Equal("0.5 1000.0 1", Text(P + "TableLimits/Panel/Row0/Min") + " " + Text(P + "TableLimits/Panel/Row0/Max") + " " + Text(P + "TableLimits/Panel/Row0/Odds"));
            Assert.Equal("69", Text(P + "TableLimits/Panel/Row2/Odds"));
            // A history row shows the dice, their sum and a B or S column; for example 3, 4 and 5
            // sum to 12 and show B.
            Assert.Equal("345  12  B    ", Text(P + "History/Label0"));
            Assert.Equal("114  06    S  ", Text(P + "History/Label1"));
            Assert.Equal("10 20 1.00", Text(P + "Number/Hot0") + " " + Text(P + "Number/HotCount0") + " " + Text(P + "Number/Factor"));
            Assert.Empty(Faults());
        }

        // Joined mid-round the player waits for the next; there two bets drop the credit, the dice 355 pay
        // the Big bet (odds 2) and lose the Small one, the chips move, the history shows the dice, and the next round starts.
        [Fact]
        public void Round_TwoBetsChangeTheCreditByTheBetsAndTheWin()
        {
            Frames(1);
            // A join mid-round waits, so the test allows up to 45 s for the next betting phase.
            Assert.True(m_flow.isWaiting);
            Assert.True(PlayerLoop.RunUntil(Betting, 45f));
            // Chip10 takes 10.00 and Chip5 takes 5.00, so the credit goes 1000 → 990 → 985 and the
            // bet total shows 15.0.
            Bet("Chip10", "BIG");
            Assert.Equal("990.00", Credit());
            Bet("Chip5", "SMALL");
            Assert.Equal("985.00", Credit());
            Assert.Equal("15.0", Text(P + "Number/Bet"));
            Press(P + "Buttons/Confirm");
            Assert.True(PlayerLoop.RunUntil(() => Text(Top + "Bar_MessageLabel") == "Bet sent Successfully!", 3f));
            // The dice 3-5-5 sum to 13: Big pays 10 × 2 = 20 and Small loses, so the credit
            // becomes 985 + 20 = 1005.
            Assert.True(PlayerLoop.RunUntil(() => Text(Top + "Bar_MessageLabel") == "You Win 20.0", 40f));
            Assert.Equal("1005.00", Credit());
            Assert.Equal("20.0", Text(P + "Number/Win"));
            Assert.Equal("355  13  B    ", Text(P + "History/Label0"));
            Assert.Equal("13", Text(P + "Result/Panel/Total"));
            Assert.Equal("dice_3 dice_5 dice_5", string.Join(" ", System.Array.ConvertAll(m_flow.DiceController.DiceSprite, s => s.spriteName)));
            Assert.True(Go(P + "Disk/BIG/MULTI_Normal").activeSelf && Go(P + "Disk/SMALL/MULTI_Lose").activeSelf);
            // The chip placed for Big is expected to end up parented under the BIG area with one
            // child.
            Transform won = m_flow.UICreatChips.CreatePointOther[BET_ID.BET_ID_BIG].transform;
            Assert.True(PlayerLoop.RunUntil(() => won.parent.name == "BIG", 12f));
            Assert.Equal(1, won.childCount);
            Assert.True(PlayerLoop.RunUntil(Betting, 5f));
            Assert.Equal("0.0", Text(P + "Number/Bet"));
            Assert.Empty(Faults());
        }

        // The result pays each kind of bet by GameResultCheck's rate and the table's odds: dice 355 win Single 5 (x2),
        // pair 3-5, sum 13 and double 5, and lose triple 5 and Small (a big win); the won areas stay lit, the lost ones go dark.
        [Fact]
        public void Result_PaysEachKindOfBetByItsRateAndOdds()
        {
            FirstRound();
            // Six bets of 10 take 60, so the credit is 940; a win of 330 then makes 1270 and opens
            // the big-win panel.
            foreach (string area in new[] { "SINGLE_5", "MATCH_3_5", "SUM_13", "DOUBLE_5", "TRIPLE_5", "SMALL" }) Bet("Chip10", area);
            Assert.Equal("940.00", Credit());
            Assert.True(PlayerLoop.RunUntil(() => Text(P + "Number/Win") == "330.0", 40f));
            Assert.Equal("1270.00", Credit());
            Assert.True(Go(P + "UI Set/BIG WIN Panel").activeSelf);
            foreach (string area in new[] { "SINGLE_5", "MATCH_3_5", "SUM_13", "DOUBLE_5", "BIG", "SINGLE_3" }) Assert.False(Go(P + "Disk/" + area + "/MULTI_Lose").activeSelf, area);
            foreach (string area in new[] { "TRIPLE_5", "SMALL", "SINGLE_1", "SUM_12", "MATCH_1_2" }) Assert.True(Go(P + "Disk/" + area + "/MULTI_Lose").activeSelf, area);
            Assert.Empty(Faults());
        }

        // A bet stays within its area's maximum, the total maximum and the credit; a bet over the total or the credit,
        // or made with more credit than the table allows, is refused with the message the code shows.
        [Fact]
        public void Bets_StayWithinAreaTotalAndCreditLimits()
        {
            FirstRound();
            // 500000 shows as 5000.00. Of four Chip100 presses on SINGLE_1 only three are taken
            // (credit 4700.00), which is the area's maximum of 300.
            GameEngine.Instance().OnMoneyChanged(500000);
            Bet("Chip100", "SINGLE_1", 4);
            Assert.Equal("4700.00", Credit());
            // 1000 + 1000 + 200 more makes a total of 2500, the table's total maximum, so another
            // press is refused and the credit stays at 2500.00.
            Bet("Chip100", "BIG", 10);
            Bet("Chip100", "SMALL", 10);
            Bet("Chip100", "SUM_10", 2);
            Assert.Equal("2500.00", Credit());
            Assert.Equal("", Message());
            Press(P + "Disk/SUM_10");
            Assert.Equal("The total bet cannot exceed 2500.", Message());
            Assert.Equal("2500.00", Credit());

            // With money at 5000, a Chip100 bet is refused as insufficient, and the SUM_11 entry
            // in playerBet stays at 0.
            GameEngine.Instance().OnMoneyChanged(5000);
            Bet("Chip100", "SUM_11");
            Assert.Equal("Insufficient credit.", Message());
            Assert.Equal(0u, m_flow.playerBet[BET_ID.BET_ID_SUM_11]);
            // 3000100 is above the gate of 3000000, so even a Chip1 bet is refused and the credit
            // still shows 30001.00.
            GameEngine.Instance().OnMoneyChanged(3000100);
            Bet("Chip1", "SUM_11");
            Assert.Equal("Your credit is above the maximum allowed.", Message());
            Assert.Equal("30001.00", Credit());
            Assert.Empty(Faults());
        }

        // Double doubles the bets and Clear gives them back; the confirmed bets can be placed again by Rebet next round.
        [Fact]
        public void Buttons_DoubleClearConfirmAndRebet()
        {
            FirstRound();
            Bet("Chip10", "BIG");
            // Double takes another 10.00 and the bet becomes 20.0; Clear refunds both chips, and
            // Rebet is hidden because no round has been confirmed yet.
            Press(P + "Buttons/Double");
            Assert.Equal("980.00 20.0", Credit() + " " + Text(P + "Number/Bet"));
            Press(P + "Buttons/Clear");
            Assert.Equal("1000.00 0.0", Credit() + " " + Text(P + "Number/Bet"));
            Assert.Null(GameObject.Find(P + "Buttons/Rebet"));
            Bet("Chip5", "SMALL");
            Press(P + "Buttons/Confirm");
            Assert.True(PlayerLoop.RunUntil(() => Text(Top + "Bar_MessageLabel") == "Bet sent Successfully!", 3f));
            // Double is hidden after Confirm.
            Assert.Null(GameObject.Find(P + "Buttons/Double"));
            Assert.True(PlayerLoop.RunUntil(Betting, 50f));
            // The SMALL bet of 5.00 was lost, so the credit is 995.00; Rebet then places it again,
            // which playerBet holds as 500.
            Assert.Equal("995.00", Credit());
            Press(P + "Buttons/Rebet");
            Assert.Equal(500u, m_flow.playerBet[BET_ID.BET_ID_SMALL]);
            Assert.Equal("5.0", Text(P + "Number/Bet"));
            Assert.Empty(Faults());
        }

        // The blank sounds and music load and the betting music plays through GameEngine; the dealer plays her
        // "no more bet" action from the loaded pictures; leaving gives the bets back.
        [Fact]
        public void SoundsDealerAndRefundOnLeave()
        {
            FirstRound();
            Assert.DoesNotContain(null, m_flow.soundsCtrl.sounds);
            AudioSource music = GameObject.Find("SoundManager/musicAudioSource").GetComponent<AudioSource>();
            Assert.True(PlayerLoop.RunUntil(() => music.isPlaying && music.clip.name == "background1", 1.5f));
            Bet("Chip10", "BIG");
            Assert.Equal("990.00", Credit());
            // A client with no connection is enough to call OnLeft, which refunds the bet made and
            // sets isLeft.
            new SicBo3DGameClient(null).OnLeft();
            Frames(1);
            Assert.Equal("1000.00", Credit());
            Assert.True(SicBo3DGameClient.isLeft);
            // With the timer near 0.5 s or below, the dealer's texture should come from the 05
            // action pictures.
            Assert.True(PlayerLoop.RunUntil(() => m_flow.Timer < 0.5f, 25f));
            PlayerLoop.Run(0.3f);
            Assert.Contains("/SortPic/05/ACT_05_0", Go("Woman").GetComponent<Renderer>().material.mainTexture.name);
            Assert.Empty(Faults());
        }

        // Online, each command as the game server sends it moves GameFlow on; the bets, the confirm and the roll power
        // go out as the commands the server reads.
        [Fact]
        public void Online_ServerCommandsDriveTheRoundAndBetsAndRollPowerGoOut()
        {
            // Online mode with a stub in place of the game server; each command is fed to the
            // client directly.
            LocalMode(false);
            var server = new GameServerStub();
            var client = new SicBo3DGameClient(server);
            client.Join("IG_SicBo");
            // Bet time 20, minimum 200, maximum 250000 and gate 3000000, plus 50 per-area limits
            // of 50 to 100000.
            var settings = new ThemeSettingsForClient { m_uiBetTime = 20, m_iMinBet = 200, m_iMaxBet = 250000, m_iMaxGate = 3000000 };
            for (int i = 0; i < 50; i++) { settings.m_vecMinBet.Add(50); settings.m_vecMaxBet.Add(100000); }
            client.OnCommand(Wire(0, new SICBO_JOIN_LOBBY_COMPLETE { m_themesetting_for_client = settings }));
            var room = new SICBO_JOIN_ROOM_ACK { m_vecLastDice = new List<int> { 116, 666 } };
            for (int i = 0; i < 50; i++) room.m_vecOdds.Add(2);
            var hot = new List<uint> { 1, 2, 3, 4, 5, 6, 7, 8 };
            room.m_vecHotNumber = room.m_vecColdNumber = hot;
            room.m_vecRollCount = new List<uint> { 40, 10, 50, 0 };
            client.OnCommand(Wire(1, room));
            // 100000 shows as "1000.00" in the credit label.
            GameEngine.Instance().OnMoneyChanged(100000);
            Assert.True(PlayerLoop.RunUntil(() => m_flow.woman.LoadPicFinish, 5f));
            Assert.Equal("1 = $1", Text(P + "UI Set/Other/MYR"));
            // The room's last dice 116 appear as the first history row: the dice sum to 8 and show
            // S.
            Assert.Equal("116  08    S  ", Text(P + "History/Label0"));

            client.OnCommand(Wire(11, new SICBO_GAME_BETTING { m_uiRoundNo = 7, m_vecHotNumber = hot, m_vecColdNumber = hot, m_vecRollCount = room.m_vecRollCount }));
            Assert.True(PlayerLoop.RunUntil(Betting, 3f));
            Bet("Chip10", "BIG");
            // Another player's bet of 500 on bet ID 1 ends up in playersBet[1].
            var others = new SICBO_UPDATE_BET_STATUS { m_vecBetID = new List<uint> { 1 }, m_vecBetAmount = new List<uint> { 500 }, m_vecBetPlayer = new List<uint> { 2 } };
            client.OnCommand(Wire(2, others));
            Frames(1);
            Press(P + "Buttons/Confirm");
            client.OnCommand(Wire(2, others));
            Frames(1);
            // Two bet requests should go out, the first with state 0 and the second, after
            // Confirm, with state 1; each carries round 7, a total of 1000 and bet 0 at 1000
            // (10.00 × 100).
            Assert.Equal(new[] { "0 7 1000 0:1000", "1 7 1000 0:1000" }, server.Sent.FindAll(c => c.type == 2).ConvertAll(c =>
            {
                var req = c.ReadObject<SICBO_ROLL_REQ>();
                return req.m_iClientState + " " + req.m_uiRoundNo + " " + req.m_iTotalBet + " " + req.m_vecBetID[0] + ":" + req.m_vecBetAmount[0];
            }));
            Assert.Equal(500u, m_flow.playersBet[1]);
            client.OnCommand(Wire(3, new SICBO_ROLL_ACK { m_uiRoundNo = 7, m_iTotalBet = 1000, m_iClientState = 1 }));
            Frames(1);
            Assert.Equal("Bet sent Successfully!", TopViewModel.Instance().Bar_MessageLabel.text);

            client.OnCommand(Wire(12, new SICBO_GAME_PREPARE_DRAWING { m_uiRoundNo = 7, m_bIsRollPlayer = true, m_wsRollPlayerName = "Tom" }));
            // The roll player is Tom; pressing Power sends a type 3 command carrying round 7 and
            // power 2.
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(P + "Buttons/SpinPanel/Power") != null, 3f));
            Assert.Equal("Tom", Text(P + "Buttons/SpinPanel/PlayerName"));
            Press(P + "Buttons/SpinPanel/Power");
            Command roll = server.Sent.Find(c => c.type == 3);
            Assert.Equal("7 2", roll.ReadUint32() + " " + roll.ReadUint32());

            // The drawing gives the dice 456, which sum to 15 and show B; a total win of 2000
            // shows as "20.0".
            client.OnCommand(Wire(13, new SICBO_GAME_DRAWING { m_uiRoundNo = 7, m_uiDice = 456 }));
            PlayerLoop.Run(2f);
            client.OnCommand(Wire(14, new SICBO_GAME_RESULTING { m_uiRoundNo = 7, m_iTotalWin = 2000 }));
            Assert.True(PlayerLoop.RunUntil(() => Text(P + "Number/Win") == "20.0", 5f));
            Assert.Equal("456  15  B    ", Text(P + "History/Label0"));
            Assert.Equal("dice_4 dice_5 dice_6", string.Join(" ", System.Array.ConvertAll(m_flow.DiceController.DiceSprite, s => s.spriteName)));
            Assert.Empty(Faults());
        }

        // GetNetData reads each server packet into the fields and queues GameFlow reads, with its flag.
        [Fact]
        public void Packets_AreDecodedIntoTheClientsFields()
        {
            // No connection is needed, because this test only reads back what OnCommand stores in
            // the client's statics.
            var client = new SicBo3DGameClient(null);
            var settings = new ThemeSettingsForClient { m_uiBetTime = 15, m_uiMoneyRatio = 1000, m_iMinGate = 5, m_iMaxGate = 9, m_iMinBet = 100, m_iMaxBet = 900, m_iIdleRound = 3 };
            settings.m_vecMaxBet.Add(70);
            // Each value written is read back unchanged; the per-area minimum list stays empty, so
            // its count is 0.
            client.OnCommand(Wire(0, new SICBO_JOIN_LOBBY_COMPLETE { m_iResult = 4, m_themesetting_for_client = settings }));
            ThemeSettingsForClient got = SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client;
            Assert.Equal("4 15 1000 5 9 100 900 3 0 70", SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_iResult + " " + got.m_uiBetTime + " " + got.m_uiMoneyRatio + " " + got.m_iMinGate + " " + got.m_iMaxGate + " "
                + got.m_iMinBet + " " + got.m_iMaxBet + " " + got.m_iIdleRound + " " + got.m_vecMinBet.Count + " " + got.m_vecMaxBet[0]);

            client.OnCommand(Wire(1, new SICBO_JOIN_ROOM_ACK { m_uiRoundNo = 8, m_bSuccess = false, m_iRoomID = 2, m_iErrorID = -3, m_iNewDice = 246, m_vecLastDice = new List<int> { 135 }, m_vecRollCount = new List<uint> { 9 } }));
            SICBO_JOIN_ROOM_ACK ack = SicBo3DGameClient.SicBo_Join_Room_Ack;
            Assert.Equal("8 False 2 -3 246 135 9 True", ack.m_uiRoundNo + " " + ack.m_bSuccess + " " + ack.m_iRoomID + " " + ack.m_iErrorID + " " + ack.m_iNewDice + " " + ack.m_vecLastDice[0] + " " + ack.m_vecRollCount[0] + " " + SicBo3DGameClient.isJoinRoomAck);

            // The non-ASCII name must survive the round trip through the command.
            client.OnCommand(Wire(12, new SICBO_GAME_PREPARE_DRAWING { m_uiRoundNo = 8, m_bIsRollPlayer = true, m_wsRollPlayerName = "玩家 Tom" }));
            client.OnCommand(Wire(13, new SICBO_GAME_DRAWING { m_uiRoundNo = 8, m_uiDice = 612, m_uiPathID = 5, m_uiRollPower = 1 }));
            client.OnCommand(Wire(14, new SICBO_GAME_RESULTING { m_uiRoundNo = 8, m_iTotalWin = 1234 }));
            client.OnCommand(Wire(3, new SICBO_ROLL_ACK { m_iBetResult = 2, m_iClientState = 1, m_vecBetID = new List<uint> { 4 } }));
            Assert.Equal("玩家 Tom True", SicBo3DGameClient.m_PrepareDrawingList[0].m_wsRollPlayerName + " " + SicBo3DGameClient.m_PrepareDrawingList[0].m_bIsRollPlayer);
            Assert.Equal("612 5 1", SicBo3DGameClient.m_DrawingList[0].m_uiDice + " " + SicBo3DGameClient.m_DrawingList[0].m_uiPathID + " " + SicBo3DGameClient.m_DrawingList[0].m_uiRollPower);
            Assert.Equal("1234 1234", SicBo3DGameClient.m_ResultingList[0].m_iTotalWin + " " + SicBo3DGameClient.ShowTotalWin);
            Assert.Equal("2 1 4", SicBo3DGameClient.SicBo_Roll_Ack.m_iBetResult + " " + SicBo3DGameClient.SicBo_Roll_Ack.m_iClientState + " " + SicBo3DGameClient.SicBo_Roll_Ack.m_vecBetID[0]);
            // The four answers set their flags, and isBetting stays false because no betting
            // command was sent.
            Assert.True(SicBo3DGameClient.isStopBetting && SicBo3DGameClient.isDrawing && SicBo3DGameClient.isResulting && SicBo3DGameClient.isRollAck && !SicBo3DGameClient.isBetting);
        }

        /// <summary>The user client's game connection as far as SicBo uses it: the commands the client sends.</summary>
        class GameServerStub : IUserClient, IGameClient
        {
            /// <summary>
            /// Sent holds a clone of each command, which the tests read from its start.
            /// </summary>
            public readonly List<Command> Sent = new List<Command>();
            public void SendCommand(Command command) { Command c = command.Clone(); Sent.Add(c); }
            /// <summary>
            /// The stub is both the user client and its game client, so a send through either one
            /// is recorded in Sent.
            /// </summary>
            public IGameClient CreateGameClient(IGameClientCallbacks callbacks) { return this; }
            public void Join(string themeName, ReleaseVersion version) { }
            public void Leave() { }
            public LeaveGameReason leaveReason { get { return default(LeaveGameReason); } }
            public ChatroomModel chatroomModel { get { return null; } }
            public uint gameIndex { get { return 0; } }
            public void Connect(ConnectParameters parameters) { }
            public void MainProcess() { }
            public void Disconnect() { }
            public void FindThemes(string gameName) { }
            public IServiceClientForUser CreateServiceClient(ServiceType type, Bralefen.User.Detail.CommandHandler handler) { return null; }
            /// <summary>
            /// Fixed values for the name, the account 1 and money of 100000; the remaining members
            /// do nothing.
            /// </summary>
            public string userName { get { return "tom"; } }
            public AccountId accountId { get { return new AccountId(1); } }
            public int money { get { return 100000; } }
        }
    }
}
