/*
 * Tests single pieces of the Dolphin bonus game without loading a scene. Each test builds the
 * objects it needs under a root named S with the UnityTest helpers: Add gives a component at a
 * path, Obj gives the object, and Atlas builds an atlas from sprite names. The test then wires the
 * handlers' fields by hand and drives them with clicks and frames. In three tests S stays inactive
 * while fields are wired and is turned on afterwards. Timings are checked by running the player
 * loop until a condition holds or a time limit passes.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Dolphin bonus chest game pieces that Dolphin_BonusCtrl and Dolphin_BonusChestHnd drive.</summary>
    public class DolphinBonusTests : UnityTest
    {
        /// <summary>
        /// Puts a UISprite whose atlas has the given sprite names on the object, then the animation
        /// on the same object. The tests watch the animation through that sprite's name.
        /// </summary>
        static iG_UISpriteAnimation Anim(string path, params string[] sprites)
        {
            Add<UISprite>(path).atlas = Atlas(sprites);
            return Add<iG_UISpriteAnimation>(path);
        }

        [Fact]
        public void ChestClickHandsTheChestToTheBonusGame()
        {
            var chest = Add<Dolphin_UIButtonDelegate>("S/Chest3");
            var got = new List<GameObject>();
            // The delegate records each object it is called with.
            chest.dgOnEvent = go => got.Add(go);
            Frames(1);
            Click(chest.gameObject);
            Assert.Equal(new[] { chest.gameObject }, got);
            // With the component disabled, the second click must not reach the delegate, so the
            // list keeps one entry.
            chest.enabled = false;
            Click(chest.gameObject);
            Assert.Single(got);
        }

        [Fact]
        public void SharkTurnsSwimsAwayThenCallsBackAndHides()
        {
            Obj("S").SetActive(false);
            var shark = Add<Dolphin_BonusSharkHnd>("S/Shark");
            // The shark's animated part is the Ani child, and its sprite animation sits one level
            // below at Spr, together with a TweenPosition.
            shark.m_tfSharkAni = Obj("S/Shark/Ani").transform;
            shark.m_aniShark = Anim("S/Shark/Ani/Spr", "shark_turn_00", "shark_turn_01", "shark_swin_00", "shark_swin_01");
            Add<TweenPosition>("S/Shark/Ani/Spr");
            Obj("S/Chest").transform.localPosition = new Vector3(100, 50, 0);
            Obj("S").SetActive(true);
            int done = 0;

            shark.showSharkTurn(Obj("S/Chest").transform, Obj("S/Sym").transform, () => done++);
            // Within one second the turn frames must give way to the first swim frame while the
            // callback is still unrun. The callback then comes within two more seconds.
            Assert.True(PlayerLoop.RunUntil(() => shark.m_aniShark.GetComponent<UISprite>().spriteName == "shark_swin_00", 1f));
            Assert.Equal(0, done);
            Assert.True(PlayerLoop.RunUntil(() => done > 0, 2f));
            // The sprite ends at x = -740 (checked to three decimal places), and the shark object
            // is hidden after the callback.
            Assert.Equal(-740f, shark.m_aniShark.transform.localPosition.x, 3);
            Assert.False(shark.gameObject.activeSelf);
        }

        [Fact]
        public void StarJumpsThenShowsTheOddsAndTheNextStage()
        {
            Obj("S").SetActive(false);
            var star = Add<Dolphin_BonusStarHnd>("S/Star");
            star.m_aniStar = Anim("S/Star/Ani", "bonus_oceanStar_00", "bonus_oceanStar_01");
            Add<TweenPosition>("S/Star/Ani");
            Add<TweenScale>("S/Star/Ani");
            star.m_txt = Add<UILabel>("S/Next/Txt");
            Obj("S").SetActive(true);
            // init runs after S is active and before the jump.
            star.init();
            int done = 0;

            star.showStarJomp(Obj("S/Chest").transform, Obj("S/Sym").transform, 5, () => done++);
            // After 0.6 s the jump has not finished: there is no callback yet and Next is still
            // hidden.
            PlayerLoop.Run(0.6f);
            Assert.True(done == 0 && !Obj("S/Next").activeSelf);
            Assert.True(PlayerLoop.RunUntil(() => done > 0, 1f));
            // Once done, Next shows "x" with the odds value 5, and the star sits at y = 30.
            Assert.True(Obj("S/Next").activeSelf && star.m_txt.text == "x5");
            Assert.Equal(30f, Obj("S/Star/Ani").transform.localPosition.y, 3);
        }

        [Fact]
        public void StageTableMarksTheLevelAndTurnsToTheNextPage()
        {
            Obj("S").SetActive(false);
            var all = Add<Dolphin_BonusStageAllHnd>("S/Stages");
            all.m_vecStageHnd = new List<Dolphin_BonusStageHnd>();
            UIFont red = Add<UIFont>("S/Red");
            for (int i = 0; i < 3; i++)
            {
                var h = Add<Dolphin_BonusStageHnd>("S/Stages/" + i);
                h.m_aniBg = Add<iG_UISpriteAnimation>("S/Stages/" + i + "/Bg");
                h.m_aniStar = Add<iG_UISpriteAnimation>("S/Stages/" + i + "/Star");
                h.m_sptStageTitle = Add<UISprite>("S/Stages/" + i + "/Title");
                h.m_txtOdds = Add<UILabel>("S/Stages/" + i + "/Odds");
                h.m_fontR = red;
                all.m_vecStageHnd.Add(h);
            }
            Obj("S").SetActive(true);
            all.init();
            var odds = new List<int> { 2, 3, 5, 8, 10, 15 };
            // Each stage prints as its title sprite plus its odds text, with a * when its odds
            // font is the red font and its background animation is enabled.
            System.Func<string> table = () => string.Join(" ", all.m_vecStageHnd.ConvertAll(h =>
                h.m_sptStageTitle.spriteName + h.m_txtOdds.text + (h.m_txtOdds.font == red && h.m_aniBg.enabled ? "*" : "")));

            all.goStage(0, odds);
            // Level 0 gives the first stage the stageNow title and the *, and the odds 2, 3 and 5
            // fill the three slots.
            Assert.Equal("stageNow01x2* stage02x3 stage03x5", table());
            all.goStage(1, odds);
            Assert.Equal("stage01x2 stageNow02x3* stage03x5", table());
            all.goStage(3, odds);
            // With three handlers, level 3 is on the second page at its first slot. The titles run
            // 04 to 06, and the odds are the fourth to sixth values: 8, 10 and 15.
            Assert.Equal("stageNow04x8* stage05x10 stage06x15", table());
        }
    }
}
