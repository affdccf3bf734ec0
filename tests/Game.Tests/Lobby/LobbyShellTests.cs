/*
 * Exercises the lobby shell's standalone components on object trees built by hand: a rolling
 * number label, the cheat menu, lobby page and picture buttons, the loading picture, the debug
 * console openers, the SicBo result panel, the paged help, the fight UI lookup and the error
 * panel. Each test creates only the objects that a component looks up by path, using Add and Obj.
 * It then runs Frames so that lookups made at start-up can happen. Finally it drives the component
 * with clicks, SendMessage or public calls and checks labels, positions and active flags. The
 * helpers Label, CheatPanel and Items, and the s_fightPaths table, are shared by more than one
 * test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Lobby shell: the jobs whose files are in the build.</summary>
    public class LobbyShellTests : UnityTest
    {
        /// <summary>
        /// Adds a UILabel at the path and seeds its text; the number animation rolls from this
        /// seeded value, so "100" becomes the starting point in the first test.
        /// </summary>
        static UILabel Label(string path, string text)
        {
            UILabel l = Add<UILabel>(path);
            l.text = text;
            return l;
        }

        [Fact]
        public void NumberAnimation_RollsLabelToTargetAndCallsBack()
        {
            UILabel label = Label("Credit/Number", "100");
            var anim = label.gameObject.AddComponent<IG_NumberAnimation>();
            int done = 0;
            Frames(1);
            anim.SetRollingTime(0.5);
            anim.SetFinishRollingCB(() => done++);
            anim.SetTargetNumber(600);
            // The target is 600 and the start is 100, over 0.5 s. One frame later the label shows
            // a value strictly between them, while GetNumber already reports the target rather
            // than the value on show.
            Frames(1);
            int mid = int.Parse(label.text);
            Assert.True(mid > 100 && mid < 600, label.text);
            Assert.Equal(600, anim.GetNumber());
            // RunUntil waits up to 1 s for the finish callback. The extra five frames then check
            // that the label stays at 600 and that the callback fired once, not once per frame
            // after finishing.
            Assert.True(PlayerLoop.RunUntil(() => done > 0, 1f));
            Frames(5);
            Assert.Equal("600", label.text);
            Assert.Equal(1, done);
        }

        // Adding rolls from the current value (down as well), the Now forms jump at once without a callback, integers drop fractions.
        [Fact]
        public void NumberAnimation_AddRollsDownNowFormsJumpAndTruncate()
        {
            UILabel label = Label("Win/Label", "500");
            var anim = label.gameObject.AddComponent<IG_NumberAnimation>();
            int done = 0;
            Frames(1);
            anim.SetFinishRollingCB(() => done++);
            // Adding -300 to the label's 500 targets 200, so the roll runs downward.
            anim.AddTargetNumber(-300);
            Frames(1);
            Assert.True(int.Parse(label.text) < 500);
            Assert.True(PlayerLoop.RunUntil(() => label.text == "200", 1.5f));
            Assert.Equal(1, done);
            // 200 + 50.9 = 250.9 shows as "250": the fraction is cut off, not rounded, and done
            // stays 1 because the Now forms do not call back.
            anim.AddTargetNumberNow(50.9);
            Assert.Equal("250", label.text);
            // 12.7 shows as "12" and is still "12" after three frames, so nothing rolls
            // afterwards.
            anim.SetTargetNumberNow(12.7);
            Frames(3);
            Assert.Equal("12", label.text);
            Assert.Equal(1, done);
        }

        /// <summary>
        /// Builds the panel, its button, the MenuBg and an Item template at y -50; AddItem clones
        /// the template as "Item(Clone)" under the button.
        /// </summary>
        GameObject CheatPanel(out IG_CheatPanel panel)
        {
            panel = Add<IG_CheatPanel>("Cheat");
            Add<IG_CheatBtn>("Cheat/CheatBtn");
            Obj("Cheat/CheatBtn/MenuBg");
            Obj("Cheat/CheatBtn/Item").transform.localPosition = new Vector3(0, -50, 0);
            Add<IG_CheatItemBtn>("Cheat/CheatBtn/Item");
            Label("Cheat/CheatBtn/Item/Label", "");
            // These clicked flags are static and outlive a single test, so they are cleared before
            // each panel is built.
            IG_CheatPanel.m_bCheatBtnClicked = IG_CheatPanel.m_bCheatItemBtnClicked = false;
            Frames(1);
            return Obj("Cheat/CheatBtn");
        }

        /// <summary>
        /// Only clones are counted, which keeps the template itself out of the item list.
        /// </summary>
        static List<Transform> Items(GameObject btn)
        {
            var items = new List<Transform>();
            foreach (Transform t in btn.transform) if (t.name == "Item(Clone)") items.Add(t);
            return items;
        }

        [Fact]
        public void CheatPanel_AddsItemsOpensAndCallsBackOnItemClick()
        {
            IG_CheatPanel panel;
            GameObject btn = CheatPanel(out panel);
            Assert.False(Obj("Cheat/CheatBtn/MenuBg").activeSelf);
            panel.AddItem("Big win", "BIG");
            panel.AddItem("Fever", "FEVER");
            var keys = new List<string>();
            panel.SetCheatItemBtnClickedCB(k => keys.Add(k));
            List<Transform> items = Items(btn);
            Assert.Equal(2, items.Count);
            Assert.Equal("Fever", items[1].Find("Label").GetComponent<UILabel>().text);
            Assert.Equal(-90f, items[1].localPosition.y);
            // New items start hidden until the menu opens.
            Assert.False(items[0].gameObject.activeSelf);

            // Opening the menu moves the panel to x -200 and shows MenuBg and the items.
            Click(btn);
            Frames(1);
            Assert.Equal(-200f, panel.transform.localPosition.x);
            Assert.True(Obj("Cheat/CheatBtn/MenuBg").activeSelf);
            Assert.True(items[1].gameObject.activeSelf);

            // An item click passes that item's key, not its label, to the callback, and also
            // closes the menu: the panel returns to x 0 and the items and MenuBg hide.
            Click(items[1].gameObject);
            Frames(1);
            Assert.Equal(new[] { "FEVER" }, keys);
            Assert.Equal(0f, panel.transform.localPosition.x);
            Assert.False(items[1].gameObject.activeSelf);
            Assert.False(Obj("Cheat/CheatBtn/MenuBg").activeSelf);
        }

        // At most 16 items.
        [Fact]
        public void CheatPanel_KeepsAtMostSixteenItems()
        {
            IG_CheatPanel panel;
            GameObject btn = CheatPanel(out panel);
            // Seventeen adds leave sixteen clones, so the add beyond the limit creates nothing.
            for (int i = 0; i < 17; i++) panel.AddItem("i" + i, "k" + i);
            Assert.Equal(16, Items(btn).Count);
        }

        [Fact]
        public void LobbyButtons_SwapPagesAndCyclePictures()
        {
            var right = Add<LobbyRightBtn>("Lobby/RightBtn");
            right.m_page1 = Obj("Lobby/Page1");
            right.m_page2 = Obj("Lobby/Page2");
            // Page2 starts off-screen at x 10000 with y 5. After the click the x values are
            // swapped between the pages while each page keeps its own y.
            right.m_page2.transform.localPosition = new Vector3(10000, 5, 0);
            Click(right.gameObject);
            Assert.Equal(new Vector3(10000, 0, 0), right.m_page1.transform.localPosition);
            Assert.Equal(new Vector3(0, 5, 0), right.m_page2.transform.localPosition);

            var pics = new UITexture[6];
            // LobbyShowPicBtn finds its six pictures at this fixed path, named Pic1 to Pic6.
            for (int i = 0; i < 6; i++) pics[i] = Add<UITexture>("UI Root (2D)/Camera/Anchor/Panel/Pic" + (i + 1));
            GameObject show = Add<LobbyShowPicBtn>("Lobby/ShowPicBtn").gameObject;
            Frames(1);
            // The first click makes only Pic2 visible. Five more clicks, six in all, wrap back to
            // Pic1, so the cycle runs through all six pictures.
            Click(show);
            for (int i = 0; i < 6; i++) Assert.Equal(i == 1, pics[i].alpha > 0f);
            for (int n = 0; n < 5; n++) Click(show);
            for (int i = 0; i < 6; i++) Assert.Equal(i == 0, pics[i].alpha > 0f);
        }

        [Fact]
        public void LobbyLoading_ShowsAndHidesLoadingPicture()
        {
            Add<LobbyLoading>("Lobby");
            GameObject pic = Obj("Lobby/LoadingPic");
            pic.AddComponent<UISprite>();
            // The animation is paused here so that the later isPlaying check proves
            // SetEnable(true) restarts it.
            pic.AddComponent<UISpriteAnimation>().Pause();
            Frames(1);
            Assert.False(pic.activeSelf);
            LobbyLoading.SetEnable(true);
            Frames(1);
            Assert.True(pic.activeSelf);
            Assert.True(pic.GetComponent<UISpriteAnimation>().isPlaying);
            LobbyLoading.SetEnable(false);
            Frames(1);
            Assert.False(pic.activeSelf);
        }

        [Fact]
        public void DebugConsole_ButtonTogglesAndTapCodeOpensAndCloses()
        {
            // DebugConsole.IsOpen is static, so it is reset before the button toggles it.
            DebugConsole.IsOpen = false;
            GameObject btn = Add<TK_Debug_Open_Btn>("DebugBtn").gameObject;
            Click(btn);
            Assert.True(DebugConsole.IsOpen);
            Click(btn);
            Assert.False(DebugConsole.IsOpen);

            GameObject hnd = Add<BtnDebugConsoleHnd>("DebugHnd").gameObject;
            Frames(1);
            // This broken tap sequence ends in 1,2,3,4 yet leaves the console closed; a further
            // 1,2,3,4 opens it, and a lone 4 then closes it.
            foreach (string n in "1,2,3,4,1,3,4,1,2,3,4".Split(',')) hnd.SendMessage("onShowLog_" + n);
            Assert.False(DebugConsole.IsOpen);
            foreach (string n in "1,2,3,4".Split(',')) hnd.SendMessage("onShowLog_" + n);
            Assert.True(DebugConsole.IsOpen);
            hnd.SendMessage("onShowLog_4");
            Assert.False(DebugConsole.IsOpen);
        }

        // The SicBo result panel.
        [Fact]
        public void Result_ShowsDiceTotalAndTriple()
        {
            // Slots 0–2 show the dice faces, slot 3 the big/small picture and slot 4 the triple.
            // The textures are named so that the checks can tell them apart.
            var r = Add<UIResult>("Result");
            r.ResultPanel = Obj("Result/Panel");
            r.TotalLabel = Label("Result/Panel/Total", "");
            for (int i = 0; i < 6; i++)
            {
                r.mDice[i] = Add<UITexture>("Result/Panel/Dice" + i);
                r.DiceTexture[i] = new Texture2D { name = "dice" + (i + 1) };
                r.TripleTexture[i] = new Texture2D { name = "triple" + (i + 1) };
            }
            r.OtherTexture[0] = new Texture2D { name = "small" };
            r.OtherTexture[1] = new Texture2D { name = "big" };

            // Faces 1, 4 and 6 map to DiceTexture[0], [3] and [5]: the face number counted from 1
            // becomes an index counted from 0.
            r.SetResult(1, 4, 6);
            Assert.Equal(new[] { "dice1", "dice4", "dice6" }, new[] { r.mDice[0].mainTexture.name, r.mDice[1].mainTexture.name, r.mDice[2].mainTexture.name });
            // A total of 11 is shown with OtherTexture[1] ("big") in slot 3, and slot 4 stays
            // hidden.
            r.SetBigOrSmall(1, 11);
            Assert.Equal("11", r.TotalLabel.text);
            Assert.Equal("big", r.mDice[3].mainTexture.name);
            Assert.False(r.mDice[4].gameObject.activeSelf);
            // A triple of 3 shows TripleTexture[2] in slot 4 and hides both the total and the
            // big/small slot.
            r.SetTriple(3);
            Assert.Equal("triple3", r.mDice[4].mainTexture.name);
            Assert.False(r.TotalLabel.gameObject.activeSelf);
            Assert.False(r.mDice[3].gameObject.activeSelf);
            r.SetActive(false);
            Assert.False(r.ResultPanel.activeSelf);
        }

        // The 3-page help, paged by the scene's button messages.
        [Fact]
        public void InfoController_PagesWrapAndCloseReturnsToFirstPage()
        {
            var info = Add<UIInfoController>("Info");
            info.MyInfo = Obj("Info/Panel");
            for (int i = 0; i < 3; i++) info.InfoPage[i] = Obj("Info/Panel/Page" + i);
            Frames(1);
            GameObject go = info.gameObject;
            // Returns the index of the one active page, or -1 if none is active.
            System.Func<int> page = () => System.Array.FindIndex(info.InfoPage, p => p.activeSelf);
            go.SendMessage("ReceiveInfoButton", "Open");
            Assert.True(info.MyInfo.activeSelf);
            // Prev on page 0 wraps to page 2 and Next on page 2 wraps to page 0; Close resets to
            // page 0 as well as hiding the panel.
            go.SendMessage("ReceiveInfoButton", "Prev");
            Assert.Equal(2, page());
            go.SendMessage("ReceiveInfoButton", "Next");
            Assert.Equal(0, page());
            go.SendMessage("ReceiveInfoButton", "Next");
            Assert.Equal(1, page());
            go.SendMessage("ReceiveInfoButton", "Close");
            Assert.Equal(0, page());
            Assert.False(info.MyInfo.activeSelf);
        }

        static readonly string[] s_fightPaths = BuildFightPaths();

        static string[] BuildFightPaths()
        {
            // There are sixteen named paths. The empty entry maps to "UI Root/65_Fight" itself.
            var p = new List<string> { "Right", "Right/Fire", "Right/IcePanel", "Left", "VS", "StickPanel", "Poison", "", "Wind", "Left/Rift",
                "Right/Rift", "MonkeyCollision", "EnemyCollision", "Right/ThreePanel", "Left/Flash", "Right/Flash" };
            // The loop adds Left/Star1–6 and Right/Star1–7, which gives 29 paths in all. WinPanel
            // is not in the table, so each fight test decides when the last object appears.
            for (int i = 1; i <= 7; i++) { if (i < 7) p.Add("Left/Star" + i); p.Add("Right/Star" + i); }
            return p.ConvertAll(s => "UI Root/65_Fight" + (s == "" ? "" : "/" + s)).ToArray();
        }

        [Fact]
        public void FightResources_FindsAndHidesUiObjects()
        {
            foreach (string p in s_fightPaths) Obj(p);
            Obj("UI Root/65_Fight/WinPanel");
            // Instance stays null straight after the add and is set only once the lookup finishes
            // a few frames later.
            var mgr = (FightResourceManager)Obj("FightScript").AddComponent("FightResourceManager");
            Assert.Null(FightResourceManager.Instance);
            Frames(3);
            Assert.True(mgr.IsFinish());
            Assert.Same(mgr, FightResourceManager.Instance);
            GameObject star = mgr.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyStar7);
            Assert.Same(Obj("UI Root/65_Fight/Right/Star7"), star);
            Assert.False(star.activeSelf);
            // Total has no object of its own, so asking for it returns null.
            Assert.Null(mgr.GetUIGameObject(FightResourceManager.UIObjectList.Total));
            Assert.Same(star, mgr.FindChild(Obj("UI Root"), "65_Fight/Right/Star7"));

            star.transform.localPosition = new Vector3(30, 4, 0);
            // The copy is placed at the star's x minus 50 (30 becomes -20) with y kept, and it
            // starts hidden; its first child is active and offset back by +50 in x.
            GameObject zero = mgr.CreateZeroObject(star, 50);
            Assert.Equal(new Vector3(-20, 4, 0), zero.transform.localPosition);
            Assert.False(zero.activeSelf);
            Assert.True(zero.transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal(new Vector3(50, 0, 0), zero.transform.GetChild(0).localPosition);
        }

        // It keeps looking until every object is there.
        [Fact]
        public void FightResources_RetriesUntilLastObjectAppears()
        {
            foreach (string p in s_fightPaths) Obj(p);
            var mgr = Add<FightResourceManager>("FightScript");
            // Without WinPanel ten frames pass unfinished and Instance stays null. Adding it lets
            // the lookup finish within three frames and hide the panel.
            Frames(10);
            Assert.False(mgr.IsFinish());
            Assert.Null(FightResourceManager.Instance);
            Obj("UI Root/65_Fight/WinPanel");
            Frames(3);
            Assert.True(mgr.IsFinish());
            Assert.False(Obj("UI Root/65_Fight/WinPanel").activeSelf);
        }

        [Fact]
        public void ErrorMessageUI_HidesPanelOnStartAndOnShowUIFalse()
        {
            var ui = Add<IG_ErrorMessageUI>("ErrorMessage");
            ui.m_panel = Obj("ErrorMessage/Panel");
            Frames(1);
            Assert.False(ui.m_panel.activeSelf);
            // ShowUI goes through the static Instance() accessor, which here reaches the component
            // added above.
            IG_ErrorMessageUI.Instance().ShowUI(true);
            Assert.True(ui.m_panel.activeSelf);
            IG_ErrorMessageUI.Instance().ShowUI(false);
            Assert.False(ui.m_panel.activeSelf);
        }
    }
}
