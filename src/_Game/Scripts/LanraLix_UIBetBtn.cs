using UnityEngine;

/// <summary>
/// [按鈕事件專用] LanraLix_UIBetBtn
/// </summary>
public class LanraLix_UIBetBtn : UIButton 
{
	/// <summary>
	/// Sets the state.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="instant">If set to <c>true</c> instant.</param>
	override public void SetState (State state, bool instant)
	{
		if (!mInitDone){
			mInitDone = true;
			OnInit();
		}

		// base.SetState is not called, so only mState changes here.
		if (mState != state){
			mState = state;
		}
	} // SetState() ---
	
	/// <summary>
	/// Raises the press event.
	/// that Execute OnClick() Direct
	/// </summary>
	public virtual void OnPress()
	{
		// current是static，同一時間只能點一個
		if (UIButton.current == null && isEnabled)
		{
			// onClick fires on press rather than release; current is set so handlers can read
			// which button sent it, then cleared.
			current = this; // <-差別就在這行
			EventDelegate.Execute(onClick);
			current = null;
		}
	} // OnPress() ---
} // class LanraLix_UIBetBtn : UIButton ---
