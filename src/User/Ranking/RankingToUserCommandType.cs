namespace Bralefen.User.Ranking
{
	/// <summary>
	/// RankingServerからUser向けコマンドタイプ
	/// 本クラスは「NamedPacketProtocol.h -> BaseFormat_USER_RANKING::RANKING_TO_USER_COMMAND_TYPE」に合わせています。
	/// </summary>
	public enum RankingToUserCommandType : byte
	{
		/// <summary>
		/// GetRankingListReqの結果
		/// </summary>
		HAVE_RANKING		= 0x1,

		/// <summary>
		/// ユーザーの現在の点数
		/// </summary>
		USER_CURRENT_SCORE	= 0x2,
		
		/// <summary>
		/// 記録を残した時に、そこに挿入される。
		/// </summary>
		WIN_SCORE = 0x3,
		
		/// <summary>
		/// RankingTypes.MAX_RANKING_TOP分のTOP情報。
		/// </summary>
		TOP3 = 0x4,
		
		/// <summary>
		/// Values run from 0x1 to 0x6 without gaps. 0 matches no name, so a default byte is not a
		/// valid command.
		/// </summary>
		MESSAGE = 0x5,
		
		/// <summary>
		/// ゲーム向けに使われるもの。
		/// 各記録カテゴリ、及び記録登録の結果。
		/// </summary>
		RESULT = 0x06
	}
}
