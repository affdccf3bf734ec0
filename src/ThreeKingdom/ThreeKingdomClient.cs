using UnityEngine;
using Bralefen;
using Bralefen.Common;
using Bralefen.User;
using Bralefen.Types;

namespace ThreeKingdom
{
    public class ThreeKingdomClient : IGameClientCallbacks
    {
        public delegate void delegateDef();
        public delegate void dgExitThemeCB();
        public delegate void dgMoneyChange(int money);
        public delegate void dgMoneyAdd(int money, int addMoney);

        private static ThreeKingdomClient m_Instance = new ThreeKingdomClient();
        private static Bralefen.User.IGameClient m_gameClient = null;
        public static bool m_bRecvServerPacket = false;
        public static bool isBetting = false;
        public static bool isStopBetting = false;
        public static bool isUpdateBetStatus = false;
        public static bool isDrawing = false;
        public static bool isResulting = false;
        public static bool isRollAck = false;
        public static bool isLeft1 = false;
        public static bool isJoinRoomAck = false;

        public static ThreeKingdomClient Instance
        {
            get
            {
                return m_Instance;
            }
        }

        public Bralefen.User.IGameClient GetInterface()
        {
            return m_gameClient;
        }

        public Bralefen.User.IUserClient m_userClient;
        bool m_bJoined;
        bool m_bJoining;
        bool m_bInited;
        bool m_bLeaveGameBySelf;
        private string m_sGameName = "IG_ThreeKingdoms";
        bool m_bSendFindThemes;

        public delegateDef delegateJoinOK;
        public void OnInit(Bralefen.User.IUserClient userClient, string sGameName)
        {
            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bJoined = false;
            m_bJoining = false;
            m_bLeaveGameBySelf = false;
            m_bRecvServerPacket = false;

            m_userClient = userClient;
            m_sGameName = sGameName;
            m_bInited = true;


        }
        public void OnJoined()
        {
            m_bJoining = false;
            m_bJoined = true;
        }
        public void OnJoinFailed()
        {
            m_bJoining = false;
            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bRecvServerPacket = false;
        }
        public void OnLeft()
        {
            DebugConsole.Log("ThreeKingdomClient.OnLeft()");

            GameFlow.DisconnectAddMoney();

            m_bJoined = false;
            isLeft1 = true;
            if (m_dgExitThemeCB != null)
            {
                m_dgExitThemeCB();
            }
            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bRecvServerPacket = false;

            if (!m_bLeaveGameBySelf)
            {
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning,
                                                      TopViewModel.MessageUI_BtnType.OnlyConfirm,
                                                      lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN)
                                                         + "(LEAVEGAME_GAME_SERVER_SHUTDOWN)",
                                                      OnReturnSelectGame);
            }
        }

        public void OnReturnSelectGame()
        {
            ClientNetwork.Instance.OnReturnSelectGame();
        }

        public void SetLoadingBarReady()
        {
            LoadingBar.SetGameReady();
        }

        public void GetNetData(Command command)
        {
        }

        public void OnCommand(Command command)
        {
            if (!m_bRecvServerPacket)
            {
                m_bRecvServerPacket = true;
                delegateJoinOK();
            }
#if !NETWORK_OFF
            ThreeKingdom_Join_Recv.Instance.OnCommand(command);
#endif
            DebugConsole.Log("GameClient OnCommand : " + command.type, DebugConsole.MessageType.INPUT);
        }
        public void Join(string themeName)
        {
            if (m_bJoining)
                return;
            Debug.Log("JoinGame: " + themeName);
            m_bJoining = true;

            m_gameClient = m_userClient.CreateGameClient(this);
            ReleaseVersion clientVersion = new ReleaseVersion(CountryId.JAPAN, ReleaseVersion.PhaseType.PRODUCTION, 8);
            m_gameClient.Join(themeName, clientVersion);
        }

        public void Leave()
        {
            if (!m_bJoined)
            {
                return;
            }
            m_bLeaveGameBySelf = true;
            m_gameClient.Leave();
            if (m_dgExitThemeCB != null)
            {
                m_dgExitThemeCB();
            }
            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bRecvServerPacket = false;
        }

        public void SendCommand(Command command)
        {
            if (m_gameClient != null)
            {
                m_gameClient.SendCommand(command);
            }
        }

        public static void sSendCommand(Command command)
        {
            if (m_gameClient != null)
            {
                m_gameClient.SendCommand(command);
            }
        }

        public void OnUpdate()
        {
            if (m_bInited && !m_bSendFindThemes)
            {
                m_bSendFindThemes = true;
                m_userClient.FindThemes(m_sGameName);
            }
        }

        //-------------------------------------------------
        // User.Coreから余計な通信が来ないように
        // R_CommandAckMoneyUpdateNotify と R_MoneyChangedEvent は、実装しない。
        //-------------------------------------------------

        public dgMoneyChange dgOnMoneyChange;
        public void OnMoneyChanged(int money)
        {
            if (dgOnMoneyChange != null)
            {
                dgOnMoneyChange(money);
            }
        }

        public dgMoneyAdd dgOnMoneyAdded;
        public void OnMoneyAdded(int money, int addMoney)
        {
            if (dgOnMoneyAdded != null)
            {
                dgOnMoneyAdded(money, addMoney);
            }
        }

        public dgMoneyAdd dgOnLiveMoneyAdded;
        public void OnLiveMoneyAdded(int money, int addMoney)
        {
            if (dgOnLiveMoneyAdded != null)
            {
                dgOnLiveMoneyAdded(money, addMoney);
            }
        }

        public dgExitThemeCB m_dgExitThemeCB;

        public string GetGameName()
        {
            return m_sGameName;
        }

        public void OnReconnectNotify()
        {
            //イベント無しだから何もしない
        }
    }
}
