/*
 * Tests the shared slot helpers: an info-page handler, a sprite frame animation, credit and cent
 * conversion, win-line and result-symbol display, and a single reel. Each test first deactivates
 * "S", then adds components and sets their fields, and only then reactivates "S". Because Unity
 * defers Awake and OnEnable on inactive objects, those hooks see the assigned fields. The tests
 * then drive public methods and run the player loop until a callback fires or the reel state
 * returns to 0. Reel builds a five-cell clipped reel that the two reel tests share, and Spin
 * counts its updates.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The iG_* slot helpers shared by the games, and the Dolphin main-game pieces.</summary>
    public class SlotHelperTests : UnityTest
    {
        [Fact]
        public void InfoPagesTurnRoundAndCloseOnReturn()
        {
            Obj("S").SetActive(false);
            var hnd = Add<iG_ShowInfoHnd>("S/Hnd");
            hnd.m_goInfo = Obj("S/Info");
            hnd.m_vecGoPage = new List<GameObject> { Obj("S/Info/0"), Obj("S/Info/1"), Obj("S/Info/2") };
            Obj("S").SetActive(true);
            hnd.clear();
            // Gives the info object's active flag followed by the names of the active pages, so
            // "True0" means the info is shown with only page 0 visible.
            System.Func<string> shown = () => hnd.m_goInfo.activeSelf + string.Concat(hnd.m_vecGoPage.ConvertAll(p => p.activeSelf ? p.name : ""));

            hnd.show();
            Assert.Equal("True0", shown());
            // Going back from page 0 wraps to the last page, 2. The two forward steps that follow
            // go from 2 to 0 and then to 1.
            hnd.onPrePage();
            Assert.Equal("True2", shown());
            hnd.onNextPage();
            hnd.onNextPage();
            Assert.Equal("True1", shown());
            hnd.onReturnClick();
            Assert.False(hnd.m_goInfo.activeSelf);
            // After a return, show opens page 0 again, not page 1 where the pages were left.
            hnd.show();
            Assert.Equal("True0", shown());
        }

        [Fact]
        public void SpriteAnimationRunsItsFramesOnceEitherWayThenCallsBackAndHides()
        {
            Obj("S").SetActive(false);
            var spt = Add<UISprite>("S/Fx");
            // The atlas lists the frames out of order and includes one name without the prefix.
            // The test expects only the "fx_" frames, played in name order.
            spt.atlas = Atlas("fx_02", "fx_00", "other", "fx_01");
            var ani = Add<iG_UISpriteAnimation>("S/Fx");
            ani.m_Prefix = "fx_";
            ani.m_bHideWhenEnd = true;
            Obj("S").SetActive(true);
            int done = 0;
            var seen = new List<string>();
            // Records each distinct sprite name in the order it first appears, and stops the loop
            // once the end callback has run.
            System.Func<bool> run = () => { if (!seen.Contains(spt.spriteName)) seen.Add(spt.spriteName); return done > 0; };

            ani.ResetToBeginning();
            ani.Play(false, () => done++);
            Assert.True(PlayerLoop.RunUntil(run, 2f));
            Assert.Equal(new[] { "fx_00", "fx_01", "fx_02" }, seen);
            // Because m_bHideWhenEnd is set, the animated object is deactivated when the run ends.
            Assert.False(spt.gameObject.activeSelf);

            spt.gameObject.SetActive(true);
            ani.enabled = true;
            done = 0;
            seen.Clear();
            // Playing from frame 2 to frame 0 runs the same frames in reverse.
            ani.PlayFromTo(2, 0, false, () => done++);
            Assert.True(PlayerLoop.RunUntil(run, 2f));
            Assert.Equal(new[] { "fx_02", "fx_01", "fx_00" }, seen);
        }

        [Fact]
        public void RatioTurnsCreditIntoCentsAndBack()
        {
            iG_RatioCtrl r = iG_RatioCtrl.Instance;
            r.Ratio = 10;
            Assert.Equal(50, r.CreditToCent(5));
            // At ratio 10, 59 cents gives 5 credits, so the remainder is dropped.
            Assert.Equal(5, r.CentToCredit(59));
            // The second argument is used in place of Ratio: 5 × 5 = 25.
            Assert.Equal(25, r.CreditToCent(5, 5));
            // With a negative ratio, converting 0 cents logs nothing, but converting 5 credits
            // logs exactly one error.
            r.Ratio = -1;
            Assert.Equal(0, r.CentToCredit(0));
            Assert.Empty(Errors);
            r.CreditToCent(5);
            Assert.Single(Errors);
        }

        [Fact]
        public void WinLineShowsItsLineAndAnimatedResultSymbolThenRestoresIt()
        {
            Obj("S").SetActive(false);
            var lines = Add<iG_ShowLineHnd>("S/Lines");
            lines.m_vecGoLine = new List<GameObject> { Obj("S/L0"), Obj("S/L1") };
            Add<UISprite>("S/Sym").atlas = Atlas("wild_0", "wild_1", "wild_2");
            Add<iG_UISpriteAnimation>("S/Sym");
            var sym = Add<iG_UIResultSymbolHnd>("S/Sym");
            // ID 1 is a plain sprite. ID 10 is animated through the "wild_" frames before it
            // settles on its own sprite.
            sym.m_vecResSymbolInfo = new List<iG_UIResultSymbolHnd.resultSymbolInfo> {
                new iG_UIResultSymbolHnd.resultSymbolInfo { ID = 1, SpriteName = "s1" },
                new iG_UIResultSymbolHnd.resultSymbolInfo { ID = 10, SpriteName = "s10", isAnimation = true, AnimNamePreFix = "wild_" } };
            Obj("S").SetActive(true);
            lines.clear();
            UISprite spt = sym.GetComponent<UISprite>();
            int done = 0;

            lines.ShowLine(1);
            Assert.True(Obj("S/L1").activeSelf && !Obj("S/L0").activeSelf);
            sym.show(1, true);
            Assert.Equal("s1", spt.spriteName);
            // The animated symbol starts on wild_0 and switches to s10 only after the callback has
            // run.
            sym.show(10, true, false, () => done++);
            Assert.Equal("wild_0", spt.spriteName);
            Assert.True(PlayerLoop.RunUntil(() => done > 0, 2f));
            Assert.Equal("s10", spt.spriteName);
            lines.clear();
            Assert.False(Obj("S/L1").activeSelf);
        }

        static BaseSingleReelCtrl Reel()
        {
            Obj("S").SetActive(false);
            // The panel's clip region is the visible window that the reel's cells scroll through.
            Add<UIPanel>("S/Reel").baseClipRegion = new Vector4(0, 0, 130, 130);
            var reel = Add<BaseSingleReelCtrl>("S/Reel");
            reel.ctrlReelScript = new UISprite[5];
            for (int i = 0; i < 5; i++) reel.ctrlReelScript[i] = Add<UISprite>("S/Reel/C" + i);
            reel.ctrlFakeSpinSprite = Add<UISprite>("S/Reel/Fake");
            Obj("S").SetActive(true);
            reel.setFakeSpinSpriteName("fake_0", "fake_1");
            reel.setAllSymbolSpriteName("", "symbol_01", "symbol_02", "symbol_03");
            reel.setRealSpinSymbolSpriteName("", "symbol_01", "symbol_02", "symbol_03");
            return reel;
        }

        static int Spin(BaseSingleReelCtrl reel)
        {
            int n = 0;
            // The cap of 5000 updates ends the loop even if the reel never stops. The returned
            // count lets callers bound how long a stop took.
            for (; reel.getSpinState() != 0 && n < 5000; n++) reel.UpdateProcess();
            return n;
        }

        [Fact]
        public void ReelFakeSpinsThenStopsOnTheServerSymbolOrAtOnceOnStop()
        {
            BaseSingleReelCtrl reel = Reel();
            // Setting a result before any fake spin has started logs an error; the same call after
            // startFakeSpin logs none.
            reel.setFakeSpinResultSymbol(2, 5);
            Assert.Single(Errors);

            reel.startFakeSpin(0);
            reel.UpdateProcess();
            Assert.True(Obj("S/Reel/Fake").activeSelf && !Obj("S/Reel/C2").activeSelf);
            reel.setFakeSpinResultSymbol(2, 5);
            Spin(reel);
            Assert.Equal("symbol_02", reel.ctrlReelScript[2].spriteName);
            Assert.True(Obj("S/Reel/C2").activeSelf && !Obj("S/Reel/Fake").activeSelf);

            reel.startFakeSpin(0);
            // A result of 500 would spin for a long time, but a direct stop ends it within 100
            // updates on the same symbol.
            reel.setFakeSpinResultSymbol(3, 500);
            for (int i = 0; i < 10; i++) reel.UpdateProcess();
            reel.setFakeSpinDirectStop();
            Assert.InRange(Spin(reel), 1, 100);
            Assert.Equal("symbol_03", reel.ctrlReelScript[2].spriteName);
            Assert.Single(Errors);
        }

        [Fact]
        public void ReelReSpinsForFeverAndLandsOnTheResult()
        {
            BaseSingleReelCtrl reel = Reel();
            reel.startRealSpinSpin(0, 1, 29);
            reel.setRealSpinResultSymbol(3, 30);
            // The real spin takes at least 30 updates, and when it ends the panel's clip offset is
            // back at zero.
            Assert.InRange(Spin(reel), 30, 4999);
            Assert.Equal("symbol_03", reel.ctrlReelScript[2].spriteName);
            Assert.Equal(Vector2.zero, Obj("S/Reel").GetComponent<UIPanel>().clipOffset);
            Assert.Empty(Errors);
        }
    }
}
