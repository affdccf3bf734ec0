// Stand-in for the Unity player: SicBo's scene, named after its root script "GameFlow": the objects and Inspector values its jobs reach.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds SicBo's scene, starting with the GameFlow object and its sound, camera, dice, timer
    /// and banner references, then the chips and bet areas, the numbers and table limits, the
    /// buttons and the result panel, each wired back into GameFlow. Bet-area names are the BET_ID
    /// field names without their first seven characters. "Prefabs" is removed from s_roots only
    /// after every helper has built its chip and atlas objects under it.
    /// </summary>
    const string SICBO = "UI Root (2D)/Camera/Anchor/Panel/";

    // the scene holds the shell too (GameEngine, its sound objects), which SicBo plays through; "Prefabs" (chips, atlases) stays out of the scene
    static partial void SicBoScene()
    {
        SoundManager();
        MainEntry();
        string set = SICBO + "UI Set/";
        GameFlow flow = Add<GameFlow>("GameFlow");
        flow.m_UI_Set = Obj(set);
        flow.timerCallBackFunc = Add<TimerCallBackFunc>("TimerCallBackFunc");
        flow.soundsCtrl = Add<SoundsController>("SoundController");
        flow.soundsCtrl.WavSounds = new[] { new AudioClip { name = "ChipOne" }, new AudioClip { name = "ChipMore" } };
        flow.musicCtrl = Add<MusicController>("MusicController");
        flow.Camera3D = Obj("Camera3D");
        flow.CameraAnimation = Add<Animation>("Camera3D");
        flow.woman = Add<Animation2DPlus>("Woman");
        Add<MeshRenderer>("Woman");
        flow.diceCup = Obj("DiceCup");
        flow.DiceController = Add<GameDiceController>("DiceCup");
        flow.DiceController.DiceSprite = new[] { Add<UISprite>("DiceCup/Dice1"), Add<UISprite>("DiceCup/Dice2"), Add<UISprite>("DiceCup/Dice3") };
        flow.showTime = Label(SICBO + "Time", "0");
        flow.showTimeColors = new[] { Color.blue, new Color(1f, 0.5f, 0f), Color.red };
        flow.showTime_Blue = Obj(SICBO + "Time/Blue");
        flow.showTime_Orange = Obj(SICBO + "Time/Orange");
        flow.showTime_Red = Obj(SICBO + "Time/Red");
        flow.StarCoinEffect = Obj(SICBO + "StarCoinEffect");
        FadeAway[] banners = new FadeAway[5];
        string[] bannerNames = { "Game_Will_Start", "No_More_Bet", "Place_Your_Bets", "Success_Bet", "Failure_Bet" };
        for (int i = 0; i < 5; i++)
        {
            banners[i] = Add<FadeAway>(SICBO + bannerNames[i]);
            banners[i].uiSprite = Add<UISprite>(SICBO + bannerNames[i]);
            banners[i].gameObject.SetActive(i == 0);
        }
        flow.Game_Will_Start = banners[0]; flow.No_More_Bet = banners[1]; flow.Place_Your_Bets = banners[2]; flow.Success_Bet = banners[3]; flow.Failure_Bet = banners[4];
        Add<DotAnim>(SICBO + bannerNames[0]).Dot = new[] { Obj(SICBO + bannerNames[0] + "/Dot1"), Obj(SICBO + bannerNames[0] + "/Dot2"), Obj(SICBO + bannerNames[0] + "/Dot3") };

        GameButtonController game = flow.gameButtonCtrl = Add<GameButtonController>(SICBO + "GameButton");
        game.gameflow = flow;
        game.hand = Obj(SICBO + "GameButton/Hand");
        Obj(SICBO + "Sprite (MYR_籌碼_1)");
        Label(set + "Other/MYR", "");
        Obj(set + "Other/Factor");
        Obj(set + "Other/=");
        GameObject[] modes = { Obj(set + "Mulitple Button"), Obj(set + "Single Button") };
        for (int i = 0; i < 2; i++) Button(modes[i], game.gameObject, "ChangeMode", i == 0 ? "Multiple" : "Single");

        SicBoChips(flow, game);
        SicBoNumbers(flow, set);
        SicBoButtons(flow, game);
        SicBoResult(flow);
        s_roots.Remove(Obj("Prefabs"));
    }

    // the chips to choose, the 50 bet areas (named after BET_ID) and 7 display areas, and the chip stacks
    static void SicBoChips(GameFlow flow, GameButtonController game)
    {
        UIDiskController disk = flow.UIDisk = Add<UIDiskController>(SICBO + "Disk");
        UIChipsController chips = flow.UIChipCtrl = disk.ChipsControl = Add<UIChipsController>(SICBO + "Chips");
        chips.UIDiskController = disk.gameObject;
        string[] chipNames = { "Chip0.5", "Chip1", "Chip5", "Chip10", "Chip50", "Chip100" };
        for (int i = 0; i < 6; i++)
        {
            string c = SICBO + "Chips/" + chipNames[i];
            UIChipsButton button = Add<UIChipsButton>(c);
            button.Target = chips;
            button.MyName = chipNames[i];
            chips.ChipCollider[i] = Add<BoxCollider>(c);
            chips.NormalAnim[i] = Obj(c + "/Normal");
            chips.HoverAnim[i] = ChipAnimation(c + "/Hover");
            chips.PressAnim[i] = ChipAnimation(c + "/Press");
        }

        CreateChips create = flow.UICreatChips = Add<CreateChips>(SICBO + "CreateChips");
        create.gameflow = flow;
        create.gameButtonCtrl = game;
        disk.ChipsCreater = create.gameObject;
        create.PointParent = Obj(SICBO + "CreateChips/Points");
        create.Tip = Obj(SICBO + "CreateChips/Tip");
        for (int i = 0; i < 4; i++) create.TipMessage[i] = Label(SICBO + "CreateChips/Tip/Message" + i, "");
        create.MovePoint = new[] { Obj(SICBO + "CreateChips/WinPoint").transform, Obj(SICBO + "CreateChips/LosePoint").transform };
        for (int i = 0; i < 8; i++) create.Chips_Prefab[i] = Obj("Prefabs/Chip" + i);
        for (int i = 0; i < 6; i++) create.Chips_Other[i] = Obj("Prefabs/OtherChip" + i);

        disk.SwitchButton = new[] { Obj(SICBO + "UI Set/Mulitple Button"), Obj(SICBO + "UI Set/Single Button") };
        disk.ButtonList = new GameObject[57];
        System.Reflection.FieldInfo[] ids = typeof(BET_ID).GetFields();
        for (int i = 0; i < 50; i++)
        {
            string name = ids[i].Name.Substring(7), area = SICBO + "Disk/" + name;
            create.CreatePoint[i] = Add<MoveChip>(SICBO + "CreateChips/Points/" + name).gameObject;
            create.CreatePointOther[i] = Add<MoveChip>(SICBO + "CreateChips/Points/Other" + name).gameObject;
            UIDiskButton2 button = Add<UIDiskButton2>(area);
            Add<BoxCollider>(area);
            button.ButtonName = name;
            button.ButtonNumber = i;
            button.UIDiskController = disk.gameObject;
            button.UIChipCreator = create;
            button.FunctionName = "ReceiveMessage";
            button.MULTI_Normal = Obj(area + "/MULTI_Normal"); button.MULTI_Over = Obj(area + "/MULTI_Over");
            button.MULTI_Press = Obj(area + "/MULTI_Press"); button.MULTI_Lose = Obj(area + "/MULTI_Lose");
            button.SINGLE_Normal = Obj(area + "/SINGLE_Normal"); button.SINGLE_Over = Obj(area + "/SINGLE_Over");
            button.SINGLE_Press = Obj(area + "/SINGLE_Press"); button.SINGLE_Lose = Obj(area + "/SINGLE_Lose");
            disk.ButtonList[i] = button.gameObject;
        }
        for (int i = 50; i < 57; i++)
        {
            disk.ButtonList[i] = Add<UIDiskOtherButton>(SICBO + "Disk/Other" + i).gameObject;
            Add<MeshRenderer>(SICBO + "Disk/Other" + i);
        }
    }

    static GameObject ChipAnimation(string path)
    {
        Add<UISprite>(path).atlas = SicBoAtlas("chip_0", "chip_1");
        Add<UISpriteAnimation>(path);
        return Add<UIChipsAnimation>(path).gameObject;
    }

    static UIAtlas SicBoAtlas(params string[] names)
    {
        UIAtlas atlas = Add<UIAtlas>("Prefabs/" + names[0]);
        foreach (string n in names) atlas.spriteList.Add(new UISpriteData { name = n });
        return atlas;
    }

    // round numbers, hot and cold numbers, the win panels and their digits, the dice history and the table limits
    static void SicBoNumbers(GameFlow flow, string set)
    {
        string n = SICBO + "Number/";
        UINumberController number = flow.UINumberCtrl = Add<UINumberController>(SICBO + "Number");
        number.MaximumNumber = Label(n + "Maximum", "");
        number.MinimumNumber = Label(n + "Minimum", "");
        number.BetNumber = Label(n + "Bet", "");
        number.WinNumber = Label(n + "Win", "");
        number.FactorNumber = Label(n + "Factor", "");
        for (int i = 0; i < 4; i++)
        {
            number.HotNumber[i] = Label(n + "Hot" + i, "");
            number.ColdNumber[i] = Label(n + "Cold" + i, "");
            number.HotNumberCount[i] = Label(n + "HotCount" + i, "");
            number.ColdNumberCount[i] = Label(n + "ColdCount" + i, "");
        }
        for (int i = 0; i < 3; i++)
        {
            number.ColorBar[i] = Obj(n + "Bar" + i);
            number.ColorBarValue[i] = Label(n + "Bar" + i + "/Value", "");
        }
        number.BigWinPanel = Obj(set + "BIG WIN Panel");
        number.YouWinPanel = Obj(set + "You WIN Panel");
        number.MegaWinPanel = Obj(set + "MEGA WIN Panel");
        number.MegaWinNumberObjectPostion = Obj(set + "MEGA WIN Panel/MEGA WIN/NUMBER");
        UIAtlas digits = SicBoAtlas("number_0", "number_1", "number_2", "number_3", "number_4", "number_5", "number_6", "number_7", "number_8", "number_9");
        foreach (string win in new[] { "BIG WIN:4", "MEGA WIN:6", "You WIN:3" })
        {
            string[] w = win.Split(':');
            for (int i = 1; i <= int.Parse(w[1]); i++)
                Add<UISprite>(set + w[0] + " Panel/" + w[0] + "/NUMBER/NUMBER_" + i + " (BIG WIN NUMBER)").atlas = digits;
        }

        HistoryController history = flow.history = Add<HistoryController>(SICBO + "History");
        history.mColor = new[] { Color.red, Color.blue, Color.green };
        for (int i = 0; i < 20; i++) history.message[i] = Label(SICBO + "History/Label" + i, "");

        UITableLimitsController limits = flow.UITableLimistsCtrl = Add<UITableLimitsController>(SICBO + "TableLimits");
        limits.TableLimitPanel = Obj(SICBO + "TableLimits/Panel");
        limits.TableLimitPanel.SetActive(false);
        limits.MaxAndMin = new UILabel[4];
        for (int i = 0; i < 4; i++) limits.MaxAndMin[i] = Label(SICBO + "TableLimits/" + (i % 2 == 0 ? "Max" : "Min") + (i / 2), "");
        for (int i = 0; i < 16; i++)
        {
            string row = SICBO + "TableLimits/Panel/Row" + i;
            limits.mTable[i] = Add<UITableLimits>(row);
            limits.mTable[i].mContent = new[] { Label(row + "/Min", ""), Label(row + "/Max", ""), Label(row + "/Odds", "") };
        }
        UISendMessageCustom hover = Add<UISendMessageCustom>(SICBO + "TableLimits/Button");
        Add<BoxCollider>(SICBO + "TableLimits/Button");
        hover.Target = limits.gameObject;
        hover.FunctionName = "SetTableActive";
    }

    // the roll power panel and the Confirm, Rebet, Double and Clear buttons (on and off faces)
    static void SicBoButtons(GameFlow flow, GameButtonController game)
    {
        string b = SICBO + "Buttons/";
        UIButtonController2 buttons = flow.UIButtonCtrl = Add<UIButtonController2>(SICBO + "Buttons");
        buttons.gameflow = flow;
        buttons.gameButtonCtrl = game;
        buttons.SpinPanel = Obj(b + "SpinPanel");
        string[] powers = { "Power", "Normal", "Weak" };
        for (int i = 0; i < 3; i++)
        {
            buttons.SpinButton[i] = Obj(b + "SpinPanel/" + powers[i]);
            Add<Animation>(b + "SpinPanel/" + powers[i]);
            Button(buttons.SpinButton[i], buttons.gameObject, "GetButtonMessage", powers[i]);
            buttons.SpinButtonSmall[i] = Obj(b + "SpinPanel/" + powers[i] + "Small");
        }
        buttons.SpinBackground = new GameObject[7];
        for (int i = 0; i < 7; i++) buttons.SpinBackground[i] = Obj(b + "SpinPanel/Background" + i);
        buttons.SpinTime = Label(b + "SpinPanel/Time", "");
        buttons.SpinTimeEffect = Obj(b + "SpinPanel/TimeEffect");
        buttons.PlayerName = Label(b + "SpinPanel/PlayerName", "");
        buttons.OtherPlayerName = Label(b + "SpinPanel/OtherPlayerName", "");
        buttons.ConfirmTwinkle = Obj(b + "ConfirmTwinkle");
        string[] others = { "Confirm", "Rebet", "Double", "Clear" };
        for (int i = 0; i < 4; i++)
        {
            buttons.OtherButton[i] = Obj(b + others[i]);
            Button(buttons.OtherButton[i], buttons.gameObject, "GetOtherButtonMessage", others[i]);
            buttons.OtherButtonOff[i] = Obj(b + others[i] + "Off");
        }
    }

    static void SicBoResult(GameFlow flow)
    {
        UIResult result = flow.UIResultCtrl = Add<UIResult>(SICBO + "Result");
        result.ResultPanel = Obj(SICBO + "Result/Panel");
        for (int i = 0; i < 6; i++)
        {
            result.mDice[i] = Add<UITexture>(SICBO + "Result/Panel/Dice" + i);
            result.DiceTexture[i] = new Texture2D { name = "dice_" + (i + 1) };
            result.TripleTexture[i] = new Texture2D { name = "triple_" + (i + 1) };
        }
        result.OtherTexture = new Texture[] { new Texture2D { name = "big" }, new Texture2D { name = "small" } };
        result.TotalLabel = Label(SICBO + "Result/Panel/Total", "");
    }

    static void Button(GameObject go, GameObject target, string function, string name)
    {
        go.AddComponent<BoxCollider>();
        UIButtonMessageCustom message = go.AddComponent<UIButtonMessageCustom>();
        message.target = target;
        message.FunctionName = function;
        message.Name = name;
    }
}
