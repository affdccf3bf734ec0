/*
 * Runs a game state machine as a singleton. Setting NextState starts a change, and each Update
 * call then advances it one phase through InnerState, whose Process returns true once the hooked
 * wait callback reports GSWS_READY. The phases are shutdown of the old state, creation of the new
 * one through createMethod plus OnInit, local readiness, remote readiness, and finally OnRunEnter.
 * After that, Update calls the current state's OnUpdate each frame. createMethod must be assigned
 * before the first change, because the manager creates states only through it.
 */
using System.Reflection;

namespace VELLAVEL
{	
	/// <summary>
	/// ゲームのステート管理
	/// </summary>
	public class GameStateManager
	{
        #region shared method and members
        
        /// <summary>
        /// ステート生成用デリゲート
        /// 登録しないと作れない
        /// </summary>
        public CreateMethod createMethod;
        /// <summary>
        /// Maps a GameState value to a new state instance; a null return makes the OnInit call in
        /// Update throw.
        /// </summary>
        public delegate GameStateBase CreateMethod(GameState gameState);

        #endregion
		
		#region member methods and members

		/// <summary>
		/// 内部処理のタイプ
		/// </summary>
		private InnerGameState m_InnerStateStatus = InnerGameState.DALVEREX_MAX;

        /// <summary>
        /// 現在のStateのインスタンス
        /// </summary>
		private GameStateBase m_CurrentState = null;

        /// <summary>
        /// 現在変化中か
        /// </summary>
		private bool m_StateChanging = false;
		
        /// <summary>
        /// インナー状態管理
        /// </summary>
		private InnerState m_InnerState = null;

        /// <summary>
        /// 現在のGameState
        /// </summary>
		private GameState m_CurrentStateEnum = GameState.GS_MAX;

        /// <summary> 
        /// 次に切り替えるGameState 
        /// </summary>
		private GameState m_NextStateEnum = GameState.GS_MAX;

        /// <summary>
        /// ステート初期化処理の前にGCを実行するかどうか
        /// </summary>
		private bool m_bForceGCOnStateInit = false;
		/// <summary>
		/// Read by GameStateBase.OnInit, so it applies to every state whose OnInit override calls
		/// the base.
		/// </summary>
		public bool ForceGCOnStateInit
		{
			get{ return m_bForceGCOnStateInit; }
			set{ m_bForceGCOnStateInit = value; }
		}	

		/// <summary>
		/// 次のGameState切り替え
		/// </summary>
		public GameState NextState
		{
			set
			{
				// Only marks the change; the switch itself happens in later Update calls, and
				// m_NextStateEnum is read when the shutdown phase completes, so the last value set
				// before then wins.
				m_StateChanging = true;
				m_NextStateEnum = value;

				if( m_CurrentState != null )
				{
					// OnPreShutdown runs at once on the setter's caller, before Update starts
					// waiting on OnWaitShutdown.
					m_CurrentState.OnPreShutdown();
				}
			}
		}
        #endregion

        #region singleton
        
        private GameStateManager()
            : base()
        {
            Init();
        }

        private static GameStateManager _Instance = null;

        public static void CreateInstance()
        {
            if (_Instance != null)
            {
                DebugConsole.LogWarning("WARNING: GameStateManager already has an instance! " + "METHOD: " + MethodBase.GetCurrentMethod().ToString());
                return;
            }

            _Instance = new GameStateManager();
            if (_Instance == null)
            {
                DebugConsole.LogError("ERROR: GameStateManager failed to create an instance! " + "METHOD: " + MethodBase.GetCurrentMethod().ToString());
            }
        }

        public static void DestroyInstance()
        {
            if (_Instance == null)
            {
                DebugConsole.LogWarning("WARNING: GameStateManager has no instance! " + "METHOD: " + MethodBase.GetCurrentMethod().ToString());
                return;
            }
        }

        public static GameStateManager Instance
        {
            get
            {
                // Lazy creation: the first access without CreateInstance logs a warning and then
                // builds the instance.
                if ( _Instance == null )
                {
                    DebugConsole.LogWarning("WARNING: GameStateManager has no instance " + "METHOD: " + MethodBase.GetCurrentMethod().ToString());

                    // インスタンスがなかったら、新たに作成する
                    CreateInstance();
                }

                return _Instance;
            }
        }

        #endregion

        #region member methods and members

        /// <summary>
        /// ステートの切り替えと更新を進める
        /// </summary>
        public void Update()
        {
            // At most one Process call per Update, so even states that report ready at once need
            // one Update per phase: when every wait returns GSWS_READY, NextState to OnRunEnter
            // takes three Update calls.
            if (m_StateChanging)
            {
                // 新規登録
                if (m_InnerStateStatus == InnerGameState.DALVEREX_MAX)
                {
                    // ここまで来たら、キューにある命令でステートを切り替えてもいいはずなので
                    m_InnerStateStatus = InnerGameState.DALVEREX_SHUTDOWN;

                    // On the very first change there is no old state; InnerState then has no
                    // callbacks, so Process returns true and the new state is created in this same
                    // Update.
                    if (m_CurrentState != null)
                    {
                        m_InnerState.Reset();
                        m_InnerState.WaitFunc += m_CurrentState.OnWaitShutdown;
                        m_InnerState.ReadyFunc += m_CurrentState.OnShutdown;
                    }
                }

                // Process calls the ready callback (OnShutdown, OnLocalReady or OnRemoteReady)
                // before returning true, so that callback always runs before the phase's follow-up
                // below.
                if (m_InnerState.Process())
                {
                    switch (m_InnerStateStatus)
                    {
                        case InnerGameState.DALVEREX_SHUTDOWN:
                            // 新しいステートにセット
                            m_CurrentStateEnum = m_NextStateEnum;
                            m_CurrentState = createMethod(m_CurrentStateEnum);

                            // 新規ステートの初期化を呼ぶ
                            m_CurrentState.OnInit();

                            //ステートの初期化待ち準備
                            m_InnerStateStatus = InnerGameState.DALVEREX_LOCAL;
                            // Reset first so the previous phase's callbacks, still bound to the
                            // old state, are not called again.
                            m_InnerState.Reset();
                            m_InnerState.WaitFunc += m_CurrentState.OnWaitLocalReady;
                            m_InnerState.ReadyFunc += m_CurrentState.OnLocalReady;
                            break;

                        case InnerGameState.DALVEREX_LOCAL:
                            //ステートの初期化待ち準備
                            m_InnerStateStatus = InnerGameState.DALVEREX_REMOTE;
                            m_InnerState.Reset();
                            m_InnerState.WaitFunc += m_CurrentState.OnWaitRemoteReady;
                            m_InnerState.ReadyFunc += m_CurrentState.OnRemoteReady;
                            break;

                        // Status returns to DALVEREX_MAX so the next NextState sets up a fresh
                        // shutdown phase.
                        case InnerGameState.DALVEREX_REMOTE:
                            // 初期化が完了した
                            m_InnerStateStatus = InnerGameState.DALVEREX_MAX;
                            m_CurrentState.OnRunEnter();
                            m_StateChanging = false;
                            break;
                    }
                }
            }
            else
            {
                // Runs only when no change is pending, so neither the old nor the new state gets
                // OnUpdate during a change, and before the first change completes there is no
                // state to update.
                if (m_CurrentState != null)
                {
                    m_CurrentState.OnUpdate();
                }
            }
        }
		
		/// <summary>
		/// 初期化
		/// </summary>
		private void Init()
		{
			// A single InnerState is reused for every phase, with Reset clearing its callbacks
			// between phases.
			m_InnerState = new InnerState();
		}
		
		/// <summary>
		/// ここでは解放しない
		/// </summary>
		private void Release()
		{
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~GameStateManager()
		{
			Release();
		}

		#endregion
	}
}
