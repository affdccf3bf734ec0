/*
 * Has no named values; only the zero default exists.
 */
namespace Bralefen.Types
{
	public enum UserClientType : byte
	{
	}
}
