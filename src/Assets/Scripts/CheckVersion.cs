using UnityEngine;

// the login waits for this check: the client's config (the login server's address) must be loaded
public class CheckVersion : MonoBehaviour
{
	public static bool m_bCheckVersionSuccess = false;

	void Update()
	{
		if (m_bCheckVersionSuccess == false && GameEngine.Instance().IsFinishLoadingConfig())
		{
			DebugConsole.Log("CheckVersion: " + lannelio.Version.VERSION);
			m_bCheckVersionSuccess = true;
		}
	}
}
