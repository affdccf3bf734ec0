/*
 * A process-wide singleton that takes the platform's game-client callbacks for the Dolphin game.
 * OnInit stores the user client, and OnUpdate then asks once for themes. Join creates the game
 * client and joins a theme. The first command received fires delegateJoinOK, and every command
 * goes to Dolphin_Join_Recv. OnLeft, Leave and OnJoinFailed drop the clients and clear the flags,
 * and money and reconnect events go to optional delegates.
 */
using UnityEngine;

namespace Dolphin
{
    public class DolphinClient : Bralefen.User.IGameClientCallbacks
    {
        /// <summary>
        /// Created eagerly, so Instance is never null.
        /// </summary>
        private static DolphinClient m_Instance = new DolphinClient();
        public static DolphinClient Instance { get { return m_Instance; } }

        public Bralefen.User.IUserClient m_userClient = null;
        /// <summary>
        /// Static so that sSendCommand can send without the instance.
        /// </summary>
        private static Bralefen.User.IGameClient m_gameClient = null;
        private bool m_bJoined = false;
        private bool m_bJoining = false;
        private bool m_bInited = false;
        private bool m_bLeaveGameBySelf = false;
        private bool m_bSendFindThemes = false;

        private string m_sGameName = "IG_Dolphin";

        /// <summary>
        /// Public and static; OnCommand sets it on the first packet after each reset, which fires
        /// delegateJoinOK once per join.
        /// </summary>
        public static bool m_bRecvServerPacket = false;

        public static bool isBetting			= false;
        public static bool isStopBetting		= false;
        public static bool isUpdateBetStatus	= false;
        public static bool isDrawing			= false;
        public static bool isResulting			= false;
        public static bool isRollAck			= false;
        public static bool isLeft1				= false;
        public static bool isJoinRoomAck	    = false;

        public Bralefen.User.IGameClient GetInterface()
        {
            return m_gameClient;
        }

        /// <summary>
        /// Clears all state before storing the user client; m_bInited then lets OnUpdate send its
        /// one FindThemes request.
        /// </summary>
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

        /// <summary>
        /// Clearing m_bInited and the clients stops OnUpdate from searching again until OnInit
        /// runs.
        /// </summary>
        public void OnJoinFailed()
        {
            m_bJoining = false;
            m_bSendFindThemes = false;
            m_bInited = false;
            m_userClient = null;
            m_gameClient = null;
            m_bRecvServerPacket = false;
        }

        public delegate void dgExitThemeCB();
        public dgExitThemeCB m_dgExitThemeCB = null;

        /// <summary>
        /// The exit callback runs before the clients are cleared. A leave that was not asked for
        /// through Leave shows a warning whose confirm button returns to game selection.
        /// </summary>
        public void OnLeft()
        {
            DebugConsole.Log("DolphinClient.OnLeft()");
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

            // m_bLeaveGameBySelf is set only by Leave and cleared only by OnInit.
            if (m_bLeaveGameBySelf == false)
            {
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN) + "(LEAVEGAME_GAME_SERVER_SHUTDOWN)", OnReturnSelectGame);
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

        public void GetNetData(Bralefen.Common.Command command)
        {
        }

        public void OnCommand(Bralefen.Common.Command command)
        {
            // delegateJoinOK is called without a null check, so it must be assigned before the
            // first command arrives.
            if (m_bRecvServerPacket == false)
            {
                m_bRecvServerPacket = true;
                delegateJoinOK();
            }

            Dolphin_Join_Recv.Instance.OnCommand(command);

            DebugConsole.Log("GameClient OnCommand : " + command.type, DebugConsole.MessageType.INPUT);

        }

        public delegate void delegateDef();
        public delegateDef delegateJoinOK;

        public void Join(string themeName)
        {
            // m_bJoining blocks a second Join until OnJoined or OnJoinFailed clears it, and
            // m_userClient must already be set by OnInit.
            if (m_bJoining == true)
                return;

            Debug.Log("JoinGame: " + themeName);

            m_bJoining = true;

            m_gameClient = m_userClient.CreateGameClient(this);

            Bralefen.Types.ReleaseVersion release = new Bralefen.Types.ReleaseVersion(Bralefen.Types.CountryId.COUNTRY_ID_TW, Bralefen.Types.ReleaseVersion.PhaseType.release, 8);

            m_gameClient.Join(themeName, release);
        }

        public void Leave()
        {
            // Does nothing unless joined. m_bJoined stays set until OnLeft arrives.
            if (m_bJoined == false)
                return;


            // Set before calling Leave so that OnLeft skips the server-shutdown warning.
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

        public void SendCommand(Bralefen.Common.Command command)
        {
            // Commands sent while no game client exists are dropped without notice.
            if (m_gameClient != null)
                m_gameClient.SendCommand(command);
        }

        public static void sSendCommand(Bralefen.Common.Command command)
        {
            if (m_gameClient != null)
                m_gameClient.SendCommand(command);
        }

        public void OnUpdate()
        {
            // Sends FindThemes once per OnInit, since m_bSendFindThemes stays set until one of the
            // reset paths clears it.
            if (m_bInited == true)
            {
                if (m_bSendFindThemes == false)
                {
                    m_bSendFindThemes = true;
                    m_userClient.FindThemes(m_sGameName);
                }
            }
        }

        public delegate void dgMoneyChange(int money);
        public delegate void dgMoneyAdd(int money, int addMoney);

        public dgMoneyChange dgOnMoneyChange = null;
        public dgMoneyAdd dgOnMoneyAdded = null;
        public dgMoneyAdd dgOnLiveMoneyAdded = null;

        public void OnMoneyChanged(int money)
        {
            // Each money and reconnect event goes to its delegate only when one is assigned, and
            // is dropped otherwise.
            if (dgOnMoneyChange != null)
            {
                dgOnMoneyChange(money);
            }
        }

        public void OnMoneyAdded(int money, int addMoney)
        {
            if (dgOnMoneyAdded != null)
            {
                dgOnMoneyAdded(money, addMoney);
            }
        }

        public void OnLiveMoneyAdded(int money, int addMoney)
        {
            if (dgOnLiveMoneyAdded != null)
            {
                dgOnLiveMoneyAdded(money, addMoney);
            }
        }

        public string GetGameName()
        {
            return m_sGameName;
        }

        public delegateDef dgOnReconnectNotify = null;

        public void OnReconnectNotify()
        {
            if (dgOnReconnectNotify != null)
            {
                dgOnReconnectNotify();
            }
        }
    }
}
