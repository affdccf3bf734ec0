// the loading screen: the lobby's loading animation and the progress of the resources being loaded
public class LoadingMgr
{
	public static readonly LoadingMgr Instance = new LoadingMgr();

	public float m_fProgress;

	public void SetLoadingScreen(bool flag)
	{
		LobbyLoading.SetEnable(flag);
	}

	public void SetLoadingProgress(float ratio)
	{
		m_fProgress = ratio;
	}
}
