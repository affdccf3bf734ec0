/*
 * Environment kinds 0 to 2, with UNKNOWN at -1 and MAX (3) as the bound.
 */
namespace Bralefen.User
{
	/// <summary>
	/// Web環境の種類。
	/// </summary>
	public enum WebEnvironmentProductionType : int
	{
		UNKNOWN = -1,
		PRODUCTION = 0,
		TESTING = 1,
		DEVELOPMENT = 2,
		MAX = 3
	}
}
