using UnityEngine;
using Bralefen.Types;
using Bralefen.Common;
using Bralefen.User;

namespace Monkey3D
{
    /// <summary>
    /// IG_Monkey3D專用客戶端
    /// </summary>
    public class Monkey3D_Client : IGameClientCallbacks
    {
        // delegation list
        public delegate void dgExitThemeCB();
        public delegate void delegateDef();
        public delegate void delegateRecvCmd(Command cmd);
        public delegate void dgMoneyAdd(int money, int addMoney);
        public delegate void dgMoneyChange(int money);

        // function def
        public IUserClient m_userClient = null;

        public Monkey3D_Client.dgMoneyChange dgOnMoneyChange = null;
        public Monkey3D_Client.dgMoneyAdd dgOnMoneyAdded = null;
        public Monkey3D_Client.dgMoneyAdd dgOnLiveMoneyAdded = null;

        public Monkey3D_Client.dgExitThemeCB m_dgExitThemeCB = null;

        private string m_sGameName = "IG_Monkey3D";
        private bool m_bJoined;
        private bool m_bJoining;
        private bool m_bInited;
        private bool m_bLeaveGameBySelf = false;

        private bool m_bSendFindThemes;
        private static Monkey3D_Client m_Instance = new Monkey3D_Client();
        private static IGameClient m_gameClient = null;
        public static bool m_bRecvServerPacket;

        public Monkey3D_Client.delegateRecvCmd dgOnCommand = null;
        public Monkey3D_Client.delegateDef delegateJoinOK = null;
        public Monkey3D_Client.delegateDef dgOnReconnectNotify = null;

       //是否已經施放出車後開始下注
       //必須送下注tick資料
       //目前判定底下是從收正式transition(不含砲車transition)
       //，直到3D出現transition(隱藏3D轉輪)之前都算是下注中
       public static bool isBetting = false;

       //是否已經停止下注，指的是離開下注狀態這個時間點，就是transition購屋很炮車時
       public static bool isStopBetting = false;

       //是否更新過下注狀態?(狀態BetStatusMessage的ACT, 對應收到的Command al_rtn_bet_state)
       public static bool isUpdateBetStatus = false; // 20151127-9 pop betting forbid flag

       //是否開獎中
       public static bool isDrawing = false;

       //因為有時開獎不會get到io_roll_die和io_draw_result收到結果來顯示，就改用isResulting
       public static bool isResulting = false;

       //是否設置更新過繼續倒數到砲車結束與繼續下所有動畫
       //收到io_roll_die，就可以設置true
       //更新完可以設置false
       public static bool isRollAck = false;

       //log用 表示有收到1秒提示
       //作為log屏障用，只當轉到下一局狀態後logDt2 才能再開啟，避免開獎時log1秒提示
       public static bool isLeft1 = false;

       /// <summary>
       ///是否有收到主機發鴻子來進入遊戲
       /// </summary>
       public static bool isJoinRoomAck = false;


        public static Monkey3D_Client Instance
        {
            get { return m_Instance; }
        }

        public IGameClient GetInterface()
        {
            return m_gameClient;
        }

        public void OnInit(IUserClient userClient, string sGameName)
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
        /// 加入失敗時呼叫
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

        public void OnLeft()
        {
            DebugConsole.Log("Monkey3D_Client.OnLeft()");

            // 斷線時，且已扣除視訊幣，就加回來
            GameFlow.DisconnectAddMoney();

            m_bJoined = false;

            #region log用 表示有收到1秒提示
            isLeft1 = true;
            #endregion log用 表示有收到1秒提示

            //斷線後通知所有需要設置狀態的參數者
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
                TopViewModel.Instance().ShowMessageUI(
                TopViewModel.MessageUI_Priority.Warning, TopViewModel.MessageUI_BtnType.OnlyConfirm,
                lannelio.GameErrorCode.instance.GetMsg(lannelio.GameErrorCode.LEAVEGAME_GAME_SERVER_SHUTDOWN) + "(LEAVEGAME_GAME_SERVER_SHUTDOWN)",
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

        public void GetNetData(Bralefen.Common.Command command)
        {
        }

        public void OnCommand(Bralefen.Common.Command command)
        {
            //收到server訊息再關閉遊戲流程cover
            if (m_bRecvServerPacket == false)
            {
                m_bRecvServerPacket = true;
                if (this.delegateJoinOK != null)
                    delegateJoinOK();
            }

            if (dgOnCommand != null)
            {
                dgOnCommand(command);
            }
            else
            {
                DebugConsole.LogError("請先設定command接收函式!!");
            }
            DebugConsole.Log("GameClient OnCommand : " + command.type,
                DebugConsole.MessageType.INPUT);
        }

        public void Join(string themeName)
        {
            if (m_bJoining) return;

            Debug.Log("JoinGame: " + themeName);
            m_bJoining = true;
            m_gameClient = m_userClient.CreateGameClient(this);
            ReleaseVersion version = new ReleaseVersion(
                CountryId.COUNTRY_ID_TW,
                ReleaseVersion.PhaseType.release,
                8u);

            m_gameClient.Join(themeName, version);
        }

        public void Leave()
        {
            if (!m_bJoined) return;

            m_bLeaveGameBySelf = true;
            m_bJoined = false;

            m_gameClient.Leave();

            //離開遊戲後通知所有需要設置狀態的參數者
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
            if (m_gameClient != null)
            {
                m_gameClient.SendCommand(command);
            }
        }

        public static void sSendCommand(Bralefen.Common.Command command)
        {
            if (m_gameClient != null)
            {
                m_gameClient.SendCommand(command);
            }
        }

        public void OnUpdate()
        {
            if (m_bInited)
            {
                if (!m_bSendFindThemes)
                {
                    m_bSendFindThemes = true;
                    m_userClient.FindThemes(m_sGameName);
                }
            }
        }

        public void OnMoneyChanged(int money)
        {
            if (dgOnMoneyChange != null) { dgOnMoneyChange(money); }
        }

        public void OnMoneyAdded(int money, int addMoney)
        {
            if (dgOnMoneyAdded != null) { dgOnMoneyAdded(money, addMoney); }
        }

        public void OnLiveMoneyAdded(int money, int addMoney)
        {
            if (dgOnLiveMoneyAdded != null) { dgOnLiveMoneyAdded(money, addMoney); }
        }

        public string GetGameName()
        {
            return m_sGameName;
        }

        public void OnReconnectNotify()
        {
            if (dgOnReconnectNotify != null) dgOnReconnectNotify();
        }
    }

}
