using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The SicBo payout rule and chip flight that GameFlow and CreateChips use, and a fight effect script (gaps G, S8, F3).</summary>
    public class SicBoFightTests : UnityTest
    {
        [Fact]
        public void DiceResultPaysEachKindOfBet()
        {
            Assert.Equal(1, GameResultCheck.Check(4, 5, 6, BET_ID.BET_ID_BIG));
            Assert.Equal(1, GameResultCheck.Check(1, 2, 3, BET_ID.BET_ID_SMALL));
            Assert.Equal(0, GameResultCheck.Check(4, 5, 6, BET_ID.BET_ID_SMALL));
            Assert.Equal(0, GameResultCheck.Check(5, 5, 5, BET_ID.BET_ID_BIG));
            Assert.Equal(0, GameResultCheck.Check(2, 2, 2, BET_ID.BET_ID_SMALL));

            Assert.Equal(0, GameResultCheck.Check(1, 2, 4, BET_ID.BET_ID_SINGLE_3));
            Assert.Equal(1, GameResultCheck.Check(3, 4, 5, BET_ID.BET_ID_SINGLE_3));
            Assert.Equal(2, GameResultCheck.Check(3, 5, 3, BET_ID.BET_ID_SINGLE_3));
            Assert.Equal(12, GameResultCheck.Check(3, 3, 3, BET_ID.BET_ID_SINGLE_3));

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
            win.transform.position = lose.transform.position = new Vector3(0, 1, 5);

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
            flash.m_Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.2f, 1), new Keyframe(0.4f, 0));
            flash.SetStopTime(1f);
            Frames(1);

            flash.Play();
            PlayerLoop.Run(0.2f);
            Assert.True(flash.IsPlay() && spt.alpha > 0.8f);
            PlayerLoop.Run(0.4f);
            Assert.True(flash.IsPlay() && spt.alpha > 0.8f);
            PlayerLoop.Run(0.45f);
            Assert.False(flash.IsPlay());
            Assert.Equal(0f, spt.alpha);

            flash.Play();
            PlayerLoop.Run(0.1f);
            flash.Stop();
            Frames(1);
            Assert.False(flash.IsPlay());
        }
    }
}
