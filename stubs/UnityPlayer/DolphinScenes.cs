// Stand-in for the Unity player: the objects the Dolphin scenes "Dolphin_MG" and "Dolphin_BG" hold for the code; art and sound are blank placeholders.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the two Dolphin scenes by attaching components at paths under "MainGame/" and
    /// "BonusGame/" and filling the controllers' fields with the reels, result grid, fever bubbles,
    /// chests, stages, pay table, lives and sounds they read. Sprite names are a prefix plus a
    /// two-digit frame number, and clips are loaded by name from "Dolphin/" in Resources. In the
    /// main scene, reflection fills every public AudioClip field of the sound manager from a clip
    /// that has the field's name.
    /// </summary>
    const string DMG = "MainGame/";
    const int DCELLS = 15;

    // the main slot: its number labels start before Dolphin_GlobalResource hides them, Dolphin_MainGame updates before the slot bar
    static partial void DolphinMainGame()
    {
        if (GameObject.Find("SoundManager") == null) SoundManager();
        UIAtlas atlas = DolphinAtlas("symbol_08_", 3);
        for (int n = 1; n <= DCELLS; n++) DolphinSprites(atlas, "feverNum_" + n + "_", 2);
        Dolphin_YouWinHnd youWin = DolphinYouWin(DMG + "YouWin");
        Dolphin_MainGame game = Add<Dolphin_MainGame>(DMG + "Game");
        Dolphin_GlobalResource res = Add<Dolphin_GlobalResource>(DMG + "Game");
        res.YouWinHnd = youWin;
        res.TopBar = GameTopBar(DMG + "TopBar");
        res.SlotBar = GameSlotBar(DMG + "SlotBar", 5, 10, 20, 50);

        res.SpinReelCtrl = Add<DolphinSpinReelGroupCtrl>(DMG + "Reels");
        res.SpinReelCtrl.goReelGroupData = new GameObject[DCELLS];
        res.SpinReelCtrl.m_BonusSymbolEffectScript = Add<SymbolEffectGroupCtrlVersion00>(DMG + "Reels/BonusFx");
        res.SpinReelCtrl.m_BonusSymbolEffectScript.m_vecEffectSprite = new GameObject[DCELLS];
        for (int i = 0; i < DCELLS; i++)
        {
            string r = DMG + "Reels/Reel" + i;
            Add<UIPanel>(r).baseClipRegion = new Vector4(0, 0, 130, 130);
            BaseSingleReelCtrl reel = Add<BaseSingleReelCtrl>(r);
            reel.ctrlReelScript = new UISprite[5];
            for (int j = 0; j < 5; j++) reel.ctrlReelScript[j] = Add<UISprite>(r + "/Symbol" + j);
            reel.ctrlFakeSpinSprite = Add<UISprite>(r + "/Fake");
            Add<UISprite>(r + "/Flash");
            reel.ctrlFlashWhiteSprite = Add<TweenAlpha>(r + "/Flash");
            res.SpinReelCtrl.goReelGroupData[i] = reel.gameObject;
            res.SpinReelCtrl.m_BonusSymbolEffectScript.m_vecEffectSprite[i] = Obj(DMG + "Reels/BonusFx/" + i);
        }

        res.ShowResultMgr = Add<Dolphin_ShowResultMgr>(DMG + "Result");
        res.ShowResultMgr.m_showLineHnd = Add<iG_ShowLineHnd>(DMG + "Result/Lines");
        res.ShowResultMgr.m_showLineHnd.m_vecGoLine = new List<GameObject>();
        for (int i = 0; i < 9; i++) res.ShowResultMgr.m_showLineHnd.m_vecGoLine.Add(Obj(DMG + "Result/Lines/Line" + i));
        var grid = Add<Dolphin_ShowResultGridHnd>(DMG + "Result/Grid");
        res.ShowResultMgr.m_showResultGridHnd = grid;
        grid.m_vecEffectFrame = new List<ParticleAnimationEffect>();
        grid.m_vecResultSymbol = new List<iG_UIResultSymbolHnd>();
        var infos = new List<iG_UIResultSymbolHnd.resultSymbolInfo>();
        for (int id = 1; id <= 9; id++)
            infos.Add(new iG_UIResultSymbolHnd.resultSymbolInfo { ID = id, SpriteName = id == 8 ? "symbol_08_00" : "symbol_" + (id == 9 ? 10 : id).ToString("d2"), isAnimation = id == 8, AnimNamePreFix = "symbol_08_" });
        for (int i = 0; i < DCELLS; i++)
        {
            grid.m_vecEffectFrame.Add(Add<ParticleAnimationEffect>(DMG + "Result/Grid/Frame" + i));
            Add<UISprite>(DMG + "Result/Grid/Symbol" + i).atlas = atlas;
            Add<iG_UISpriteAnimation>(DMG + "Result/Grid/Symbol" + i);
            grid.m_vecResultSymbol.Add(Add<iG_UIResultSymbolHnd>(DMG + "Result/Grid/Symbol" + i));
            grid.m_vecResultSymbol[i].m_vecResSymbolInfo = infos;
        }

        res.InfoHnd = Add<iG_ShowInfoHnd>(DMG + "Info");
        res.InfoHnd.m_goInfo = res.InfoHnd.gameObject;
        res.InfoHnd.m_vecGoPage = new List<GameObject> { Obj(DMG + "Info/Page0"), Obj(DMG + "Info/Page1"), Obj(DMG + "Info/Page2") };
        Add<UIButton>(DMG + "Info/PrevBtn").onClick.Add(new EventDelegate(res.InfoHnd, "onPrePage"));
        Add<UIButton>(DMG + "Info/NextBtn").onClick.Add(new EventDelegate(res.InfoHnd, "onNextPage"));
        Add<UIButton>(DMG + "Info/ReturnBtn").onClick.Add(new EventDelegate(res.InfoHnd, "onReturnClick"));

        res.SndMgr = Add<Dolphin_MainSoundMgr>(DMG + "Sound");
        foreach (FieldInfo f in typeof(Dolphin_MainSoundMgr).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(res.SndMgr, DolphinClip(f.Name));
        res.SndMgr.WHEEL_BGM = new List<AudioClip> { DolphinClip("WHEEL_BGM") };
        res.SndMgr.WHEEL_STOP = new List<AudioClip>();
        for (int i = 0; i < 5; i++) res.SndMgr.WHEEL_STOP.Add(DolphinClip("WHEEL_STOP" + i));

        Dolphin_FeverCtrl fever = game.m_FeverCtrl = Add<Dolphin_FeverCtrl>(DMG + "Fever");
        fever.m_FeverTitle = Obj(DMG + "Fever/Title");
        fever.m_WheelBubble = Obj(DMG + "Fever/Bubbles");
        fever.m_WheelNumber = Obj(DMG + "Fever/Numbers");
        fever.m_vecWheelBubble = new List<UISprite>();
        fever.m_vecNumAni = new List<iG_UISpriteAnimation>();
        for (int i = 0; i < DCELLS; i++)
        {
            fever.m_vecWheelBubble.Add(Add<UISprite>(DMG + "Fever/Bubbles/" + i));
            Add<UISprite>(DMG + "Fever/Numbers/" + i).atlas = atlas;
            fever.m_vecNumAni.Add(Add<iG_UISpriteAnimation>(DMG + "Fever/Numbers/" + i));
        }
        fever.m_vecPS = new List<ParticleSystem> { Add<ParticleSystem>(DMG + "Fever/PinkBubbles") };
    }

    const string DBG = "BonusGame/";

    // the bonus chest game: six chests, five stages, three lives, five pay-table symbols
    static partial void DolphinBonusGame()
    {
        if (GameObject.Find("SoundManager") == null) SoundManager();
        UIAtlas atlas = DolphinAtlas("chest_a_", 3);
        DolphinSprites(atlas, "chest_b_", 3);
        DolphinSprites(atlas, "shark_turn_", 3);
        DolphinSprites(atlas, "shark_swin_", 2);
        DolphinSprites(atlas, "bonus_oceanStar_", 3);
        DolphinSprites(atlas, "bonus_dolphin_swin_", 2);
        DolphinSprites(atlas, "bonus_dolphin_happy_", 3);
        for (int id = 1; id <= 5; id++) DolphinSprites(atlas, "bonus_icon" + id + "_", 2);
        UIFont white = Add<UIFont>(DBG + "Fonts/White"), red = Add<UIFont>(DBG + "Fonts/Red");
        Dolphin_YouWinHnd youWin = DolphinYouWin(DBG + "YouWin");
        Dolphin_BonusCtrl bonus = Add<Dolphin_BonusCtrl>(DBG + "Game");
        bonus.m_youWinHnd = youWin;
        bonus.m_topBar = GameTopBar(DBG + "TopBar");
        Add<UISprite>(DBG + "Black");
        bonus.m_tweenBK = Add<TweenAlpha>(DBG + "Black");
        bonus.m_goBonusStart = Obj(DBG + "BonusStart");
        bonus.m_btnStart = Add<UIButton>(DBG + "StartBtn/Start");
        bonus.m_btnStart.onClick.Add(new EventDelegate(bonus, "onStartClick"));
        bonus.m_btnTake = Add<UIButton>(DBG + "TakeBtn");
        bonus.m_btnTake.onClick.Add(new EventDelegate(bonus, "onTakeClick"));
        bonus.m_psNextBubble = Add<ParticleSystem>(DBG + "NextBubble");
        bonus.m_psChgBubble = Add<ParticleSystem>(DBG + "ChgBubble");

        bonus.m_barHnd = Add<Dolphin_BonusLowerPartHnd>(DBG + "Bar");
        bonus.m_barHnd.m_txtBet = Label(DBG + "Bar/Bet", "");
        bonus.m_barHnd.m_btnBetI = Add<UIButton>(DBG + "Bar/BetI");
        bonus.m_barHnd.m_btnBetD = Add<UIButton>(DBG + "Bar/BetD");
        bonus.m_barHnd.m_txtTotalBet = Label(DBG + "Bar/TotalBet", "");
        bonus.m_barHnd.m_numaniWin = DolphinNumber(DBG + "Bar/Win");

        bonus.m_DolphinHnd = Add<Dolphin_BonusDolphinHnd>(DBG + "Dolphin");
        Add<UISprite>(DBG + "Dolphin").atlas = atlas;
        Add<iG_UISpriteAnimation>(DBG + "Dolphin").m_Prefix = "bonus_dolphin_swin_";
        Add<TweenAlpha>(DBG + "Dolphin");

        bonus.m_vecChestHnd = new List<Dolphin_BonusChestHnd>();
        for (int i = 0; i < 6; i++)
        {
            string c = DBG + "Chests/Chest" + i;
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

        bonus.m_stgAllHnd = Add<Dolphin_BonusStageAllHnd>(DBG + "Stages");
        bonus.m_stgAllHnd.m_vecStageHnd = new List<Dolphin_BonusStageHnd>();
        for (int i = 0; i < 5; i++)
        {
            string st = DBG + "Stages/Stage" + i;
            Dolphin_BonusStageHnd stage = Add<Dolphin_BonusStageHnd>(st);
            stage.m_aniBg = Add<iG_UISpriteAnimation>(st + "/Bg");
            stage.m_sptStageTitle = Add<UISprite>(st + "/Title");
            stage.m_txtOdds = Label(st + "/Odds", "");
            stage.m_aniStar = Add<iG_UISpriteAnimation>(st + "/Star");
            stage.m_fontW = white;
            stage.m_fontR = red;
            bonus.m_stgAllHnd.m_vecStageHnd.Add(stage);
        }

        bonus.m_winSymbolHnd = Add<Dolphin_BonusWinSymbolAllHnd>(DBG + "PayTable");
        bonus.m_winSymbolHnd.m_vecSymbolHnd = new List<Dolphin_BonusWinSymbolHnd>();
        for (int i = 0; i < 5; i++)
        {
            string p = DBG + "PayTable/Symbol" + (i + 1);
            Dolphin_BonusWinSymbolHnd symbol = Add<Dolphin_BonusWinSymbolHnd>(p);
            symbol.m_txt = Label(p + "/Odds", "");
            Add<UISprite>(p + "/Icon").atlas = atlas;
            symbol.m_aniSymbol = Add<iG_UISpriteAnimation>(p + "/Icon");
            symbol.m_fontW = white;
            symbol.m_fontR = red;
            bonus.m_winSymbolHnd.m_vecSymbolHnd.Add(symbol);
        }

        bonus.m_timesHnd = Add<Dolphin_BonusTimesAllHnd>(DBG + "Lives");
        bonus.m_timesHnd.m_iFlashTimes = 3;
        bonus.m_timesHnd.m_vecTimesHnd = new List<Dolphin_BonusTimesHnd>();
        for (int i = 0; i < 3; i++)
        {
            Add<UISprite>(DBG + "Lives/Life" + i);
            Dolphin_BonusTimesHnd life = Add<Dolphin_BonusTimesHnd>(DBG + "Lives/Life" + i);
            life.m_vecAniName = new List<string> { "life_00", "life_01" };
            bonus.m_timesHnd.m_vecTimesHnd.Add(life);
        }

        Dolphin_BonusSoundMgr snd = Add<Dolphin_BonusSoundMgr>(DBG + "Sound");
        snd.m_vecSnd = new List<AudioSource>();
        for (int k = 0; k < 17; k++)
        {
            snd.m_vecSnd.Add(Add<AudioSource>(DBG + "Sound/" + k));
            snd.m_vecSnd[k].clip = DolphinClip("BONUS_" + k);
        }
    }

    // one atlas of placeholder sprites: each animation's frames are its prefix and 00, 01, ...
    static UIAtlas DolphinAtlas(string prefix, int frames)
    {
        UIAtlas atlas = Add<UIAtlas>("DolphinAtlas");
        DolphinSprites(atlas, prefix, frames);
        return atlas;
    }

    static void DolphinSprites(UIAtlas atlas, string prefix, int frames)
    {
        for (int i = 0; i < frames; i++) atlas.spriteList.Add(new UISpriteData { name = prefix + i.ToString("d2") });
    }

    static AudioClip DolphinClip(string name) { return Resources.Load<AudioClip>("Dolphin/" + name); }

    static IG_NumberAnimation DolphinNumber(string path) { return Label(path, "0").gameObject.AddComponent<IG_NumberAnimation>(); }

    static Dolphin_YouWinHnd DolphinYouWin(string path)
    {
        Dolphin_YouWinHnd youWin = Add<Dolphin_YouWinHnd>(path);
        youWin.m_objWord = Obj(path + "/Word");
        youWin.m_numAniWin = DolphinNumber(path + "/Win");
        return youWin;
    }
}
