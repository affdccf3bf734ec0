namespace VELLAVEL
{
	/// <summary>
	/// ステートの遷移（Returnの値）
	/// </summary>
	public class Transition 
	{
		public static readonly int NullTransition = 0; // never transition from one state to another
	};

    /// <summary>
    /// ステートの種類（Idの値）
    /// </summary>
	public class StateID
	{
		public static readonly int NullStateID = 0; // never used state
	};
	
	/// <summary>
	/// ゲームのステート一個分を処理するBaseクラス
	/// </summary>
	public class GameStateBase
	{
		
		/// <summary>
		/// ステートの初期化
		/// </summary>
		public virtual void OnInit()
		{
            // The collection runs before any derived OnInit work; an override that skips the base
            // call also skips the collection.
            if(GameStateManager.Instance.ForceGCOnStateInit)
            {
                System.GC.Collect();
            }
		}
		
		/// <summary>
		/// ローカル初期化待ち
		/// </summary>
		/// <returns> 準備完了ならGSWS_READYを返す </returns>
		public virtual GameStateWaitStatus OnWaitLocalReady()
		{
			// Returning anything other than GSWS_READY keeps the manager polling this method once
			// per Update before OnLocalReady runs.
			return GameStateWaitStatus.GSWS_READY;
		}	

		/// <summary>
		/// ローカル初期化を開始する
		/// </summary>
		public virtual void OnLocalReady()
		{
		}
		
		/// <summary>
		/// リモート初期化待ち
		/// </summary>
		/// <returns> 準備完了ならGSWS_READYを返す </returns>
		public virtual GameStateWaitStatus OnWaitRemoteReady()
		{
			// Each ready stage still costs one Update call: local, then remote, then OnRunEnter.
			return GameStateWaitStatus.GSWS_READY;
		}	

		/// <summary>
		/// リモート初期化を開始する
		/// </summary>
		public virtual void OnRemoteReady()
		{
		}

		/// <summary>
		/// Nextステートの初期化が終わった後Enter処理
		/// </summary>
		public virtual void OnRunEnter()
		{
		}

		/// <summary>
		/// フレームアップデートの処理
		/// </summary>
		public virtual void OnUpdate()
		{
		}

		/// <summary>
		/// Next指示が出た後
		/// </summary>
		public virtual void OnPreShutdown()
		{
		}

		/// <summary>
		/// Shutdown初期化待ち
		/// </summary>
		/// <returns> 準備完了ならGSWS_READYを返す </returns>
		public virtual GameStateWaitStatus OnWaitShutdown()
		{
			// The next state is not created until this returns GSWS_READY.
			return GameStateWaitStatus.GSWS_READY;
		}	

		/// <summary>
		/// シャットダウンを開始する
		/// </summary>
		public virtual void OnShutdown()
		{
		}
	}
}
