/*
 * Tests the sound manager, saved options, CSV tables, the object pool and LoginInfo parsing
 * directly, without the lobby scenes. Each test builds only the objects it needs, through the base
 * class's Add and Obj. The tests that touch files on disk save and restore those files in finally
 * blocks.
 */
using System;
using System.IO;
using lannelio;
using UnityEngine;
using VELLAVEL;
using Xunit;

namespace Game.Tests
{
    /// <summary>Platform libraries and the lobby's login data.</summary>
    public class PlatformTests : UnityTest
    {
        /// <summary>
        /// Both AudioSources are added at root paths before the SoundManager component.
        /// </summary>
        static SoundManager Sound(out AudioSource music, out AudioSource sound)
        {
            sound = Add<AudioSource>("soundAudioSource");
            music = Add<AudioSource>("musicAudioSource");
            Add<SoundManager>("SoundManager");
            return SoundManager.Instance();
        }

        [Fact]
        public void SoundManager_PlaysMusicAndFadesToTheNextClip()
        {
            // This checks that no SoundManager is left over from a previous test.
            Assert.Null(SoundManager.Instance());
            AudioSource music, sound;
            SoundManager sm = Sound(out music, out sound);
            var lobby = Resources.Load<AudioClip>("Sounds/LobbyBg");
            var game = Resources.Load<AudioClip>("Sounds/background2");
            sm.SetMusicVolume(0.8f);
            // Nothing is playing yet, so the first clip is set and looping at once.
            sm.PlayFadeMusic(lobby, 0.1f, 0.1f);
            Assert.Same(lobby, music.clip);
            Assert.True(music.isPlaying && music.loop);

            // While a clip is playing, the switch fades out first. One frame later the old clip is
            // still set with its volume below 0.8; within 0.5 s the new clip plays, and its volume
            // then climbs back to 0.8.
            sm.PlayFadeMusic(game, 0.1f, 0.1f);
            Frames(1);
            Assert.Same(lobby, music.clip);
            Assert.True(music.volume < 0.8f);
            Assert.True(PlayerLoop.RunUntil(() => music.clip == game, 0.5f));
            Assert.True(music.isPlaying);
            Assert.True(PlayerLoop.RunUntil(() => music.volume == 0.8f, 0.5f));

            sm.RemoveMusic();
            Assert.Null(music.clip);
            Assert.False(music.isPlaying);
        }

        // Volume limits, weak music, pause, mute, and the focus mute that gives back the player's own mute.
        [Fact]
        public void SoundManager_VolumeWeakPauseMuteAndFocus()
        {
            AudioSource music, sound;
            SoundManager sm = Sound(out music, out sound);
            // Volumes are clamped to the 0 to 1 range: 1.5 becomes 1 and -1 becomes 0.
            sm.SetSoundVolume(1.5f);
            sm.SetMusicVolume(-1f);
            Assert.Equal(1f, sound.volume);
            Assert.Equal(0f, music.volume);
            // Weak mode scales music volume by the ratio these asserts show: 0 stays 0, and 0.5
            // becomes 0.15, compared to five decimals. SetWeak(false) restores 0.5.
            sm.SetWeak(true);
            Assert.Equal(0f, music.volume);
            sm.SetMusicVolume(0.5f);
            sm.SetWeak(true);
            Assert.Equal(0.15f, music.volume, 5);
            sm.SetWeak(false);
            Assert.Equal(0.5f, music.volume);

            sm.PlayMusic(Resources.Load<AudioClip>("Sounds/LobbyBg"));
            sm.SetPause(true);
            Assert.False(music.isPlaying);
            sm.SetPause(false);
            Assert.True(music.isPlaying);

            sm.SetMusicMute(true);
            Assert.True(music.mute && SoundPlayer.globalMusicMute);
            sm.OnDeActive();
            Assert.True(sound.mute && SoundPlayer.globalSoundMute);
            sm.OnActive();
            Assert.True(music.mute);
            Assert.False(sound.mute || SoundPlayer.globalSoundMute);
        }

        [Fact]
        public void OptionSetting_SavedOptionsComeBackNextRunAndBadFileGivesDefaults()
        {
            string file = Application.dataPath + "/option.cfg";
            byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            // true allows the non-public constructor. Each call makes a fresh OptionSetting that
            // reads option.cfg as a new run would.
            Func<OptionSetting> nextRun = () => (OptionSetting)Activator.CreateInstance(typeof(OptionSetting), true);
            try
            {
                OptionSetting run = nextRun();
                run.GetOptionItem().m_fMusicVolume = 0.25f;
                run.GetOptionItem().m_bSoundMute = true;
                run.SaveOption();
                OptionItem loaded = nextRun().GetOptionItem();
                Assert.Equal(0.25f, loaded.m_fMusicVolume);
                Assert.True(loaded.m_bSoundMute);

                // A three-byte file that cannot be read as options gives the defaults: music
                // volume 0.5 and sound unmuted.
                File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
                loaded = nextRun().GetOptionItem();
                Assert.Equal(0.5f, loaded.m_fMusicVolume);
                Assert.False(loaded.m_bSoundMute);
            }
            finally
            {
                // The original option.cfg is put back, or deleted if there was none before the
                // test.
                if (before != null) File.WriteAllBytes(file, before);
                else File.Delete(file);
            }
        }

        // Lines 1-2 skipped, line 3 the header, rows keyed by column 0; each table reads its own header.
        [Fact]
        public void CsvTables_LoadFromResourcesAndReadByRowAndColumn()
        {
            string dir = Application.dataPath + "/Resources";
            bool made = !Directory.Exists(dir);
            Directory.CreateDirectory(dir);
            try
            {
                // Row 2 has only id and min, so its max is null. bet has no odds column, so odds
                // in bet is null while odds["1"]["odds"] reads "8". That shows each table reads
                // its own header.
                File.WriteAllText(dir + "/LobbyTestBet.csv", "#bet limits\n#int,int,int\nid,min,max\n1,10,100\n2,20\n");
                File.WriteAllText(dir + "/LobbyTestOdds.csv", "#odds\n#int,int\nid,odds\n1,8\n");
                CSVData bet = CSVDataManager.Instance.GetCsvData("LobbyTestBet");
                Assert.Same(bet, CSVDataManager.Instance.GetCsvData("LobbyTestBet"));
                Assert.Equal(2, bet.GetRowCount());
                Assert.Equal("20", bet.GetValue(2, "min"));
                Assert.Null(bet.GetValue("2", "max"));
                Assert.Null(bet.GetValue("3", "min"));
                Assert.Null(bet.GetValue("1", "odds"));
                Assert.Null(bet["3"]);
                CSVData odds = CSVDataManager.Instance.GetCsvData("LobbyTestOdds");
                Assert.Equal("100", bet["1"]["max"]);
                Assert.Equal("8", odds["1"]["odds"]);
            }
            finally
            {
                File.Delete(dir + "/LobbyTestBet.csv");
                File.Delete(dir + "/LobbyTestOdds.csv");
                if (made) Directory.Delete(dir);
            }
        }

        [Fact]
        public void Pool_SpawnsCachedCopiesUntilEmptyAndReusesReturnedOnes()
        {
            GameObject prefab = Obj("Coin");
            Obj("Coin/Shine");
            PoolObjectManager pool = PoolObjectManager.Instance;
            // With a cache size of 2, two spawns succeed, a third returns null, and CacheObject
            // deactivates a copy so the next spawn hands it back.
            pool.AddPooledObject(1501, prefab, 2);
            GameObject a = pool.SpawnObject(1501), b = pool.SpawnObject(1501);
            Assert.True(a.activeSelf && b.activeSelf);
            Assert.NotSame(a, b);
            Assert.Equal("Coin(Clone)", a.name);
            // Copies keep the prefab's child objects.
            Assert.NotNull(a.transform.Find("Shine"));
            Assert.Null(pool.SpawnObject(1501));
            pool.CacheObject(1501, a);
            Assert.False(a.activeSelf);
            Assert.Same(a, pool.SpawnObject(1501));
        }

        // Unknown type ids, a second registration and an empty cache size change nothing.
        [Fact]
        public void Pool_IgnoresUnknownIdsRepeatsAndEmptySizes()
        {
            GameObject prefab = Obj("Gem");
            PoolObjectManager pool = PoolObjectManager.Instance;
            Assert.Null(pool.SpawnObject(1599));
            // CacheObject under an unregistered id leaves the object active.
            pool.CacheObject(1599, prefab);
            Assert.True(prefab.activeSelf);
            pool.AddPooledObject(1502, prefab, 1);
            // The second registration of 1502 with size 5 is ignored, so only one spawn succeeds.
            pool.AddPooledObject(1502, prefab, 5);
            Assert.NotNull(pool.SpawnObject(1502));
            Assert.Null(pool.SpawnObject(1502));
            pool.AddPooledObject(1503, prefab, 0);
            Assert.Null(pool.SpawnObject(1503));
        }

        [Fact]
        public void LoginInfo_ParsesTheLobbysNineFields()
        {
            // Fields are separated by ";;". 4000000000 exceeds int.MaxValue, so basecheckkey is
            // read as unsigned.
            LoginInfo info = LoginInfo.parse("0;;player1;;pw;;tok;;zh-TW;;10.0.0.2;;7001;;4000000000;;[DEMO][NO_MARQUEE]");
            Assert.Equal(0, info.result);
            Assert.Equal("player1", info.account);
            Assert.Equal("pw", info.pswd);
            Assert.Equal("tok", info.token);
            Assert.Equal("zh-TW", info.lang);
            Assert.Equal("10.0.0.2", info.baseip);
            Assert.Equal(7001, info.baseport);
            Assert.Equal(4000000000u, info.basecheckkey);
            Assert.Contains(LoginInfo.NO_MARQUEE_KEY_WORD, info.temp);
        }

        // Only a wrong field count gives null; a bad number throws.
        [Fact]
        public void LoginInfo_WrongFieldCountGivesNullBadNumberThrows()
        {
            Assert.Null(LoginInfo.parse("0;;a;;p;;t;;en-US;;ip;;1;;2"));
            Assert.Null(LoginInfo.parse("0;;a;;p;;t;;en-US;;ip;;1;;2;;x;;y"));
            // This input still has nine fields, the last one empty. It throws only because the
            // port field is not a number.
            Assert.Throws<FormatException>(() => LoginInfo.parse("0;;a;;p;;t;;en-US;;ip;;port;;2;;"));
        }
    }
}
