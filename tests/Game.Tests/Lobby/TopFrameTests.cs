/*
 * Checks the PC top frame's message box, menu and option panel through TopViewModel. A message box
 * is opened with a priority, a button layout, text and callbacks. The tests then read which
 * buttons are active, what the label says and whether the engine still sees keys. The option test
 * drives the SoundManager through the panel and reads option.cfg back through a new OptionSetting.
 * Afterwards it restores both the file and the shared option item, so later tests start from the
 * same settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using lannelio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>TopViewModel, the PC top frame: message box, menu and options.</summary>
    public class TopFrameTests : LobbyTest
    {
        // A message shows unless a more urgent one is up; its buttons run the caller's callback and close it, which lets any
        // message in again; the engine's keys are held back while it is up.
        [Fact]
        public void MessageBox_PriorityButtonsAndKeyHold()
        {
            TopViewModel top = TopFrame();
            GameEngine engine = MainEntry();
            Frames(1);
            top.ShowHideTopFrame(true);
            var calls = new List<string>();
            // YesNo shows OK and No but not Confirm. The Common message next ranks below Warning,
            // so the text stays unchanged.
            top.ShowMessageUI(TopViewModel.MessageUI_Priority.Warning, TopViewModel.MessageUI_BtnType.YesNo, "Leave the table?", () => calls.Add("yes"), () => calls.Add("no"));
            Assert.True(top.MessageUIOKButton.gameObject.activeSelf && top.MessageUINOButton.gameObject.activeSelf);
            Assert.False(top.MessageUIConfirmButton.gameObject.activeSelf);
            top.ShowMessageUI(TopViewModel.MessageUI_Priority.Common, TopViewModel.MessageUI_BtnType.OnlyConfirm, "Tip");
            Assert.Equal("Leave the table?", top.MessageUILabel.text);
            // Space pressed while the box is up does not reach GameEngine.GetKeyDown.
            Input.Press(KeyCode.Space);
            Frames(1);
            Assert.False(engine.GetKeyDown(KeyCode.Space));
            // No runs only its own callback and closes the box, after which a Common message is
            // accepted again.
            Click(top.MessageUINOButton.gameObject);
            Assert.Equal(new[] { "no" }, calls);
            Assert.False(top.IsShowMessageUI());

            top.ShowMessageUI(TopViewModel.MessageUI_Priority.Common, TopViewModel.MessageUI_BtnType.OnlyConfirm, "Tip", () => calls.Add("tip"));
            // Critical outranks the open Common message and takes over its text. Confirming runs
            // only the critical callback, so the tip's callback is never called.
            top.ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.OnlyConfirm, "Disconnected", () => calls.Add("critical"));
            Assert.Equal("Disconnected", top.MessageUILabel.text);
            Click(top.MessageUIConfirmButton.gameObject);
            Assert.Equal(new[] { "no", "critical" }, calls);
            // A frame passes after the box closes and before Space is pressed; the engine then
            // sees the key.
            Frames(1);
            Input.Press(KeyCode.Space);
            Frames(1);
            Assert.True(engine.GetKeyDown(KeyCode.Space));
        }

        // A countdown message counts "%s" down each frame and at zero runs the timeout callback and closes.
        [Fact]
        public void MessageBox_CountdownRunsTimeoutCallback()
        {
            TopViewModel top = TopFrame();
            Frames(1);
            int timeouts = 0;
            // BtnType.None with a count of 3 and a timeout callback; %s in the text is replaced by
            // the seconds left.
            top.ShowMessageUI(TopViewModel.MessageUI_Priority.Critical, TopViewModel.MessageUI_BtnType.None, "Closing in %s s", null, null, 3, () => timeouts++);
            Assert.Equal("Closing in 3 s", top.MessageUILabel.text);
            // After 1.5 s the label reads 1. The callback must then come within two more seconds
            // and close the box.
            PlayerLoop.Run(1.5f);
            Assert.Equal("Closing in 1 s", top.MessageUILabel.text);
            Assert.True(PlayerLoop.RunUntil(() => timeouts > 0, 2f));
            Assert.False(top.IsShowMessageUI());
            // Five more frames confirm that the timeout runs once, not on every frame after zero.
            Frames(5);
            Assert.Equal(1, timeouts);
        }

        // The menu's History and Help open their pages before any login; Option opens the panel, whose volume and mute
        // buttons change the SoundManager, redraw the panel and save option.cfg for the next run.
        [Fact]
        public void Menu_PagesAndOptionsSavedToOptionFile()
        {
            // Keeps the option file's bytes, or null if it is absent, and the shared option item's
            // values, so the finally block can put both back.
            string file = Application.dataPath + "/option.cfg";
            byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            OptionItem item = OptionSetting.instance.GetOptionItem();
            float musicVolume = item.m_fMusicVolume, soundVolume = item.m_fSoundVolume;
            bool musicMute = item.m_bMusicMute, soundMute = item.m_bSoundMute;
            try
            {
                TopViewModel top = TopFrame();
                // MainEntry(true) with no login made; History and Help must open without logging
                // an error.
                MainEntry(true);
                Frames(1);
                top.ShowHideTopFrame(true);
                SoundManager sm = SoundManager.Instance();
                // Music unmuted at 0.5 gives a known panel, in which the eighth volume sprite,
                // index 7, is dark.
                sm.SetMusicMute(false);
                sm.SetMusicVolume(0.5f);
                GameObject menu = Obj(Bar + "Bar_MenuBtn");
                Click(menu);
                Assert.True(top.Bar_Menu.activeSelf);
                Errors.Clear();
                Click(Obj(Bar + "Bar_Menu/Bar_Menu_HistoryBtn"));
                Assert.Empty(Errors);
                Assert.False(top.Bar_Menu.activeSelf);
                Click(menu);
                Click(Obj(Bar + "Bar_Menu/Bar_Menu_HelpBtn"));
                Assert.Empty(Errors);

                Click(menu);
                Click(Obj(Bar + "Bar_Menu/Bar_Menu_OptionBtn"));
                Assert.True(top.OptionUIPanel.gameObject.activeSelf);
                Assert.Equal("volume_dark_008", top.OptionMusicVolumeBar[7].spriteName);
                // One step up lights that sprite.
                Click(Obj(Opt + "Option_MusicVolumeUp_Btn"));
                Assert.Equal("volume_light_008", top.OptionMusicVolumeBar[7].spriteName);
                // The Off button mutes the music source and is replaced on the panel by On.
                Click(top.OptionMusicMuteOffBtn.gameObject);
                Assert.True(Obj("SoundManager/musicAudioSource").GetComponent<AudioSource>().mute);
                Assert.True(top.OptionMusicMuteOnBtn.gameObject.activeSelf);
                Assert.False(top.OptionMusicMuteOffBtn.gameObject.activeSelf);
                // A new OptionSetting, built through its non-public constructor, gets what the
                // clicks saved: muted, with volume 0.5714 to three places.
                OptionItem next = ((OptionSetting)Activator.CreateInstance(typeof(OptionSetting), true)).GetOptionItem();
                Assert.True(next.m_bMusicMute);
                Assert.Equal(0.5714f, next.m_fMusicVolume, 3);
                Click(Obj(Opt + "Option_Exit_Btn"));
                Assert.False(top.OptionUIPanel.gameObject.activeSelf);
            }
            finally
            {
                // Restoring the shared item's fields and the file, or deleting a file that the
                // test created, keeps these settings out of other tests.
                item.m_fMusicVolume = musicVolume;
                item.m_fSoundVolume = soundVolume;
                item.m_bMusicMute = musicMute;
                item.m_bSoundMute = soundMute;
                if (before != null) File.WriteAllBytes(file, before);
                else File.Delete(file);
            }
        }
    }
}
