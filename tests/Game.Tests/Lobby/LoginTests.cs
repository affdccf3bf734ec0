using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Lobby jobs against the stand-in server.</summary>
    public class LoginTests : LoginTest
    {
        // The button waits for the config; then LoginStage, LoginModel and ClientNetwork log in and the lobby loads.
        [Fact]
        public void LoginPanel_LogsInWithIdAndPasswordAndLoadsTheLobby()
        {
            // The config check has not passed yet, so the click does nothing and no ClientNetwork
            // is created.
            ClickLogin(USER);
            Frames(3);
            Assert.False(ClientNetwork.IsInstanceExist());

            LogIn();
            Assert.True(GameEngine.Instance().IsDevelopDebug());
            Assert.Equal(USER, GameEngine.Instance().m_accountInfo.account);
            Assert.Equal(USER, ClientNetwork.Instance.m_userClient.userName);
            Assert.False(Top.IsShowMessageUI());
        }

        // The server's denial for an empty ID shows its text from ErrorCodeStringTable.xml.
        [Fact]
        public void EmptyId_ShowsTheDenialText()
        {
            Ready();
            ClickLogin("");
            Until(() => Top.IsShowMessageUI());
            Assert.Equal("Please enter your user name.", Top.MessageUILabel.text);
            // The denial uses the top frame's message box, not the login scene's own error panel.
            Assert.False(Obj("Scene1/ErrorMessage/Panel").activeSelf);
            // No level was loaded through the loader, so the login scene built directly in the
            // constructor reports no name.
            Assert.Equal("", Application.loadedLevelName);
            Assert.Null(ClientNetwork.Instance.m_userClient);
        }

        // The lobby shows the user's name (shifted by its length) and credit, and plays its music at the camera's listener.
        [Fact]
        public void Lobby_ShowsUserNameCreditAndMusic()
        {
            LogIn();
            UILabel name = Obj("Lobby/UserName").GetComponent<UILabel>();
            Assert.Equal(USER, name.text);
            // For "alice" the expected x is exactly minus one font size.
            Assert.Equal(-name.fontSize, name.transform.localPosition.x);
            // The lobby shows whole credits with thousand separators, while the top bar shows them
            // divided by 100 with two decimals: 500 becomes "500" and "5.00".
            Assert.Equal(GameServer.DEFAULT_MONEY.ToString("N0"), Credit);
            Assert.Equal((GameServer.DEFAULT_MONEY / 100).ToString("0.00"), Top.Bar_MoneyLabel.text);
            AudioSource music = System.Array.Find(Obj("Main Camera").GetComponents<AudioSource>(), s => s.isPlaying);
            Assert.Contains("LobbyBg", music.clip.name);
        }

        // Logging out ends the session on the server and loads the login scene again.
        [Fact]
        public void Logout_ReturnsToLogin()
        {
            LogIn();
            Click(Obj("Lobby/LogoutBtn"));
            Until(() => Application.loadedLevelName == "Login" && ClientNetwork.Instance.m_userClient == null);
            // The session ends asynchronously, so this waits until the server no longer knows the
            // user and refuses the money command.
            Until(() => !m_server.Operate("money " + USER + " 1"));
            Assert.NotNull(GameObject.Find(PANEL + "LoginBtn"));
            Assert.False(Top.IsShowMessageUI());
        }

        // A money push reaches the lobby credit and the top frame.
        [Fact]
        public void MoneyPush_UpdatesTheCredit()
        {
            LogIn();
            Assert.True(m_server.Operate("money " + USER + " 500"));
            Until(() => Credit == "500");
            Assert.Equal("5.00", Top.Bar_MoneyLabel.text);
            // The top frame's credit is the money divided by 100 as a whole number: 500 gives "5".
            Assert.Equal("5", Top.Bar_Credit.text);
        }

        // A deposit shows its notice until confirmed, and the credit follows.
        [Fact]
        public void Deposit_ShowsItsNotice()
        {
            LogIn();
            Assert.True(m_server.Operate("add " + USER + " 25"));
            Until(() => Top.IsShowMessageUI());
            Assert.StartsWith("Deposit :25\n", Top.MessageUILabel.text);
            // The credit already changes while the deposit notice is still up.
            Until(() => Credit == (GameServer.DEFAULT_MONEY + 25).ToString("N0"));
            Click(Top.MessageUIConfirmButton.gameObject);
            Assert.False(Top.IsShowMessageUI());
        }

        // A server ticker is worded from Lobby/broadcastconfig and scrolls across the top frame.
        [Fact]
        public void Ticker_ReachesTheMarquee()
        {
            LogIn();
            Assert.True(m_server.Operate("ticker " + USER + " 3807 1 bob;250"));
            // listShowTable is private and read by name, so renaming it breaks this test.
            FieldInfo shown = typeof(TopViewModel).GetField("listShowTable", BindingFlags.Instance | BindingFlags.NonPublic);
            var labels = (List<GUIShowForLabel>)shown.GetValue(Top);
            Until(() => string.Concat(labels.ConvertAll(l => l.ShowString)) == "bob won 250 credits in Monkey 3D!");
            // The first label carries the colour, here yellow.
            Assert.Equal(new Color(1f, 1f, 0f), labels[0].color);
        }
    }
}
