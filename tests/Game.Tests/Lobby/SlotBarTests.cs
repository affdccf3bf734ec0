/*
 * Drives the slot games' NGUI bars through a scene built by hand. Each test lays out the named
 * child objects that the bar scripts look up, and lets a frame pass so they start. It then clicks
 * or presses them and checks labels, button states, the sound mute and the callbacks that the game
 * registers. SlotBar builds the bottom bar and resets its static flags, Button pairs each handler
 * with its UIButton, and Text reads a label under SlotBar. Money, bet levels and spin state are
 * fed in through the bar's setters in place of the game, and the callbacks collect what the bar
 * asks of it.
 */
using System.Collections.Generic;
using lannelio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The slot games' in-game bars: IG_TopBar and IG_SlotBar.</summary>
    public class SlotBarTests : LobbyTest
    {
        /// <summary>
        /// Adds a UIButton and the handler T at the same path and returns that object, which the
        /// tests click and whose button state they read.
        /// </summary>
        static GameObject Button<T>(string path) where T : Component
        {
            Add<UIButton>(path);
            return Add<T>(path).gameObject;
        }

        // The top bar shows the credit, its speaker mutes music and sound, Info and Home call the game back and Home returns to
        // the lobby; disabled buttons grey out and do nothing.
        [Fact]
        public void TopBar_CreditSpeakerInfoHomeAndDisable()
        {
            TopFrame();
            // Reads ClientNetwork.Instance before the bar runs; the last check compares the loaded
            // scene with its LOBBY_SCENE.
            _ = ClientNetwork.Instance;
            var bar = Add<IG_TopBar>("IG_TopBarPrefab");
            UILabel credit = Add<UILabel>("IG_TopBarPrefab/Credit/Number");
            credit.text = "0";
            // SetMoneyNow is checked with no frame after it, so it must set the label's text at
            // once rather than through this animation.
            credit.gameObject.AddComponent<IG_NumberAnimation>();
            GameObject home = Button<IG_TopBarHomeBtn>("IG_TopBarPrefab/HomeBtn"), info = Button<IG_TopBarInfoBtn>("IG_TopBarPrefab/InfoBtn");
            GameObject on = Button<IG_TopBarSpeakerBtn>("IG_TopBarPrefab/Speaker/OnBtn"), off = Button<IG_TopBarSpeakerBtn>("IG_TopBarPrefab/Speaker/OffBtn");
            // One frame lets every component start and find its children before the bar is driven.
            Frames(1);
            bar.SetMoneyNow(800);
            Assert.Equal("800", credit.text);

            AudioSource music = Obj("SoundManager/musicAudioSource").GetComponent<AudioSource>();
            // The On button mutes: afterwards both the music source and the sound flag are muted,
            // and Off is shown in place of On.
            Click(on);
            Frames(1);
            Assert.True(music.mute && SoundManager.Instance().GetSoundIsMute());
            Assert.True(off.activeSelf && !on.activeSelf);
            Click(off);
            Frames(1);
            Assert.False(music.mute || SoundManager.Instance().GetSoundIsMute());

            int homes = 0, infos = 0;
            bar.SetHomeBtnClickedCB(() => homes++);
            bar.SetInfoBtnClickedCB(() => infos++);
            // Disabling also raises GameApp.m_bGameInProcessingByHomeBtn, checked below; while
            // disabled, clicks on Home and Info reach neither callback.
            bar.SetAllBtnsDisable(true);
            Frames(1);
            Assert.Equal(UIButtonColor.State.Disabled, home.GetComponent<UIButton>().state);
            Assert.True(GameApp.m_bGameInProcessingByHomeBtn);
            Click(home);
            Click(info);
            Frames(1);
            Assert.Equal(0, homes + infos);
            bar.SetAllBtnsDisable(false);
            Frames(1);
            Assert.Equal(UIButtonColor.State.Normal, info.GetComponent<UIButton>().state);
            // Once re-enabled, Info and Home each run their callback once, and Home also loads the
            // lobby scene.
            Click(info);
            Click(home);
            Frames(1);
            Assert.Equal(1, infos);
            Assert.Equal(1, homes);
            Assert.Equal(ClientNetwork.LOBBY_SCENE, Application.loadedLevelName);
        }

        /// <summary>
        /// Builds the bottom bar: labels for bet, total bet, win and auto-spin count; the bet,
        /// spin, start, auto-spin and take buttons; and four auto-spin counts. IG_SlotBar goes on
        /// last, after its children exist.
        /// </summary>
        static IG_SlotBar SlotBar()
        {
            const string S = "SlotBar/";
            Add<UILabel>(S + "Play/Label");
            Add<UILabel>(S + "TotalPlay/Label");
            Add<UILabel>(S + "Win/Label").text = "0";
            Add<IG_NumberAnimation>(S + "Win/Label");
            Button<IG_SlotBarNegativeBtn>(S + "Play/Negative");
            Button<IG_SlotBarPositiveBtn>(S + "Play/Positive");
            Button<IG_SlotBarSpinBtn>(S + "SpinBtn");
            Button<IG_SlotBarStartBtn>(S + "StartBtn");
            Button<IG_SlotBarAutoSpinBtn>(S + "AutoSpinBtn");
            Add<UILabel>(S + "AutoSpinBtn/Label");
            Button<IG_SlotBarTakeBtn>(S + "TakeBtn");
            for (int i = 1; i <= 4; i++)
            {
                // For i = 1 to 4 the panel's buttons spin 5, 10, 15 and 20 times.
                Add<IG_SlotBarSpinNumBtn>(S + "AutoSpinPanel/Spin" + i + "Btn").m_iSpinNumber = i * 5;
                Add<UILabel>(S + "AutoSpinPanel/Spin" + i + "Btn/Label");
            }
            // These flags are static, so without this they would carry a pressed or auto-spin
            // state from an earlier test into this one.
            IG_SlotBar.m_bSpinBtnClicked = IG_SlotBar.m_bSpinBtnHoldPressed = IG_SlotBar.m_bAutoSpinBtnClicked = false;
            return Add<IG_SlotBar>("SlotBar");
        }

        /// <summary>
        /// Reads the text of the label at path under SlotBar.
        /// </summary>
        static string Text(string path) { return Obj("SlotBar/" + path).GetComponent<UILabel>().text; }

        // Positive and Negative step through the bet levels the money covers; Spin bets level x lines; without the money it says so.
        [Fact]
        public void SlotBar_BetLevelsSpinAndNotEnoughMoney()
        {
            TopViewModel top = TopFrame();
            IG_SlotBar bar = SlotBar();
            Frames(1);
            var bets = new List<int>();
            bar.SetSpinBtnClickedCB(b => bets.Add(b));
            // Bet levels 1, 5 and 10 with 50 of money. Level 5 totals 45, so nine lines, and 10 ×
            // 9 = 90 is out of reach. Positive therefore wraps from 5 back to 1, and Negative
            // wraps from 1 back to 5.
            bar.SetBetLevel(new[] { 1, 5, 10 });
            bool enough;
            // enough comes back true for 50 and false for 3, against the 45 bet.
            bar.SetMoney(50, out enough);
            Assert.True(enough);
            GameObject positive = Obj("SlotBar/Play/Positive"), negative = Obj("SlotBar/Play/Negative"), spin = Obj("SlotBar/SpinBtn");
            Click(positive);
            Frames(1);
            Assert.Equal("5", Text("Play/Label"));
            Assert.Equal("45", Text("TotalPlay/Label"));
            Click(positive);
            Frames(1);
            Assert.Equal("1", Text("Play/Label"));
            Click(negative);
            Frames(1);
            Assert.Equal("5", Text("Play/Label"));
            Assert.False(top.IsShowMessageUI());
            // Spin passes the total bet, 45, to the callback, not the level.
            Click(spin);
            Frames(1);
            Assert.Equal(new[] { 45 }, bets);

            // The finished state lets Spin be pressed again. With 3 of money no bet reaches the
            // callback, and the top frame shows the coin-not-enough message.
            bar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
            bar.SetMoney(3, out enough);
            Assert.False(enough);
            Click(spin);
            Frames(1);
            Assert.Single(bets);
            Assert.Equal(GameErrorCode.instance.GetMsg((uint)GameErrorCode.ERRORID_COIN_NOT_ENOUGH), top.MessageUILabel.text);
        }

        // Holding Spin a second opens the auto-spin panel; a count there spins once per finished spin; AutoSpin stops it.
        [Fact]
        public void SlotBar_HoldOpensAutoSpinWhichSpinsAfterEachSpinUntilStopped()
        {
            TopFrame();
            IG_SlotBar bar = SlotBar();
            Frames(1);
            var bets = new List<int>();
            var auto = new List<bool>();
            bar.SetSpinBtnClickedCB(b => bets.Add(b));
            // Records each change and switches the auto-spin button on or off, as a game would.
            bar.SetChangeAutoSpinStateCB(a => { auto.Add(a); bar.SetAutoSpinBtnActive(a); });
            // A single level of 2 makes each bet 2 × 9 = 18.
            bar.SetBetLevel(new[] { 2 });
            bool enough;
            bar.SetMoney(1000, out enough);
            GameObject panel = Obj("SlotBar/AutoSpinPanel");
            // Presses Spin without releasing it; 1.1 s of play passes the one-second hold that
            // opens the panel.
            UICamera.Notify(Obj("SlotBar/SpinBtn"), "OnPress", true);
            PlayerLoop.Run(1.1f);
            Assert.True(panel.activeSelf);
            // Spin1Btn holds 5 spins. Choosing it closes the panel, turns auto-spin on, spins once
            // within three frames and leaves 4 on the label.
            Click(Obj("SlotBar/AutoSpinPanel/Spin1Btn"));
            Assert.False(panel.activeSelf);
            Assert.Equal(new[] { true }, auto);
            Frames(3);
            Assert.Equal(new[] { 18 }, bets);
            Assert.Equal("4", Text("AutoSpinBtn/Label"));
            // Each SpinFinish makes auto-spin spin again while spins remain.
            bar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
            Frames(1);
            Assert.Equal(2, bets.Count);
            // Clicking AutoSpin turns it off, so the next SpinFinish brings no further bet.
            Click(Obj("SlotBar/AutoSpinBtn"));
            Frames(1);
            Assert.Equal(new[] { true, false }, auto);
            bar.SetSpinState(IG_SlotBar.SpinState.State_SpinFinish);
            Frames(3);
            Assert.Equal(2, bets.Count);
        }
    }
}
