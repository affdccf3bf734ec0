// Stand-in for the Unity player: the scenes are not written, so each one builds the objects it holds when the code loads it.
using System.Collections.Generic;
using UnityEngine;

// a game's scenes stand in a file of their own (DolphinScenes.cs, ...), each a part of this class
public static partial class Scenes
{
    const string TOP = "TopframeContainer/UI Root (2D)/Camera/";
    const string LOGIN = "Scene1/Camera/Anchor/Panel/";
    const string LOBBY = "UI Root (2D)/Camera/Anchor/Panel/";

    static readonly List<GameObject> s_roots = new List<GameObject>();

    /// <summary>
    /// Nothing from an earlier load is destroyed here, unlike Unity's single scene load, which
    /// destroys the previous scene's objects except those kept across loads; only s_roots is reset,
    /// one part at a time.
    /// </summary>
    public static void Load(string level)
    {
        System.Console.WriteLine("player: scene " + level);
        switch (level)
        {
            case "MainEntry": Build(SoundManager, TopFrame, MainEntry, Login); break;
            case "Login": Build(TopFrame, Login); break;
            case "Lobby": Build(TopFrame, Lobby); break;
            case "LoadingGame": Build(() => Add<LoadingBar>("LoadingBar")); break;
            case "Dolphin_MG": Build(TopFrame, () => DolphinMainGame()); break;
            case "Dolphin_BG": Build(TopFrame, () => DolphinBonusGame()); break;
            case "Monkey3D": Build(TopFrame, () => Monkey3DScene()); break;
            case "ThreeKingdomsMainGame": Build(TopFrame, () => ThreeKingdomsScene()); break;
            case "GameFlow": Build(TopFrame, () => SicBoScene()); break;
            // An unknown scene name only prints a line, where Unity logs an error that the scene
            // cannot be loaded.
            default: System.Console.WriteLine("player: not in this build, no objects"); break;
        }
    }

    /// <summary>
    /// In C# a partial method with no body in any part is removed along with every call to it, so
    /// such a scene builds only the top frame.
    /// </summary>
    static partial void DolphinMainGame();
    static partial void DolphinBonusGame();
    static partial void Monkey3DScene();
    static partial void ThreeKingdomsScene();
    static partial void SicBoScene();

    // each part's objects are built inactive, their fields filled, then activated, so that Awake sees them
    static void Build(params System.Action[] parts)
    {
        // Unity makes every object of a scene before any Awake runs; here each part is activated
        // before the next is built, so Awake in an earlier part, such as the top frame, cannot
        // find objects of a later one.
        foreach (System.Action part in parts)
        {
            s_roots.Clear();
            part();
            foreach (GameObject root in s_roots) root.SetActive(true);
        }
    }

    static void SoundManager()
    {
        Add<AudioSource>("SoundManager/soundAudioSource");
        Add<AudioSource>("SoundManager/musicAudioSource");
        Add<lannelio.SoundManager>("SoundManager");
    }

    static void TopFrame()
    {
        string bar = TOP + "Anchor/Panel/", opt = TOP + "Option_Anchor/Option_Panel/", msg = TOP + "Message_Anchor/Message_Panel/";
        TopViewModel top = Add<TopViewModel>("TopframeContainer/TopFrameViewModel");
        top.View = Add<UIRoot>("TopframeContainer/UI Root (2D)");
        top.Bar_MoneyLabel = Label(bar + "Bar_MoneyLabel", "0.00");
        top.Bar_Currency = Label(bar + "Bar_Currency", "");
        top.Bar_Credit = Label(bar + "Bar_Credit", "0");
        top.Bar_Point = Label(bar + "Bar_Point", "");
        top.Bar_MessageLabel = Label(bar + "Bar_MessageLabel", "");
        top.Bar_Lock = Obj(bar + "Bar_Lock");
        Obj(bar + "Bar_MoneyArea");
        top.Bar_Menu = Obj(bar + "Bar_Menu");
        foreach (string b in new[] { "Bar_MenuBtn", "Bar_Menu/Bar_Menu_XBtn", "Bar_Menu/Bar_Menu_OptionBtn", "Bar_Menu/Bar_Menu_HistoryBtn", "Bar_Menu/Bar_Menu_HelpBtn", "Bar_Menu/Bar_Menu_ExitBtn" })
            Add<UIImageButton>(bar + b);
        top.OptionUIPanel = Add<UIPanel>(TOP + "Option_Anchor/Option_Panel");
        foreach (string b in new[] { "Exit", "MusicVolumeDown", "MusicVolumeUp", "SoundVolumeDown", "SoundVolumeUp" })
            Add<UIImageButton>(opt + "Option_" + b + "_Btn");
        top.OptionMusicMuteOffBtn = Add<UIImageButton>(opt + "Option_MusicMuteOff_Btn");
        top.OptionMusicMuteOnBtn = Add<UIImageButton>(opt + "Option_MusicMuteOn_Btn");
        top.OptionSoundMuteOffBtn = Add<UIImageButton>(opt + "Option_SoundMuteOff_Btn");
        top.OptionSoundMuteOnBtn = Add<UIImageButton>(opt + "Option_SoundMuteOn_Btn");
        top.OptionMusicVolumeBar = new UISprite[14];
        top.OptionSoundVolumeBar = new UISprite[14];
        for (int i = 0; i < 14; i++)
        {
            top.OptionMusicVolumeBar[i] = Add<UISprite>(opt + "Option_MusicVolume_" + (i + 1));
            top.OptionSoundVolumeBar[i] = Add<UISprite>(opt + "Option_SoundVolume_" + (i + 1));
        }
        top.OptionVersionText = Label(opt + "Option_Version", "");
        top.MessageUIPanel = Add<UIPanel>(TOP + "Message_Anchor/Message_Panel");
        top.MessageUILabel = Label(msg + "Message_Label", "");
        top.MessageUIConfirmButton = Add<UIButton>(msg + "Message_Confirm");
        top.MessageUIOKButton = Add<UIButton>(msg + "Message_OK");
        top.MessageUINOButton = Add<UIButton>(msg + "Message_NO");
        top.BroadcastUIPanel = Add<UIPanel>(TOP + "Anchor/Broadcast_Panel");
        top.BroadcastUILabel = Label(TOP + "Anchor/Broadcast_Panel/Broadcast_Label", "");
        top.BroadcastUIBG = Add<UITexture>(TOP + "Anchor/Broadcast_Panel/Broadcast_BG");
    }

    static void MainEntry()
    {
        Add<GameEngine>("MainEntry");
        Add<JSCommandCode>("MainEntry");
        Add<MFCSendData>("MainEntry");
        Add<CheckVersion>("CheckVersion");
    }

    static void Login()
    {
        Add<LoginStage>("Scene1");
        Add<IG_ErrorMessageUI>("Scene1").m_panel = Obj(LOGIN + "ErrorPanel");
        Add<LobbyLoading>(LOGIN + "Loading");
        Add<UISprite>(LOGIN + "Loading/LoadingPic");
        Add<UISpriteAnimation>(LOGIN + "Loading/LoadingPic");
        Label(LOGIN + "InputUserID/Label", "");
        Add<UIInput>(LOGIN + "InputPasswd");
        Add<LobbyLoginBtn>(LOGIN + "LoginBtn");
    }

    static void Lobby()
    {
        string bar = LOBBY + "LobbyScore/IG_TopBarPrefab/";
        Add<Camera>("UI Root (2D)/Camera");
        Add<AudioListener>("UI Root (2D)/Camera");
        Add<LobbyScore>(LOBBY + "LobbyScore");
        Add<IG_TopBar>(LOBBY + "LobbyScore/IG_TopBarPrefab");
        Label(bar + "Credit/Number", "0").gameObject.AddComponent<IG_NumberAnimation>();
        foreach (string b in new[] { "Speaker/OnBtn", "Speaker/OffBtn" })
        {
            Add<UIButton>(bar + b);
            Add<IG_TopBarSpeakerBtn>(bar + b);
        }
        Label(LOBBY + "UserName", "").gameObject.AddComponent<LobbyUserNamePosition>();
        Add<LogoutBtn>(LOBBY + "LogoutBtn");
        foreach (string b in new[] { "Monkey3DBtn", "ThreeKingdomsBtn" })
        {
            Obj(LOBBY + b + "/LoadingBarBg");
            Obj(LOBBY + b + "/LoadingBar");
        }
        Add<LobbyMonkey3DBtn>(LOBBY + "Monkey3DBtn");
        Add<LobbyThreeKingdomsBtn>(LOBBY + "ThreeKingdomsBtn");
        for (int i = 1; i <= 6; i++) Add<UITexture>(LOBBY + "Pic" + i);
        Add<LobbyShowPicBtn>(LOBBY + "ShowPicBtn");
        LobbyRightBtn right = Add<LobbyRightBtn>(LOBBY + "RightBtn");
        right.m_page1 = Obj(LOBBY + "Page1");
        right.m_page2 = Obj(LOBBY + "Page2");
        right.m_page2.transform.localPosition = new Vector3(10000, 0, 0);
    }

    // finds or creates the object at "a/b/c" in this part; a new root starts inactive
    static GameObject Obj(string path)
    {
        string[] parts = path.Split('/');
        GameObject go = s_roots.Find(r => r.name == parts[0]);
        if (go == null)
        {
            s_roots.Add(go = new GameObject(parts[0]));
            go.SetActive(false);
        }
        for (int i = 1; i < parts.Length; i++)
        {
            Transform t = go.transform.Find(parts[i]);
            if (t == null)
            {
                t = new GameObject(parts[i]).transform;
                t.parent = go.transform;
            }
            go = t.gameObject;
        }
        return go;
    }

    static T Add<T>(string path) where T : Component { return Obj(path).AddComponent<T>(); }

    static UILabel Label(string path, string text)
    {
        UILabel label = Add<UILabel>(path);
        label.text = text;
        return label;
    }

    // a button as the slot games' prefabs hold it: NGUI's UIButton and the script it calls
    static T GameButton<T>(string path) where T : Component
    {
        Add<UIButton>(path);
        return Add<T>(path);
    }

    // the IG_TopBar prefab of the slot games' scenes
    static IG_TopBar GameTopBar(string path)
    {
        IG_TopBar bar = Add<IG_TopBar>(path);
        Label(path + "/Credit/Number", "0").gameObject.AddComponent<IG_NumberAnimation>();
        GameButton<IG_TopBarHomeBtn>(path + "/HomeBtn");
        GameButton<IG_TopBarInfoBtn>(path + "/InfoBtn");
        GameButton<IG_TopBarSpeakerBtn>(path + "/Speaker/OnBtn");
        GameButton<IG_TopBarSpeakerBtn>(path + "/Speaker/OffBtn");
        return bar;
    }

    // the IG_SlotBar prefab of the slot games' scenes; spins: what its auto-spin panel's buttons count
    static IG_SlotBar GameSlotBar(string path, params int[] spins)
    {
        string s = path + "/";
        IG_SlotBar bar = Add<IG_SlotBar>(path);
        Label(s + "Play/Label", "");
        Label(s + "TotalPlay/Label", "");
        Label(s + "Win/Label", "0").gameObject.AddComponent<IG_NumberAnimation>();
        GameButton<IG_SlotBarNegativeBtn>(s + "Play/Negative");
        GameButton<IG_SlotBarPositiveBtn>(s + "Play/Positive");
        GameButton<IG_SlotBarSpinBtn>(s + "SpinBtn");
        GameButton<IG_SlotBarStartBtn>(s + "StartBtn");
        GameButton<IG_SlotBarAutoSpinBtn>(s + "AutoSpinBtn");
        Label(s + "AutoSpinBtn/Label", "");
        GameButton<IG_SlotBarTakeBtn>(s + "TakeBtn");
        for (int i = 0; i < spins.Length; i++)
        {
            Add<IG_SlotBarSpinNumBtn>(s + "AutoSpinPanel/Spin" + (i + 1) + "Btn").m_iSpinNumber = spins[i];
            Label(s + "AutoSpinPanel/Spin" + (i + 1) + "Btn/Label", "");
        }
        return bar;
    }
}
