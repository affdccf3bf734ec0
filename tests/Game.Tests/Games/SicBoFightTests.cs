/*
 * Checks the SicBo payout rule GameResultCheck.Check, the MoveChip component that flies a chip,
 * FlashTool's alpha flashing and the fight flow that plays between Monkey3D rounds. Each test
 * drives only its own component, except the fight tests, which first play the Monkey3D scene
 * offline so that the fight manager and its panel exist.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Kind = FightGameFlow.ScheduleKind;

namespace Game.Tests
{
    /// <summary>The SicBo payout rule and chip flight that GameFlow and CreateChips use, and a fight effect script.</summary>
    public class SicBoFightTests : UnityTest
    {
        public override void Dispose() { PlayerLoop.sceneLoader = null; base.Dispose(); }

        /// <summary>
        /// Finds a child of the fight panel by its relative path, whether or not that child is
        /// active.
        /// </summary>
        static GameObject Fight(string path) { return LanraLix_GlobalResource.Instance.FightMgr.m_panelFight.transform.Find(path).gameObject; }
        [Fact]
        public void DiceResultPaysEachKindOfBet()
        {
            // Check returns a pay rate for three dice and one bet: 0 for a loss, 1 for a simple
            // win.
            Assert.Equal(1, GameResultCheck.Check(4, 5, 6, BET_ID.BET_ID_BIG));
            Assert.Equal(1, GameResultCheck.Check(1, 2, 3, BET_ID.BET_ID_SMALL));
            Assert.Equal(0, GameResultCheck.Check(4, 5, 6, BET_ID.BET_ID_SMALL));
            // A triple loses both Big and Small, as 5-5-5 and 2-2-2 show.
            Assert.Equal(0, GameResultCheck.Check(5, 5, 5, BET_ID.BET_ID_BIG));
            Assert.Equal(0, GameResultCheck.Check(2, 2, 2, BET_ID.BET_ID_SMALL));

            // A single pays by how many dice show the number: none 0, one 1, two 2, while three
            // pay 12.
            Assert.Equal(0, GameResultCheck.Check(1, 2, 4, BET_ID.BET_ID_SINGLE_3));
            Assert.Equal(1, GameResultCheck.Check(3, 4, 5, BET_ID.BET_ID_SINGLE_3));
            Assert.Equal(2, GameResultCheck.Check(3, 5, 3, BET_ID.BET_ID_SINGLE_3));
            Assert.Equal(12, GameResultCheck.Check(3, 3, 3, BET_ID.BET_ID_SINGLE_3));

            // A pair bet needs both numbers; 2-2-6 has no 5, so it pays 0.
            Assert.Equal(1, GameResultCheck.Check(5, 6, 2, BET_ID.BET_ID_MATCH_2_5));
            Assert.Equal(0, GameResultCheck.Check(2, 2, 6, BET_ID.BET_ID_MATCH_2_5));
            Assert.Equal(1, GameResultCheck.Check(1, 1, 2, BET_ID.BET_ID_SUM_4));
            Assert.Equal(1, GameResultCheck.Check(6, 6, 5, BET_ID.BET_ID_SUM_17));
            Assert.Equal(0, GameResultCheck.Check(4, 5, 6, BET_ID.BET_ID_SUM_10));
            Assert.Equal(1, GameResultCheck.Check(4, 1, 4, BET_ID.BET_ID_DOUBLE_4));
            Assert.Equal(0, GameResultCheck.Check(4, 1, 2, BET_ID.BET_ID_DOUBLE_4));
            Assert.Equal(1, GameResultCheck.Check(6, 6, 6, BET_ID.BET_ID_TRIPLE_6));
            Assert.Equal(0, GameResultCheck.Check(6, 6, 6, BET_ID.BET_ID_TRIPLE_5));
            Assert.Equal(1, GameResultCheck.Check(2, 2, 2, BET_ID.BET_ID_TRIPLE_ALL));
            Assert.Equal(0, GameResultCheck.Check(2, 2, 3, BET_ID.BET_ID_TRIPLE_ALL));
        }

        [Fact]
        public void WonChipsFlyToTheWinPointAndDropOutLostChipsToTheLosePoint()
        {
            GameObject win = Obj("S/Win"), lose = Obj("S/Lose");
            win.AddComponent<MoveChip>();
            lose.AddComponent<MoveChip>();
            // Both chips start at (0, 1, 5); after 1 s the lost chip is at its lose point with z
            // kept, and the won chip has fallen below y −10 with z still 5.
            win.transform.position = lose.transform.position = new Vector3(0, 1, 5);

            // The point and the result reach MoveChip through SendMessage; a result of 1 sends the
            // chip toward the win point and −1 toward the lose point.
            win.SendMessage("SetWinPoint", new Vector2(0, -1));
            win.SendMessage("SetResult", 1);
            lose.SendMessage("SetLosePoint", new Vector2(2, 1));
            lose.SendMessage("SetResult", -1);
            PlayerLoop.Run(1f);
            Assert.Equal(new Vector3(2, 1, 5), lose.transform.position);
            Assert.True(win.transform.position.y < -10f && win.transform.position.z == 5f);
            Assert.Empty(Errors);
        }

        [Fact]
        public void FlashFollowsItsCurveInLoopsUntilItsStopTimeOrStop()
        {
            var spt = Add<UISprite>("S/Flash");
            var flash = spt.gameObject.AddComponent<FlashTool>();
            // The curve rises from 0 to 1 at 0.2 s and falls back to 0 at 0.4 s, so a loop lasts
            // 0.4 s.
            flash.m_Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.2f, 1), new Keyframe(0.4f, 0));
            flash.SetStopTime(1f);
            Frames(1);

            flash.Play();
            // At 0.2 s and again at 0.6 s (0.2 s into the second loop) the alpha is near its peak.
            PlayerLoop.Run(0.2f);
            Assert.True(flash.IsPlay() && spt.alpha > 0.8f);
            PlayerLoop.Run(0.4f);
            Assert.True(flash.IsPlay() && spt.alpha > 0.8f);
            // By 1.05 s the stop time of 1 s has passed, so the flash has ended with alpha 0.
            PlayerLoop.Run(0.45f);
            Assert.False(flash.IsPlay());
            Assert.Equal(0f, spt.alpha);

            flash.Play();
            PlayerLoop.Run(0.1f);
            // Stop ends a flash before its stop time.
            flash.Stop();
            Frames(1);
            Assert.False(flash.IsPlay());
        }

        // The VS shows the monkey and the slot's enemy; the hits alternate from the side the seed picks, two rounds each, then the
        // winner's finish; each schedule's State_* run to their end, IsPlay turns false and the callback runs once, then Win plays.
        [Fact]
        public void Fight_AlternatesHitsThenTheWinnersFinish()
        {
            Monkey3DTests.Offline();
            LanraLix_FightMgr mgr = LanraLix_GlobalResource.Instance.FightMgr;
            FightGameFlow flow = mgr.m_fightHnd;
            int done = 0;

            // showFight(4, 1, false) should queue 12 schedules, with hits alternating from the
            // enemy's side; the spider is shown, the dragon is not, and the enemy loses its right
            // side.
            mgr.showFight(4, 1, false, () => done++);
            Assert.True(PlayerLoop.RunUntil(() => flow.m_PlayScheduleList.Count == 12, 20f));
            Assert.True(Fight("VS").activeSelf && Fight("Left/Spider").activeSelf && !Fight("Left/Dragon").activeSelf && Fight("Right").activeSelf);
            Assert.Equal(new[] { Kind.EnemyHit, Kind.EnemyNormal, Kind.MonkeyHit, Kind.Normal, Kind.EnemyHit, Kind.EnemyNormal, Kind.MonkeyHit, Kind.Normal,
                Kind.EnemyHit, Kind.SpiderPoison, Kind.MonkeyGray, Kind.MonkeyLose }, flow.m_PlayScheduleList);
            Assert.True(PlayerLoop.RunUntil(() => done > 0, 60f));
            Assert.False(flow.IsPlay());
            // At the end the poison is shown, the right side is hidden, no win panel appears and
            // the right body is tinted gray.
            Assert.True(Fight("Poison").activeSelf && !Fight("Right").activeSelf && !Fight("WinPanel").activeSelf);
            Assert.Equal(Color.gray, Fight("Right/Body").GetComponent<UISprite>().color);

            // The fade-out must deactivate the flow before the second fight can start.
            mgr.fadeOut(null);
            Assert.True(PlayerLoop.RunUntil(() => !flow.gameObject.activeSelf, 2f));
            // showFight(2, 2, true) starts from the monkey's side and ends with the stick finish
            // and the win panel; done reaching 2 shows each callback ran once.
            mgr.showFight(2, 2, true, () => done++);
            Assert.True(PlayerLoop.RunUntil(() => flow.m_PlayScheduleList.Count == 12, 20f));
            Assert.Equal(new[] { Kind.MonkeyHit, Kind.Normal, Kind.EnemyHit, Kind.EnemyNormal, Kind.MonkeyHit, Kind.Normal, Kind.EnemyHit, Kind.EnemyNormal,
                Kind.MonkeyHit, Kind.StickMore, Kind.Gray, Kind.Lose }, flow.m_PlayScheduleList);
            Assert.True(PlayerLoop.RunUntil(() => done > 1, 60f));
            Assert.True(PlayerLoop.RunUntil(() => !flow.IsPlay(), 5f));
            Assert.Equal(2, done);
            Assert.True(Fight("WinPanel").activeSelf && !Fight("Left").activeSelf && Fight("StickPanel/Stick7").activeSelf);
            Assert.Equal(Color.gray, Fight("Left/Dragon").GetComponent<UISprite>().color);
            Assert.Empty(Errors);
        }

        // A developer key plays its effect on the fight's objects: F3 lets the spider's poison grow and tint the monkey.
        [Fact]
        public void CheatKey_F3PlaysThePoison()
        {
            Monkey3DTests.Offline();
            FightGameFlow flow = LanraLix_GlobalResource.Instance.FightMgr.m_fightHnd;
            flow.gameObject.SetActive(true);
            // The key script needs FightGameFlow.Instance(), so the flow's object is activated and
            // the test waits for it first.
            Assert.True(PlayerLoop.RunUntil(() => FightGameFlow.Instance() != null, 2f));
            flow.gameObject.AddComponent<CheatKey>();
            // F3 starts the play; once it ends, the poison object is shown and the right body is
            // tinted green.
            Input.Press(KeyCode.F3);
            Assert.True(PlayerLoop.RunUntil(flow.IsPlay, 1f));
            Assert.True(PlayerLoop.RunUntil(() => !flow.IsPlay(), 10f));
            Assert.True(Fight("Poison").activeSelf);
            Assert.Equal(Color.green, Fight("Right/Body").GetComponent<UISprite>().color);
            Assert.Empty(Errors);
        }
    }
}
