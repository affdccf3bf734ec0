/// <summary>
/// Maps main-button meanings to the slot button manager's state values.
/// </summary>
public static class MainBtnType
{
	public const int AUTOPLAY_BTN = Dolphin_SlotBtnMgr.WAIT_TO_START;
	public const int WHEEL_BTN = Dolphin_SlotBtnMgr.START_IN_FEVER;
}
