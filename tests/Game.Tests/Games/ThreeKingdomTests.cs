using System;
using System.Collections.Generic;
using System.Linq;
using Bralefen.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The ThreeKingdom pieces that its main game, fever and bonus controllers drive.</summary>
    public class ThreeKingdomTests : UnityTest
    {
        static readonly int[] LOCAL_FACE = { 1, 2, 3, 4, 5, 6, 7, 9, 9, 1, 9, 3, 4, 9, 6 };

        internal static GameObject Go(string path) { return GameObject.Find("ThreeKingdom").transform.Find(path).gameObject; }
        internal static string Text(string path) { return Go(path).GetComponent<UILabel>().text; }
        internal static TKBaseSingleReelCtrl Reel(int cell) { return Go("Reels/Reel" + cell.ToString("00")).GetComponent<TKBaseSingleReelCtrl>(); }
        internal static string Face(int cell) { return Reel(cell).ctrlReelScript[2].spriteName; }
        internal static bool Lit(UIWidget w) { return w.color.r == 1f; }

        // waiting for a spin: the reels stand and the spin button is on
        internal static bool Idle()
        {
            return GameObject.Find("ThreeKingdom") && Go("SlotBar/SpinBtn").GetComponent<UIButton>().isEnabled && Enumerable.Range(0, 15).All(i => Reel(i).getSpinState() == 0);
        }

        static void Until(Func<bool> done) { Assert.True(PlayerLoop.RunUntil(done, 60f)); }

        // the scene as the player builds it; offline its local server answers, online nothing does and the test feeds the replies
        static void Scene(bool offline, Command join = null)
        {
            LocalMode(offline);
            iG_cmdSender.Instance.setRecvFunc(ThreeKingdom_Join_Recv.Instance.OnCommand);
            ThreeKingdom_GameData.m_bJoinLobbyComplete = false;
            if (!offline) ClientNetwork.Instance.m_userClient = new iG_LocalUserClient();
            PlayerLoop.sceneLoader = Scenes.Load;
            Application.LoadLevel("ThreeKingdomsMainGame");
            Frames(2);
            if (join != null) Feed(join);
        }

        public override void Dispose() { PlayerLoop.sceneLoader = null; base.Dispose(); }

        static Command Cmd(int type, params int[] values)
        {
            var c = new Command((byte)type);
            foreach (int v in values) c.WriteInt32(v);
            return c;
        }

        static void Feed(Command c) { c.ResetContentPosition(); ThreeKingdom_Join_Recv.Instance.OnCommand(c); }

        static Command Join(iG01_RecoverData recover)
        {
            Command c = Cmd(ThreeKingdom_Protocol.TK_G2U_JOIN_LOBBY_COMPLETE, 0);
            c.WriteObject(new iG01_ThemeSetting { m_vecLineBetRange = new List<short> { 1, 2, 5 } });
            c.WriteObject(new iG01_GameSetting());
            c.WriteObject(recover);
            c.WriteInt32(0);
            return c;
        }

        static Command Spin(int type, int[] values, int[] face, params iG01_WinLine[] lines)
        {
            Command c = Cmd(type, values);
            c.WriteVector(face.ToList());
            c.WriteVector(lines.ToList());
            return c;
        }

        static iG01_WinLine Line(int index, int win, params byte[] cells) { return new iG01_WinLine { m_lineIndex = index, m_lineWin = win, m_isSymbolWin = cells.ToList() }; }

        // Offline the local server answers the join and the spins; a spin stops at once by hand, auto-spin plays on its own
        // at the bet chosen with + and -; the cheat panel is hidden in release builds
        [Fact]
        public void OfflineTheLocalServerPlaysSpinsStoppedByHandOrAutoSpunAtTheChosenBet()
        {
            Scene(true);
            Until(Idle);
            Assert.Equal("100,000", Text("TopBar/Credit/Number"));
            Click(Go("SlotBar/Play/Positive"));
            Frames(1);
            Assert.Equal("18", Text("SlotBar/TotalPlay/Label"));
            Click(Go("SlotBar/Play/Negative"));
            Frames(1);
            Assert.Equal("9", Text("SlotBar/TotalPlay/Label"));

            GameObject spin = Go("SlotBar/SpinBtn");
            Click(spin);
            Until(() => Reel(14).getSpinState() == (int)TKBaseSingleReelCtrl.enumSpinState.StopFakeSpin);
            Click(spin);
            Assert.True(PlayerLoop.RunUntil(Idle, 1f));
            Assert.Equal(LOCAL_FACE.Select(f => "NormalSymbol_" + f.ToString("00")), Enumerable.Range(0, 15).Select(Face));
            Assert.Equal(9, ThreeKingdom_GameData.m_iTotalBet);

            UICamera.Notify(spin, "OnPress", true);
            PlayerLoop.Run(1.1f);
            Click(Go("SlotBar/AutoSpinPanel/Spin1Btn"));
            Until(() => Text("SlotBar/AutoSpinBtn/Label") == "3");
            Click(Go("SlotBar/AutoSpinBtn"));
            Until(Idle);
            PlayerLoop.Run(1f);
            Assert.True(Idle() && Text("SlotBar/AutoSpinBtn/Label") == "3");

            Assert.False(Go("Cheat/CheatPanel").activeSelf);
            Assert.Equal(16, Go("Cheat/CheatPanel/CheatBtn").GetComponentsInChildren<IG_CheatItemBtn>(true).Length - 1);
            Assert.Empty(Errors);
        }

        // A player below the theme's minimum or at its maximum gets the gate's message and no spin; within, the spin goes
        [Fact]
        public void TheGateRefusesASpinOutsideTheThemesMinimumAndMaximum()
        {
            Scene(true);
            Until(Idle);
            TopViewModel top = TopViewModel.Instance();
            GameObject spin = Go("SlotBar/SpinBtn"), confirm = top.MessageUIConfirmButton.gameObject;
            ThreeKingdom_GameData.m_ThemeSetting.m_minGate = iG_LocalUserClient.START_MONEY + 1;
            Click(spin);
            Frames(2);
            Assert.Equal(lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.JOINGAME_MONEY_IS_BELOW_MINIMUM), top.MessageUILabel.text);
            Assert.False(spin.GetComponent<UIButton>().isEnabled);
            Click(confirm);
            Frames(2);
            Assert.True(Idle());

            ThreeKingdom_GameData.m_ThemeSetting.m_minGate = 0;
            ThreeKingdom_GameData.m_ThemeSetting.m_maxGate = iG_LocalUserClient.START_MONEY;
            Click(spin);
            Frames(2);
            Assert.Equal(lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.JOINGAME_MONEY_IS_ABOVE_MAXIMUM), top.MessageUILabel.text);
            Click(confirm);
            Frames(2);
            Assert.True(Idle());

            ThreeKingdom_GameData.m_ThemeSetting.m_maxGate = iG_LocalUserClient.START_MONEY + 1;
            Click(spin);
            Frames(2);
            Assert.NotEqual(0, Reel(0).getSpinState());
        }

        // A bet the server fails to charge ends the spin on the face before it, and the game waits for a spin again
        [Fact]
        public void ABetTheServerFailsToChargeEndsTheSpinOnTheFaceBeforeIt()
        {
            Scene(false, Join(new iG01_RecoverData { m_mainReelFace = LOCAL_FACE.ToList() }));
            Until(Idle);
            Click(Go("SlotBar/SpinBtn"));
            Frames(2);
            Assert.False(Idle());
            Feed(Cmd(ThreeKingdom_Protocol.TK_G2U_CHARGE_FAILED, 9, 5, 5, ThreeKingdom_Protocol.CHARGE_FAILED_INSUFFICIENT_CREDIT));
            Assert.True(PlayerLoop.RunUntil(Idle, 2f));
            Assert.Equal(LOCAL_FACE.Select(f => "NormalSymbol_" + f.ToString("00")), Enumerable.Range(0, 15).Select(Face));
            Assert.Empty(Errors);
        }

        // The winning lines show one by one: the line drawn, its mark lit among dark ones, its winning cells framed and lit,
        // the bar's win adding up line by line
        [Fact]
        public void WinningLinesAreDrawnMarkedAndFramedOneByOneAndAddUpOnTheBar()
        {
            Scene(false, Join(new iG01_RecoverData { m_mainReelFace = LOCAL_FACE.ToList() }));
            Until(Idle);
            Click(Go("SlotBar/SpinBtn"));
            Frames(2);
            int[] face = { 3, 3, 3, 3, 1, 2, 3, 2, 1, 3, 4, 5, 3, 6, 7 };
            Feed(Spin(ThreeKingdom_Protocol.TK_G2U_SPIN_ACK, new[] { 0, 0, 0, 0, 45 }, face, Line(1, 40, 1, 1, 1, 1, 1), Line(7, 5, 0, 1, 1, 1, 0)));
            Feed(Cmd(ThreeKingdom_Protocol.TK_G2U_SPIN_SETTLE_ACK, 0, 0));
            Func<string> boxes = () => string.Concat(Enumerable.Range(0, 15).Select(i => Go("Result/Boxes/Box" + i.ToString("00") + "/Hit").activeSelf ? "x" : "."));
            Func<string> marks = () => string.Concat(Enumerable.Range(0, 9).Select(i => Lit(Go("Result/Marks/Mark" + i).GetComponent<UISprite>()) ? "L" : "d"));

            Until(() => Go("Result/Lines/Line1").activeSelf);
            Assert.Equal("x..x..x..x..x..", boxes());
            Assert.Equal("dLddddddd", marks());
            Assert.True(Lit(Reel(3).ctrlReelScript[2]) && !Lit(Reel(4).ctrlReelScript[2]));
            Assert.Equal("40", Text("SlotBar/Win/Label"));
            Until(() => Go("Result/Lines/Line7").activeSelf);
            Assert.False(Go("Result/Lines/Line1").activeSelf);
            Assert.Equal("...x..x..x.....", boxes());
            Assert.Equal("dddddddLd", marks());
            Assert.Equal("45", Text("SlotBar/Win/Label"));
            Assert.Empty(Errors);
        }

        // A fever recovered on join resumes: the cells showing its symbol stay while the others re-spin, a cell that
        // lands on it is framed and stays too; the fever ends on the server's last status and the main game waits for a spin again
        [Fact]
        public void ARecoveredFeverLocksItsSymbolWhileTheOtherCellsReSpinToItsEnd()
        {
            int[] face = { 3, 1, 3, 2, 3, 4, 5, 6, 7, 1, 2, 4, 3, 5, 3 }, next = { 3, 2, 3, 4, 3, 5, 3, 7, 1, 2, 4, 5, 3, 6, 3 };
            Scene(false, Join(new iG01_RecoverData { m_status = 1, m_mainReelFace = face.ToList(), m_feverSymbol = 3, m_curLineBet = 2, m_curSelectLine = 9 }));
            Until(() => Go("SlotBar/StartBtn").activeSelf);
            Assert.Equal("18", Text("SlotBar/TotalPlay/Label"));
            Assert.Equal(18, ThreeKingdom_GameData.m_iTotalBet);
            Assert.True(Go("Result/Boxes/Box04/Hit").activeSelf);
            Click(Go("SlotBar/StartBtn"));
            Frames(2);
            Feed(Spin(ThreeKingdom_Protocol.TK_G2U_FEVERGAME_SPIN_ACK, new[] { 0, 1, 0, 3, 0 }, next));
            Frames(2);
            int[] locked = { 0, 2, 4, 12, 14 };
            Assert.All(Enumerable.Range(0, 15), i => Assert.Equal(locked.Contains(i), Reel(i).getSpinState() == 0));
            Feed(Cmd(ThreeKingdom_Protocol.TK_G2U_FEVERGAME_SETTLE_ACK, 0, 0));
            Until(() => Enumerable.Range(0, 15).All(i => Reel(i).getSpinState() == 0));
            Assert.True(Go("Result/Boxes/Box06/FullTrigger").activeSelf);
            Assert.Equal("HitSymbol_03", Face(6));
            Until(Idle);
            Assert.True(ThreeKingdom_FeverGame.Instance.IsEnding);
            Assert.Empty(Errors);
        }

        // A bonus recovered on join shows its passed stages; the lamp stops on the server's symbol: 6 passes a stage (turning
        // the page at the fifth) with its odds, 0 breaks a life and, with none left, ends the bonus at Take
        [Fact]
        public void TheBonusLampStopsOnTheSymbolPassesStagesAndSpendsLivesUntilTake()
        {
            Scene(false, Join(new iG01_RecoverData { m_status = 2, m_mainReelFace = LOCAL_FACE.ToList(), m_remainingBonusGameTimes = 2, m_bonusGameLevel = 4, m_curLineBet = 1, m_curSelectLine = 9 }));
            Until(() => Go("SlotBar/StartBtn").activeSelf);
            const string B = "Bonus/Stages/Stage";
            Assert.True(Go(B + "3/Pass").activeSelf && !Go(B + "4/Pass").activeSelf && !Go(B + "5").activeSelf);
            UISprite[] lives = Enumerable.Range(0, 3).Select(i => Go("Bonus/Life/Life" + i).GetComponent<UISprite>()).ToArray();
            Assert.Equal(new[] { true, true, false }, lives.Select(l => l.enabled));
            Click(Go("SlotBar/StartBtn"));
            Frames(2);
            Feed(Cmd(ThreeKingdom_Protocol.TK_G2U_BONUSGAME_SPIN_ACK, 0, 2, 5, ThreeKingdom_Protocol.BONUS_SYMBOL_NEXT, 0, 3, 0, 50));
            Feed(Cmd(ThreeKingdom_Protocol.TK_G2U_BONUSGAME_SETTLE_ACK, 0, 2, 2));
            Until(() => Go("Bonus/Odds/Big").activeSelf);
            Assert.Equal("x3", Text("Bonus/Odds/Big/Label"));
            Assert.Contains(new[] { 0, 14 }, i => Lit(Go("Bonus/Lamps/Lamp" + i.ToString("00")).GetComponent<UISprite>()));
            Until(() => Go(B + "5").activeSelf);
            PlayerLoop.Run(0.5f);
            Assert.True(!Go(B + "4").activeSelf && Go(B + "9").activeSelf);
            Assert.Equal("LampTown_06", Go("Bonus/Lamps/Lamp00").GetComponent<UISprite>().spriteName);

            TKBonusLife life = Go("Bonus/Life").GetComponent<TKBonusLife>();
            Until(() => !Go("Bonus/Odds/Big").activeSelf);
            for (int left = 1; left >= 0; left--)
            {
                Feed(Cmd(ThreeKingdom_Protocol.TK_G2U_BONUSGAME_SPIN_ACK, 0, 2, 5, ThreeKingdom_Protocol.BONUS_SYMBOL_EXIT, 0, 3, 0, 50));
                Feed(Cmd(ThreeKingdom_Protocol.TK_G2U_BONUSGAME_SETTLE_ACK, 0, 2 * Math.Sign(left), left));
                Until(() => life.getLifeBreakFlag());
                Until(() => !life.getLifeBreakFlag());
                Assert.False(lives[left].enabled);
                Assert.True(lives[0].enabled == (left == 1));
            }
            Until(() => Go("SlotBar/TakeBtn").activeSelf);
            Assert.False(ThreeKingdom_BonusCtrl.Instance.IsEnding);
            Click(Go("SlotBar/TakeBtn"));
            Until(() => !Go("Bonus").activeSelf);
            Assert.Empty(Errors);
        }

        [Fact]
        public void BonusStagesLightTheCurrentOnePassTheFinishedAndTurnThePage()
        {
            Obj("S").SetActive(false);
            var group = Add<TKBonusStageGroupCtrl>("S/Stages");
            TKBonusSingleState[] st = group.aryStageCtrlGroup = new TKBonusSingleState[10];
            for (int i = 0; i < 10; i++)
            {
                st[i] = Add<TKBonusSingleState>("S/Stages/" + i);
                st[i].goSpriteNormal = Add<UISprite>("S/Stages/" + i + "/Normal").gameObject;
                st[i].goSpritePass = Obj("S/Stages/" + i + "/Pass");
            }
            Obj("S").SetActive(true);
            System.Func<string> all = () => string.Concat(System.Array.ConvertAll(st, s => !s.gameObject.activeSelf ? "-"
                : s.goSpritePass.activeSelf ? "P" : s.goSpriteNormal.GetComponent<UISprite>().color.a == 1f ? "L" : "d"));

            group.init();
            Assert.Equal("Ldddd-----", all());
            group.setStageState(0, TKBonusStageGroupCtrl.enumStageState.Finish, true);
            PlayerLoop.Run(0.3f);
            Assert.Equal("PLddd-----", all());
            Assert.Equal(1f, st[0].goSpritePass.transform.localScale.x);
            for (int i = 1; i < 5; i++) group.setStageState(i, TKBonusStageGroupCtrl.enumStageState.Finish);
            group.setNextPageScale(5);
            PlayerLoop.Run(0.1f);
            Assert.True(group.transform.localScale.x < 1f);
            PlayerLoop.Run(0.4f);
            Assert.Equal("-----Ldddd", all());
            Assert.Equal(1f, group.transform.localScale.x);

            group.showStageState(1, 10);
            Assert.Equal("-----Ldddd", all());
            Assert.Single(Errors);
        }

        [Fact]
        public void BigWinShowsTheAmountAndCallsBackOnce()
        {
            Obj("S").SetActive(false);
            var big = Add<TKBigWinNumberCtrl>("S/Big");
            big.m_WinMark = Obj("S/Big/Mark");
            big.m_BigNumber = Obj("S/Big/Num");
            big.m_LableValue = Add<UILabel>("S/Big/Num/Label");
            big.m_WinMark_Scale_Script = Add<TweenScale>("S/Big/Mark");
            big.m_BigNumber_Scale_Script = Add<TweenScale>("S/Big/Num");
            big.m_BigNumber_Scale_Script.from = Vector3.zero;
            Obj("S").SetActive(true);
            Frames(1);
            int done = 0;

            big.setBigNumActive(true, -5, () => done++);
            Assert.False(big.m_BigNumber.activeSelf);
            big.setBigNumActive(true, 1200, () => done++);
            Assert.True(big.m_WinMark.activeSelf && big.m_LableValue.text == "1200");
            Assert.Equal(0f, big.m_BigNumber.transform.localScale.x);
            PlayerLoop.Run(0.7f);
            Assert.Equal(0, done);
            PlayerLoop.Run(1f);
            Assert.Equal(1, done);
            Assert.Equal(1f, big.m_BigNumber.transform.localScale.x);
            big.setBigNumActive(false);
            Assert.False(big.m_WinMark.activeSelf || big.m_BigNumber.activeSelf);
        }
    }

    /// <summary>ThreeKingdom entered from the lobby against the stand-in server, whose room plays its game server.</summary>
    public class ThreeKingdomLobbyTests : LoginTest
    {
        public ThreeKingdomLobbyTests()
        {
            LocalMode(false);
            iG_cmdSender.Instance.setRecvFunc(ThreeKingdom_Join_Recv.Instance.OnCommand);
            ThreeKingdom_GameData.m_bJoinLobbyComplete = false;
            LogIn();
            PlayerLoop.sceneLoader = Scenes.Load;
            LoadingBar.m_sLoadingSceneName = "ThreeKingdomsMainGame";
            Application.LoadLevel("LoadingGame");
            Play(() => ThreeKingdom_GameData.m_bJoinLobbyComplete && ThreeKingdomTests.Idle());
            Frames(1);
            Errors.Clear();
        }

        // runs frames until done, some seconds of real time at most: the server answers from its own threads
        static void Play(Func<bool> done)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 20000, "timed out");
                PlayerLoop.Frame();
                System.Threading.Thread.Yield();
            }
        }

        static GameObject Go(string path) { return ThreeKingdomTests.Go(path); }
        static string Text(string path) { return ThreeKingdomTests.Text(path); }
        static TKBaseSingleReelCtrl Reel(int cell) { return ThreeKingdomTests.Reel(cell); }

        // From the lobby the game registers, finds its theme and joins; the room's spin, through the local server, charges
        // the bet, stops on its face, lights the winning line's cells and pays at the settle; a credit push reaches the top bar; the
        // info page opens and closes; home leaves for the lobby
        [Fact]
        public void FromTheLobbyItJoinsSpinsIsPaidAndLeaves()
        {
            Assert.False(GameObject.Find("LoadingBar"));
            Assert.Equal("100,000", Text("TopBar/Credit/Number"));
            Click(Go("SlotBar/SpinBtn"));
            Play(() => !ThreeKingdomTests.Idle());
            Play(ThreeKingdomTests.Idle);
            Assert.Equal("100,001", Text("TopBar/Credit/Number"));
            Assert.Equal("10", Text("SlotBar/Win/Label"));
            Assert.Equal(new[] { false, true, true, true }, new[] { 0, 7, 10, 13 }.Select(i => ThreeKingdomTests.Lit(Reel(i).ctrlReelScript[2])));

            m_server.Operate("add " + USER + " 500");
            Play(() => Text("TopBar/Credit/Number") == "100,501");
            Click(Go("TopBar/InfoBtn"));
            Frames(1);
            Assert.True(Go("Info/Panel").activeSelf);
            Click(Go("Info/Panel/CloseBtn"));
            Assert.False(Go("Info/Panel").activeSelf);
            Click(Go("TopBar/HomeBtn"));
            Play(() => Application.loadedLevelName == ClientNetwork.LOBBY_SCENE);
            Assert.DoesNotContain(Errors, e => !e.Contains("User32.dll"));  // but the Windows lobby bridge's calls
        }

        // "next <user> 1" leads the next spin into the fever: its corners show the fever symbol, Start re-spins the other cells,
        // those landing on it locking, to the last re-spin, whose line pays; then the main game waits for a spin again
        [Fact]
        public void TheServerLeadsASpinIntoTheFeverWhichLocksItsSymbolToThePayingEnd()
        {
            Assert.True(m_server.Operate("next " + USER + " 1"));
            Click(Go("SlotBar/SpinBtn"));
            Play(() => Go("SlotBar/StartBtn").activeSelf);
            Assert.All(new[] { 0, 2, 12, 14 }, i => Assert.Equal("HitSymbol_08", ThreeKingdomTests.Face(i)));
            Click(Go("SlotBar/StartBtn"));
            Play(() => Reel(1).getSpinState() != 0);
            Assert.All(new[] { 0, 2, 12, 14 }, i => Assert.Equal(0, Reel(i).getSpinState()));
            Play(() => ThreeKingdom_GameData.m_mainReelFace[4] == 8 && Reel(4).getSpinState() != 0);
            Assert.All(new[] { 0, 1, 2, 12, 13, 14 }, i => Assert.Equal(0, Reel(i).getSpinState()));
            Play(ThreeKingdomTests.Idle);
            Assert.Equal("90", Text("BigWin/Number/Label"));
            Assert.Equal("100,081", Text("TopBar/Credit/Number"));
            Assert.DoesNotContain(Errors, e => !e.Contains("User32.dll"));  // but the Windows lobby bridge's calls
        }

        // "next <user> 2" leads the next spin into the bonus: Start runs the lamp rounds the room answers (a stage passed, a gold
        // hit at its odds, then exits breaking both lives); Take returns to the main game with the win paid
        [Fact]
        public void TheServerLeadsASpinIntoTheBonusPlayedToTake()
        {
            Assert.True(m_server.Operate("next " + USER + " 2"));
            Click(Go("SlotBar/SpinBtn"));
            Play(() => Go("SlotBar/StartBtn").activeSelf);
            Assert.True(Go("Bonus").activeSelf);
            Click(Go("SlotBar/StartBtn"));
            Play(() => Go("SlotBar/TakeBtn").activeSelf);
            Assert.True(Go("Bonus/Stages/Stage0/Pass").activeSelf);
            Assert.All(Go("Bonus/Life").GetComponentsInChildren<UISprite>(true), life => Assert.False(life.enabled));
            Assert.Equal("90", Text("BigWin/Number/Label"));
            Click(Go("SlotBar/TakeBtn"));
            Play(ThreeKingdomTests.Idle);
            Assert.False(Go("Bonus").activeSelf);
            Assert.Equal("100,081", Text("TopBar/Credit/Number"));
            Assert.DoesNotContain(Errors, e => !e.Contains("User32.dll"));  // but the Windows lobby bridge's calls
        }
    }
}
