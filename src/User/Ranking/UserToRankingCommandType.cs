namespace Bralefen.User.Ranking
{
	/// <summary>
	/// hCats: Classes::RankingClient::QueryRankerTop3;
	/// </summary>
	public enum UserToRankingCommandType : byte
	{
		/// <summary>
		/// ランキング保持内容のリクエスト
		/// </summary>
		RANKING_REQ	= 0x1
	}
}
