/*
 * Byte-sized service kinds from UNDEF at 0 to POKER at 9, with MAX at 10 after them.
 */
namespace Bralefen.Types
{
	public enum ServiceType : byte
	{
		UNDEF,
		MESSAGE,
		ADMIN,
		OPERATION,
		PILLAR,
		FINANCE,
		INVENTORY,
		CHINA,
		WEIBO,
		POKER,
		MAX
	}
}
