// Stand-in for the Unity player: the objects the Dolphin scenes "Dolphin_MG" and "Dolphin_BG" hold for the code; art and sound are blank placeholders.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    const string MG = "MainGame/";
    const int CELLS = 15;

    // the main slot: its number labels start before Dolphin_GlobalResource hides them, Dolphin_MainGame updates before the slot bar
    static partial void DolphinMainGame()
    {
        if (GameObject.Find("SoundManager") == null) SoundManager();
        UIAtlas atlas = DolphinAtlas("symbol_08_", 3);
        for (int n = 1; n <= CELLS; n++) Sprites(atlas, "feverNum_" + n + "_", 2);
        Dolphin_YouWinHnd youWin = YouWin(MG + "YouWin");
        Dolphin_MainGame game = Add<Dolphin_MainGame>(MG + "Game");
        Dolphin_GlobalResource res = Add<Dolphin_GlobalResource>(MG + "Game");
        res.YouWinHnd = youWin;
        res.TopBar = TopBar(MG + "TopBar");
        res.SlotBar = SlotBar(MG + "SlotBar");

        res.SpinReelCtrl = Add<DolphinSpinReelGroupCtrl>(MG + "Reels");
        res.SpinReelCtrl.goReelGroupData = new GameObject[CELLS];
        res.SpinReelCtrl.m_BonusSymbolEffectScript = Add<SymbolEffectGroupCtrlVersion00>(MG + "Reels/BonusFx");
        res.SpinReelCtrl.m_BonusSymbolEffectScript.m_vecEffectSprite = new GameObject[CELLS];
        for (int i = 0; i < CELLS; i++)
        {
            string r = MG + "Reels/Reel" + i;
            Add<UIPanel>(r).baseClipRegion = new Vector4(0, 0, 130, 130);
            BaseSingleReelCtrl reel = Add<BaseSingleReelCtrl>(r);
            reel.ctrlReelScript = new UISprite[5];
            for (int j = 0; j < 5; j++) reel.ctrlReelScript[j] = Add<UISprite>(r + "/Symbol" + j);
            reel.ctrlFakeSpinSprite = Add<UISprite>(r + "/Fake");
            Add<UISprite>(r + "/Flash");
            reel.ctrlFlashWhiteSprite = Add<TweenAlpha>(r + "/Flash");
            res.SpinReelCtrl.goReelGroupData[i] = reel.gameObject;
            res.SpinReelCtrl.m_BonusSymbolEffectScript.m_vecEffectSprite[i] = Obj(MG + "Reels/BonusFx/" + i);
        }

        res.ShowResultMgr = Add<Dolphin_ShowResultMgr>(MG + "Result");
        res.ShowResultMgr.m_showLineHnd = Add<iG_ShowLineHnd>(MG + "Result/Lines");
        res.ShowResultMgr.m_showLineHnd.m_vecGoLine = new List<GameObject>();
        for (int i = 0; i < 9; i++) res.ShowResultMgr.m_showLineHnd.m_vecGoLine.Add(Obj(MG + "Result/Lines/Line" + i));
        var grid = Add<Dolphin_ShowResultGridHnd>(MG + "Result/Grid");
        res.ShowResultMgr.m_showResultGridHnd = grid;
        grid.m_vecEffectFrame = new List<ParticleAnimationEffect>();
        grid.m_vecResultSymbol = new List<iG_UIResultSymbolHnd>();
        var infos = new List<iG_UIResultSymbolHnd.resultSymbolInfo>();
        for (int id = 1; id <= 9; id++)
            infos.Add(new iG_UIResultSymbolHnd.resultSymbolInfo { ID = id, SpriteName = id == 8 ? "symbol_08_00" : "symbol_" + (id == 9 ? 10 : id).ToString("d2"), isAnimation = id == 8, AnimNamePreFix = "symbol_08_" });
        for (int i = 0; i < CELLS; i++)
        {
            grid.m_vecEffectFrame.Add(Add<ParticleAnimationEffect>(MG + "Result/Grid/Frame" + i));
            Add<UISprite>(MG + "Result/Grid/Symbol" + i).atlas = atlas;
            Add<iG_UISpriteAnimation>(MG + "Result/Grid/Symbol" + i);
            grid.m_vecResultSymbol.Add(Add<iG_UIResultSymbolHnd>(MG + "Result/Grid/Symbol" + i));
            grid.m_vecResultSymbol[i].m_vecResSymbolInfo = infos;
        }

        res.InfoHnd = Add<iG_ShowInfoHnd>(MG + "Info");
        res.InfoHnd.m_goInfo = res.InfoHnd.gameObject;
        res.InfoHnd.m_vecGoPage = new List<GameObject> { Obj(MG + "Info/Page0"), Obj(MG + "Info/Page1"), Obj(MG + "Info/Page2") };
        Add<UIButton>(MG + "Info/PrevBtn").onClick.Add(new EventDelegate(res.InfoHnd, "onPrePage"));
        Add<UIButton>(MG + "Info/NextBtn").onClick.Add(new EventDelegate(res.InfoHnd, "onNextPage"));
        Add<UIButton>(MG + "Info/ReturnBtn").onClick.Add(new EventDelegate(res.InfoHnd, "onReturnClick"));

        res.SndMgr = Add<Dolphin_MainSoundMgr>(MG + "Sound");
        foreach (FieldInfo f in typeof(Dolphin_MainSoundMgr).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(res.SndMgr, Clip(f.Name));
        res.SndMgr.WHEEL_BGM = new List<AudioClip> { Clip("WHEEL_BGM") };
        res.SndMgr.WHEEL_STOP = new List<AudioClip>();
        for (int i = 0; i < 5; i++) res.SndMgr.WHEEL_STOP.Add(Clip("WHEEL_STOP" + i));

        Dolphin_FeverCtrl fever = game.m_FeverCtrl = Add<Dolphin_FeverCtrl>(MG + "Fever");
        fever.m_FeverTitle = Obj(MG + "Fever/Title");
        fever.m_WheelBubble = Obj(MG + "Fever/Bubbles");
        fever.m_WheelNumber = Obj(MG + "Fever/Numbers");
        fever.m_vecWheelBubble = new List<UISprite>();
        fever.m_vecNumAni = new List<iG_UISpriteAnimation>();
        for (int i = 0; i < CELLS; i++)
        {
            fever.m_vecWheelBubble.Add(Add<UISprite>(MG + "Fever/Bubbles/" + i));
            Add<UISprite>(MG + "Fever/Numbers/" + i).atlas = atlas;
            fever.m_vecNumAni.Add(Add<iG_UISpriteAnimation>(MG + "Fever/Numbers/" + i));
        }
        fever.m_vecPS = new List<ParticleSystem> { Add<ParticleSystem>(MG + "Fever/PinkBubbles") };
    }

    const string BG = "BonusGame/";

    // the bonus chest game: six chests, five stages, three lives, five pay-table symbols
    static partial void DolphinBonusGame()
    {
        if (GameObject.Find("SoundManager") == null) SoundManager();
        UIAtlas atlas = DolphinAtlas("chest_a_", 3);
        Sprites(atlas, "chest_b_", 3);
        Sprites(atlas, "shark_turn_", 3);
        Sprites(atlas, "shark_swin_", 2);
        Sprites(atlas, "bonus_oceanStar_", 3);
        Sprites(atlas, "bonus_dolphin_swin_", 2);
        Sprites(atlas, "bonus_dolphin_happy_", 3);
        for (int id = 1; id <= 5; id++) Sprites(atlas, "bonus_icon" + id + "_", 2);
        UIFont white = Add<UIFont>(BG + "Fonts/White"), red = Add<UIFont>(BG + "Fonts/Red");
        Dolphin_YouWinHnd youWin = YouWin(BG + "YouWin");
        Dolphin_BonusCtrl bonus = Add<Dolphin_BonusCtrl>(BG + "Game");
        bonus.m_youWinHnd = youWin;
        bonus.m_topBar = TopBar(BG + "TopBar");
        Add<UISprite>(BG + "Black");
        bonus.m_tweenBK = Add<TweenAlpha>(BG + "Black");
        bonus.m_goBonusStart = Obj(BG + "BonusStart");
        bonus.m_btnStart = Add<UIButton>(BG + "StartBtn/Start");
        bonus.m_btnStart.onClick.Add(new EventDelegate(bonus, "onStartClick"));
        bonus.m_btnTake = Add<UIButton>(BG + "TakeBtn");
        bonus.m_btnTake.onClick.Add(new EventDelegate(bonus, "onTakeClick"));
        bonus.m_psNextBubble = Add<ParticleSystem>(BG + "NextBubble");
        bonus.m_psChgBubble = Add<ParticleSystem>(BG + "ChgBubble");

        bonus.m_barHnd = Add<Dolphin_BonusLowerPartHnd>(BG + "Bar");
        bonus.m_barHnd.m_txtBet = Label(BG + "Bar/Bet", "");
        bonus.m_barHnd.m_btnBetI = Add<UIButton>(BG + "Bar/BetI");
        bonus.m_barHnd.m_btnBetD = Add<UIButton>(BG + "Bar/BetD");
        bonus.m_barHnd.m_txtTotalBet = Label(BG + "Bar/TotalBet", "");
        bonus.m_barHnd.m_numaniWin = Number(BG + "Bar/Win");

        bonus.m_DolphinHnd = Add<Dolphin_BonusDolphinHnd>(BG + "Dolphin");
        Add<UISprite>(BG + "Dolphin").atlas = atlas;
        Add<iG_UISpriteAnimation>(BG + "Dolphin").m_Prefix = "bonus_dolphin_swin_";
        Add<TweenAlpha>(BG + "Dolphin");

        bonus.m_vecChestHnd = new List<Dolphin_BonusChestHnd>();
        for (int i = 0; i < 6; i++)
        {
            string c = BG + "Chests/Chest" + i;
            Dolphin_BonusChestHnd chest = Add<Dolphin_BonusChestHnd>(c);
            chest.transform.localPosition = new Vector3((i % 3 - 1) * 200, i < 3 ? 100 : -100, 0);
            chest.m_szChest_a = "chest_a_";
            chest.m_szChest_b = "chest_b_";
            Add<UISprite>(c + "/Box").atlas = atlas;
            chest.m_aniChest = Add<iG_UISpriteAnimation>(c + "/Box");
            Add<Dolphin_BonusChestBtn>(c + "/Box");
            Add<Dolphin_UIButtonDelegate>(c + "/Box");
            Add<BoxCollider2D>(c + "/Box");
            chest.m_sptSymbol = Add<UISprite>(c + "/Symbol/Sprite");
            Add<TweenPosition>(c + "/Symbol/Sprite");
            Add<TweenScale>(c + "/Symbol/Sprite");
            chest.m_txt = Label(c + "/Txt", "");
            chest.m_psStar = Add<ParticleSystem>(c + "/Star");
            chest.m_sharkHnd = Add<Dolphin_BonusSharkHnd>(c + "/Shark");
            chest.m_sharkHnd.m_tfSharkAni = Obj(c + "/Shark/Ani").transform;
            Add<UISprite>(c + "/Shark/Ani/Sprite").atlas = atlas;
            chest.m_sharkHnd.m_aniShark = Add<iG_UISpriteAnimation>(c + "/Shark/Ani/Sprite");
            Add<TweenPosition>(c + "/Shark/Ani/Sprite");
            chest.m_starHnd = Add<Dolphin_BonusStarHnd>(c + "/StarJump");
            Add<UISprite>(c + "/StarJump/Ani").atlas = atlas;
            chest.m_starHnd.m_aniStar = Add<iG_UISpriteAnimation>(c + "/StarJump/Ani");
            Add<TweenPosition>(c + "/StarJump/Ani");
            Add<TweenScale>(c + "/StarJump/Ani");
            chest.m_starHnd.m_txt = Label(c + "/StarJump/Next/Txt", "");
            bonus.m_vecChestHnd.Add(chest);
        }

        bonus.m_stgAllHnd = Add<Dolphin_BonusStageAllHnd>(BG + "Stages");
        bonus.m_stgAllHnd.m_vecStageHnd = new List<Dolphin_BonusStageHnd>();
        for (int i = 0; i < 5; i++)
        {
            string st = BG + "Stages/Stage" + i;
            Dolphin_BonusStageHnd stage = Add<Dolphin_BonusStageHnd>(st);
            stage.m_aniBg = Add<iG_UISpriteAnimation>(st + "/Bg");
            stage.m_sptStageTitle = Add<UISprite>(st + "/Title");
            stage.m_txtOdds = Label(st + "/Odds", "");
            stage.m_aniStar = Add<iG_UISpriteAnimation>(st + "/Star");
            stage.m_fontW = white;
            stage.m_fontR = red;
            bonus.m_stgAllHnd.m_vecStageHnd.Add(stage);
        }

        bonus.m_winSymbolHnd = Add<Dolphin_BonusWinSymbolAllHnd>(BG + "PayTable");
        bonus.m_winSymbolHnd.m_vecSymbolHnd = new List<Dolphin_BonusWinSymbolHnd>();
        for (int i = 0; i < 5; i++)
        {
            string p = BG + "PayTable/Symbol" + (i + 1);
            Dolphin_BonusWinSymbolHnd symbol = Add<Dolphin_BonusWinSymbolHnd>(p);
            symbol.m_txt = Label(p + "/Odds", "");
            Add<UISprite>(p + "/Icon").atlas = atlas;
            symbol.m_aniSymbol = Add<iG_UISpriteAnimation>(p + "/Icon");
            symbol.m_fontW = white;
            symbol.m_fontR = red;
            bonus.m_winSymbolHnd.m_vecSymbolHnd.Add(symbol);
        }

        bonus.m_timesHnd = Add<Dolphin_BonusTimesAllHnd>(BG + "Lives");
        bonus.m_timesHnd.m_iFlashTimes = 3;
        bonus.m_timesHnd.m_vecTimesHnd = new List<Dolphin_BonusTimesHnd>();
        for (int i = 0; i < 3; i++)
        {
            Add<UISprite>(BG + "Lives/Life" + i);
            Dolphin_BonusTimesHnd life = Add<Dolphin_BonusTimesHnd>(BG + "Lives/Life" + i);
            life.m_vecAniName = new List<string> { "life_00", "life_01" };
            bonus.m_timesHnd.m_vecTimesHnd.Add(life);
        }

        Dolphin_BonusSoundMgr snd = Add<Dolphin_BonusSoundMgr>(BG + "Sound");
        snd.m_vecSnd = new List<AudioSource>();
        for (int k = 0; k < 17; k++)
        {
            snd.m_vecSnd.Add(Add<AudioSource>(BG + "Sound/" + k));
            snd.m_vecSnd[k].clip = Clip("BONUS_" + k);
        }
    }

    // one atlas of placeholder sprites: each animation's frames are its prefix and 00, 01, ...
    static UIAtlas DolphinAtlas(string prefix, int frames)
    {
        UIAtlas atlas = Add<UIAtlas>("DolphinAtlas");
        Sprites(atlas, prefix, frames);
        return atlas;
    }

    static void Sprites(UIAtlas atlas, string prefix, int frames)
    {
        for (int i = 0; i < frames; i++) atlas.spriteList.Add(new UISpriteData { name = prefix + i.ToString("d2") });
    }

    static AudioClip Clip(string name) { return Resources.Load<AudioClip>("Dolphin/" + name); }

    static IG_NumberAnimation Number(string path) { return Label(path, "0").gameObject.AddComponent<IG_NumberAnimation>(); }

    static T Button<T>(string path) where T : Component
    {
        Add<UIButton>(path);
        return Add<T>(path);
    }

    static Dolphin_YouWinHnd YouWin(string path)
    {
        Dolphin_YouWinHnd youWin = Add<Dolphin_YouWinHnd>(path);
        youWin.m_objWord = Obj(path + "/Word");
        youWin.m_numAniWin = Number(path + "/Win");
        return youWin;
    }

    static IG_TopBar TopBar(string path)
    {
        IG_TopBar bar = Add<IG_TopBar>(path);
        Number(path + "/Credit/Number");
        Button<IG_TopBarHomeBtn>(path + "/HomeBtn");
        Button<IG_TopBarInfoBtn>(path + "/InfoBtn");
        Button<IG_TopBarSpeakerBtn>(path + "/Speaker/OnBtn");
        Button<IG_TopBarSpeakerBtn>(path + "/Speaker/OffBtn");
        return bar;
    }

    static IG_SlotBar SlotBar(string path)
    {
        string s = path + "/";
        IG_SlotBar bar = Add<IG_SlotBar>(path);
        Label(s + "Play/Label", "1");
        Label(s + "TotalPlay/Label", "9");
        Number(s + "Win/Label");
        Button<IG_SlotBarNegativeBtn>(s + "Play/Negative");
        Button<IG_SlotBarPositiveBtn>(s + "Play/Positive");
        Button<IG_SlotBarSpinBtn>(s + "SpinBtn");
        Button<IG_SlotBarStartBtn>(s + "StartBtn");
        Button<IG_SlotBarAutoSpinBtn>(s + "AutoSpinBtn");
        Label(s + "AutoSpinBtn/Label", "");
        Button<IG_SlotBarTakeBtn>(s + "TakeBtn");
        int[] spins = { 5, 10, 20, 50 };
        for (int i = 0; i < spins.Length; i++)
        {
            Add<IG_SlotBarSpinNumBtn>(s + "AutoSpinPanel/Spin" + (i + 1) + "Btn").m_iSpinNumber = spins[i];
            Label(s + "AutoSpinPanel/Spin" + (i + 1) + "Btn/Label", "");
        }
        return bar;
    }
}
