namespace VELLAVEL
{
	/// <summary>
	/// ゲームステートマネージャーの内部処理
	/// </summary>
	public class InnerState
	{
		
		#region shared delegate

		/// <summary>
		/// SHUTDOWNやINITの完了を待つための委譲
		/// </summary>
		public delegate GameStateWaitStatus OnWaitFunc();

		/// <summary>
		/// SHUTDOWNやINITが完了した時の関数指定用の委譲
		/// </summary>
		public delegate void OnReadyFunc();

		#endregion
		#region member delegate

		/// <summary>
		/// SHUTDOWNやINITの完了を待つための委譲
		/// </summary>
		public event OnWaitFunc WaitFunc;

		/// <summary>
		/// SHUTDOWNやINITの完了を待つための委譲（処置全体が終わった後）
		/// </summary>
		public event OnReadyFunc ReadyFunc;

		#endregion

		public InnerState()
		{
		}

		/// <summary>
		/// 削除する
		/// </summary>
		public void Reset()
		{
			// Clearing both events drops every earlier subscriber, so a stage never fires a
			// previous stage's or state's handlers.
			WaitFunc = null;
			ReadyFunc = null;
		}

		/// <summary>
		/// 処理を進める
		/// </summary>
		/// <returns> 処理が終わったらReadyFuncを呼んでtrueを返す </returns>
		public bool Process()
		{
			// With no WaitFunc the stage counts as ready. With several subscribers, only the last
			// one's return value is compared.
			if(null == WaitFunc || GameStateWaitStatus.GSWS_READY == WaitFunc())
			{
				if(null != ReadyFunc)
				{
					ReadyFunc();
				}
				return true;
			}
			
			return false;
		}
	}
}
