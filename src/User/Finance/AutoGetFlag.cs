/*
 * Bit flags for automatic item fetching; ICOIN_AND_GOLD equals ICOIN | GOLD (0x02 | 0x04).
 */
namespace Bralefen.User.Finance
{
	public enum AutoGetFlag : byte
	{
		NONE = 0x00, // 0000
		VITEM = 0x01, // 0001
		ICOIN = 0x02, // 0010
		GOLD = 0x04, // 0100
		ICOIN_AND_GOLD	= 0x06, // 0110
		MAX = 0x08  // 1000
	}
}
