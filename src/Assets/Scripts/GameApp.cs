// app-wide states the lobby and the games share
public class GameApp
{
	public static bool m_bGameDownloading = false;
	public static bool m_bGameInProcessingByHomeBtn = false;
}
