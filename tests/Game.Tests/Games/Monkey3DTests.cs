using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Monkey3D pieces that its betting and draw states drive (gaps E, J3, J4).</summary>
    public class Monkey3DTests : UnityTest
    {
        [Fact]
        public void WheelSpinsStopsOnTheEnemySlotsThenFramesTheWin()
        {
            Obj("S").SetActive(false);
            var wheel = Add<LanraLix_WheelHnd>("S/Wheel");
            wheel.m_goWheelAll = Obj("S/Wheel/All");
            wheel.m_vecTwAlpha = new List<TweenAlpha> { Add<TweenAlpha>("S/Wheel/All") };
            wheel.m_vecStDis = new List<float> { 10, 20 };
            wheel.m_fLoopDis = 25;
            wheel.m_vecStopDis = new List<float> { 20, 10 };
            wheel.m_vecEndDis = new List<float> { 5, -5 };
            wheel.m_fPreReelDelay = 0.1f;
            wheel.m_vecReelCtrl = new List<LanraLix_ReelCtrl>();
            wheel.m_WheelFrameHnd = Add<LanraLix_WheelFrameHnd>("S/Frames");
            wheel.m_WheelFrameHnd.m_vecFrame = new List<LanraLix_WheelFrameS>();
            for (int i = 0; i < 3; i++)
            {
                string p = "S/Wheel/All/Reel" + i, f = "S/Frames/" + i;
                Add<UIGrid>(p).cellHeight = 100;
                var reel = Add<LanraLix_ReelCtrl>(p);
                reel.m_vecSptReel = new List<UISprite> { Add<UISprite>(p + "/A"), Add<UISprite>(p + "/B"), Add<UISprite>(p + "/C") };
                wheel.m_vecReelCtrl.Add(reel);
                var frame = Add<LanraLix_WheelFrameS>(f);
                frame.m_go = Obj(f + "/Box");
                Add<TweenScale>(f + "/Box");
                var a = Add<TweenAlpha>(f + "/Box");
                a.eventReceiver = frame.gameObject;
                a.callWhenFinished = "onAlphaOK";
                wheel.m_WheelFrameHnd.m_vecFrame.Add(frame);
            }
            Obj("S").SetActive(true);
            Frames(1);
            wheel.init();
            int stopped = 0, framed = 0;

            wheel.StartSpin();
            PlayerLoop.RunUntil(() => { Thread.Sleep(4); return wheel.m_vecReelCtrl[2].m_sStu == LanraLix_ReelCtrl.Status.LOOP; }, 20f);
            wheel.StopSpin(new List<sbyte> { 2, 4, 1 }, () => stopped++);
            Assert.True(PlayerLoop.RunUntil(() => { Thread.Sleep(4); return stopped > 0; }, 60f));
            Assert.Equal("reel_02 reel_04 reel_01", string.Join(" ", wheel.m_vecReelCtrl.ConvertAll(r => r.m_vecSptReel[1].spriteName)));
            Assert.All(wheel.m_vecReelCtrl, r => Assert.Equal(0f, r.transform.localPosition.y));
            Assert.Equal(1f, wheel.m_vecTwAlpha[0].value);

            wheel.PlayFrameEffect(() => framed++);
            PlayerLoop.Run(0.3f);
            Assert.True(Obj("S/Frames/1/Box").activeSelf && !Obj("S/Frames/2/Box").activeSelf);
            Assert.True(PlayerLoop.RunUntil(() => framed > 0, 3f));
            Assert.Empty(Errors);
        }

        [Fact]
        public void BetAreaPressBetsOnlyWhileOpen()
        {
            iG_RatioCtrl.Instance.Ratio = 10;
            Obj("S").SetActive(false);
            var shine = Add<LanraLix_BetShineEfftHnd>("S/Area/Shine");
            shine.m_sptBg = Add<UISprite>("S/Area/Shine/Bg");
            shine.m_twAlphaFrame = Add<TweenAlpha>("S/Area/Shine/Frame");
            var area = Add<LanraLix_BetBtnHnd>("S/Area");
            area.m_sptBg = Add<UISprite>("S/Area/Bg");
            area.m_sptSymbol = Add<UISprite>("S/Area/Sym");
            area.m_txtOdds = Add<UILabel>("S/Area/Odds");
            area.m_txtBet = Add<UILabel>("S/Area/Bet");
            Add<BoxCollider>("S/Area");
            Add<LanraLix_UIBetBtn>("S/Area");
            Obj("S").SetActive(true);
            area.m_shineEfftHnd = shine;
            var pressed = new List<LanraLix_BetBtnHnd>();
            area.m_cbOnBtnPressed = b => pressed.Add(b);
            Frames(1);

            UICamera.Notify(area.gameObject, "OnPress", true);
            Assert.Equal(new[] { area }, pressed);
            Assert.True(shine.gameObject.activeSelf && shine.m_sptBg.alpha == 0.8f);
            UICamera.Notify(area.gameObject, "OnPress", false);
            Assert.False(shine.gameObject.activeSelf);
            area.Bet = 3;
            Assert.Equal("30", area.m_txtBet.text);

            area.setStatus(LanraLix_BetBtnHnd.Status.LUCK_DARK);
            Assert.Equal(Color.gray, area.m_txtOdds.color);
            Click(area.gameObject);
            Assert.Single(pressed);
        }

        [Fact]
        public void MerryLightsStopOnThePrizeLightWhichFlashes()
        {
            Obj("S").SetActive(false);
            var lights = new List<LanraLix_LightHnd>();
            for (int i = 0; i < 8; i++)
            {
                var l = Add<LanraLix_LightHnd>("S/Light" + i);
                l.m_sptBg = Add<UISprite>("S/Light" + i + "/Bg");
                l.m_sptPeople = Add<UISprite>("S/Light" + i + "/People");
                l.m_goShine = Obj("S/Light" + i + "/Shine");
                l.m_sptAlphaLight = Add<UISprite>("S/Light" + i + "/Dark");
                lights.Add(l);
            }
            var bac = Add<LanraLix_BaccaratHnd>("S/Bac");
            bac.m_spt = Add<UISprite>("S/Bac/Spt");
            bac.m_szBank = "B";
            bac.m_szTie = "T";
            bac.m_szPlayer = "P";
            Obj("S").SetActive(true);
            Frames(1);
            bac.init();
            var run = new LanraLix_RunLightMgr(lights, 3);
            run.m_vecfStartSpeed = new List<float> { 0, 0 };
            run.m_vecfEndSpeed = new List<float> { 0, 0, 0 };
            run.m_cbPreMove = bac.runUpdate;
            int finished = 0, flashed = 0;
            run.m_cbFinish = () => finished++;

            run.StartSpin(6);
            for (int i = 0; i < 20; i++) run.update();
            run.StopSpin(5);
            for (int i = 0; i < 50 && finished == 0; i++) run.update();
            Assert.Equal(1, finished);
            Assert.True(lights[5].m_sptAlphaLight.alpha == 0f && lights[1].m_sptAlphaLight.alpha == 1f);
            bac.stopUpdate(2);
            Assert.True(bac.m_spt.gameObject.activeSelf && bac.m_spt.spriteName == "P");

            lights[5].showHit(2, () => flashed++);
            PlayerLoop.Run(0.2f);
            Assert.Equal(1f, lights[5].m_sptAlphaLight.alpha);
            Assert.True(PlayerLoop.RunUntil(() => flashed > 0, 1f));
            Assert.Equal(0f, lights[5].m_sptAlphaLight.alpha);
        }
    }
}
