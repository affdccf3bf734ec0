using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The ThreeKingdom pieces that its main game, fever and bonus controllers drive (gaps F, J2, J4).</summary>
    public class ThreeKingdomTests : UnityTest
    {
        [Fact]
        public void BonusStagesLightTheCurrentOnePassTheFinishedAndTurnThePage()
        {
            Obj("S").SetActive(false);
            var group = Add<TKBonusStageGroupCtrl>("S/Stages");
            TKBonusSingleState[] st = group.aryStageCtrlGroup = new TKBonusSingleState[10];
            for (int i = 0; i < 10; i++)
            {
                st[i] = Add<TKBonusSingleState>("S/Stages/" + i);
                st[i].goSpriteNormal = Add<UISprite>("S/Stages/" + i + "/Normal").gameObject;
                st[i].goSpritePass = Obj("S/Stages/" + i + "/Pass");
            }
            Obj("S").SetActive(true);
            System.Func<string> all = () => string.Concat(System.Array.ConvertAll(st, s => !s.gameObject.activeSelf ? "-"
                : s.goSpritePass.activeSelf ? "P" : s.goSpriteNormal.GetComponent<UISprite>().color.a == 1f ? "L" : "d"));

            group.init();
            Assert.Equal("Ldddd-----", all());
            group.setStageState(0, TKBonusStageGroupCtrl.enumStageState.Finish, true);
            PlayerLoop.Run(0.3f);
            Assert.Equal("PLddd-----", all());
            Assert.Equal(1f, st[0].goSpritePass.transform.localScale.x);
            for (int i = 1; i < 5; i++) group.setStageState(i, TKBonusStageGroupCtrl.enumStageState.Finish);
            group.setNextPageScale(5);
            PlayerLoop.Run(0.1f);
            Assert.True(group.transform.localScale.x < 1f);
            PlayerLoop.Run(0.4f);
            Assert.Equal("-----Ldddd", all());
            Assert.Equal(1f, group.transform.localScale.x);

            group.showStageState(1, 10);
            Assert.Equal("-----Ldddd", all());
            Assert.Single(Errors);
        }

        [Fact]
        public void BigWinShowsTheAmountAndCallsBackOnce()
        {
            Obj("S").SetActive(false);
            var big = Add<TKBigWinNumberCtrl>("S/Big");
            big.m_WinMark = Obj("S/Big/Mark");
            big.m_BigNumber = Obj("S/Big/Num");
            big.m_LableValue = Add<UILabel>("S/Big/Num/Label");
            big.m_WinMark_Scale_Script = Add<TweenScale>("S/Big/Mark");
            big.m_BigNumber_Scale_Script = Add<TweenScale>("S/Big/Num");
            big.m_BigNumber_Scale_Script.from = Vector3.zero;
            Obj("S").SetActive(true);
            Frames(1);
            int done = 0;

            big.setBigNumActive(true, -5, () => done++);
            Assert.False(big.m_BigNumber.activeSelf);
            big.setBigNumActive(true, 1200, () => done++);
            Assert.True(big.m_WinMark.activeSelf && big.m_LableValue.text == "1200");
            Assert.Equal(0f, big.m_BigNumber.transform.localScale.x);
            PlayerLoop.Run(0.7f);
            Assert.Equal(0, done);
            PlayerLoop.Run(1f);
            Assert.Equal(1, done);
            Assert.Equal(1f, big.m_BigNumber.transform.localScale.x);
            big.setBigNumActive(false);
            Assert.False(big.m_WinMark.activeSelf || big.m_BigNumber.activeSelf);
        }
    }
}
