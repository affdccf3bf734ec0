// asset bundle cache versions and CRCs of the games (CRC 0: not checked)
public class ASBD_Config
{
	public const int ASBD_MONKEY3D_UNITY3D_VERSION = 1;
	public const uint ASBD_MONKEY3D_UNITY3D_CRC = 0;
	public const int ASBD_THREEKINGDOMS_UNITY3D_VERSION = 1;
	public const uint ASBD_THREEKINGDOMS_UNITY3D_CRC = 0;
}
