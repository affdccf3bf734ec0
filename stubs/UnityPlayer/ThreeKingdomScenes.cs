// Stand-in for the Unity player: the ThreeKingdom slot's scene, the objects its scripts drive and the Inspector values they read.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the ThreeKingdom scene: the global resource's bars, sound manager, 15 reels, result
    /// boxes and lines, big-win and feature-entry effects, and info and cheat panels. The main,
    /// fever and bonus controllers go on the root object last, and TKBonus returns the bonus
    /// panel's root so the main game and the resource both hold it. Effects that the game reveals
    /// later start inactive through TKHidden.
    /// </summary>
    const string TK = "ThreeKingdom/";

    // "ThreeKingdomsMainGame": the main game, its fever and its bonus machine in one scene
    static partial void ThreeKingdomsScene()
    {
        if (GameObject.Find("SoundManager") == null) SoundManager();
        var res = Add<ThreeKingdom_GlobalResource>("ThreeKingdom");
        res.TopBar = GameTopBar(TK + "TopBar");
        res.SlotBar = GameSlotBar(TK + "SlotBar", 5, 10, 15, 20);
        res.SndMgr = Add<ThreeKingdom_SoundMgr>("ThreeKingdom");
        res.SndMgr.acMain_LienSnd = new List<AudioClip>(new AudioClip[10]);
        res.SpinReelCtrl = Add<TKSpinReelGroupCtrl>(TK + "Reels");
        res.SpinReelCtrl.goReelGroupData = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            string cell = TK + "Reels/Reel" + i.ToString("00") + "/";
            TKBaseSingleReelCtrl reel = Add<TKBaseSingleReelCtrl>(cell);
            Add<UIPanel>(cell).baseClipRegion = new Vector4(0, 0, 128, 128);
            reel.ctrlReelScript = new UISprite[5];
            for (int s = 0; s < 5; s++) reel.ctrlReelScript[s] = Add<UISprite>(cell + "Symbol" + s);
            reel.ctrlFakeSpinSprite = Add<UISprite>(cell + "Fake");
            reel.ctrlBonusSymbolEft = TKHidden<UISpriteAnimation>(cell + "BonusEft");
            reel.ctrlWildSymbolEft = TKHidden<UISpriteAnimation>(cell + "WildEft");
            res.SpinReelCtrl.goReelGroupData[i] = reel.gameObject;
        }

        res.ShowResultMgr = Add<ThreeKingdom_ShowResultMgr>(TK + "Result");
        res.ShowResultMgr.m_ReelGroupCtrl = res.SpinReelCtrl;
        var boxes = res.ShowResultMgr.m_FrameBox = Add<TKFrameBoxEffectGroupCtrl>(TK + "Result/Boxes");
        boxes.aryBoxGroup = new TKSingleBoxEffect[15];
        for (int i = 0; i < 15; i++)
        {
            string box = TK + "Result/Boxes/Box" + i.ToString("00");
            boxes.aryBoxGroup[i] = Add<TKSingleBoxEffect>(box);
            boxes.aryBoxGroup[i].m_HitBox = TKHidden<UISprite>(box + "/Hit").gameObject;
            boxes.aryBoxGroup[i].m_FullTrigger = TKHidden<UISprite>(box + "/FullTrigger").gameObject;
        }
        var lines = res.ShowResultMgr.m_LineDraw = Add<TKLineDrawGroupCtrl>(TK + "Result/Lines");
        var marks = res.ShowResultMgr.m_LineNumMark = Add<TKSingleLineMarkGroupCtrl>(TK + "Result/Marks");
        lines.m_vecGoLine = new List<GameObject>();
        marks.aryLineMark = new UISprite[9];
        for (int i = 0; i < 9; i++)
        {
            lines.m_vecGoLine.Add(TKHidden<UISprite>(TK + "Result/Lines/Line" + i).gameObject);
            marks.aryLineMark[i] = Add<UISprite>(TK + "Result/Marks/Mark" + i);
        }

        res.BigWinHnd = Add<TKBigWinNumberCtrl>(TK + "BigWin");
        res.BigWinHnd.m_WinMark = Obj(TK + "BigWin/Mark");
        res.BigWinHnd.m_WinMark_Scale_Script = Add<TweenScale>(TK + "BigWin/Mark");
        res.BigWinHnd.m_BigNumber = Obj(TK + "BigWin/Number");
        res.BigWinHnd.m_BigNumber_Scale_Script = Add<TweenScale>(TK + "BigWin/Number");
        res.BigWinHnd.m_LableValue = Label(TK + "BigWin/Number/Label", "0");
        res.FeatureEntryHnd = Add<TKFeatureEntryTitleCtrl>(TK + "FeatureEntry");
        res.FeatureEntryHnd.m_Fever_Entry = Obj(TK + "FeatureEntry/Fever");
        res.FeatureEntryHnd.m_Fever_Rotation_Script = Add<TweenRotation>(TK + "FeatureEntry/Fever");
        res.FeatureEntryHnd.m_Bonus_Entry = Obj(TK + "FeatureEntry/Bonus");
        res.FeatureEntryHnd.m_Bonus_Scale_Script = Add<TweenScale>(TK + "FeatureEntry/Bonus");

        res.InfoHnd = Add<TKInfoCtrl>(TK + "Info");
        res.InfoHnd.m_goInfo = Obj(TK + "Info/Panel");
        res.InfoHnd.m_vecGoPage = new List<GameObject> { Obj(TK + "Info/Panel/Page1") };
        GameButton<TKInfoBtn>(TK + "Info/Panel/CloseBtn").m_Info = res.InfoHnd.m_goInfo;

        res.CheatKeyHnd = Add<ThreeKingdom_CheatKeyHnd>(TK + "Cheat");
        res.CheatKeyHnd.m_cheatPanel = Add<IG_CheatPanel>(TK + "Cheat/CheatPanel");
        GameButton<IG_CheatBtn>(TK + "Cheat/CheatPanel/CheatBtn");
        Obj(TK + "Cheat/CheatPanel/CheatBtn/MenuBg");
        GameButton<IG_CheatItemBtn>(TK + "Cheat/CheatPanel/CheatBtn/Item");
        Label(TK + "Cheat/CheatPanel/CheatBtn/Item/Label", "");

        var main = Add<ThreeKingdom_MainGame>("ThreeKingdom");
        Add<ThreeKingdom_FeverGame>("ThreeKingdom");
        main.m_goBonusPanel = res.m_goBonusGame = TKBonus(Add<ThreeKingdom_BonusCtrl>("ThreeKingdom"), TK + "Bonus/");
    }

    // the bonus machine's panel: 28 lamps, the general, 10 stages, the odds and 3 lives
    static GameObject TKBonus(ThreeKingdom_BonusCtrl bonus, string p)
    {
        bonus.m_BonusLampCtrl = Add<TKBonusLampGroupCtrl>(p + "Lamps");
        bonus.m_BonusLampCtrl.goLampGroup = new GameObject[28];
        for (int i = 0; i < 28; i++)
        {
            string lamp = p + "Lamps/Lamp" + i.ToString("00");
            Add<UISprite>(lamp);
            Add<TKBonusSingleLampCtrl>(lamp).m_UILable_Script = Label(lamp + "/Odds", "");
            bonus.m_BonusLampCtrl.goLampGroup[i] = Obj(lamp);
        }
        Add<UISprite>(p + "Master");
        bonus.m_BonusMasterCtrl = Add<TKBonusMasterCtrl>(p + "Master");
        bonus.m_BonusStageCtrl = Add<TKBonusStageGroupCtrl>(p + "Stages");
        bonus.m_BonusStageCtrl.aryStageCtrlGroup = new TKBonusSingleState[10];
        for (int i = 0; i < 10; i++)
        {
            TKBonusSingleState stage = bonus.m_BonusStageCtrl.aryStageCtrlGroup[i] = Add<TKBonusSingleState>(p + "Stages/Stage" + i);
            stage.goSpriteNormal = Add<UISprite>(p + "Stages/Stage" + i + "/Normal").gameObject;
            stage.goSpritePass = Add<UISprite>(p + "Stages/Stage" + i + "/Pass").gameObject;
        }
        bonus.m_BonusBigOddsCtrl = Add<TKBonusBigOdds>(p + "Odds");
        bonus.m_BonusBigOddsCtrl.goBigScale = Obj(p + "Odds/Big");
        bonus.m_BonusBigOddsCtrl.twScaleForBig = Add<TweenScale>(p + "Odds/Big");
        bonus.m_BonusBigOddsCtrl.m_Label_BigOdds_Script = Label(p + "Odds/Big/Label", "");
        bonus.m_BonusBigOddsCtrl.goNormalScale = Obj(p + "Odds/Normal");
        bonus.m_BonusBigOddsCtrl.twScaleForNormal = Add<TweenScale>(p + "Odds/Normal");
        bonus.m_BonusBigOddsCtrl.m_Label_NormalOdds_Script = Label(p + "Odds/Normal/Label", "");
        bonus.m_BonusLifeCtrl = Add<TKBonusLife>(p + "Life");
        bonus.m_BonusLifeCtrl.m_LifeInfo = new UISprite[3];
        for (int i = 0; i < 3; i++) bonus.m_BonusLifeCtrl.m_LifeInfo[i] = Add<UISprite>(p + "Life/Life" + i);
        return Obj(p.TrimEnd('/'));
    }

    // an effect that the scene holds hidden until the game shows it
    static T TKHidden<T>(string path) where T : Component
    {
        T c = Add<T>(path);
        c.gameObject.SetActive(false);
        return c;
    }
}
