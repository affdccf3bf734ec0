using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The lobby's game buttons and the loaders behind them.</summary>
    public class LobbySceneTests : LobbyTest
    {
        // Without bundles a game button loads "LoadingGame", whose LoadingBar loads the game scene and leaves once the game is ready.
        [Fact]
        public void GameButton_WithoutBundleLoadsGameThroughLoadingScene()
        {
            // The loader is static, so the saved one is put back in finally or later tests would
            // keep this test's loader.
            Action<string> scenes = PlayerLoop.sceneLoader;
            LoadingBar loading = null;
            // Only "LoadingGame" builds objects here, its LoadingBar; any other scene loads
            // nothing and shows up only in Application.loadedLevelName.
            PlayerLoop.sceneLoader = name => { if (name == "LoadingGame") loading = Add<LoadingBar>("LoadingGame"); };
            try
            {
                GameObject btn = Add<LobbyThreeKingdomsBtn>("Lobby/ThreeKingdomsBtn").gameObject;
                // The same children the bundle test shows and hides, so the button is built the
                // same way in both tests.
                Obj("Lobby/ThreeKingdomsBtn/LoadingBarBg");
                Obj("Lobby/ThreeKingdomsBtn/LoadingBar");
                // One frame lets the button's Start run before the click.
                Frames(1);
                Click(btn);
                Frames(1);
                Assert.Equal("LoadingGame", Application.loadedLevelName);
                // The LoadingBar loads the game scene one frame after "LoadingGame" loads.
                Frames(1);
                Assert.Equal("ThreeKingdomsMainGame", Application.loadedLevelName);
                // The bar stays alive after the game scene is loaded, until the game reports it is
                // ready.
                Assert.True(loading);
                LoadingBar.SetGameReady();
                Frames(1);
                // A destroyed Unity object compares as false, so this checks that the bar left.
                Assert.False(loading);
            }
            finally { PlayerLoop.sceneLoader = scenes; }
        }

        // With bundles on, a click shows the loading bar and downloads the game first; another click meanwhile says it is downloading.
        [Fact]
        public void GameButton_WithBundleDownloadsFirstAndHoldsOtherClicks()
        {
            // Replace changes every "<IsUse>0</IsUse>" in config.xml, not just the first.
            Config("<IsUse>0</IsUse>", "<IsUse>1</IsUse>");
            // The second click reports through the top frame's message label, so the top frame has
            // to exist.
            TopViewModel top = TopFrame();
            GameObject btn = Add<LobbyMonkey3DBtn>("Lobby/Monkey3DBtn").gameObject;
            GameObject bar = Obj("Lobby/Monkey3DBtn/LoadingBar"), bg = Obj("Lobby/Monkey3DBtn/LoadingBarBg");
            try
            {
                Frames(1);
                Assert.False(bar.activeSelf || bg.activeSelf);
                Click(btn);
                Assert.True(bar.activeSelf && bg.activeSelf);
                // The screen is kept awake while the download runs.
                Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
                Click(btn);
                Assert.Equal("Game is downloading...", top.MessageUILabel.text);
                Frames(2);
                // Two frames later no scene has loaded: the download holds the game back.
                Assert.Equal("", Application.loadedLevelName);
            }
            finally { GameApp.m_bGameDownloading = false; }
        }

        // In Resource mode a prepared list loads from the Resources folder, reports its progress to the loading screen, and its files load by name.
        [Fact]
        public void Resources_PreparedListLoadsFromResourcesFolder()
        {
            // The list's object name is the list id that PrepareResources and LoadResource take.
            var list = Add<ResFileList>("MainEntry/ResLists");
            list.name = "Audio";
            list.list = new[] { "Sounds/LobbyBg" };
            Add<ResourceManager>("MainEntry").resListContainer = list.gameObject;
            ResourceManager mgr = ResourceManager.Instance;
            string[] lists = { "Audio" };
            // Nothing is done before the list is prepared.
            Assert.False(mgr.CheckResourceAllDone(lists, true));
            mgr.PrepareResources(lists);
            Assert.True(mgr.CheckResourceAllDone(lists, true));
            // One list with one file, all loaded: 1 of 1 gives progress 1.
            Assert.Equal(1f, LoadingMgr.Instance.m_fProgress);
            Assert.Equal("LobbyBg", ResourceManager.LoadResource<AudioClip>("Audio", "Sounds/LobbyBg").name);
            // A file is found only through the list that holds it; "Fonts" was never prepared.
            Assert.Null(ResourceManager.LoadResource<AudioClip>("Fonts", "Sounds/LobbyBg"));
        }

        // A scene's SceneInitLoader downloads its bundle from the asset path (Resources "path") and adds the bundle's object under itself.
        [Fact]
        public void SceneInitLoader_AddsTheBundlesObject()
        {
            string dir = Application.dataPath + "/Resources/";
            // path.txt names the folder the loader fetches bundles from, the one the bundle file
            // is written to below.
            File.WriteAllText(dir + "path.txt", "/Resources/\n");
            File.WriteAllText(dir + "LobbyTest.unity3d", "bundle");
            try
            {
                var loader = Add<SceneInitLoader>("Scene");
                loader.MainAssetToLoad = "LobbyTest.unity3d";
                loader.MainAssetName = "LobbyRoot";
                loader.useMainAssetName = true;
                // Three frames cover the download and the instantiation.
                Frames(3);
                // Instantiate appends "(Clone)" to the copy's name.
                Assert.NotNull(loader.transform.Find("LobbyRoot(Clone)"));
            }
            finally
            {
                // The files go, so the Resources folder holds no test files afterwards.
                File.Delete(dir + "path.txt");
                File.Delete(dir + "LobbyTest.unity3d");
            }
        }
    }
}
