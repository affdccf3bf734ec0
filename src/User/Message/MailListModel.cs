/*
 * Keeps a client-side mailbox in step with a mail service reached through MessageClient: requests
 * go out as Commands through SendCommand, and the internal OnReceive methods take the replies,
 * update shared state and then raise events for the UI. Login sets the user name and asks for the
 * mail count, and a non-negative count starts paging through the list. A one-shot timer keeps
 * asking for the next page from the last received index until the received count reaches the
 * total. Content reads and deletes run one at a time, with extra requests queued and drained
 * either by the reply handler or by a repeating 5 second timer. Timer callbacks run on pool
 * threads, so the methods that touch the maps, queues and counters are marked Synchronized and
 * lock on the instance.
 */
using GtLegacy.Protocols;
using Bralefen.Common;
using System.Collections;
using System.Collections.Generic;
using System;
using Bralefen.User.Map;
using Bralefen.User.Message.ConstValue;
using Bralefen.User.Message;
using Ishtar;
using System.Timers;
using System.Runtime.CompilerServices;

namespace Bralefen.User.Message
{
    /// <summary>
    /// Holds all mailbox state for one logged-in user; the OnReceive methods are internal, so
    /// replies reach it only from code in the same assembly.
    /// </summary>
    public class MailListModel
    {
        #region const
        /// <summary>
        /// Signature for the parameterless notifications; every handler is checked for null before
        /// it is raised, so no subscriber is required.
        /// </summary>
        public delegate void BaseMailDelegate();
        /// <summary>
        /// Carries the mail index with its content, so a listener can tell which mail the content
        /// belongs to, whether it came from the cache or from a fresh reply.
        /// </summary>
        public delegate void UpdateMailContentDelegate(int mailIndex, MailContentInfo extraMailInfo);
        #endregion

        #region event

        /// <summary>
        /// Raised when the visible list changes: a page adds entries, a mail is pushed, or a
        /// deleted mail is removed.
        /// </summary>
        public event BaseMailDelegate OnUpdateMailEvent;
        /// <summary>
        /// Raised on a pushed mail of a type other than SYS_MGS_NOGIFT, and when the count reply
        /// reports FILCKER_NORMAL_MAIL.
        /// </summary>
        public event BaseMailDelegate OnHaveNewMailEvent;
        public event BaseMailDelegate OnSendMailSucessEvent;
        public event BaseMailDelegate OnSendMailFailEvent;
        /// <summary>
        /// Raised only after the pending delete queue is empty, so a batch of deletes reports
        /// success once.
        /// </summary>
        public event BaseMailDelegate OnDeleteMailSucessEvent;
        public event BaseMailDelegate OnDeleteMailFailEvent;

        public event UpdateMailContentDelegate OnUpdateMailContentEvent;
        public event BaseMailDelegate OnGetContentFailEvent;

        /// <summary>
        /// These three relay the service result codes SELECT_NONE, SEND_TOOFAST and BOX_FULL from
        /// OnReceiveMailResult.
        /// </summary>
        public event BaseMailDelegate OnIccSelectNoneFailEvent;
        public event BaseMailDelegate OnIccSendTooFastEvent;
        public event BaseMailDelegate OnIccMsgBoxFullEvent;
        #endregion

        #region variable
        /// <summary>
        /// Transport for every outgoing Command, and the source of the user's nickname and account
        /// id at login.
        /// </summary>
        private MessageClient m_messageClinet;
        /// <summary>
        /// Attached as self to each request; until PlayerLogin replaces it, requests carry a
        /// default-constructed name.
        /// </summary>
        private UserName m_userName = new UserName();
        /// <summary>
        /// Count of unread mails whose type is not SYS_MGS_NOGIFT; it rises as mails arrive and
        /// falls when they are opened or deleted, and hasFlickerMail only compares it with zero.
        /// </summary>
        private uint m_flashNum;

        /// <summary>
        /// Cache of fetched content keyed by mail index, so opening a mail a second time raises the
        /// event without sending a request.
        /// </summary>
        private Dictionary<int, MailContentInfo> m_mailContentMap;
        /// <summary>
        /// Holds only mails without attachments, with pushed mails at the front; mailList hands out
        /// copies of it.
        /// </summary>
        private List<GtMailInfo> m_mailList;// for client user to render
        #endregion

        //GET_MAIL_LIST協定用
        private uint m_mailCount; //server 端的總郵件數量
        /// <summary>
        /// Counts each distinct mail taken from list pages or pushes, attachment mails included;
        /// paging stops asking once it reaches m_mailCount.
        /// </summary>
        private uint m_mailRecvCount;//目前接收到的郵件總數量
        /// <summary>
        /// One-shot timer (AutoReset is set to false in the constructor); OnRequestNextList re-arms
        /// it itself.
        /// </summary>
        private System.Timers.Timer m_requestNextListTimer = new System.Timers.Timer( 5000 );
        /// <summary>
        /// Every mail seen, attachment mails included, keyed by mailIndex; a deleted mail keeps its
        /// key with a null value, and the duplicate checks treat a null entry as absent.
        /// </summary>
        private Dictionary<int, GtMailInfo> m_mailMap;//GET_MAIL_LIST時，暫時儲存郵件的容器，到GetMailContentREQ時再存入m_mailList
        /// <summary>
        /// Paging cursor: the mailIndex of the last mail taken from a list page, -1 until a page
        /// adds one.
        /// </summary>
        private int m_mailIndex;//此號碼為WebServer的郵件索引

        //對話郵件內容記錄
        Queue<int> m_nextContentIndexQueue;
        /// <summary>
        /// Index whose content request is in flight, -1 when none; the content reply does not name
        /// its mail, so OnReceiveMailContent uses this to know where the reply belongs.
        /// </summary>
        private int m_nowRequestContentIndex = -1;
        /// <summary>
        /// Repeats every 5 seconds once started, since AutoReset keeps its default, until
        /// OnRequestNextContent finds the queue empty.
        /// </summary>
        System.Timers.Timer m_requestNextContentTimer = new System.Timers.Timer( 5000 );

        //刪除郵件協議
        private List<int> m_nextDeleteIndexQueue;
        /// <summary>
        /// Index whose delete is in flight, -1 when none; it is set only after the delete command
        /// has been sent.
        /// </summary>
        private int m_nowDeleteIndex = -1;
        /// <summary>
        /// Repeats the same way as the content timer; OnDeleteNextMail stops it once no deletes are
        /// pending.
        /// </summary>
        System.Timers.Timer m_deleteNextMailTimer = new System.Timers.Timer( 5000 );
        // the timers fire on pool threads: the methods that touch these queues and maps are Synchronized, one at a time


        #region property
        public List<GtMailInfo> mailList
        {
            // Returns a new list on each call, so callers can reorder or clear it without touching
            // the model; the mail objects inside are shared.
            get { return new List<GtMailInfo>( m_mailList ); }
        }
        public bool hasFlickerMail
        {
            get { return m_flashNum != 0; }
        }
        public uint mailCount
        {
            get { return m_mailCount; }
        }
        #endregion 

        /// <summary>
        /// Only subscribes the timer handlers; no timer runs and nothing is sent until PlayerLogin
        /// or a request method is called.
        /// </summary>
        public MailListModel( MessageClient messageClient )
        {
            m_messageClinet = messageClient;
            m_mailList = new List<GtMailInfo>();
            m_mailContentMap = new Dictionary<int, MailContentInfo>();
            m_flashNum = 0;

            m_mailCount = 0;
            m_mailRecvCount = 0;
            m_mailMap = new Dictionary<int, GtMailInfo>();
            m_mailIndex = -1;
            m_requestNextListTimer.Elapsed += new ElapsedEventHandler( OnRequestNextList );
            m_requestNextListTimer.AutoReset = false;

            m_nextContentIndexQueue = new Queue<int>();
            m_nowRequestContentIndex = -1;
            m_requestNextContentTimer.Elapsed += new ElapsedEventHandler( OnRequestNextContent );

            m_nextDeleteIndexQueue = new List<int>();
            m_nowDeleteIndex = -1;
            m_deleteNextMailTimer.Elapsed += new ElapsedEventHandler( OnDeleteNextMail );
        }

        public void PlayerLogin()
        {
            // The name has to be set before the first request, because every request copies it
            // into self.
            m_userName = new UserName( m_messageClinet.userClient.nickname, m_messageClinet.userClient.accountId );
            // Asks for the mail count; the reply, handled in OnReceiveMailBase, starts the list
            // paging.
            GetMailBaseREQ( IntDataType.FLASH_FOR_FLASH );
        }

        #region GET_MAIL_BASE
        /// <summary>
        /// The reply comes back through OnReceiveMailBase.
        /// </summary>
        public void GetMailBaseREQ( IntDataType type )
        {
            IntData data = new IntData();
            data.data = (int) type;
            data.self = m_userName;

            Command cmd = new Command( (byte)GtMessageUserToServiceCommandType.GET_MAIL_COUNT, data );
            m_messageClinet.SendCommand( cmd );
        }

        [MethodImpl( MethodImplOptions.Synchronized )]
        internal void OnReceiveMailBase( Command cmd )
        {
            IntData data = cmd.ReadObject<IntData>();
            // Negative values are MailFilckerType flicker-state codes; zero or more is the total
            // number of mails on the server.
            if( data.data < 0 )
            {
                switch( (MailFilckerType) data.data )
                {
                    case MailFilckerType.FLICKER_ON:
                        Tracer.WriteInfo( "Flash 沒有此編號" );
                        break;
                    case MailFilckerType.FILCKER_OFF:
                        break;
                    case MailFilckerType.FILCKER_NORMAL_MAIL:
                        if( OnHaveNewMailEvent != null )
                        {
                            OnHaveNewMailEvent();
                        }
                        break;
                    default:
                        Tracer.WriteError( "GetMailBaseACK() data_.data(" + data.data + ")" );
                        break;
                }
            }
            else if( data.data >= 0 )
            {
                // The total is overwritten rather than added to; a count of zero stops here and no
                // list is requested.
                m_mailCount = (uint) data.data;
                if( m_mailCount > 0 )
                {
                    // Fetches the first page with index -1; the list timer drives the later pages.
                    GetMailListREQ();
                }
            }
        }
        #endregion
        #region GET_MAIL_LIST
        public void GetMailListREQ()
        {
            // Sends -1 as the index; OnRequestNextList passes the last received mailIndex instead.
            GetMailListREQ( -1 );
        }
        public void GetMailListREQ( int index )
        {
            IntData data = new IntData();
            data.data = index;
            data.self = m_userName;

            Command cmd = new Command( (byte)GtMessageUserToServiceCommandType.GET_MAIL_LIST, data );
            m_messageClinet.SendCommand( cmd );
        }

        [MethodImpl( MethodImplOptions.Synchronized )]
        internal void OnReceiveMailList( Command cmd )
        {
            GtMailList data = cmd.ReadObject<GtMailList>();
            bool haveNewData = false;

            // An empty page returns before the timer is re-armed, so paging stops.
            if( data.capacity == 0 )
            {
                return;
            }

            GtMailInfo tempMailData = null;
            // Bounds the loop by both the declared capacity and the real array length; for
            // example, a capacity of 20 with 15 entries reads 15.
            int mailListCount = Math.Min( data.capacity, data.mailList.Length );
            for( int i = 0; i < mailListCount; ++i )
            {
                tempMailData = data.mailList[i];
                if( tempMailData == null )
                {
                    continue;
                }
                // Skips mails already held, such as a page entry that was pushed earlier, so the
                // counters are not raised twice.
                if( m_mailMap.ContainsKey( tempMailData.mailIndex ) && m_mailMap[tempMailData.mailIndex] != null )
                {
                    continue;
                }

                m_mailMap[tempMailData.mailIndex] = tempMailData;
                m_mailRecvCount++;

                // Attachment mails are stored and counted toward m_mailRecvCount but are never
                // shown in the list.
                if( !tempMailData.hasAttachment )
                {
                    m_mailList.Add( tempMailData );
                    haveNewData = true;

                    if( tempMailData.type != (int) MailType.SYS_MGS_NOGIFT && !tempMailData.isRead )
                    {
                        m_flashNum++;
                    }
                }
                // Advances the cursor for attachment mails as well; skipped duplicates and null
                // entries leave it unchanged.
                m_mailIndex = tempMailData.mailIndex;
            }

            if( haveNewData && OnUpdateMailEvent != null )
            {
                OnUpdateMailEvent();
            }

            // Arms the next-page check for 5 seconds later; see OnRequestNextList.
            m_requestNextListTimer.Start();
        }

        #endregion
        #region GET_MAIL_CONTENT
        [MethodImpl( MethodImplOptions.Synchronized )]
        public void RequestMailContent( int mailIndex )
        {
            // A cached entry is answered at once through the event, with no request sent.
            MailContentInfo contentInfo = GetMailContentInfo( mailIndex );
            if( contentInfo != null )
            {
                if( OnUpdateMailContentEvent != null )
                {
                    OnUpdateMailContentEvent( mailIndex, contentInfo );
                }
                return;
            }

            // Only one content request is in flight at a time; the others queue, and the reply or
            // the timer drains them in order.
            if( m_nowRequestContentIndex != -1 )
            {
                m_nextContentIndexQueue.Enqueue( mailIndex );
                m_requestNextContentTimer.Start();
                return;
            }

            // Marked before sending, so a second call made before the reply arrives is queued.
            m_nowRequestContentIndex = mailIndex;
            IntData data = new IntData();
            data.data = mailIndex;
            data.self = m_userName;

            Command cmd = new Command( (byte)GtMessageUserToServiceCommandType.GET_MAIL_CONTENT, data );
            m_messageClinet.SendCommand( cmd );
        }

        [MethodImpl( MethodImplOptions.Synchronized )]
        internal void OnReceiveMailContent( Command cmd )
        {
            MailContentInfo extraData = cmd.ReadObject<MailContentInfo>();
            // The same object is stored before its content is rewritten below, so the cache ends
            // up holding the reformatted text.
            m_mailContentMap[m_nowRequestContentIndex] = extraData;

            // Looks up the header by the in-flight index to decide on reformatting and on marking
            // the mail read.
            GtMailInfo mailinfo = m_mailMap[m_nowRequestContentIndex];
            if( mailinfo != null )
            {
                //改變郵件內容格式
                if( mailinfo.type <= (byte)MailType.ALIVE_PRIZE_NEED_LOC && mailinfo.type >= (byte)MailType.ALIVE_PRIZE_NO_NEED_LOC )
                {
                    //改內容成領獎中心證格式
                    string contentFormat = SetSystemMailContent( extraData.content );
                    // An empty result means the content did not fit the expected comma format, so
                    // the original text is kept.
                    if( contentFormat != string.Empty )
                    {
                        extraData.content = contentFormat;
                    }

                    // For these two types, a line is appended with the date 30 days after
                    // createTime, taken from its Date part and converted with the default
                    // ToString.
                    if( mailinfo.type == (byte)MailType.ALIVE_PRIZE_NO_NEED_LOC || mailinfo.type == (byte)MailType.ALIVE_HAS_NEED_LOC )
                    {
                        DateTime expiredTimeStamp = mailinfo.createTime.AddDays( 30 );
                        
                        extraData.content += "\n領獎期限："+expiredTimeStamp.Date;
                    }
                }

                // Read marking happens once per mail: the counter drops, the content is kept on
                // the header, and SEND_MAIL_READED informs the server; a mail already read skips
                // all three.
                if( !mailinfo.isRead )
                {
                    if( mailinfo.type != (int)MailType.SYS_MGS_NOGIFT )
                    {
                        m_flashNum--;
                    }

                    mailinfo.isRead = true;
                    mailinfo.content = extraData.content;

                    IntData data = new IntData();
                    data.data = mailinfo.mailIndex;
                    data.self = m_userName;

                    Command updateCmd = new Command( (byte)GtMessageUserToServiceCommandType.SEND_MAIL_READED, data );
                    m_messageClinet.SendCommand( updateCmd );
                }
            }

            if( OnUpdateMailContentEvent != null )
            {
                // Raised with the cached object, which is the same one just edited.
                OnUpdateMailContentEvent( m_nowRequestContentIndex, m_mailContentMap[m_nowRequestContentIndex] );
            }

            // Cleared before dequeuing, so the nested RequestMailContent call sends instead of
            // queueing; the instance lock is reentrant on this thread.
            m_nowRequestContentIndex = -1;
            if( m_nextContentIndexQueue.Count > 0 )
            {
                RequestMailContent( m_nextContentIndexQueue.Dequeue() );
            }
        }

        /// <summary>
        /// Turns comma-separated prize data into a display sentence, or returns string.Empty when
        /// the data does not fit. Example: for "3, Spring, Sword" that passes the range check, the
        /// trimmed first field gives 3, so the third template is chosen and filled with " Spring"
        /// and " Sword", leading spaces included, because only the first field is trimmed.
        /// </summary>
        string SetSystemMailContent( string content )
        {
            string[] potions = content.Split( ',' );
            string webType = potions[0];
            int typeIndex;
            if( !int.TryParse( webType.Trim(), out typeIndex ) )
            {
                return string.Empty;
            }

            // Accepts only type numbers inside the MailContentType prize range.
            if( typeIndex < (int)MailContentType.ALIVE_PRIZE_NO_NEED_LOC || typeIndex > (int)MailContentType.ALIVE_PRIZE_NEED_LOC )
            {
                //不是指定類型
                return string.Empty;
            }

            // Needs at least the type field plus the {0} and {1} fields; any fields after the
            // third are ignored.
            if( potions.Length < 3 || potions[1] == null || potions[2] == null )
            {
                return string.Empty;
            }

            string[] webMessageFormat = new string[]{ 
                "恭喜您參加{0}活動，並獲得獎項：{1}，該獎項已匯入您的遊戲帳號中。",
                "恭喜您參加{0}活動，並獲得獎項：{1}，欲領取該獎品請點右側'領取鈕'。",
                "恭喜您參加{0}活動，並獲得虛擬寶物{1}，欲領取該獎品請點右側'領取鈕'。" ,
                "恭喜您參加{0}活動，並獲得獎項：{1}，請速至官網「領獎中心」領取，領獎中心網址為 https://www1.prizecenter.example/Prize/index.aspx",
                "{0}，獲得{1}，欲領取該獎品請點右側'領取鈕'。",
                "{0}，獲得{1}，請速至官網「領獎中心」領取，領獎中心網址為 https://www1.prizecenter.example/Prize/index.aspx"
            };

            // The type number is 1-based, so type N selects template N-1.
            return string.Format( webMessageFormat[typeIndex-1], potions[1], potions[2] );

        }
        #endregion
        #region READ_MAIL
        /// <summary>
        /// Handles a single mail pushed by the service outside of paging.
        /// </summary>
        [MethodImpl( MethodImplOptions.Synchronized )]
        internal void OnReceiveNewMail( Command cmd )
        {
            GtMailInfo data = cmd.ReadObject<GtMailInfo>();

            // Drops and logs a push for a mail that is already held.
            if( m_mailMap.ContainsKey( data.mailIndex ) && m_mailMap[data.mailIndex] != null )
            {
                Tracer.WriteInfo( "有重複的信!!" );
                return;
            }

            m_mailMap[data.mailIndex] = data;
            // Both counters rise together, so a push does not change how many list pages remain to
            // fetch.
            m_mailCount++;
            m_mailRecvCount++;

            if( !data.hasAttachment )
            {
                // Pushed mails go to the front of the visible list, while paged mails are appended
                // at the end.
                m_mailList.Insert( 0, data );

                // Unlike list pages, a push counts toward m_flashNum without checking isRead.
                if( data.type != (int)MailType.SYS_MGS_NOGIFT )
                {
                    m_flashNum++;
                    if( OnHaveNewMailEvent != null )
                    {
                        OnHaveNewMailEvent();
                    }
                }

                if( OnUpdateMailEvent != null )
                {
                    OnUpdateMailEvent();
                }
            }
        }
        #endregion
        #region SEND_MAIL
        /// <summary>
        /// An empty recipient, title or content fails at once through OnSendMailFailEvent without
        /// contacting the server; otherwise the outcome arrives later as INSERT_SUCCESS or
        /// INSERT_FAIL in OnReceiveMailResult.
        /// </summary>
        public void RequestSendMail( string reciver, string title, string content )
        {
            if( string.IsNullOrEmpty( reciver ) || string.IsNullOrEmpty( title ) || string.IsNullOrEmpty( content ) )
            {
                if( OnSendMailFailEvent != null )
                {
                    OnSendMailFailEvent();
                }
                return;
            }

            GtMailInfo data = new GtMailInfo();

            // The user's own name is put in toUser and the recipient string in senderName.
            data.toUser = m_userName;
            data.senderName = reciver;
            data.title = title;
            data.content = content;
            data.type = (byte)MailType.NORMAL_MAIL_NO_GIFT;
            data.isRead = true;
            data.hasAttachment = true;

            Command cmd = new Command( (byte)GtMessageUserToServiceCommandType.SEND_MAIL_NEW, data );
            m_messageClinet.SendCommand( cmd );
        }

        /// <summary>
        /// Not Synchronized, since it touches no shared state and only chooses which event to
        /// raise.
        /// </summary>
        internal void OnReceiveSendMail( bool isSuccess )
        {
            if( isSuccess )
            {
                if( OnSendMailSucessEvent != null )
                {
                    OnSendMailSucessEvent();
                }
            }
            else
            {
                if( OnSendMailFailEvent != null )
                {
                    OnSendMailFailEvent();
                }
            }
        }
        #endregion
        #region DELETE_MAIL
        /// <summary>
        /// Deletes run one at a time; a call made while one is in flight queues its index and
        /// starts the timer.
        /// </summary>
        [MethodImpl( MethodImplOptions.Synchronized )]
        public void RequestDeleteMail( int mailIndex )
        {
            if( m_nowDeleteIndex != -1 )
            {
                m_nextDeleteIndexQueue.Add( mailIndex );
                m_deleteNextMailTimer.Start();
                return;
            }

            // A deleted mail's entry is null here, so deleting it again only logs an error and
            // sends nothing.
            GtMailInfo mail = m_mailMap[mailIndex];
            if( mail != null )
            {
                // Refuses attachment mails and drops all queued deletes, so the rest of a batch is
                // abandoned.
                if( mail.hasAttachment )
                {
                    Tracer.WriteError( "DeleteMailREQ, 不能刪除有附件的信件, Mail index : " + mail.mailIndex );
                    if( OnDeleteMailFailEvent != null )
                    {
                        OnDeleteMailFailEvent();
                    }
                    m_nextDeleteIndexQueue.Clear();
                    return;
                }

                IntData data = new IntData();
                data.data = mailIndex;
                data.self = m_userName;

                Command cmd = new Command( (byte)GtMessageUserToServiceCommandType.SEND_MAIL_DELETE, data );
                m_messageClinet.SendCommand( cmd );

                // Set only when a command was sent; a null entry leaves it at -1, so the timer
                // keeps sending the queued deletes.
                m_nowDeleteIndex = mailIndex;
            }
            else
            {
                Tracer.WriteError( "DeleteMail -> 遺失的 $mail_index" + mailIndex );
            }
        }

        /// <summary>
        /// Called from OnReceiveMailResult with the DELETE_SUCCESS or DELETE_FAIL result for
        /// m_nowDeleteIndex.
        /// </summary>
        [MethodImpl( MethodImplOptions.Synchronized )]
        internal void OnReceiveDeleteMail( bool isSuccess )
        {
            if( isSuccess )
            {
                // Nulls the map entry and returns the header so the counters and the list can be
                // updated.
                GtMailInfo mailData = DeleteMailDataFromMap( m_nowDeleteIndex );
                if( mailData != null )
                {
                    if( !mailData.hasAttachment )
                    {
                        // Lowers the unread counter only if the mail had not been opened.
                        if ( mailData.type != (int)MailType.SYS_MGS_NOGIFT && !mailData.isRead)
                        {
                            m_flashNum--;
                        }

                        // Finds the exact object by reference, because the list holds the same
                        // instances as the map.
                        var index = m_mailList.FindIndex( (GtMailInfo item) =>
                        {
                            return item == mailData;
                        } );
                        if( index > -1 )
                        {
                            m_mailList.RemoveAt( index );
                            if( OnUpdateMailEvent != null )
                            {
                                OnUpdateMailEvent();
                            }
                        }
                    }
                }

                m_nowDeleteIndex = -1;
                // Pending deletes are sent straight away; the success event waits until the last
                // one finishes.
                if( m_nextDeleteIndexQueue.Count > 0 )
                {
                    int nextDeleteMailIndex = m_nextDeleteIndexQueue[0];
                    m_nextDeleteIndexQueue.RemoveAt( 0 );
                    RequestDeleteMail( nextDeleteMailIndex );
                    return;
                }

                if( OnDeleteMailSucessEvent != null )
                {
                    OnDeleteMailSucessEvent();
                }
            }
            else
            {
                // A failure clears the in-flight mark but keeps the queue, so the delete timer
                // still sends the remaining deletes.
                m_nowDeleteIndex = -1;
                if( OnDeleteMailFailEvent != null )
                {
                    OnDeleteMailFailEvent();
                }
            }
        }
        #endregion

        #region ICALL_MAIL_RESULT
        /// <summary>
        /// Routes service result codes: insert and delete results go to their handlers, some codes
        /// raise events, many are ignored, and unknown codes are logged.
        /// </summary>
        [MethodImpl( MethodImplOptions.Synchronized )]
        internal void OnReceiveMailResult( Command cmd )
        {
            IntData data = cmd.ReadObject<IntData>();
            switch( (MailSucessFailState) data.data )
            {
                case MailSucessFailState.SELECT_SUCCESS:
                    break;
                case MailSucessFailState.INSERT_SUCCESS:
                    OnReceiveSendMail( true );
                    break;
                case MailSucessFailState.DELETE_SUCCESS:
                    OnReceiveDeleteMail( true );
                    break;
                case MailSucessFailState.UPDATE_SUCCESS:
                    break;
                case MailSucessFailState.UPDATE_FAIL:
                    break;
                case MailSucessFailState.INSERT_FAIL:
                    OnReceiveSendMail( false );
                    break;
                case MailSucessFailState.DELETE_FAIL:
                    OnReceiveDeleteMail( false );
                    break;
                case MailSucessFailState.GETCOUNT_FAIL:
                    break;
                case MailSucessFailState.GETLIST_FAIL:
                    break;
                case MailSucessFailState.GETCONTENT_FAIL:
                    // Clears the in-flight content mark without dequeuing; any queued request is
                    // then sent by the content timer.
                    m_nowRequestContentIndex = -1;
                    if( OnGetContentFailEvent != null )
                    {
                        OnGetContentFailEvent();
                    }
                    break;
                case MailSucessFailState.SELECT_NONE:
                    if( OnIccSelectNoneFailEvent != null )
                    {
                        OnIccSelectNoneFailEvent();
                    }
                    break;
                case MailSucessFailState.TALK_FAIL:
                    break;
                case MailSucessFailState.INDEX_FAIL:
                    break;
                case MailSucessFailState.SEND_TOOFAST:
                    if( OnIccSendTooFastEvent != null )
                    {
                        OnIccSendTooFastEvent();
                    }
                    break;
                case MailSucessFailState.BOX_FULL:
                    if( OnIccMsgBoxFullEvent != null )
                    {
                        OnIccMsgBoxFullEvent();
                    }
                    break;
                case MailSucessFailState.GETFLASH_FAIL:
                    break;
                default:
                    Tracer.WriteError( "AckCodePROC, 未知的編號：" + data.data );
                    break;
            }
        }
        #endregion

        #region function

        [MethodImpl( MethodImplOptions.Synchronized )]
        private void OnRequestNextList( object source, ElapsedEventArgs e )
        {
            // Does nothing until a page has set the cursor.
            if( m_mailIndex == -1 )
            {
                return;
            }

            // Re-arms before checking, so once started it ticks every 5 seconds even after all
            // mails have arrived, and it sends only while fewer mails than the total have been
            // received. Example: with a total of 25 and a first page of 10, received is 10, so 5
            // seconds later the next page is requested from the last mailIndex.
            m_requestNextListTimer.Start();
            if( m_mailRecvCount < m_mailCount )
            {
                GetMailListREQ( m_mailIndex );
            }
        }

        [MethodImpl( MethodImplOptions.Synchronized )]
        private void OnRequestNextContent( object source, ElapsedEventArgs e )
        {
            // Waits while a request is in flight; the reply handler usually drains the queue
            // itself.
            if( m_nowRequestContentIndex != -1 )
            {
                return;
            }

            if( m_nextContentIndexQueue.Count > 0 )
            {
                RequestMailContent( m_nextContentIndexQueue.Dequeue() );
            }
            else
            {
                // Stopped once the queue is empty; RequestMailContent starts it again the next
                // time it queues a call.
                m_requestNextContentTimer.Stop();
            }
        }

        [MethodImpl( MethodImplOptions.Synchronized )]
        private void OnDeleteNextMail( object source, ElapsedEventArgs e )
        {
            // Follows the content timer's pattern: wait while a delete is pending, otherwise send
            // the next one or stop.
            if( m_nowDeleteIndex != -1 )
            {
                return;
            }


            if( m_nextDeleteIndexQueue.Count > 0 )
            {
                int nextDeleteMailIndex = m_nextDeleteIndexQueue[0];
                m_nextDeleteIndexQueue.RemoveAt( 0 );
                RequestDeleteMail( nextDeleteMailIndex );
            }
            else
            {
                m_deleteNextMailTimer.Stop();
            }
        }

        /// <summary>
        /// Returns the header and nulls its entry rather than removing the key.
        /// </summary>
        private GtMailInfo DeleteMailDataFromMap( int mailIndex )
        {
            GtMailInfo mailinfo = m_mailMap[mailIndex];
            m_mailMap[mailIndex] = null;
            return mailinfo;
        }

        /// <summary>
        /// Null means the content has not been fetched yet.
        /// </summary>
        private MailContentInfo GetMailContentInfo( int mailIndex )
        {
            if( m_mailContentMap.ContainsKey( mailIndex ) )
            {
                return m_mailContentMap[mailIndex];
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
