// Stand-in for the Unity player: the "Monkey3D" scene's objects and Inspector values (art and sound are blank placeholders).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    const string M3D = "UI Root/";

    static partial void Monkey3DScene()
    {
        if (GameObject.Find("SoundManager") == null) SoundManager();
        UISprite Sprite(string path) { return Add<UISprite>(M3D + path); }
        UIButton Button(string path) { Add<BoxCollider>(M3D + path); return Add<UIButton>(M3D + path); }
        // a sprite animation plays the atlas's frames named after its prefix (two frames each here)
        iG_UISpriteAnimation Ani(string path, params string[] prefixes)
        {
            UISprite sprite = Sprite(path);
            sprite.atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            foreach (string p in prefixes) sprite.atlas.spriteList.AddRange(new[] { new UISpriteData { name = p + "01" }, new UISpriteData { name = p + "02" } });
            return Add<iG_UISpriteAnimation>(M3D + path);
        }

        GameObject game = Obj(M3D + "Game");
        Monkey3D_MainGame main = game.AddComponent<Monkey3D_MainGame>();
        main.m_stateWait = game.AddComponent<LanraLix_StateWait>();
        main.m_stateBetting = game.AddComponent<LanraLix_StateBetting>();
        main.m_statePlay = game.AddComponent<LanraLix_StatePlay>();
        main.m_stateResult = game.AddComponent<LanraLix_StateResult>();
        game.AddComponent<Monkey3D_GameData>();
        Monkey3D_SoundMgr snd = game.AddComponent<Monkey3D_SoundMgr>();
        snd.BGM_NORMAL = new List<AudioClip>();
        snd.NOR_SE_BET = new List<AudioClip>();
        snd.FT_VOICE_MONKEY = new List<AudioClip>();
        for (int i = 1; i <= 6; i++)
        {
            snd.BGM_NORMAL.Add(Resources.Load<AudioClip>("Monkey3D/BGM_NORMAL" + i));
            snd.NOR_SE_BET.Add(Resources.Load<AudioClip>("Monkey3D/NOR_SE_BET" + i));
        }
        snd.FT_VOICE_MONKEY.Add(Resources.Load<AudioClip>("Monkey3D/FT_VOICE_MONKEY"));
        // GetFields() returns only public fields, so an AudioClip field that is private and marked
        // SerializeField, which Unity would fill from the scene, stays unset here, and m_clipBgm
        // is skipped as well.
        foreach (FieldInfo f in typeof(Monkey3D_SoundMgr).GetFields())
            if (f.FieldType == typeof(AudioClip) && f.Name != "m_clipBgm") f.SetValue(snd, Resources.Load<AudioClip>("Monkey3D/" + f.Name));

        string top = "TopBar/";
        Label(M3D + top + "Credit/Number", "0").gameObject.AddComponent<IG_NumberAnimation>();
        Button(top + "HomeBtn").gameObject.AddComponent<IG_TopBarHomeBtn>();
        Button(top + "InfoBtn").gameObject.AddComponent<IG_TopBarInfoBtn>();
        Button(top + "Speaker/OnBtn").gameObject.AddComponent<IG_TopBarSpeakerBtn>();
        Button(top + "Speaker/OffBtn").gameObject.AddComponent<IG_TopBarSpeakerBtn>();
        string bar = M3D + "SlotBar/";
        Label(bar + "Play/Label", "");
        Label(bar + "TotalPlay/Label", "");
        Label(bar + "Win/Label", "0").gameObject.AddComponent<IG_NumberAnimation>();
        Button("SlotBar/Play/Negative").gameObject.AddComponent<IG_SlotBarNegativeBtn>();
        Button("SlotBar/Play/Positive").gameObject.AddComponent<IG_SlotBarPositiveBtn>();
        Button("SlotBar/SpinBtn").gameObject.AddComponent<IG_SlotBarSpinBtn>();
        Button("SlotBar/StartBtn").gameObject.AddComponent<IG_SlotBarStartBtn>();
        Button("SlotBar/AutoSpinBtn").gameObject.AddComponent<IG_SlotBarAutoSpinBtn>();
        Label(bar + "AutoSpinBtn/Label", "");
        Button("SlotBar/TakeBtn").gameObject.AddComponent<IG_SlotBarTakeBtn>();
        for (int i = 1; i <= 4; i++) Add<IG_SlotBarSpinNumBtn>(bar + "AutoSpinPanel/Spin" + i + "Btn").m_iSpinNumber = i * 5;

        iG_ShowInfoHnd info = Add<iG_ShowInfoHnd>(M3D + "Info");
        info.m_goInfo = Obj(M3D + "Info/Panel");
        info.m_vecGoPage = new List<GameObject> { Obj(M3D + "Info/Panel/Page1") };
        Obj(M3D + "WaitNextRound");
        Add<UITexture>(M3D + "Background");
        Add<LanraLix_BackgroundHnd>(M3D + "Background").m_textureBg = Obj(M3D + "Background").GetComponent<UITexture>();

        // the 24 lights in a ring, in bet-id order twice (BetBtnMgr takes a light's area as position % 12)
        LanraLix_MerryLightHnd merry = Add<LanraLix_MerryLightHnd>(M3D + "Merry");
        merry.m_vecLightHnd = new List<LanraLix_LightHnd>();
        for (int i = 0; i < 24; i++)
        {
            string p = "Merry/Light" + i + "/";
            LanraLix_LightHnd light = Add<LanraLix_LightHnd>(M3D + p.TrimEnd('/'));
            light.transform.localPosition = new Vector3(300 * Mathf.Cos(i * Mathf.PI / 12), 300 * Mathf.Sin(i * Mathf.PI / 12), 0);
            light.m_BgColor = (LanraLix_LightHnd.LightBgColor)(i % 3);
            light.m_sptBg = Sprite(p + "ColorBg");
            light.m_sptPeople = Sprite(p + "People");
            light.m_goShine = Obj(M3D + p + "Shine");
            light.m_sptAlphaLight = Sprite(p + "AlphaLight");
            merry.m_vecLightHnd.Add(light);
        }
        merry.m_vecfStartSpeed = merry.m_vecfAwardStSpeed = new List<float> { 0.1f, 0.05f };
        merry.m_vecfEndSpeed = merry.m_vecfAwardEdSpeed = new List<float> { 0.1f, 0.2f, 0.3f, 0.5f };
        merry.m_fRunSpeed = 0.02f;
        LanraLix_BaccaratHnd bac = Add<LanraLix_BaccaratHnd>(M3D + "Merry/Baccarat");
        bac.m_spt = Sprite("Merry/Baccarat/Sprite");
        bac.m_szBank = "Baccarat_B";
        bac.m_szTie = "Baccarat_T";
        bac.m_szPlayer = "Baccarat_P";

        string bp = "BetPanel/Panel/";
        LanraLix_BetPanelMgr betPanel = Add<LanraLix_BetPanelMgr>(M3D + "BetPanel");
        betPanel.m_panelBlackScr = Add<UIPanel>(M3D + "BetPanel/BlackScr");
        betPanel.m_panelBetPanel = Add<UIPanel>(M3D + "BetPanel/Panel");
        betPanel.m_historyHnd = Add<LanraLix_HistoryAllHnd>(M3D + bp + "History");
        betPanel.m_historyHnd.m_vecHistoryHnd = new List<LanraLix_HistoryHnd>();
        for (int i = 0; i < 10; i++)
        {
            string p = bp + "History/" + i + "/";
            LanraLix_HistoryHnd h = Add<LanraLix_HistoryHnd>(M3D + p.TrimEnd('/'));
            h.m_sptBaccarat = Sprite(p + "Baccarat");
            h.m_norInfo = new LanraLix_HistoryHnd.NormalInfo { m_go = Obj(M3D + p + "Nor"), m_sptBg = Sprite(p + "Nor/Bg"), m_sptPeople = Sprite(p + "Nor/People") };
            h.m_goSpl = Obj(M3D + p + "Spl");
            h.m_sptSpecial = Sprite(p + "Spl/Sprite");
            betPanel.m_historyHnd.m_vecHistoryHnd.Add(h);
        }
        // the 15 bet areas in server order: 0-11 character × colour, 12 tie, 13 banker, 14 player
        LanraLix_BetBtnMgr areas = Add<LanraLix_BetBtnMgr>(M3D + bp + "Areas");
        areas.m_vecBetBtn = new List<LanraLix_BetBtnHnd>();
        areas.m_vecEfft = new List<LanraLix_BetShineEfftHnd>();
        for (int i = 0; i < 15; i++)
        {
            string p = bp + "Areas/" + i + "/";
            Add<BoxCollider>(M3D + p.TrimEnd('/'));
            LanraLix_BetBtnHnd area = Add<LanraLix_BetBtnHnd>(M3D + p.TrimEnd('/'));
            area.m_sptBg = Sprite(p + "Bg");
            area.m_sptSymbol = Sprite(p + "Symbol");
            area.m_txtOdds = Label(M3D + p + "Odds", "");
            area.m_txtBet = Label(M3D + p + "Bet", "");
            area.m_Btn = Add<LanraLix_UIBetBtn>(M3D + p.TrimEnd('/'));
            LanraLix_BetShineEfftHnd shine = Add<LanraLix_BetShineEfftHnd>(M3D + p + "Shine");
            shine.m_sptBg = Sprite(p + "Shine/Bg");
            shine.m_twAlphaFrame = Add<TweenAlpha>(M3D + p + "Shine/Frame");
            areas.m_vecBetBtn.Add(area);
            areas.m_vecEfft.Add(shine);
        }
        betPanel.m_betBtnMgr = areas;
        LanraLix_BetBarBtnMgr betBar = Add<LanraLix_BetBarBtnMgr>(M3D + bp + "Bar");
        betBar.m_btnRebet = Button(bp + "Bar/ReBet");
        betBar.m_btnClear = Button(bp + "Bar/Clear");
        betBar.m_btnUnitBtn = Button(bp + "Bar/Unit");
        betBar.m_btnConfirm = Button(bp + "Bar/Confirm");
        betBar.m_txtBetUnit = Label(M3D + bp + "Bar/Unit/Label", "");
        betBar.m_txtTotalBet = Label(M3D + bp + "Bar/TotalBet", "");
        betBar.m_goMsg = Obj(M3D + bp + "Bar/Msg");
        betBar.m_txtMsg = Label(M3D + bp + "Bar/Msg/Label", "");
        betPanel.m_betBarMgr = betBar;
        LanraLix_CountDownHnd cd = Add<LanraLix_CountDownHnd>(M3D + bp + "CountDown");
        cd.m_txtNum = Label(M3D + bp + "CountDown/Num", "");
        cd.m_fontRed = Add<UIFont>(M3D + "Fonts/Red");
        cd.m_fontBlue = Add<UIFont>(M3D + "Fonts/Blue");
        betPanel.m_cdHnd = cd;
        betPanel.m_txtRoomID = Label(M3D + bp + "RoomID", "");
        betPanel.m_txtMachineID = Label(M3D + bp + "MachineID", "");
        betPanel.m_goResultTitle = Obj(M3D + bp + "ResultTitle");

        LanraLix_WheelHnd wheel = Add<LanraLix_WheelHnd>(M3D + "Wheel");
        wheel.m_goWheelAll = Obj(M3D + "Wheel/All");
        wheel.m_vecTwAlpha = new List<TweenAlpha> { Add<TweenAlpha>(M3D + "Wheel/All") };
        wheel.m_vecStDis = new List<float> { 10, 20 };
        wheel.m_fLoopDis = 25;
        wheel.m_vecStopDis = new List<float> { 20, 10 };
        wheel.m_vecEndDis = new List<float> { 5, -5 };
        wheel.m_fPreReelDelay = 0.3f;
        wheel.m_vecReelCtrl = new List<LanraLix_ReelCtrl>();
        wheel.m_WheelFrameHnd = Add<LanraLix_WheelFrameHnd>(M3D + "Wheel/Frames");
        wheel.m_WheelFrameHnd.m_vecFrame = new List<LanraLix_WheelFrameS>();
        for (int i = 0; i < 3; i++)
        {
            string p = "Wheel/All/Reel" + i, f = "Wheel/Frames/" + i;
            Add<UIGrid>(M3D + p).cellHeight = 100;
            LanraLix_ReelCtrl reel = Add<LanraLix_ReelCtrl>(M3D + p);
            reel.m_vecSptReel = new List<UISprite> { Sprite(p + "/A"), Sprite(p + "/B"), Sprite(p + "/C") };
            wheel.m_vecReelCtrl.Add(reel);
            LanraLix_WheelFrameS frame = Add<LanraLix_WheelFrameS>(M3D + f);
            frame.m_go = Obj(M3D + f + "/Box");
            Add<TweenScale>(M3D + f + "/Box").duration = 0.2f;
            TweenAlpha flash = Add<TweenAlpha>(M3D + f + "/Box");
            flash.duration = 0.2f;
            flash.eventReceiver = frame.gameObject;
            flash.callWhenFinished = "onAlphaOK";
            wheel.m_WheelFrameHnd.m_vecFrame.Add(frame);
        }

        // the monkey's flights: NORMAL and SPEED_UP_LOOP loop, SPEED_UP speeds into the loop, SPEED_DOWN back to NORMAL, INTO_BATTLE leaves the stage
        LanraLix_MonkeyFlyHnd fly = Add<LanraLix_MonkeyFlyHnd>(M3D + "MonkeyFly");
        fly.m_aniMonkey = Ani("MonkeyFly/Monkey", "Normal", "Up", "Loop", "Down", "Battle");
        fly.m_shadow = Add<LanraLix_MonkeyFlyShadow>(M3D + "MonkeyFly/Shadow");
        fly.m_shadow.m_aniShadow = Ani("MonkeyFly/Shadow/Sprite", "ShadowStart", "ShadowLoop");
        fly.m_shadow.m_szStartName = "ShadowStart";
        fly.m_shadow.m_szLoopName = "ShadowLoop";
        fly.m_vecFlyStuInfo = new List<LanraLix_MonkeyFlyHnd.FlyStuInfo>();
        foreach (var s in new[] { new { stu = LanraLix_MonkeyFlyHnd.FlyStu.NORMAL, name = "Normal", next = LanraLix_MonkeyFlyHnd.FlyStu.NORMAL },
            new { stu = LanraLix_MonkeyFlyHnd.FlyStu.SPEED_UP, name = "Up", next = LanraLix_MonkeyFlyHnd.FlyStu.SPEED_UP_LOOP },
            new { stu = LanraLix_MonkeyFlyHnd.FlyStu.SPEED_UP_LOOP, name = "Loop", next = LanraLix_MonkeyFlyHnd.FlyStu.SPEED_UP_LOOP },
            new { stu = LanraLix_MonkeyFlyHnd.FlyStu.SPEED_DOWN, name = "Down", next = LanraLix_MonkeyFlyHnd.FlyStu.NORMAL },
            new { stu = LanraLix_MonkeyFlyHnd.FlyStu.INTO_BATTLE, name = "Battle", next = LanraLix_MonkeyFlyHnd.FlyStu.NONE } })
            fly.m_vecFlyStuInfo.Add(new LanraLix_MonkeyFlyHnd.FlyStuInfo { m_fsStu = s.stu, m_szName = s.name, m_fsNextStu = s.next, m_bShadow = s.name == "Up" || s.name == "Loop" });

        LanraLix_AwardFrameHnd award = Add<LanraLix_AwardFrameHnd>(M3D + "Award");
        award.m_panel = Add<UIPanel>(M3D + "Award/Panel");
        award.m_norHnd = Add<LanraLix_AwardNorHnd>(M3D + "Award/Panel/Nor");
        award.m_norHnd.m_sptBg = Sprite("Award/Panel/Nor/Bg");
        award.m_norHnd.m_sptPeople = Sprite("Award/Panel/Nor/People");
        award.m_norHnd.m_sptFrame = Sprite("Award/Panel/Nor/Frame");
        award.m_norHnd.m_txtUp = Label(M3D + "Award/Panel/Nor/Up", "");
        award.m_norHnd.m_txtDown = Label(M3D + "Award/Panel/Nor/Down", "");
        award.m_norHnd.m_sptEfft = Sprite("Award/Panel/Nor/Efft");
        award.m_splHnd = Add<LanraLix_AwardSplHnd>(M3D + "Award/Panel/Spl");
        award.m_splHnd.m_sptBg = Sprite("Award/Panel/Spl/Bg");
        award.m_splHnd.m_sptWord = Sprite("Award/Panel/Spl/Word");
        award.m_splHnd.m_sptEfft = Sprite("Award/Panel/Spl/Efft");
        LanraLix_AwardShootMgr shoot = Add<LanraLix_AwardShootMgr>(M3D + "AwardShoot");
        shoot.m_vecShootBall = new List<LanraLix_AwardShootBall>();
        shoot.m_vecLightEfft = new List<iG_UISpriteAnimation>();
        for (int i = 0; i < 24; i++)
        {
            shoot.m_vecShootBall.Add(Add<LanraLix_AwardShootBall>(M3D + "AwardShoot/Ball" + i));
            shoot.m_vecLightEfft.Add(Ani("AwardShoot/LightEfft" + i, "LightEfft"));
        }
        shoot.m_ScaleBall = Add<LanraLix_AwardScaleBall>(M3D + "AwardShoot/ScaleBall");
        shoot.m_aniEfftBg = Ani("AwardShoot/EfftBg", "EfftBg");
        LanraLix_AwardFullScrHnd full = Add<LanraLix_AwardFullScrHnd>(M3D + "AwardFullScr");
        full.m_sptWord = Sprite("AwardFullScr/Word");
        full.m_aniBg = Ani("AwardFullScr/Bg", "FullScrBg");
        LanraLix_BonusNumHnd bonus = Add<LanraLix_BonusNumHnd>(M3D + "Bonus");
        bonus.m_panelBonus = Add<UIPanel>(M3D + "Bonus/Panel");
        bonus.m_aniBg = Ani("Bonus/Panel/Bg", "BonusBg");
        bonus.m_txtNum = Label(M3D + "Bonus/Panel/Num", "");
        Add<LanraLix_ChgStageAniHnd>(M3D + "ChgStage").m_Ani = Ani("ChgStage/Ani", "ChgStage");

        // the fight cut-scene: FightResourceManager finds "65_Fight/..." under "UI Root"; the enemies stand under Left by their ObjectName
        LanraLix_FightMgr fightMgr = Add<LanraLix_FightMgr>(M3D + "Fight");
        FightGameFlow fight = Add<FightGameFlow>(M3D + "FightScript");
        // Every public AnimationCurve field gets the same linear curve from 0 to 1 over 0.2,
        // whereas Unity gives each field the curve saved with the scene; private serialized curves
        // are left unset.
        foreach (FieldInfo f in typeof(FightGameFlow).GetFields())
            if (f.FieldType == typeof(AnimationCurve)) f.SetValue(fight, AnimationCurve.Linear(0f, 0f, 0.2f, 1f));
        fight.AudioMusic = new AudioClip[System.Enum.GetValues(typeof(State_Sound.eSoundKind)).Length];
        for (int i = 0; i < fight.AudioMusic.Length; i++) fight.AudioMusic[i] = Resources.Load<AudioClip>("Fight/" + (State_Sound.eSoundKind)i);
        fightMgr.m_fightHnd = fight;
        fightMgr.m_panelFight = Add<UIPanel>(M3D + "65_Fight");
        string fp = "65_Fight/";
        foreach (string s in new[] { "Right/Body", "Right/IcePanel", "Right/Rift", "Right/Flash", "Left/Rift", "Left/Flash", "VS", "Poison", "Wind", "MonkeyCollision", "EnemyCollision", "WinPanel", "IcePanel" })
            Sprite(fp + s);
        foreach (string s in new[] { "ThreeEye", "Dragon", "Princess", "Spider" }) Sprite(fp + "Left/" + s);
        for (int i = 1; i <= 7; i++)
        {
            if (i < 7) Sprite(fp + "Left/Star" + i);
            Sprite(fp + "Right/Star" + i);
            Sprite(fp + "StickPanel/Stick" + i);
            Sprite(fp + "StickPanel/Stick" + i + "/Effect");
        }
        Sprite(fp + "Right/ThreePanel/Wind");
        // Big_Curve is an empty array here, where Unity would fill it with the curves saved in the
        // scene.
        Sprite(fp + "Right/Fire").gameObject.AddComponent<FireScript>().Big_Curve = new AnimationCurve[0];
        Add<IceScript>(M3D + fp + "IcePanel");

        LanraLix_GlobalResource res = Add<LanraLix_GlobalResource>(M3D + "GlobalResource");
        res.TopBar = Add<IG_TopBar>(M3D + "TopBar");
        res.SlotBar = Add<IG_SlotBar>(M3D + "SlotBar");
        res.InfoHnd = info;
        res.m_goWaitNextRound = Obj(M3D + "WaitNextRound");
        res.MerryLightHnd = merry;
        res.BaccaratHnd = bac;
        res.BetPanelMgr = betPanel;
        res.WheelHnd = wheel;
        res.MonkeyFlyHnd = fly;
        res.AwardFrameHnd = award;
        res.AwardShootMgr = shoot;
        res.AwardFullScrHnd = full;
        res.BackgroundHnd = Obj(M3D + "Background").GetComponent<LanraLix_BackgroundHnd>();
        res.FightMgr = fightMgr;
        res.BonusNumHnd = bonus;
        res.ChgStgAniHnd = Obj(M3D + "ChgStage").GetComponent<LanraLix_ChgStageAniHnd>();
        res.SndMgr = snd;
        res.TimeOutChk = game.AddComponent<Monkey3D_TimeOutChk>();
    }
}
