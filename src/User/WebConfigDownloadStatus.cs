/*
 * Download states for web settings, starting at INITIAL (0) as the unset value.
 */
namespace Bralefen.User
{
	/// <summary>
	/// Web設定のダウンロード状態。
	/// </summary>
	public enum WebConfigDownloadStatus : int
	{
		INITIAL = 0,
		LOADING = 1,
		LOADED = 2,
		LOADED_BY_DEFAULT = 3,
		FAILED = 4,
		TIMEOUT = 5
	}
}
