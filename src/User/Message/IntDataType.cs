/*
 * Integer data kinds 1 to 3, lying between UNDEFINED (0) and MAX (4).
 */
namespace Bralefen.User.Message
{
	public enum IntDataType : int
	{
		UNDEFINED = 0,
		MAILCOUNT = 1,
		FLASH = 2,
		FLASH_FOR_FLASH = 3,
		MAX = 4
	}
}
