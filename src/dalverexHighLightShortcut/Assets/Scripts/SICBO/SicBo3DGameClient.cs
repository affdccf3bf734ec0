/*
 * Connects the SicBo game session to the user client and shares its state statically. Join sets
 * one static IGameClient, and the static send helpers go through it. Incoming commands reach
 * OnCommand, which notifies subscribers, lets GameFlow update its state, and then decodes the
 * packet in GetNetData into public static flags, snapshots and lists. Apart from isBetting, which
 * PREPARE_DRAWING clears, this class only sets flags and appends to lists. Two instance flags
 * track joining across Join, the join callbacks, Leave and OnLeft.
 */
using UnityEngine;
using System.Collections.Generic;
using dalverexLowCommon;
using Bralefen.User;
using Bralefen.Types;
using Bralefen.Common;
#region 3D
namespace SicBo3D
{
    public class SicBo3DGameClient : IGameClientCallbacks
    {
        /// <summary>
        /// Static, so every instance shares it; it is null until Join, and static sends made before
        /// then are dropped without error.
        /// </summary>
        static IGameClient m_gameClient = null;

        //각Step의상태
        public static bool isBetting = false;
        public static bool isStopBetting = false;
        public static bool isUpdateBetStatus = false;
        public static bool isDrawing = false;
        public static bool isResulting = false;

        public static bool isRollAck = false;
        public static bool isLeft = false;

        //패킷수신후 플래그
        public static bool isJoinRoomAck = false;
        
        //수신
        public static SICBO_JOIN_LOBBY_COMPLETE SicBo_Join_Lobby_Compelete = new SICBO_JOIN_LOBBY_COMPLETE();
        /// <summary>
        /// Each snapshot holds the last packet of its type; GetNetData replaces the whole object
        /// when one arrives, so a reference kept elsewhere still points to the old data.
        /// </summary>
        public static SICBO_JOIN_ROOM_ACK SicBo_Join_Room_Ack = new SICBO_JOIN_ROOM_ACK();
        public static SICBO_GAME_BETTING SicBo_Game_Betting= new SICBO_GAME_BETTING();
        public static SICBO_GAME_PREPARE_DRAWING SicBo_Game_Prepare_Drawing = new SICBO_GAME_PREPARE_DRAWING();
        public static SICBO_UPDATE_BET_STATUS SicBo_Update_Bet_Status = new SICBO_UPDATE_BET_STATUS();
        public static SICBO_GAME_DRAWING SicBo_Game_Drawing = new SICBO_GAME_DRAWING();
        public static SICBO_GAME_RESULTING SicBo_Game_Resulting = new SICBO_GAME_RESULTING();
        public static SICBO_ROLL_ACK SicBo_Roll_Ack = new SICBO_ROLL_ACK();
        private IUserClient m_userClient;

        private bool m_bJoined;
        private bool m_bJoining;

        /// <summary>
        /// Copied from each RESULTING packet's total win.
        /// </summary>
        public static uint ShowTotalWin = 0;
        //가변크기

        public static List<SICBO_GAME_BETTING> m_BettingList = new List<SICBO_GAME_BETTING>();
        /// <summary>
        /// These lists grow by one for each received packet and are not trimmed here.
        /// </summary>
        public static List<SICBO_GAME_PREPARE_DRAWING> m_PrepareDrawingList = new List<SICBO_GAME_PREPARE_DRAWING>();
        public static List<SICBO_GAME_DRAWING> m_DrawingList = new List<SICBO_GAME_DRAWING>();
        public static List<SICBO_GAME_RESULTING> m_ResultingList = new List<SICBO_GAME_RESULTING>();

        //Client 에서 Server로 보내는 패킷
        public static void SendMessage_Roll_REQ(int ClientState, uint RoundNo, int TotalBet, List<uint>vecBetID, List<uint>vecBetAmount)
        {
            // Bet lists are assigned by reference, not copied, so later changes the caller makes
            // to them also show in this request.
            SICBO_ROLL_REQ joinRoom = new SICBO_ROLL_REQ();
            joinRoom.m_iClientState = ClientState;
            joinRoom.m_uiRoundNo = RoundNo;
            joinRoom.m_iTotalBet = TotalBet;
            joinRoom.m_vecBetID = vecBetID;
            joinRoom.m_vecBetAmount = vecBetAmount;
            sSendCommand(new Command(((byte)(dalverexMessageID.SICBO_ROLL_REQ)), joinRoom));
            // offline GameFlow.AutoTest plays the server: the final bets are taken at once
            if (m_gameClient == null && iG_cmdSender.Instance.isLocalMode && ClientState == 1 && TotalBet > 0)
            {
                // Fires only with no live game client, in local mode, for ClientState 1 with a
                // positive total; the local reply shares the caller's lists.
                SicBo_Roll_Ack = new SICBO_ROLL_ACK { m_uiRoundNo = RoundNo, m_iTotalBet = TotalBet, m_vecBetID = vecBetID, m_vecBetAmount = vecBetAmount, m_iClientState = ClientState };
                isRollAck = true;
            }
        }

        public static void SendMessage_ROLL_DICE_REQ(uint RoundNo, uint RollPower)
        {
            SICBO_ROLL_DICE_REQ roll_dice_req = new SICBO_ROLL_DICE_REQ();
            roll_dice_req.m_uiRoundNo = RoundNo;
            roll_dice_req.m_uiRollPower = RollPower;

            sSendCommand(new Command(((byte)(dalverexMessageID.SICBO_ROLL_DICE_REQ)), roll_dice_req));
        }

        public static void SendMessage_ALIVE_TEST()
        {
            SICBO_ALIVE_TEST Alive_Test = new SICBO_ALIVE_TEST();
            // Sends the local time in 24-hour form, such as "14:05:09".
            Alive_Test.m_sString = System.DateTime.Now.ToString("HH:mm:ss");
            sSendCommand(new Command(((byte)(dalverexMessageID.SICBO_ALIVE_TEST)), Alive_Test));
        }

        
        //이벤트 핸들러
        public delegate void GameClientEvent1();
        public event GameClientEvent1 OnJoinedEvent;
        public event GameClientEvent1 OnJoinFailedEvent;
        public delegate void GameClientEvent2(LeaveGameReason reason);
        public event GameClientEvent2 OnLeftEvent;
        public delegate void GameClientEvent3(Command command);
        public event GameClientEvent3 OnCommandEvent;

        public SicBo3DGameClient(IUserClient userClient)
        {
            m_userClient = userClient;
        }

        //Interface
        public IGameClient GetInterface()
        {
            // Returns the shared static client, so this is null before any Join.
            return m_gameClient;
        }

        public void OnJoined()
        {
            // Clears the joining guard so a later Join call is accepted again.
            m_bJoining = false;
            m_bJoined = true;
            if (OnJoinedEvent != null)
            {
                OnJoinedEvent();
            }
        }

        public void OnJoinFailed()
        {
            m_bJoining = false;

            if (OnJoinFailedEvent != null)
            {
                OnJoinFailedEvent();
            }
        }

        public void OnLeft()
        {
            DebugConsole.Log("SicBo3DGameClient.OnLeft()");
            // DisconnectAddMoney runs before the joined flag is cleared and before subscribers get
            // the leave reason; isLeft is set last.
            GameFlow.DisconnectAddMoney();
            m_bJoined = false;
            if (OnLeftEvent != null)
            {
                OnLeftEvent(m_gameClient.leaveReason);
            }
            isLeft = true;
        }

        //서버로부터 받은 데이터
        public void GetNetData(Command command)
        {
            // Command types not listed fall through the switch and are ignored; command.type is
            // compared as uint with the SicBo3DProtocol constants.
            switch ((uint)command.type)
            {
                case SicBo3DProtocol.SICBO_G2U_JOIN_LOBBY_COMPLETE:
                    SicBo_Join_Lobby_Compelete = command.ReadObject<SICBO_JOIN_LOBBY_COMPLETE>();
                    break;
                case SicBo3DProtocol.SICBO_G2U_JOIN_ROOM_ACK:
                    SicBo_Join_Room_Ack = command.ReadObject<SICBO_JOIN_ROOM_ACK>();
                    isJoinRoomAck = true;
                    break;
                case SicBo3DProtocol.SICBO_G2U_UPDATE_BET_STATE:
                    SicBo_Update_Bet_Status = command.ReadObject<SICBO_UPDATE_BET_STATUS>();
                    isUpdateBetStatus = true;
                    break;
                case SicBo3DProtocol.SICBO_G2U_ROLL_ACK:
                    SicBo_Roll_Ack = command.ReadObject<SICBO_ROLL_ACK>();
                    isRollAck = true;
                    break;
                case SicBo3DProtocol.SICBO_G2U_GAME_BETTING:
                    // Betting, prepare-drawing, drawing and resulting packets are appended rather
                    // than overwritten, so each arrival is kept.
                    m_BettingList.Add(command.ReadObject<SICBO_GAME_BETTING>());
                    isBetting = true;
                    break;
                case SicBo3DProtocol.SICBO_G2U_GAME_PREPARE_DRAWING:
                    m_PrepareDrawingList.Add(command.ReadObject<SICBO_GAME_PREPARE_DRAWING>());
                    // PREPARE_DRAWING ends the betting phase: isBetting goes false and
                    // isStopBetting goes true.
                    isBetting = false;
                    isStopBetting = true;
                    break;
                case SicBo3DProtocol.SICBO_G2U_GAME_DRAWING:
                    m_DrawingList.Add(command.ReadObject<SICBO_GAME_DRAWING>());
                    isDrawing = true;
                    break;
                case SicBo3DProtocol.SICBO_G2U_GAME_RESULTING:
                    SICBO_GAME_RESULTING resulting = command.ReadObject<SICBO_GAME_RESULTING>();
                    // ShowTotalWin keeps only the latest result's total win, while the full packet
                    // is also queued.
                    ShowTotalWin = resulting.m_iTotalWin;
                    m_ResultingList.Add(resulting);
                    isResulting = true;
                    break;
            }
        }

        public void OnCommand(Command command)
        {
            if (OnCommandEvent != null)
            {
                OnCommandEvent(command);
            }

            // Subscribers and CheckNetWorkStatus run before GetNetData, so at that moment the
            // static snapshots, lists and flags still reflect earlier packets.
            GameFlow.CheckNetWorkStatus(command.type); //날아온 메세지에 따라서 GameState 변화

            GetNetData(command);
        }

        public void Join(string themeName)
        {
            // A Join made while another is pending is ignored; once OnJoined or OnJoinFailed
            // clears the guard, Join creates a new game client that replaces the static one.
            if (m_bJoining)
            {
                return;
            }

            Debug.Log("JoinGame: " + themeName);
            m_bJoining = true;

            
            m_gameClient = m_userClient.CreateGameClient(this);
            // The client reports an unknown country, the LIVE phase and the value 8.
            ReleaseVersion clientVersion = new ReleaseVersion(CountryId.UNKNOWN, ReleaseVersion.PhaseType.LIVE, 8);
            m_gameClient.Join(themeName, clientVersion);
        }

        public void Leave()
        {
            // Does nothing unless OnJoined has run and OnLeft has not run since.
            if (!m_bJoined)
            {
                return;
            }
            m_gameClient.Leave();
        }

        public void SendCommand(Command command)
        {
            if (m_gameClient != null)
            {
                m_gameClient.SendCommand(command);
            }
        }
        /// <summary>
        /// Static twin of SendCommand; both go through the same static client.
        /// </summary>
        public static void sSendCommand(Command command)
        {
            if (m_gameClient != null)
            {
                m_gameClient.SendCommand(command);
            }
        }

        /// <summary>
        /// Interface callbacks with no behavior here; GetGameName returns an empty string.
        /// </summary>
        public void OnInit(IUserClient userClient, string sGameName)
        {

        }

        public void OnUpdate()
        {

        }

        public void OnMoneyChanged( int money )
        {

        }

        public void OnMoneyAdded( int money, int addMoney )
        {

        }

        public void OnLiveMoneyAdded( int money, int addMoney )
        {
            
        }

        public string GetGameName()
        {
            return string.Empty;
        }

        //Reconnect
        public void OnReconnectNotify()
        {
        
        }
    }
}
#endregion
