/*
 * Insertion position codes: FRONT is 1 and BACK is 2, so an unset value of 0 matches no member.
 */
namespace Bralefen.User.Finance
{
	public enum InsertType : byte
	{
		FRONT = 1,
		BACK = 2
	}
}
