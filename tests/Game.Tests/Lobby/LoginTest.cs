/*
 * Runs the lobby through real frames against a GameServer started for each test. The constructor
 * registers Scene as the scene loader, builds the Login scene directly and adds MainEntry with the
 * MFCSendData bridge. Until pumps frames against a five-second limit. Ready waits for the version
 * check and then points the config's login port at the server. LogIn chains Ready, ClickLogin and
 * the wait for the Lobby level. Dispose undoes these steps in reverse order.
 */
using System;
using System.Diagnostics;
using System.Threading;
using lannelio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The lobby as the player runs it against the stand-in server: the login and lobby scenes' objects that the code looks up.</summary>
    public abstract class LoginTest : LobbyTest
    {
        protected const string USER = "alice";
        protected const string PANEL = "Scene1/Camera/Anchor/Panel/";
        protected readonly GameServer m_server = new GameServer(0);

        protected LoginTest()
        {
            m_server.Start();
            PlayerLoop.sceneLoader = Scene;
            // The flag is static, so it is reset here. Otherwise Ready could pass at once on a
            // value left over from an earlier test.
            CheckVersion.m_bCheckVersionSuccess = false;
            Scene("Login");
            MainEntry(true);
        }

        public override void Dispose()
        {
            // The loader is cleared before teardown, so no scene built during teardown goes
            // through this test's Scene.
            PlayerLoop.sceneLoader = null;
            base.Dispose();
            // The server is stopped last, after the base teardown has run.
            m_server.Stop();
        }

        /// <summary>
        /// The top frame is built for every level. Levels other than Login and Lobby get nothing
        /// more.
        /// </summary>
        void Scene(string level)
        {
            TopFrame();
            if (level == "Login")
            {
                Add<UILabel>(PANEL + "InputUserID/Label");
                Add<UIInput>(PANEL + "InputPasswd");
                Add<LobbyLoginBtn>(PANEL + "LoginBtn");
                Add<LoginStage>("Scene1");
                Add<CheckVersion>("Scene1");
                Add<IG_ErrorMessageUI>("Scene1/ErrorMessage").m_panel = Obj("Scene1/ErrorMessage/Panel");
            }
            else if (level == "Lobby")
            {
                Add<Camera>("Main Camera");
                Add<AudioListener>("Main Camera");
                Add<UILabel>("Lobby/UserName");
                Add<LobbyUserNamePosition>("Lobby/UserName");
                // The credit label starts at "0", so the first value the server sends shows up as
                // a change.
                Add<UILabel>("Lobby/IG_TopBarPrefab/Credit/Number").text = "0";
                Add<IG_NumberAnimation>("Lobby/IG_TopBarPrefab/Credit/Number");
                Add<IG_TopBar>("Lobby/IG_TopBarPrefab");
                Add<LobbyScore>("Lobby");
                Add<LogoutBtn>("Lobby/LogoutBtn");
            }
        }

        protected static TopViewModel Top { get { return TopViewModel.Instance(); } }

        protected static string Credit { get { return Obj("Lobby/IG_TopBarPrefab/Credit/Number").GetComponent<UILabel>().text; } }

        /// <summary>Runs frames in real time until done, a few seconds at most.</summary>
        protected static void Until(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            // done is checked before each frame, so a condition that is already true runs no
            // frame. A condition that stays false fails the test after 5000 ms.
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
                PlayerLoop.Frame();
                Thread.Sleep(1);
            }
        }

        /// <summary>Waits for the login button to open, then points the loaded config's login port at the test server.</summary>
        protected void Ready()
        {
            Until(() => CheckVersion.m_bCheckVersionSuccess);
            // The XPath picks the Port child of the Server element named Login. If that node is
            // missing, SelectSingleNode returns null and this line throws.
            GameConfig_IG.instance.GetData().SelectSingleNode("/GameConfig/Server[@Name='Login']/Port").InnerText = m_server.l1Port.ToString();
        }

        protected void ClickLogin(string user)
        {
            Obj(PANEL + "InputUserID/Label").GetComponent<UILabel>().text = user;
            Obj(PANEL + "InputPasswd").GetComponent<UIInput>().text = "pw";
            Click(Obj(PANEL + "LoginBtn"));
        }

        protected void LogIn()
        {
            Ready();
            ClickLogin(USER);
            Until(() => Application.loadedLevelName == "Lobby");
            // Two extra frames run after the Lobby level reports loaded.
            Frames(2);
        }
    }
}
