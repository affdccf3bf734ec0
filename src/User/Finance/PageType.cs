/*
 * Page state codes 1 to 3; an unset value of 0 matches no member.
 */
namespace Bralefen.User.Finance
{
	public enum PageType : byte
	{
		NOT_YET = 1,
		ALREADY = 2,
		OVERDUE = 3		
	}
}
