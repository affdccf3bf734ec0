using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using lannelio;
using UnityEngine;
using VELLAVEL;
using Xunit;

namespace Game.Tests
{
    /// <summary>GameEngine and JSCommandCode on "MainEntry": boot, the host lobby bridge, close, sound, keys, marquee.</summary>
    public class GameEngineTests : LobbyTest
    {
        /// <summary>
        /// Swapping the first string for the second turns a config into a release one.
        /// </summary>
        const string DebugOn = "<Debug value=\"1\"", DebugOff = "<Debug value=\"0\"";

        /// <summary>
        /// Each queued send reads "key:arg".
        /// </summary>
        static string[] Sent(JSCommandCode js) { return js.m_DataQueue.ConvertAll(d => d.m_key + ":" + d.m_arg1).ToArray(); }

        // Config.xml, the error texts and setting.xml load at start; the shipped Debug 1 turns debug mode on and client money off.
        [Fact]
        public void Boot_LoadsConfigTextsAndSettingsAndDebugModeFollowsConfig()
        {
            TopViewModel top = TopFrame();
            GameEngine engine = MainEntry();
            Assert.False(top.View.gameObject.activeSelf);
            Frames(1);
            Assert.True(engine.IsFinishLoadingConfig());
            Assert.True(engine.IsDevelopDebug());
            Assert.False(engine.IsClientMoneyMode());
            Assert.Equal("http://127.0.0.1/IGLog/index.html", GameConfig_IG.instance.GetIGLogURL());
            Assert.Equal("The lobby did not answer the credit transfer in time.", GameErrorCode.instance.GetMsg((uint)GameErrorCode.ADD_CLIENT_MONEY_TIMEOUT));
            // A code without a text comes back as "Undefined Error:" followed by the number.
            Assert.Equal("Undefined Error:4242", GameErrorCode.instance.GetMsg(4242));
            top.ShowHideTopFrame(true);
            Assert.Equal("$", top.Bar_Currency.text);
            Assert.False(top.Bar_Credit.gameObject.activeSelf);

            var got = new List<bool>();
            // In debug mode a change calls back true at once and sends nothing to the lobby.
            engine.addClientMoney(-500, (ok, money, add) => got.Add(ok));
            Frames(1);
            Assert.Equal(new[] { true }, got);
            Assert.Empty(Sent(JSCommandCode.Instance()));
        }

        // With a release config.xml (Debug 0) money changes go to the host lobby one at a time; its answers call back and show the money.
        [Fact]
        public void ClientMoney_GoesToLobbyOneAtATimeAndItsAnswersCallBack()
        {
            Config(DebugOn, DebugOff);
            TopViewModel top = TopFrame();
            GameEngine engine = MainEntry(true);
            JSCommandCode js = JSCommandCode.Instance();
            Frames(1);
            Assert.True(engine.IsClientMoneyMode());
            top.ShowHideTopFrame(true);
            // Money arrives in cents: 1000 shows as 10.00.
            js.JSRecieveData((int)JSCommandCode.P2G_UPDATE_CLIENT_MONEY, "1000;;");
            Frames(1);
            Assert.Equal("10.00", top.Bar_MoneyLabel.text);

            var got = new List<string>();
            AddClientMoneyItem.AddMoneyCallBack cb = (ok, money, add) => got.Add(ok + " " + money + " " + add);
            // -1500 against 1000 fails at once; -300 is accepted, leaving 700; 200 waits behind
            // it.
            engine.addClientMoney(-1500, cb);
            Assert.Equal(700, engine.addClientMoney(-300, cb));
            engine.addClientMoney(200, cb);
            Assert.Equal(new[] { "False 1000 -1500" }, got);
            Frames(1);
            // Only one change is in flight at a time; the next is sent after the answer.
            Assert.Equal(new[] { "104:-300" }, Sent(js));
            js.JSRecieveData((int)JSCommandCode.P2G_UPDATE_CLIENT_MONEY_SUCCESS, "700");
            Frames(1);
            Assert.Equal("True 700 -300", got[1]);
            Assert.Equal("7.00", top.Bar_MoneyLabel.text);
            Assert.Equal(new[] { "104:200" }, Sent(js));
            js.JSRecieveData((int)JSCommandCode.P2G_UPDATE_CLIENT_MONEY_FAILED, "700");
            Frames(1);
            Assert.Equal("False 700 200", got[2]);
            Assert.Empty(Sent(js));
        }

        // The timeout is a System.Timers timer (real time): the frame after it the change and the queued ones fail,
        // the player is told why and the session logs out.
        [Fact]
        public void ClientMoney_SilentLobbyFailsQueuedChangesAndShowsTimeout()
        {
            Config(DebugOn, DebugOff);
            TopViewModel top = TopFrame();
            uint timeout = GameEngine.CLIENT_MONEY_CHANGE_TIMEOUT;
            // The engine picks up the timeout when it is created, so it is shortened only around
            // MainEntry and restored in finally.
            GameEngine.CLIENT_MONEY_CHANGE_TIMEOUT = 100;
            GameEngine engine;
            try { engine = MainEntry(true); }
            finally { GameEngine.CLIENT_MONEY_CHANGE_TIMEOUT = timeout; }
            Frames(1);
            JSCommandCode.Instance().JSRecieveData((int)JSCommandCode.P2G_UPDATE_CLIENT_MONEY, "1000");
            Frames(1);
            var got = new List<string>();
            engine.addClientMoney(-300, (ok, money, add) => got.Add(ok + " " + add));
            engine.addClientMoney(-200, (ok, money, add) => got.Add(ok + " " + add));
            Frames(1);
            Assert.Empty(got);
            // The timer fires in real time; sleeping and then running a frame lets its result be
            // delivered on the loop.
            Assert.True(SpinWait.SpinUntil(() => { Thread.Sleep(5); Frames(1); return got.Count > 0; }, 5000));
            Assert.Equal(new[] { "False -300", "False -200" }, got);
            Assert.Equal(GameErrorCode.instance.GetMsg((uint)GameErrorCode.ADD_CLIENT_MONEY_TIMEOUT), top.MessageUILabel.text);
            Assert.True(top.IsShowMessageUI() && ClientNetwork.IsInstanceExist());
        }

        // Release login asks the host lobby for the account; its answer is parsed into the LoginInfo the login goes on with.
        [Fact]
        public void ReleaseLogin_LobbyAnswerIsParsedForTheLogin()
        {
            JSCommandCode js = Add<JSCommandCode>("MainEntry");
            Frames(1);
            LoginInfo info = null;
            js.getAccountInfo(i => info = i);
            // Fields are separated by ";;".
            js.JSRecieveData((int)JSCommandCode.P2G_ACCOUNT_INFO, "0;;player1;;pw;;tok;;en-US;;10.0.0.2;;7001;;42;;");
            Frames(1);
            Assert.Equal("player1", info.account);
            Assert.Equal(7001, info.baseport);
        }

        // Without an answer each 2 s timer tick (a real one, asking in the next frame, then its handler called at once)
        // asks the lobby again; after ten the login gets LOCALCONNECT_DISCONNECT_PLATFORM.
        [Fact]
        public void ReleaseLogin_NoAnswerAsksAgainTenTimesThenFails()
        {
            JSCommandCode js = Add<JSCommandCode>("MainEntry");
            Frames(1);
            LoginInfo info = null;
            js.getAccountInfo(i => info = i);
            Assert.True(SpinWait.SpinUntil(() => { Frames(1); return Errors.Count == 1; }, 4000)); // the bridge is missing here
            Assert.StartsWith("JSCommandCode update pc version error", Errors[0]);
            // Each call asks again; after nine calls nine asks are queued and the login still has
            // no answer.
            for (int i = 0; i < 9; i++) js.getAccountTimeout(null, null);
            Assert.Null(info);
            Assert.Equal(9, Array.FindAll(Sent(js), s => s == JSCommandCode.G2P_GET_ACCOUNT_INFO + ":").Length);
            js.getAccountTimeout(null, null);
            Assert.Equal(GameErrorCode.LOCALCONNECT_DISCONNECT_PLATFORM, info.result);
        }

        // While bets are out, Exit and closing the window ask the player to wait; otherwise the engine closes and the quit goes through.
        [Fact]
        public void Close_WaitsWhileBetsAreOutThenCloses()
        {
            TopViewModel top = TopFrame();
            GameEngine engine = MainEntry();
            Frames(1);
            top.ShowHideTopFrame(true);
            GameObject menu = Obj(Bar + "Bar_MenuBtn"), exit = Obj(Bar + "Bar_Menu/Bar_Menu_ExitBtn");
            // False marks bets as still out.
            engine.SetCanCloseGame(false);
            Click(menu);
            Click(exit);
            Assert.Equal("Game in progress. You may return to lobby after the game.", top.MessageUILabel.text);
            Click(top.MessageUIConfirmButton.gameObject);
            Assert.False(top.IsShowMessageUI());
            // The quit is held back and the wait message shows again.
            Application.Quit();
            Frames(1);
            Assert.False(PlayerLoop.hasQuit);
            Assert.True(top.IsShowMessageUI());

            Click(top.MessageUIConfirmButton.gameObject);
            engine.SetCanCloseGame(true);
            Click(menu);
            Click(exit); // Close stops at the missing MFCSendData (whose OnClose kills the process)
            Assert.False(top.IsShowMessageUI());
            Application.Quit();
            Frames(1);
            Assert.True(PlayerLoop.hasQuit);
        }

        // The host lobby's gift-mode and points messages show the lock and the points on the top frame.
        [Fact]
        public void LobbyMessages_GiftModeShowsLockAndPointsShow()
        {
            TopViewModel top = TopFrame();
            JSCommandCode js = Add<JSCommandCode>("MainEntry");
            Frames(1);
            Assert.False(top.Bar_Lock.activeSelf);
            js.JSRecieveData((int)JSCommandCode.P2G_GIFT_MODE, "1;;Gift credit");
            js.JSRecieveData((int)JSCommandCode.P2G_UPDATE_POINTS, "12.5;;");
            Frames(1);
            Assert.True(top.Bar_Lock.activeSelf);
            Assert.True(top.Bar_Point.gameObject.activeSelf);
            Assert.Equal("12.5", top.Bar_Point.text);
            js.JSRecieveData((int)JSCommandCode.P2G_GIFT_MODE, "0");
            Frames(1);
            Assert.False(top.Bar_Lock.activeSelf);
        }

        // The games' sound calls go through the engine to the SoundManager; losing focus mutes, regaining it gives back the player's mute.
        [Fact]
        public void Sound_EnginePlaysThroughSoundManagerAndFocusMutes()
        {
            TopFrame();
            GameEngine engine = MainEntry();
            Frames(1);
            AudioSource music = Obj("SoundManager/musicAudioSource").GetComponent<AudioSource>(), sound = Obj("SoundManager/soundAudioSource").GetComponent<AudioSource>();
            bool musicMute = music.mute, soundMute = sound.mute;
            var clip = Resources.Load<AudioClip>("Sounds/LobbyBg");
            engine.PlayMusic(clip);
            Assert.Same(clip, music.clip);
            Assert.True(music.isPlaying);
            PlayerLoop.ApplicationFocus(false);
            Assert.True(music.mute && sound.mute);
            PlayerLoop.ApplicationFocus(true);
            Assert.Equal(musicMute, music.mute);
            Assert.Equal(soundMute, sound.mute);
            engine.RemoveMusic();
            Assert.Null(music.clip);
        }

        // Shift+F3 opens the debug console, Shift+F4 closes it; F3 alone does nothing.
        [Fact]
        public void DebugKeys_ShiftF3OpensShiftF4Closes()
        {
            TopFrame();
            MainEntry();
            Frames(1);
            DebugConsole.IsOpen = false;
            Input.Press(KeyCode.F3);
            Frames(1);
            Assert.False(DebugConsole.IsOpen);
            Input.Press(KeyCode.LeftShift);
            Input.Press(KeyCode.F3);
            Frames(1);
            Assert.True(DebugConsole.IsOpen);
            Input.Press(KeyCode.RightShift);
            Input.Press(KeyCode.F4);
            Frames(1);
            Assert.False(DebugConsole.IsOpen);
        }

        // A ticker "gameId;;msgId;;args" is worded from Lobby/broadcastconfig/<gameId>/<lang>.xml and goes into the
        // top frame's marquee in its colours; [NO_MARQUEE] accounts see none.
        [Fact]
        public void Marquee_TickerIsWordedFromBroadcastConfigAndShownInColours()
        {
            TopViewModel top = TopFrame();
            GameEngine engine = MainEntry();
            Frames(1);
            // Private fields are read through reflection to see what the marquee holds.
            var shown = (List<GUIShowForLabel>)typeof(TopViewModel).GetField("listShowTable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(top);
            uint ticker = (uint)Bralefen.BaseToUserCommandType.BROADCAST_GAME_TICKER;
            engine.m_accountInfo.lang = "en-US";
            engine.m_accountInfo.temp = LoginInfo.NO_MARQUEE_KEY_WORD;
            // The NO_MARQUEE keyword in the account's temp field suppresses every ticker.
            engine.OnOtherCmd(ticker, "3203;;1;;Bob;10");
            Frames(3);
            Assert.Empty(shown);
            engine.m_accountInfo.temp = "";
            engine.OnOtherCmd(ticker, "3206;;1;;Alice;5000");
            Frames(3);
            Assert.Equal(new[] { "Alice", " won 5000 credits in Dolphin!" }, shown.ConvertAll(s => s.ShowString));
            Assert.Equal(new Color(1f, 1f, 0f), shown[0].color);

            // tickers that come while their game's config loads all wait for it; plain text may stand before a colour
            var queued = (List<string>)typeof(TopViewModel).GetField("m_List", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(top);
            shown.Clear();
            // All three wait for game 3807's config; once it loads the first is shown and the
            // other two are still queued.
            foreach (string who in new[] { "Bob", "Cat", "Dan" }) engine.OnOtherCmd(ticker, "3807;;1;;" + who + ";7");
            Frames(3);
            Assert.Equal("Bob", shown[0].ShowString);
            Assert.Equal(2, queued.Count);
            queued.Clear();
            shown.Clear();
            top.AddBroadcastMessage("Big win: <font color='#FF0000'>Eve</font>");
            Frames(1);
            Assert.Equal(new[] { "Big win: ", "Eve" }, shown.ConvertAll(s => s.ShowString));
            Assert.Equal(new Color(1f, 0f, 0f), shown[1].color);
        }

        // Set up as a caller would, the manager creates and runs PlayGameState; GS_EXIT shuts it down and
        // ExitGameState closes the engine, after which the quit goes through.
        [Fact]
        public void StateManager_RunsPlayStateThenExitStateClosesEngine()
        {
            TopFrame();
            MainEntry();
            Frames(1);
            GameStateManager mgr = GameStateManager.Instance;
            var created = new List<GameStateBase>();
            mgr.createMethod = s =>
            {
                GameStateBase state = s == VELLAVEL.GameState.GS_PLAY ? new PlayGameState() : (GameStateBase)new ExitGameState();
                created.Add(state);
                return state;
            };
            mgr.NextState = VELLAVEL.GameState.GS_PLAY;
            // Four updates create and run the play state, and it is created only once.
            for (int i = 0; i < 4; i++) mgr.Update();
            Assert.IsType<PlayGameState>(Assert.Single(created));
            mgr.NextState = VELLAVEL.GameState.GS_EXIT;
            mgr.Update();
            mgr.Update();
            Assert.IsType<ExitGameState>(created[1]);
            // The third update after exit throws while the engine closes.
            Assert.NotNull(Record.Exception(() => mgr.Update())); // OnRunEnter: Close, stopping at the missing MFCSendData
            Application.Quit();
            Frames(1);
            Assert.True(PlayerLoop.hasQuit);
        }
    }
}
