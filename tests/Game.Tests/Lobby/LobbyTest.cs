/*
 * Builds, inside the test scene, the GameObjects and components that the lobby's top frame, engine
 * and config code expect at fixed hierarchy paths, and can swap the game config for an edited
 * copy. TopFrame creates a SoundManager once, then a TopViewModel whose widget fields all point at
 * freshly added components. MainEntry puts the engine's components on one object in a set order.
 * Config records that it ran, so that Dispose reloads the shipped config.xml afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using lannelio;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>The boot and lobby scenes' objects that GameEngine, JSCommandCode and TopViewModel look up.</summary>
    public abstract class LobbyTest : UnityTest
    {
        /// <summary>
        /// Path prefix of the top bar's widgets; each widget path is this plus its own name.
        /// </summary>
        protected const string Bar = "TopframeContainer/UI Root (2D)/Camera/Anchor/Panel/";
        protected const string Opt = "TopframeContainer/UI Root (2D)/Camera/Option_Anchor/Option_Panel/";
        static readonly string s_config = Application.streamingAssetsPath + "/config.xml";
        bool m_configChanged;

        /// <summary>The top frame with the widgets its fields name, and the SoundManager its Start needs.</summary>
        protected static TopViewModel TopFrame()
        {
            // The SoundManager is only built if none exists, so calling TopFrame again for another
            // scene does not add a second one. Its two AudioSource children are added before the
            // SoundManager component itself.
            if (GameObject.Find("SoundManager") == null)
            {
                Add<AudioSource>("SoundManager/soundAudioSource");
                Add<AudioSource>("SoundManager/musicAudioSource");
                Add<SoundManager>("SoundManager");
            }
            GameObject go = Obj("TopframeContainer/TopFrameViewModel");
            go.SetActive(false);
            var t = go.AddComponent<TopViewModel>();
            t.View = Add<UIRoot>("TopframeContainer/UI Root (2D)");
            t.MessageUIPanel = Add<UIPanel>(Bar + "Message");
            t.MessageUILabel = Add<UILabel>(Bar + "Message/Label");
            t.MessageUIConfirmButton = Add<UIButton>(Bar + "Message/Btn_Confirm");
            t.MessageUIOKButton = Add<UIButton>(Bar + "Message/Btn_OK");
            t.MessageUINOButton = Add<UIButton>(Bar + "Message/Btn_NO");
            t.BroadcastUIPanel = Add<UIPanel>(Bar + "Broadcast");
            t.BroadcastUILabel = Add<UILabel>(Bar + "Broadcast/Label");
            t.OptionUIPanel = Add<UIPanel>(Opt.TrimEnd('/'));
            t.OptionVersionText = Add<UILabel>(Opt + "Version");
            // Each volume slider has 14 bar sprites, named MusicBar0 to MusicBar13 and SoundBar0
            // to SoundBar13.
            t.OptionMusicVolumeBar = new UISprite[14];
            t.OptionSoundVolumeBar = new UISprite[14];
            for (int i = 0; i < 14; i++)
            {
                t.OptionMusicVolumeBar[i] = Add<UISprite>(Opt + "MusicBar" + i);
                t.OptionSoundVolumeBar[i] = Add<UISprite>(Opt + "SoundBar" + i);
            }
            t.OptionMusicMuteOnBtn = Add<UIImageButton>(Opt + "Option_MusicMuteOn_Btn");
            t.OptionMusicMuteOffBtn = Add<UIImageButton>(Opt + "Option_MusicMuteOff_Btn");
            t.OptionSoundMuteOnBtn = Add<UIImageButton>(Opt + "Option_SoundMuteOn_Btn");
            t.OptionSoundMuteOffBtn = Add<UIImageButton>(Opt + "Option_SoundMuteOff_Btn");
            // These buttons are only created so that their paths exist; no reference to them is
            // kept.
            foreach (string b in new[] { "Exit", "MusicVolumeDown", "MusicVolumeUp", "SoundVolumeDown", "SoundVolumeUp" }) Obj(Opt + "Option_" + b + "_Btn");
            foreach (string b in new[] { "X", "Option", "History", "Help", "Exit" }) Obj(Bar + "Bar_Menu/Bar_Menu_" + b + "Btn");
            Obj(Bar + "Bar_MenuBtn");
            Obj(Bar + "Bar_MoneyArea");
            t.Bar_Menu = Obj(Bar + "Bar_Menu");
            t.Bar_Lock = Obj(Bar + "Bar_Lock");
            t.Bar_MoneyLabel = Add<UILabel>(Bar + "Bar_Money");
            t.Bar_Currency = Add<UILabel>(Bar + "Bar_Currency");
            t.Bar_Credit = Add<UILabel>(Bar + "Bar_Credit");
            t.Bar_Point = Add<UILabel>(Bar + "Bar_Point");
            go.SetActive(true);
            return t;
        }

        /// <summary>"MainEntry": JSCommandCode first (its Update sends what the engine queued the frame before), MFCSendData if asked
        /// (without it GameEngine.Close stops before MFCSendData.OnClose, which kills the process), GameEngine.</summary>
        protected static GameEngine MainEntry(bool bridge = false)
        {
            Add<JSCommandCode>("MainEntry");
            if (bridge) Add<MFCSendData>("MainEntry");
            return Add<GameEngine>("MainEntry");
        }

        /// <summary>config.xml as another build ships it (Debug 0, bundles on).</summary>
        protected void Config(string from, string to)
        {
            string file = Path.GetTempFileName();
            // string.Replace changes every occurrence of from. If from is not found, the copy
            // equals the shipped file, but m_configChanged is still set.
            File.WriteAllText(file, File.ReadAllText(s_config).Replace(from, to));
            GameConfig_IG.instance.xml_file = new WWW("file://" + file);
            File.Delete(file);
            GameConfig_IG.instance.OnConfigLoaded();
            m_configChanged = true;
        }

        public override void Dispose()
        {
            GameEngine engine = GameEngine.Instance();
            // The engine is looked up before base.Dispose, which runs the base class's teardown.
            if (engine) engine.SetDebugMode(engine.IsDevelopDebug()); // stops its lobby-money timer
            base.Dispose();
            // The shipped config is reloaded only if Config ran during this test.
            if (!m_configChanged) return;
            GameConfig_IG.instance.xml_file = new WWW("file://" + s_config);
            GameConfig_IG.instance.OnConfigLoaded();
        }
    }
}
