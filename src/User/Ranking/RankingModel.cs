/*
 * Interprets ranking commands for one game client. It caches the latest payload of each kind,
 * keeps a running score and a queue of win descriptions, and posts text to the game chatroom.
 * USER_CURRENT_SCORE sets the score and turns on HasRanking, WIN_SCORE adds to the score and
 * queues a description for PopWinScoreMsg, and RESULT turns HasRanking off. The cached payloads
 * start null, so each getter needs its command to have arrived first. Outgoing commands are
 * wrapped in PASS_TO_RANKING and passed to the game by index.
 */
using System.Collections.Generic;
using Bralefen.User.Ranking;
using Bralefen.Common;

namespace Bralefen.User.Ranking
{
	public class RankingModel
	{
		Bralefen.User.Detail.IUserClientSealed m_userClient;
		IGameClient	m_gameClient;
		bool m_hasRanking;

		HaveRankingMsg m_haveRankingMsg;
		PlayMessage m_playMessage;
		ResultInfo m_resultInfo;
		TopPlayerInfo m_topPlayerInfo;
		ScoreWithDescription m_scoreWithDescription;
		/// <summary>
		/// A first-in, first-out queue of WIN_SCORE descriptions, emptied only by PopWinScoreMsg.
		/// </summary>
		List<string> m_winScoreQueue = new List<string>();

		public RankingModel( Bralefen.User.Detail.IUserClientSealed userClient, IGameClient gameClient ) 
		{
			m_userClient = userClient;
			m_gameClient = gameClient;
			this.currentScore = 0;
		}

		public void OnCommand( Bralefen.Common.Command command )
		{
			RankingToUserCommandType commandType = (RankingToUserCommandType)command.type;
			switch( commandType )
			{
			case RankingToUserCommandType.HAVE_RANKING:
				m_haveRankingMsg = command.ReadObject<HaveRankingMsg>();
				this.OnReceiveRankingMessage( m_haveRankingMsg.rankName + " " + m_haveRankingMsg.beginMessage );
				break;
			
			case RankingToUserCommandType.MESSAGE:
				m_playMessage = command.ReadObject<PlayMessage>();
				this.OnReceiveRankingMessage( m_playMessage.message );
				break;
			
			case RankingToUserCommandType.RESULT:
				m_resultInfo = command.ReadObject<ResultInfo>();
				m_hasRanking = false;
				this.OnReceiveRankingMessage( m_resultInfo.message );
				// Joins the three prizes, putting a separator only before a non-empty later entry.
				// For example, "A","","C" gives "A，C", "A","B","" gives "A，B", and "","B","" gives
				// "，B".
				string prize = m_resultInfo.prizeMesssage[ 0 ];
				for( uint i=1; i<3; ++i )
				{
					if( 0 < m_resultInfo.prizeMesssage[ i ].Length )
						prize += "，";
					prize += m_resultInfo.prizeMesssage[ i ];
				}
				this.OnReceiveRankingMessage( prize );
				break;

			case RankingToUserCommandType.TOP3:
				m_topPlayerInfo = command.ReadObject<TopPlayerInfo>();
				break;
			
			case RankingToUserCommandType.USER_CURRENT_SCORE:
				m_scoreWithDescription = command.ReadObject<ScoreWithDescription>();
				// Sets an absolute score, unlike WIN_SCORE, which adds to it.
				this.currentScore = m_scoreWithDescription.score;
				string currentScore = "目前積分 : " + this.currentScore;			
				m_hasRanking = true;
				this.OnReceiveRankingMessage( currentScore );
				break;

			case RankingToUserCommandType.WIN_SCORE:
				m_scoreWithDescription = command.ReadObject<ScoreWithDescription>();
				// A win adds to the running score, and its description waits in the queue until
				// popped.
				this.currentScore += m_scoreWithDescription.score;
				m_winScoreQueue.Add( m_scoreWithDescription.desc );
				break;
			
			default:
				break;
			}
		}

		/// <summary>
		/// Takes the oldest queued description. On an empty queue it sets message to an empty
		/// string and returns false.
		/// </summary>
		public bool PopWinScoreMsg( ref string message )
		{
			if( 0 == m_winScoreQueue.Count )
			{
				message = string.Empty; 
				return false;
			}
			message = new string( m_winScoreQueue[ 0 ].ToCharArray() );
			m_winScoreQueue.RemoveAt( 0 );

			return true;
		}

		public uint currentScore
		{
			get;
			set;
		}

		public void SendRankingCommand( UserToRankingCommandType commandType)
		{
			Bralefen.Common.Command cmd = new Bralefen.Common.Command( (byte) commandType );
			this.SendPassCommandToGame( cmd );
		}

		public string GetRankingName()
		{
			return m_haveRankingMsg.rankName;
		}

		public string GetBeginMessage()
		{
			return m_haveRankingMsg.beginMessage;
		}

		public string GetMessage()
		{
			return m_playMessage.message;
		}

		public string GetResultInfo()
		{
			return m_resultInfo.message;
		}

		/// <summary>
		/// Appends copies of the three cached top players to the caller's list. Setting Capacity to
		/// 3 throws if the list already holds more than three items, and a TOP3 command or
		/// SetTopPlayersScore must have filled the cache first.
		/// </summary>
		public void GetTopPlayerInfo( List< PlayerInfo > topPlayerInfo )
		{
			topPlayerInfo.Capacity = 3;
			for( uint i=0; i<3; ++i)
			{
				topPlayerInfo.Add( new PlayerInfo( m_topPlayerInfo.topPlayer[ i ] ) );
			}
		}

		public string GetRankingDesc()
		{
			return m_scoreWithDescription.desc;
		}

		public string GetWebLink()
		{
			// An empty received link falls back to a fixed default.
			if( 0 == m_haveRankingMsg.webLink.Length )
				return "www.ranking.example";
			return m_haveRankingMsg.webLink;
		}

		public bool HasRanking()
		{
			return m_hasRanking;
		}

		public void OnReceiveRankingMessage( string message )
		{
			// Every ranking message goes to the chatroom with the same title, yellow color,
			// ICALL_CALL chat type and theme id 0.
			Bralefen.Types.ThemeChat theme = new Bralefen.Types.ThemeChat(
				"競賽訊息", 
				Bralefen.Types.Color.YELLOW, 
				( byte ) 1,
				Bralefen.Types.ChatType.ICALL_CALL, 
				message, new Bralefen.Types.ThemeId( 0u ) );
			m_gameClient.chatroomModel.AddChatMessage( theme );
		}
		public void SetTopPlayersScore( List<PlayerInfo> topPlayers )
		{
			// Copies the first three entries, so the list needs at least three items.
			m_topPlayerInfo = new TopPlayerInfo( topPlayers );
		}

		private void SendPassCommandToGame( Bralefen.Common.Command command )
		{
			// The ranking command becomes the payload of a PASS_TO_RANKING command, which is then
			// passed to this model's game.
			Bralefen.Common.Command rankingCmd = new Bralefen.Common.Command( (byte) UserToBaseCommandType.PASS_TO_RANKING );
			rankingCmd.WriteObject<Bralefen.Common.Command>( command );
			m_userClient.SendPassCommandToGame( m_gameClient.gameIndex, rankingCmd );
		}
	}
}
