/*
 * Web domain kinds; UNDEFINED is 0, the default of an unset value.
 */
namespace Bralefen.Types
{
	public enum WebDomainType
	{
		UNDEFINED,
		TORVAREN
	}
}
