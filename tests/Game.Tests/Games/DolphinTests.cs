/*
 * Plays the Dolphin scenes through a simulated player loop, clicking UI objects and checking
 * labels, sprites and how many requests of each type were sent. Offline tests let the game's own
 * local server answer. After Serve, every outgoing request is captured in m_sent, and the test
 * answers by building reply commands and handing them to the command sender's client side, whose
 * receive function the constructor sets to Dolphin_Join_Recv. Credit lives on m_player: before
 * sending the matching reply, the test changes its money by hand to mirror a charge or a payout.
 */
using System.Collections.Generic;
using Bralefen.Common;
using Bralefen.User;
using Dolphin;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Dolphin game played from its scenes "Dolphin_MG" and "Dolphin_BG"; where its local server
    /// has no such answer, the test plays the game server: it keeps the game's requests and feeds replies through Dolphin_Join_Recv.</summary>
    public class DolphinTests : UnityTest
    {
        /// <summary>
        /// Path prefixes under which the main-game and bonus-game scene objects are looked up.
        /// </summary>
        const string MG = "MainGame/", BG = "BonusGame/";
        /// <summary>
        /// The face the offline local server stops on, as the spin test checks; the online replies
        /// reuse it so the same symbol assertions apply.
        /// </summary>
        static readonly List<int> FACE = new List<int> { 1, 2, 3, 4, 5, 6, 7, 9, 9, 1, 9, 3, 4, 9, 6 };
        /// <summary>
        /// Collects every request sent after Serve, from both send paths; Sent and Await count it
        /// by command type.
        /// </summary>
        readonly List<Command> m_sent = new List<Command>();
        readonly Player m_player = new Player();
        /// <summary>
        /// Read during field initialisation, before the constructor switches to local mode, so
        /// Dispose can put back the mode the run had.
        /// </summary>
        readonly bool m_wasLocal = iG_cmdSender.Instance.isLocalMode;

        // the user as the base server keeps it: its credit changes as the game server charges and pays
        class Player : iG_LocalUserClient, IUserClient { public new int money { get; set; } = START_MONEY; }

        /// <summary>
        /// Static game state survives between tests, so each flag is cleared here: the join flag so
        /// entering a scene joins again, and the button flags so no click from an earlier test is
        /// still pending.
        /// </summary>
        public DolphinTests()
        {
            LocalMode(true);
            PlayerLoop.sceneLoader = Scenes.Load;
            iG_cmdSender.Instance.setRecvFunc(Dolphin_Join_Recv.Instance.OnCommand);
            Dolphin_GameData.m_bJoinLobbyComplete = false;
            DolphinClient.Instance.m_userClient = null;
            IG_SlotBar.m_bSpinBtnClicked = IG_SlotBar.m_bStartBtnClicked = IG_TopBar.m_bHomeClicked = false;
        }

        public override void Dispose()
        {
            LocalMode(m_wasLocal);
            base.Dispose();
        }

        /// <summary>
        /// Three frames let the scene start and, offline, finish its join before the caller asserts
        /// anything.
        /// </summary>
        static void Enter(string scene = "Dolphin_MG")
        {
            Application.LoadLevel(scene);
            Frames(3);
        }

        // from here the test is the game server
        void Serve()
        {
            // From here the local server gets no requests, because both send functions only record
            // into m_sent. The user client becomes m_player, so the credit the game reads follows
            // the money the test sets on it.
            Dolphin_Join_Send.Instance.init();
            iG_cmdSender.Instance.setSendFunc(m_sent.Add, m_sent.Add);
            DolphinClient.Instance.m_userClient = m_player;
        }

        /// <summary>
        /// Counts all captured requests of one type, so a count of 2 means a second request has
        /// gone out.
        /// </summary>
        int Sent(int type) { return m_sent.FindAll(c => c.type == type).Count; }

        /// <summary>
        /// Runs frames for up to 20 seconds until at least count requests of the type exist; a
        /// count above 1 waits for a later request, not the first.
        /// </summary>
        void Await(int type, int count = 1) { Assert.True(PlayerLoop.RunUntil(() => Sent(type) >= count, 20f), "no request " + type); }

        /// <summary>
        /// Writes each int as an Int32 in argument order; the order must match the order the game's
        /// receive handler reads the fields in.
        /// </summary>
        static Command Reply(int type, params int[] ints)
        {
            var cmd = new Command((byte)type);
            foreach (int i in ints) cmd.WriteInt32(i);
            return cmd;
        }

        static void Send(Command cmd) { iG_cmdSender.Instance.SendToClientCommand(cmd); }

        /// <summary>
        /// Layout of a spin reply: the header ints, then the 15-cell face vector, then the win-line
        /// vector, which may be empty.
        /// </summary>
        static Command Spin(int type, List<int> face, int[] ints, params iG01_WinLine[] lines)
        {
            Command cmd = Reply(type, ints);
            cmd.WriteVector(face);
            cmd.WriteVector(new List<iG01_WinLine>(lines));
            return cmd;
        }

        /// <summary>
        /// One flag per reel: 1 marks a winning cell on that line, 0 a cell that is not part of the
        /// win.
        /// </summary>
        static iG01_WinLine Line(int index, int win, params byte[] flags)
        {
            return new iG01_WinLine { m_lineIndex = index, m_lineWin = win, m_isSymbolWin = new List<byte>(flags) };
        }

        /// <summary>
        /// Builds a join-complete reply with error 0, a theme whose line bets are 1, 5 and 10,
        /// default game settings, the given recovery data and a trailing 0. The position is reset
        /// because the command goes straight to OnCommand, not through Send.
        /// </summary>
        static Command Join(iG01_RecoverData recover)
        {
            var theme = new iG01_ThemeSetting { m_vecLineBetRange = new List<short> { 1, 5, 10 } };
            Command cmd = Reply(Dolphin_Protocol.DOLPHIN_G2U_JOIN_LOBBY_COMPLETE, 0);
            cmd.WriteObject(theme);
            cmd.WriteObject(new iG01_GameSetting());
            cmd.WriteObject(recover);
            cmd.WriteInt32(0);
            cmd.ResetContentPosition();
            return cmd;
        }

        static GameObject Find(string path) { return GameObject.Find(path); }
        static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
        static string Symbol(int reel) { return Find(MG + "Reels/Reel" + reel + "/Symbol2").GetComponent<UISprite>().spriteName; }
        /// <summary>
        /// Maps a face value to its sprite: 8 becomes "symbol_08_00", 9 becomes "symbol_10", and
        /// any other value is zero-padded, so 3 becomes "symbol_03".
        /// </summary>
        static string Name(int symbol) { return symbol == 8 ? "symbol_08_00" : "symbol_" + (symbol == 9 ? 10 : symbol).ToString("d2"); }
        /// <summary>
        /// The Home button is enabled only while the game waits for a spin, so it serves as the
        /// idle signal throughout.
        /// </summary>
        static bool Ready() { return Find(MG + "TopBar/HomeBtn").GetComponent<UIButton>().isEnabled; }
        /// <summary>
        /// Returns an empty string when no message is showing, so a missing message fails the
        /// comparison instead of throwing.
        /// </summary>
        static string Message() { return TopViewModel.Instance().IsShowMessageUI() ? TopViewModel.Instance().MessageUILabel.text : ""; }

        // Offline the game joins its own local server: the reels show a face, the slot bar the first bet level, the bar the credit
        [Fact]
        public void EnteringOfflineJoinsTheLocalServerAndShowsFaceBetAndCredit()
        {
            Enter();
            for (int i = 0; i < 15; i++) Assert.Equal(Name(Dolphin_GameData.m_mainReelFace[i]), Symbol(i));
            Assert.Equal("1", Text(MG + "SlotBar/Play/Label"));
            // The total bet is nine times the bet shown in Play: 1 gives 9 here, and one press of
            // plus gives 18 in the bet test.
            Assert.Equal("9", Text(MG + "SlotBar/TotalPlay/Label"));
            Assert.Equal("100,000", Text(MG + "TopBar/Credit/Number"));
            Assert.True(Ready());
            Assert.Empty(Errors);
        }

        // Spin asks the local server, the reels stop on its face and the round settles; a winning spin shows its line and pays;
        // a bet the server fails to charge ends the spin on the face before it, with the base's credit, too little for another
        [Fact]
        public void SpinStopsOnTheServersFaceSettlesAndPaysTheWinningLine()
        {
            Enter();
            Click(Find(MG + "SlotBar/SpinBtn"));
            Frames(2);
            // Two frames after the click the round is under way and Home is disabled; it only
            // comes back once the round has settled.
            Assert.False(Ready());
            Assert.True(PlayerLoop.RunUntil(Ready, 10f));
            for (int i = 0; i < 15; i++) Assert.Equal(Name(FACE[i]), Symbol(i));

            Serve();
            Click(Find(MG + "SlotBar/SpinBtn"));
            Await(Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ);
            // The test mirrors the server's books: 100,000 minus the 9 charged plus the 30 paid at
            // settle gives the 100,021 checked below.
            m_player.money -= 9;
            Send(Spin(Dolphin_Protocol.DOLPHIN_G2U_SPIN_ACK, FACE, new[] { 0, 0, 0, 0, 30 }, Line(3, 30, 1, 1, 1, 0, 0)));
            Await(Dolphin_Protocol.DOLPHIN_U2G_SPIN_SETTLE_REQ);
            m_player.money += 30;
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_SPIN_SETTLE_ACK, 0, 0));
            Assert.True(PlayerLoop.RunUntil(Ready, 10f));
            Assert.Equal("30", Text(MG + "SlotBar/Win/Label"));
            Assert.Equal("100,021", Text(MG + "TopBar/Credit/Number"));

            // A credit of 5 is below the total bet of 9, so the reply below refuses the charge.
            m_player.money = 5;
            Click(Find(MG + "SlotBar/SpinBtn"));
            Await(Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ, 2);
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_CHARGE_FAILED, Dolphin_Protocol.CHARGE_FAILED_INSUFFICIENT_CREDIT, 4, 0, 0));
            Assert.True(PlayerLoop.RunUntil(Ready, 2f));
            // After the refused charge the reels still show the face from before, and the credit
            // label shows the player's 5.
            for (int i = 0; i < 15; i++) Assert.Equal(Name(FACE[i]), Symbol(i));
            Assert.Equal("5", Text(MG + "TopBar/Credit/Number"));
            Click(Find(MG + "SlotBar/SpinBtn"));
            Frames(2);
            // Two requests counts the winning online spin and the refused one; the last click
            // sends nothing because 5 cannot cover a bet of 9.
            Assert.Equal(2, Sent(Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ));
            Assert.Empty(Errors);
        }

        // The pay line's cells light up with the face's symbols
        [Fact]
        public void PayLineLightsItsWinningCellsWithTheFacesSymbols()
        {
            Enter();
            var grid = (Dolphin_ShowResultGridHnd)Dolphin_GlobalResource.Instance.ShowResultMgr.m_showResultGridHnd;
            grid.showLineGrid(4, new List<byte> { 1, 1, 1, 1, 0 }, FACE);
            var lit = new List<string>();
            for (int i = 0; i < 15; i++)
                if (grid.m_vecEffectFrame[i].gameObject.activeSelf) lit.Add(i + ":" + grid.m_vecResultSymbol[i].GetComponent<UISprite>().spriteName);
            Assert.Equal(new[] { "2:symbol_03", "4:symbol_05", "6:symbol_07", "10:symbol_10" }, lit);
        }

        // Bet plus sets the bet, auto-spin spins round after round until stopped, and a credit outside the gates is refused with its message
        [Fact]
        public void BetPlusAutoSpinAndTheGates()
        {
            Enter();
            Click(Find(MG + "SlotBar/Play/Positive"));
            Frames(1);
            Assert.Equal("18", Text(MG + "SlotBar/TotalPlay/Label"));

            // Holding the spin button for over a second opens the auto-spin panel that the next
            // click uses.
            UICamera.Notify(Find(MG + "SlotBar/SpinBtn"), "OnPress", true);
            PlayerLoop.Run(1.1f);
            Click(Find(MG + "SlotBar/AutoSpinPanel/Spin1Btn"));
            Assert.True(PlayerLoop.RunUntil(() => Text(MG + "SlotBar/AutoSpinBtn/Label") == "3", 15f));
            Assert.Equal(18, Dolphin_GameData.m_iTotalBet);
            Click(Find(MG + "SlotBar/AutoSpinBtn"));
            Assert.True(PlayerLoop.RunUntil(Ready, 10f));

            Serve();
            // A minimum gate of 200,000 is above the credit, so the spin is refused with the
            // below-minimum message. The next step lowers the maximum to 100,000, and the spin is
            // refused as above the maximum.
            Dolphin_GameData.m_ThemeSetting.m_minGate = 200000;
            Click(Find(MG + "SlotBar/SpinBtn"));
            Frames(2);
            Assert.Equal(lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM), Message());
            Dolphin_GameData.m_ThemeSetting.m_minGate = 0;
            Dolphin_GameData.m_ThemeSetting.m_maxGate = 100000;
            Click(TopViewModel.Instance().MessageUIConfirmButton.gameObject);
            Frames(1);
            Click(Find(MG + "SlotBar/SpinBtn"));
            Frames(2);
            Assert.Equal(lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM), Message());
            // Neither refused spin reached the server, so nothing was captured.
            Assert.Empty(m_sent);
        }

        // A SPIN_ACK into fever: Start re-spins the reels without the fever symbol while the server says fever, each new one is counted,
        // then the win is shown and paid
        [Fact]
        public void FeverReSpinsCountsNewFeverSymbolsAndPays()
        {
            Enter();
            Serve();
            var face = new List<int> { 3, 1, 3, 2, 3, 4, 3, 5, 3, 1, 2, 4, 5, 6, 7 };
            Click(Find(MG + "SlotBar/SpinBtn"));
            Await(Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ);
            m_player.money -= 9;
            // Header 0, 1, 3, 0, 0 with a face holding five 3s, at cells 0, 2, 4, 6 and 8. The
            // checks below expect fever bubble 4 to exist and bubble 5 not to.
            Send(Spin(Dolphin_Protocol.DOLPHIN_G2U_SPIN_ACK, face, new[] { 0, 1, 3, 0, 0 }));
            Await(Dolphin_Protocol.DOLPHIN_U2G_SPIN_SETTLE_REQ);
            // A settle status of 1 keeps the game in fever, so the Start button appears instead of
            // the next spin.
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_SPIN_SETTLE_ACK, 0, 1));
            Assert.True(PlayerLoop.RunUntil(() => Find(MG + "SlotBar/StartBtn") != null, 5f));
            Assert.True(Find(MG + "Fever/Bubbles/4") != null && Find(MG + "Fever/Bubbles/5") == null);

            Click(Find(MG + "SlotBar/StartBtn"));
            Await(Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SPIN_REQ);
            // Cell 10 turning to 3 adds a sixth fever symbol, and cell 12 in the next re-spin a
            // seventh. That is why Numbers/10 and Numbers/12 carry the prefixes feverNum_6_ and
            // feverNum_7_.
            face[10] = 3;
            Send(Spin(Dolphin_Protocol.DOLPHIN_G2U_FEVERGAME_SPIN_ACK, face, new[] { 0, 1, 1, 3, 0 }));
            Await(Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SETTLE_REQ);
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_FEVERGAME_SETTLE_ACK, 0, 1));
            Await(Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SPIN_REQ, 2);
            face[12] = 3;
            Send(Spin(Dolphin_Protocol.DOLPHIN_G2U_FEVERGAME_SPIN_ACK, face, new[] { 0, 0, 1, 3, 60 }, Line(2, 60, 1, 1, 1, 1, 0)));
            Await(Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SETTLE_REQ, 2);
            Transform numbers = Find(MG + "Fever/Numbers").transform;
            Assert.Equal("feverNum_6_", numbers.Find("10").GetComponent<iG_UISpriteAnimation>().namePrefix);
            Assert.Equal("feverNum_7_", numbers.Find("12").GetComponent<iG_UISpriteAnimation>().namePrefix);
            m_player.money += 60;
            // Status 0 ends the fever. The credit then reads 100,000 − 9 + 60 = 100,051, and the
            // Fever object is gone.
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_FEVERGAME_SETTLE_ACK, 0, 0));
            Assert.True(PlayerLoop.RunUntil(Ready, 15f));
            Assert.Equal("60", Text(MG + "SlotBar/Win/Label"));
            Assert.Equal("100,051", Text(MG + "TopBar/Credit/Number"));
            Assert.Null(Find(MG + "Fever"));
            Assert.Empty(Errors);
        }

        // A SPIN_ACK into the bonus loads "Dolphin_BG": Start, a chest with a symbol, a shark with no life left, Take, back to "Dolphin_MG"
        [Fact]
        public void BonusOpensChestsUntilTheSharkThenTakesTheWinBackToTheMainGame()
        {
            Enter();
            Serve();
            Click(Find(MG + "SlotBar/SpinBtn"));
            Await(Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ);
            m_player.money -= 9;
            // Status 2 sends the round into the bonus. This face has 8 at cells 0, 3 and 6.
            Send(Spin(Dolphin_Protocol.DOLPHIN_G2U_SPIN_ACK, new List<int> { 8, 1, 2, 8, 3, 4, 8, 5, 6, 1, 2, 3, 4, 5, 6 }, new[] { 0, 2, 0, 1, 0 }));
            Await(Dolphin_Protocol.DOLPHIN_U2G_SPIN_SETTLE_REQ);
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_SPIN_SETTLE_ACK, 0, 2));
            Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "Dolphin_BG", 10f));
            Frames(2);
            Assert.True(PlayerLoop.RunUntil(() => Find(BG + "StartBtn/Start") != null, 6f));
            Assert.Equal("1", Text(BG + "Bar/Bet"));

            Click(Find(BG + "StartBtn/Start"));
            Click(Find(BG + "Chests/Chest0/Box"));
            Await(Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SPIN_REQ);
            // The chest reply carries a round win of 45 and a running total of 45, which the bar
            // shows before the settle.
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_BONUSGAME_SPIN_ACK, 0, 2, 0, 2, 0, 5, 45, 45));
            Await(Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SETTLE_REQ);
            Assert.Equal("45", Text(BG + "Bar/Win"));
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_BONUSGAME_SETTLE_ACK, 0, 2, 1));
            // Clicks are repeated until the second request appears, since the next chest does not
            // take a click at once after the settle.
            Assert.True(PlayerLoop.RunUntil(() => { Click(Find(BG + "Chests/Chest1/Box")); return Sent(Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SPIN_REQ) == 2; }, 10f));
            // The shark reply pays nothing and keeps the running total at 45, and the settle's
            // status 0 ends the bonus.
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_BONUSGAME_SPIN_ACK, 0, 0, 0, 0, 0, 0, 0, 45));
            Await(Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SETTLE_REQ, 2);
            m_player.money += 45;
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_BONUSGAME_SETTLE_ACK, 0, 0, 0));
            var take = Find(BG + "TakeBtn").GetComponent<UIButton>();
            Assert.True(PlayerLoop.RunUntil(() => take.isEnabled, 10f));
            Assert.Equal("45", Text(BG + "YouWin/Win"));
            // The credit reads 100,000 − 9 + 45 = 100,036 on the bonus scene's own top bar.
            Assert.Equal("100,036", Text(BG + "TopBar/Credit/Number"));

            Click(take.gameObject);
            Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "Dolphin_MG", 5f));
            Assert.True(PlayerLoop.RunUntil(Ready, 2f));
            Assert.Empty(Errors);
        }

        // Online, a star takes the bonus to the server's next stage; a shark while lives are left costs one, and the chests open on
        [Fact]
        public void BonusStarGoesToTheNextStageAndASharkWithALifeLeftCostsIt()
        {
            // Online, and entering the bonus scene directly, so the static state a spin would have
            // set is written by hand: the bonus status, level 0, two lives and the odds tables.
            LocalMode(false);
            Dolphin_GameData.m_gameSetting = new iG01_GameSetting { m_vecBonusSymbolOdds = new List<int> { 1, 2, 5, 10, 20 }, m_vecBonusLevelOdds = new List<int> { 5, 10, 15, 20, 25, 30 } };
            Dolphin_GameData.m_nextStatus = 2;
            Dolphin_GameData.m_level = 0;
            Dolphin_GameData.m_remainingBonusGameTimes = 2;
            DolphinClient.Instance.m_userClient = m_player;
            Enter("Dolphin_BG");
            Serve();
            Assert.True(PlayerLoop.RunUntil(() => Find(BG + "StartBtn/Start") != null, 6f));
            Assert.Equal("stageNow01", Find(BG + "Stages/Stage0/Title").GetComponent<UISprite>().spriteName);
            Click(Find(BG + "StartBtn/Start"));

            Click(Find(BG + "Chests/Chest0/Box"));
            Await(Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SPIN_REQ);
            // The star reply keeps status 2 at level 1. Its 10 appears on the chest as "x10", and
            // the stage title moves on after the settle.
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_BONUSGAME_SPIN_ACK, 0, 2, 1, 6, 0, 10, 0, 0));
            Assert.True(PlayerLoop.RunUntil(() => Find(BG + "Chests/Chest0/StarJump/Next/Txt") != null, 5f));
            Assert.Equal("x10", Text(BG + "Chests/Chest0/StarJump/Next/Txt"));
            Await(Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SETTLE_REQ);
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_BONUSGAME_SETTLE_ACK, 0, 2, 2));
            Assert.True(PlayerLoop.RunUntil(() => Find(BG + "Stages/Stage1/Title").GetComponent<UISprite>().spriteName == "stageNow02", 5f));
            Assert.Equal("stage01", Find(BG + "Stages/Stage0/Title").GetComponent<UISprite>().spriteName);

            Assert.True(PlayerLoop.RunUntil(() => { Click(Find(BG + "Chests/Chest0/Box")); return Sent(Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SPIN_REQ) == 2; }, 5f));
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_BONUSGAME_SPIN_ACK, 0, 2, 1, 0, 0, 0, 0, 0));
            Await(Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SETTLE_REQ, 2);
            // A shark with one life left in the settle removes Life1 but keeps Life0. The bonus
            // goes on, as the third chest request shows.
            Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_BONUSGAME_SETTLE_ACK, 0, 2, 1));
            Assert.True(PlayerLoop.RunUntil(() => Find(BG + "Lives/Life1") == null, 5f));
            Assert.NotNull(Find(BG + "Lives/Life0"));
            Assert.True(PlayerLoop.RunUntil(() => { Click(Find(BG + "Chests/Chest1/Box")); return Sent(Dolphin_Protocol.DOLPHIN_U2G_BONUSGAME_SPIN_REQ) == 3; }, 5f));
            Assert.Empty(Errors);
        }

        // The info pages turn and close, a credit push rolls the credit, Home leaves for the lobby
        [Fact]
        public void InfoPagesCreditPushAndHome()
        {
            Enter();
            Click(Find(MG + "TopBar/InfoBtn"));
            Frames(1);
            Assert.NotNull(Find(MG + "Info/Page0"));
            Click(Find(MG + "Info/PrevBtn"));
            Assert.NotNull(Find(MG + "Info/Page2"));
            Click(Find(MG + "Info/NextBtn"));
            Assert.True(Find(MG + "Info/Page0") != null && Find(MG + "Info/Page2") == null);
            Click(Find(MG + "Info/ReturnBtn"));
            Assert.Null(Find(MG + "Info"));

            // The credit rolls up to the pushed amount over time, so the check waits 1.5 seconds
            // first.
            DolphinClient.Instance.OnMoneyAdded(100500, 500);
            PlayerLoop.Run(1.5f);
            Assert.Equal("100,500", Text(MG + "TopBar/Credit/Number"));
            // Live money shows a message with the added amount instead of changing the credit
            // label.
            DolphinClient.Instance.OnLiveMoneyAdded(100800, 300);
            Assert.Equal("LiveMoneyAdded : 300", Message());

            Click(Find(MG + "TopBar/HomeBtn"));
            Frames(2);
            Assert.Equal("Lobby", Application.loadedLevelName);
        }

        // Online, a join whose recovery data is a fever round resumes it at its bet; a reconnect joins again and plays on
        [Fact]
        public void RecoveryJoinResumesFeverAndReconnectJoinsAgain()
        {
            // Online, the network client's user is m_player, and entering the scene hands that
            // same user to the Dolphin client, as the Same check shows.
            LocalMode(false);
            ClientNetwork.Instance.m_userClient = m_player;
            Enter();
            Assert.Same(m_player, DolphinClient.Instance.m_userClient);
            var face = new List<int> { 3, 1, 3, 2, 3, 4, 3, 5, 3, 1, 2, 4, 5, 6, 7 };
            // The recovery data resumes a fever with symbol 3 and line bet 5, so Play shows 5 and
            // the Start button waits for the next re-spin.
            DolphinClient.Instance.OnCommand(Join(new iG01_RecoverData { m_status = 1, m_feverSymbol = 3, m_curLineBet = 5, m_mainReelFace = face }));
            Serve();
            Assert.True(PlayerLoop.RunUntil(() => Find(MG + "SlotBar/StartBtn") != null, 5f));
            Assert.Equal("5", Text(MG + "SlotBar/Play/Label"));
            Assert.True(Find(MG + "Fever/Bubbles/8") != null && Find(MG + "Fever/Bubbles/9") == null);
            Click(Find(MG + "SlotBar/StartBtn"));
            Await(Dolphin_Protocol.DOLPHIN_U2G_FEVERGAME_SPIN_REQ);

            // A reconnect keeps the same user. A fresh join with plain recovery data returns to an
            // idle main game on FACE.
            DolphinClient.Instance.OnReconnectNotify();
            Frames(2);
            Assert.Same(m_player, DolphinClient.Instance.m_userClient);
            DolphinClient.Instance.OnCommand(Join(new iG01_RecoverData { m_mainReelFace = FACE }));
            Assert.True(PlayerLoop.RunUntil(Ready, 20f));
            for (int i = 0; i < 15; i++) Assert.Equal(Name(FACE[i]), Symbol(i));
        }
    }
}
