using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using lannelio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Monkey3D pieces that its betting and draw states drive.</summary>
    public class Monkey3DTests : UnityTest
    {
        /// <summary>
        /// Clearing the scene loader stops a later test from loading scenes through this fixture's
        /// loader.
        /// </summary>
        public override void Dispose() { PlayerLoop.sceneLoader = null; base.Dispose(); }

        /// <summary>The game's statics as a new process has them (its scene set them before).</summary>
        internal static void ResetGame()
        {
            // Without this reset a second test would find the lobby join already marked complete
            // and would skip the join step.
            Monkey3D_GameData.m_bJoinLobbyComplete = false;
            // GetFields() returns only public fields; every one whose type is a delegate is
            // nulled, so handlers left by an earlier scene no longer run.
            foreach (FieldInfo f in typeof(Monkey3D_Join_Recv).GetFields())
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(Monkey3D_Join_Recv.Instance, null);
        }

        /// <summary>The "Monkey3D" scene played alone, as the editor plays one scene: offline, against the game's local server.</summary>
        internal static void Offline()
        {
            // The order matters: local mode and the reset must be in place before LoadLevel,
            // because the scene joins as soon as it starts; the 2 s run covers the local server's
            // join and room answers.
            LocalMode(true);
            ResetGame();
            PlayerLoop.sceneLoader = Scenes.Load;
            Application.LoadLevel("Monkey3D");
            PlayerLoop.Run(2f);
        }

        // Offline: the player is iG_LocalUserClient; the local server's join and room answer come in, its round has begun so the game
        // waits for the next one, which that server never starts; nothing throws.
        [Fact]
        public void Offline_JoinsTheLocalServerAndWaitsForTheNextRound()
        {
            // Enters the game offline; afterwards the state value 1 and the wait-next-round object
            // both show the game waiting.
            Offline();
            LanraLix_GlobalResource res = LanraLix_GlobalResource.Instance;
            Assert.Equal(1, Monkey3D_MainGame.Instance.stu);
            Assert.True(res.m_goWaitNextRound.activeSelf);
            // The local server answers with room 1, and the bet panel shows that ID as text.
            Assert.Equal("1", res.BetPanelMgr.m_txtRoomID.text);
            Assert.Equal(iG_LocalUserClient.START_MONEY, Monkey3D.Monkey3D_Client.Instance.m_userClient.money);
            Assert.True(Monkey3D_GameData.m_bWaitNextRound);
            // 20 more seconds pass without a new round, so the state must still be 1.
            PlayerLoop.Run(20f);
            Assert.Equal(1, Monkey3D_MainGame.Instance.stu);
            Assert.Empty(Errors);
        }

        /// <summary>
        /// Builds a three-reel wheel with a frame per reel, spins it to looping, stops it on given
        /// symbols and then plays the win frames.
        /// </summary>
        [Fact]
        public void WheelSpinsStopsOnTheEnemySlotsThenFramesTheWin()
        {
            // Keeping the root inactive until every field is set means the components' Awake and
            // Start run only after the configuration is complete.
            Obj("S").SetActive(false);
            var wheel = Add<LanraLix_WheelHnd>("S/Wheel");
            wheel.m_goWheelAll = Obj("S/Wheel/All");
            wheel.m_vecTwAlpha = new List<TweenAlpha> { Add<TweenAlpha>("S/Wheel/All") };
            // Start distances, loop distance, stop and end distances are plain numbers the reels
            // read while spinning; the two-entry lists are shorter than the three reels.
            wheel.m_vecStDis = new List<float> { 10, 20 };
            wheel.m_fLoopDis = 25;
            wheel.m_vecStopDis = new List<float> { 20, 10 };
            wheel.m_vecEndDis = new List<float> { 5, -5 };
            wheel.m_fPreReelDelay = 0.1f;
            wheel.m_vecReelCtrl = new List<LanraLix_ReelCtrl>();
            wheel.m_WheelFrameHnd = Add<LanraLix_WheelFrameHnd>("S/Frames");
            wheel.m_WheelFrameHnd.m_vecFrame = new List<LanraLix_WheelFrameS>();
            for (int i = 0; i < 3; i++)
            {
                // p is the reel's path under the wheel and f is its frame's path; both are indexed
                // by i.
                string p = "S/Wheel/All/Reel" + i, f = "S/Frames/" + i;
                // Each reel is a UIGrid with 100-unit cells holding three sprites; the middle
                // sprite, index 1, is the one checked after the stop.
                Add<UIGrid>(p).cellHeight = 100;
                var reel = Add<LanraLix_ReelCtrl>(p);
                reel.m_vecSptReel = new List<UISprite> { Add<UISprite>(p + "/A"), Add<UISprite>(p + "/B"), Add<UISprite>(p + "/C") };
                wheel.m_vecReelCtrl.Add(reel);
                var frame = Add<LanraLix_WheelFrameS>(f);
                frame.m_go = Obj(f + "/Box");
                Add<TweenScale>(f + "/Box");
                var a = Add<TweenAlpha>(f + "/Box");
                // The alpha tween reports its finish to the frame through onAlphaOK, and that
                // finish is what lets PlayFrameEffect's callback run.
                a.eventReceiver = frame.gameObject;
                a.callWhenFinished = "onAlphaOK";
                wheel.m_WheelFrameHnd.m_vecFrame.Add(frame);
            }
            Obj("S").SetActive(true);
            Frames(1);
            wheel.init();
            int stopped = 0, framed = 0;

            wheel.StartSpin();
            // The sleep lets wall-clock time pass between frames; the stop is sent only once the
            // last reel has reached LOOP.
            PlayerLoop.RunUntil(() => { Thread.Sleep(4); return wheel.m_vecReelCtrl[2].m_sStu == LanraLix_ReelCtrl.Status.LOOP; }, 20f);
            // Stop values 2, 4 and 1 should end with the middle sprites reel_02, reel_04 and
            // reel_01, every reel at y 0, and the wheel's alpha tween at 1.
            wheel.StopSpin(new List<sbyte> { 2, 4, 1 }, () => stopped++);
            Assert.True(PlayerLoop.RunUntil(() => { Thread.Sleep(4); return stopped > 0; }, 60f));
            Assert.Equal("reel_02 reel_04 reel_01", string.Join(" ", wheel.m_vecReelCtrl.ConvertAll(r => r.m_vecSptReel[1].spriteName)));
            Assert.All(wheel.m_vecReelCtrl, r => Assert.Equal(0f, r.transform.localPosition.y));
            Assert.Equal(1f, wheel.m_vecTwAlpha[0].value);

            wheel.PlayFrameEffect(() => framed++);
            // After 0.3 s the first frame has been shown and the second has not yet, so the frames
            // appear one after another.
            PlayerLoop.Run(0.3f);
            Assert.True(Obj("S/Frames/1/Box").activeSelf && !Obj("S/Frames/2/Box").activeSelf);
            Assert.True(PlayerLoop.RunUntil(() => framed > 0, 3f));
            Assert.Empty(Errors);
        }

        /// <summary>
        /// A bet area reports presses and shows its shine effect, but it stops taking presses once
        /// it is set dark.
        /// </summary>
        [Fact]
        public void BetAreaPressBetsOnlyWhileOpen()
        {
            // With a ratio of 10, Bet = 3 shows as "30".
            iG_RatioCtrl.Instance.Ratio = 10;
            Obj("S").SetActive(false);
            var shine = Add<LanraLix_BetShineEfftHnd>("S/Area/Shine");
            shine.m_sptBg = Add<UISprite>("S/Area/Shine/Bg");
            shine.m_twAlphaFrame = Add<TweenAlpha>("S/Area/Shine/Frame");
            var area = Add<LanraLix_BetBtnHnd>("S/Area");
            area.m_sptBg = Add<UISprite>("S/Area/Bg");
            area.m_sptSymbol = Add<UISprite>("S/Area/Sym");
            area.m_txtOdds = Add<UILabel>("S/Area/Odds");
            area.m_txtBet = Add<UILabel>("S/Area/Bet");
            Add<BoxCollider>("S/Area");
            Add<LanraLix_UIBetBtn>("S/Area");
            Obj("S").SetActive(true);
            area.m_shineEfftHnd = shine;
            var pressed = new List<LanraLix_BetBtnHnd>();
            area.m_cbOnBtnPressed = b => pressed.Add(b);
            Frames(1);

            // The press is delivered as NGUI's OnPress message: pressing down shows the shine with
            // its background at 0.8 alpha, and releasing hides it again.
            UICamera.Notify(area.gameObject, "OnPress", true);
            Assert.Equal(new[] { area }, pressed);
            Assert.True(shine.gameObject.activeSelf && shine.m_sptBg.alpha == 0.8f);
            UICamera.Notify(area.gameObject, "OnPress", false);
            Assert.False(shine.gameObject.activeSelf);
            area.Bet = 3;
            Assert.Equal("30", area.m_txtBet.text);

            // In LUCK_DARK the odds label turns gray, and a click no longer reaches the callback,
            // so pressed still holds only the first press.
            area.setStatus(LanraLix_BetBtnHnd.Status.LUCK_DARK);
            Assert.Equal(Color.gray, area.m_txtOdds.color);
            Click(area.gameObject);
            Assert.Single(pressed);
        }

        /// <summary>
        /// Eight lights run by LanraLix_RunLightMgr come to rest on the target light; the baccarat
        /// sprite shows its result; the hit light flashes and then goes dark.
        /// </summary>
        [Fact]
        public void MerryLightsStopOnThePrizeLightWhichFlashes()
        {
            Obj("S").SetActive(false);
            var lights = new List<LanraLix_LightHnd>();
            for (int i = 0; i < 8; i++)
            {
                var l = Add<LanraLix_LightHnd>("S/Light" + i);
                l.m_sptBg = Add<UISprite>("S/Light" + i + "/Bg");
                l.m_sptPeople = Add<UISprite>("S/Light" + i + "/People");
                l.m_goShine = Obj("S/Light" + i + "/Shine");
                l.m_sptAlphaLight = Add<UISprite>("S/Light" + i + "/Dark");
                lights.Add(l);
            }
            var bac = Add<LanraLix_BaccaratHnd>("S/Bac");
            bac.m_spt = Add<UISprite>("S/Bac/Spt");
            // The baccarat sprite names are one letter each; stopUpdate(2) is expected to show
            // "P".
            bac.m_szBank = "B";
            bac.m_szTie = "T";
            bac.m_szPlayer = "P";
            Obj("S").SetActive(true);
            Frames(1);
            bac.init();
            var run = new LanraLix_RunLightMgr(lights, 3);
            // With zero start and end speeds the lights move on every update, so a fixed number of
            // update calls is enough to reach the stop.
            run.m_vecfStartSpeed = new List<float> { 0, 0 };
            run.m_vecfEndSpeed = new List<float> { 0, 0, 0 };
            // Each move first steps the baccarat sprite, so it cycles while the lights run.
            run.m_cbPreMove = bac.runUpdate;
            int finished = 0, flashed = 0;
            run.m_cbFinish = () => finished++;

            run.StartSpin(6);
            for (int i = 0; i < 20; i++) run.update();
            run.StopSpin(5);
            // The loop is capped at 50 updates so a light that never stops fails the test instead
            // of hanging it.
            for (int i = 0; i < 50 && finished == 0; i++) run.update();
            Assert.Equal(1, finished);
            // The lit light has its dark overlay at alpha 0; light 5 is the stop target, while
            // light 1 stays dark at alpha 1.
            Assert.True(lights[5].m_sptAlphaLight.alpha == 0f && lights[1].m_sptAlphaLight.alpha == 1f);
            bac.stopUpdate(2);
            Assert.True(bac.m_spt.gameObject.activeSelf && bac.m_spt.spriteName == "P");

            // During the flash the overlay is at 1 after 0.2 s; at the end the callback runs and
            // the overlay goes back to 0.
            lights[5].showHit(2, () => flashed++);
            PlayerLoop.Run(0.2f);
            Assert.Equal(1f, lights[5].m_sptAlphaLight.alpha);
            Assert.True(PlayerLoop.RunUntil(() => flashed > 0, 1f));
            Assert.Equal(0f, lights[5].m_sptAlphaLight.alpha);
        }
    }

    /// <summary>Monkey3D entered from the lobby against the stand-in server, whose room plays the game's server.</summary>
    public class Monkey3DGameTests : LoginTest
    {
        /// <summary>
        /// P is the bet panel's root path, and every Press path is relative to it; the credit paths
        /// are the game's and the lobby's credit labels.
        /// </summary>
        const string P = "UI Root/BetPanel/Panel/", CREDIT = "UI Root/TopBar/Credit/Number";
        const string LOBBY_CREDIT = "UI Root (2D)/Camera/Anchor/Panel/LobbyScore/IG_TopBarPrefab/Credit/Number";

        public Monkey3DGameTests()
        {
            LocalMode(false);
            Monkey3DTests.ResetGame();
        }

        static Monkey3D_MainGame Main { get { return Monkey3D_MainGame.Instance; } }
        static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
        static void Press(string path) { Click(GameObject.Find(P + path)); }
        /// <summary>
        /// This is the server's record of the user's money, which is separate from any label the
        /// game shows.
        /// </summary>
        int Money { get { return m_server.GetMoney(USER); } }
        // the errors but the Windows lobby bridge's, which cannot load User32 here
        IEnumerable<string> GameErrors { get { return Errors.Where(e => !e.Contains("User32")); } }

        /// <summary>Runs frames in real time until done (the room's rounds and the lights run on the clock).</summary>
        static void Wait(Func<bool> done, int seconds)
        {
            // Wait counts wall-clock time, not player-loop time, and fails with "timed out" once
            // the limit has passed.
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                PlayerLoop.Frame();
                Thread.Sleep(1);
            }
        }

        /// <summary>Logs in and enters Monkey3D as the lobby's button does; `beforeRound` runs while it waits for the first round.</summary>
        void Enter(Action beforeRound = null)
        {
            // The game's state goes to 1 while it waits and to 2 once betting opens with Areas/0
            // built; beforeRound runs between those two points.
            LogIn();
            PlayerLoop.sceneLoader = Scenes.Load;
            Application.LoadLevel("Monkey3D");
            Wait(() => Main && Main.stu == 1, 5);
            if (beforeRound != null) beforeRound();
            Wait(() => Main.stu == 2 && GameObject.Find(P + "Areas/0"), 5);
            // The two frames let the panel finish laying out before the first press.
            Frames(2);
        }

        // The bets leave the credit, the room closes them, draws and pays bet × odds of the won areas; the states run
        // Wait, Betting, Play, Result and the next round opens; Home returns to the lobby with the server's credit.
        [Fact]
        public void Round_BetsDrawPayAndNextRound()
        {
            // Worked example: two presses on area 0 show "20", so each press adds one unit that
            // displays as 10. After Unit, one press on area 13 shows "100", which is ten units.
            // The credit drops by 120.
            Enter();
            int before = Money;
            Press("Areas/0");
            Press("Areas/0");
            Press("Bar/Unit");
            Press("Areas/13");
            Assert.Equal("20", Text(P + "Areas/0/Bet"));
            Assert.Equal("100", Text(P + "Areas/13/Bet"));
            Assert.Equal((before - 120).ToString("N0"), Text(CREDIT));
            // Bets are sent with Confirm; each state change is then recorded until a fourth entry
            // appears and the state is back at 2.
            Press("Bar/Confirm");
            var states = new List<int> { 2 };
            Wait(() => { if (states.Last() != Main.stu) states.Add(Main.stu); return states.Count > 3 && Main.stu == 2; }, 40);
            Assert.Equal(new[] { 2, 3, 4 }, states.Take(3));
            Assert.Equal(2, states.Last());

            iG04_PrizeInfo prize = Monkey3D_GameData.m_prizeInfo;
            List<int> odds = Monkey3D_GameData.m_vecOddsList;
            // The expected win in units: area 0 wins when the prize position is a multiple of 12
            // and pays its 2 units × odds[0]; area 13 wins on baccarat prize 0 and pays its 10
            // units × odds[13].
            int win = (prize.m_vecPrizeItemList[0].m_cPrizePosition % 12 == 0 ? 2 * odds[0] : 0) + (prize.m_cBaccaratPrize == 0 ? 10 * odds[13] : 0);
            Assert.Equal(win, Monkey3D_GameData.m_iTotalWin);
            // 12 units were bet (2 + 10), and each unit is 10 on the server, so the money changes
            // by (win − 12) × 10.
            Assert.Equal(before + (win - 12) * 10, Money);
            // The 1.5 s gives the result time to update the credit label before it is compared
            // with the server's money.
            PlayerLoop.Run(1.5f);
            Assert.Equal(Money.ToString("N0"), Text(CREDIT));
            Click(GameObject.Find("UI Root/TopBar/HomeBtn"));
            Wait(() => Application.loadedLevelName == "Lobby", 5);
            Frames(3);
            // Back in the lobby, the top bar must show the same server credit.
            Assert.Equal(Money.ToString("N0"), Text(LOBBY_CREDIT));
            Assert.False(GameErrors.Any(), string.Join("\n", GameErrors));
        }

        // ReBet replays the last round's bets and Clear refunds them; an area takes at most its limit (main 300, tie the theme's
        // draw maximum); a bet over the credit, or with a credit above the gate, is refused with its message.
        [Fact]
        public void Bets_RebetClearLimitsCreditAndGates()
        {
            // The rebet value is seeded while the game waits for the first round; 5 units on area
            // 3 display as "50" and take 50 from the credit.
            Enter(() => LanraLix_GlobalResource.Instance.BetPanelMgr.m_betBtnMgr.m_vecReBetValue[3] = 5);
            int before = Money;
            Press("Bar/ReBet");
            Assert.Equal("50", Text(P + "Areas/3/Bet"));
            Assert.Equal((before - 50).ToString("N0"), Text(CREDIT));
            Press("Bar/Clear");
            Assert.Equal("0", Text(P + "Areas/3/Bet"));
            Assert.Equal(before.ToString("N0"), Text(CREDIT));

            // Two Unit presses move the unit to x1000, so each press adds 1000.
            Press("Bar/Unit");
            Press("Bar/Unit");
            Assert.Equal("x1000", Text(P + "Bar/Unit/Label"));
            for (int i = 0; i < 4; i++)
            {
                Press("Areas/0");
                Press("Areas/12");
            }
            // After four presses, area 0 holds 3000 of its 4000 and area 12 holds 2000; the total
            // of 5000 shows the presses above each area's limit were refused.
            Assert.Equal("3000", Text(P + "Areas/0/Bet"));
            Assert.Equal("2000", Text(P + "Areas/12/Bet"));
            Assert.Equal("5000", Text(P + "Bar/TotalBet"));

            var client = Monkey3D.Monkey3D_Client.Instance;
            // With 5500 money and 5000 already bet, one more x1000 press is more than the credit
            // left, so area 13 stays at 0 and the coin-not-enough message shows.
            m_server.Operate("money " + USER + " 5500");
            Wait(() => client.m_userClient.money == 5500, 5);
            Press("Areas/13");
            Assert.Equal("0", Text(P + "Areas/13/Bet"));
            Assert.Equal(GameErrorCode.instance.GetMsg((uint)GameErrorCode.ERRORID_COIN_NOT_ENOUGH), Top.MessageUILabel.text);
            Click(Top.MessageUIConfirmButton.gameObject);
            // 3000000 is above the gate, so the press is refused with the above-maximum message.
            m_server.Operate("money " + USER + " 3000000");
            Wait(() => client.m_userClient.money == 3000000, 5);
            Press("Areas/13");
            Assert.Equal("0", Text(P + "Areas/13/Bet"));
            Assert.Equal(GameErrorCode.instance.GetMsg(GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM), Top.MessageUILabel.text);
            Assert.False(GameErrors.Any(), string.Join("\n", GameErrors));
        }

        // Info shows and hides the rules; `add` reaches the game's credit and `money` the top frame; when the server goes
        // quiet the watchdog says so and its confirm leaves for the lobby.
        [Fact]
        public void InfoMoneyPushesAndWatchdog()
        {
            Enter();
            GameObject info = LanraLix_GlobalResource.Instance.InfoHnd.m_goInfo, btn = GameObject.Find("UI Root/TopBar/InfoBtn");
            Click(btn);
            Frames(1);
            Assert.True(info.activeSelf);
            Click(btn);
            Frames(1);
            Assert.False(info.activeSelf);

            int before = Money;
            // An `add` push of 500 raises the game's credit label by 500; the confirm then closes
            // the message the push brings up.
            m_server.Operate("add " + USER + " 500");
            Wait(() => Text(CREDIT) == (before + 500).ToString("N0"), 5);
            Click(Top.MessageUIConfirmButton.gameObject);
            m_server.Operate("money " + USER + " 90000");
            // A `money` push of 90000 shows as "900.00" in the top frame's label, while the lobby
            // later shows "90,000".
            Wait(() => Top.Bar_MoneyLabel.text == "900.00", 5);

            // Up to 101 s of loop time pass without server traffic, until the watchdog's message
            // carrying (9103) - TimeOut appears.
            Assert.True(PlayerLoop.RunUntil(Top.IsShowMessageUI, 101f));
            Assert.Contains("(9103) - TimeOut", Top.MessageUILabel.text);
            Click(Top.MessageUIConfirmButton.gameObject);
            Wait(() => Application.loadedLevelName == "Lobby", 5);
            Frames(3);
            Assert.Equal("90,000", Text(LOBBY_CREDIT));
            Assert.False(GameErrors.Any(), string.Join("\n", GameErrors));
        }

        // A join the room refuses shows the refusal's name, and its confirm returns to the lobby.
        [Fact]
        public void JoinRefused_ShowsWhyAndReturns()
        {
            // The game is entered without waiting for its states, and its two answers are then fed
            // in by hand.
            LogIn();
            PlayerLoop.sceneLoader = Scenes.Load;
            Application.LoadLevel("Monkey3D");
            Frames(1);
            // A lobby-complete command with result 0 and an empty theme, followed by a join-room
            // ack whose single byte is ROOM_IS_FULL.
            var lobby = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_JOIN_LOBBY_COMPLETE);
            lobby.WriteInt32(0);
            lobby.WriteObject(new iG04_ThemeInfo());
            var refused = new Bralefen.Common.Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_JOIN_ROOM_ACK);
            refused.WriteInt8((sbyte)Monkey3D_Protocol.EM_PLAYER_JOINROOM_ERROR.PLAYER_JOINROOM_ROOM_IS_FULL);
            foreach (var command in new[] { lobby, refused })
            {
                // Called on each command before OnCommand reads it.
                command.ResetContentPosition();
                Monkey3D.Monkey3D_Client.Instance.OnCommand(command);
            }
            Frames(1);
            // The refusal is shown by its enum name.
            Assert.Equal("PLAYER_JOINROOM_ROOM_IS_FULL", Top.MessageUILabel.text);
            Click(Top.MessageUIConfirmButton.gameObject);
            Wait(() => Application.loadedLevelName == "Lobby", 5);
        }
    }
}
