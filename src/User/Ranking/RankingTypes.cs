/*
 * Shared ranking limits; MAX_RANKING_TOP is a short set to 3.
 */
namespace Bralefen.User.Ranking
{
	/// <summary>
	/// ランキング共通定義クラスです。
	/// </summary>
	public static class RankingTypes
	{
		public const short MAX_RANKING_TOP = 3;
	}
}
