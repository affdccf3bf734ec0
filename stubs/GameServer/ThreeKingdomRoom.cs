// Stand-in for the ThreeKingdom game server: ThreeKingdom_LocalSever answers the join, the spin's face and lines and the settle; the room answers the fever and the bonus plainly; the base charges the bet (CHARGE_FAILED to a bet above the credit) and pays the win.
using System.Collections.Generic;
using System.Linq;
using Bralefen.Common;

public class ThreeKingdomRoom : GameRoom
{
	const int FEVER_SYMBOL = 8;
	const int BONUS_LIVES = 2;
	// the fever: the corners trigger it, its re-spins lock the side columns, then the middle row (line 0), which pays
	static readonly int[][] FEVER_FACES = {
		new[] { 8, 2, 8, 4, 5, 6, 7, 1, 2, 3, 4, 5, 8, 6, 8 },
		new[] { 8, 8, 8, 4, 5, 6, 7, 1, 2, 3, 4, 5, 8, 8, 8 },
		new[] { 8, 8, 8, 4, 8, 6, 7, 8, 2, 3, 8, 5, 8, 8, 8 } };
	// the bonus lamps' odds by symbol, as the client shows them; a stage passed multiplies them
	static readonly int[] LAMP_ODDS = { 0, 1, 2, 5, 10, 20, 0 };

	int m_next, m_status, m_bet, m_win, m_round, m_symbol, m_level, m_lives, m_bonusWin;

	public override string gameName { get { return "IG_ThreeKingdoms"; } }
	public override uint themeId { get { return 3203; } }

	// the next spin leads into the fever (1) or the bonus (2)
	public override bool Next(int status)
	{
		if (ThreeKingdom_Protocol.GAME_STU_FEVERGAME != status && ThreeKingdom_Protocol.GAME_STU_BONUSGAME != status)
		{
			return false;
		}
		m_next = status;
		Log("the next spin leads to the " + (ThreeKingdom_Protocol.GAME_STU_FEVERGAME == status ? "fever" : "bonus"));
		return true;
	}

	public override void OnJoin()
	{
		AskLocalServer(ThreeKingdom_LocalSever.Instance.JoinLocalServer).ForEach(Send);
	}

	public override void OnCommand(Command command)
	{
		switch (command.type)
		{
		case ThreeKingdom_Protocol.TK_U2G_SPIN_REQ:
			m_bet = command.ReadInt32();
			command.ResetContentPosition();
			if (m_bet > money)
			{
				Send(Reply(ThreeKingdom_Protocol.TK_G2U_CHARGE_FAILED, m_bet, money, money, ThreeKingdom_Protocol.CHARGE_FAILED_INSUFFICIENT_CREDIT));
				return;
			}
			AddMoney(-m_bet);
			m_status = m_next;
			m_next = m_round = m_level = m_bonusWin = 0;
			m_lives = BONUS_LIVES;
			Command local = AskLocalServer(() => ThreeKingdom_LocalSever.Instance.OnRecvClientCommand(command))[0];
			for (int i = 0; i < 5; i++)
			{
				local.ReadInt32();
			}
			List<int> face = local.ReadVector<int>();
			List<iG01_WinLine> lines = local.ReadVector<iG01_WinLine>();
			bool fever = ThreeKingdom_Protocol.GAME_STU_FEVERGAME == m_status, bonus = ThreeKingdom_Protocol.GAME_STU_BONUSGAME == m_status;
			Send(Spin(ThreeKingdom_Protocol.TK_G2U_SPIN_ACK, fever ? FEVER_SYMBOL : 0, bonus ? m_lives : 0, fever ? FEVER_FACES[0].ToList() : face,
				(0 == m_status) ? lines : new List<iG01_WinLine>()));
			break;
		case ThreeKingdom_Protocol.TK_U2G_SPIN_SETTLE_REQ:
			Pay();
			if (0 == m_status)
			{
				AskLocalServer(() => ThreeKingdom_LocalSever.Instance.OnRecvClientCommand(command)).ForEach(Send);
			}
			else
			{
				Send(Reply(ThreeKingdom_Protocol.TK_G2U_SPIN_SETTLE_ACK, 0, m_status));
			}
			break;
		case ThreeKingdom_Protocol.TK_U2G_FEVERGAME_SPIN_REQ:
			bool last = FEVER_FACES.Length - 1 == ++m_round;
			List<iG01_WinLine> paid = new List<iG01_WinLine>();
			if (last)
			{
				paid.Add(new iG01_WinLine { m_lineIndex = 0, m_lineWin = 10 * m_bet, m_isSymbolWin = new List<byte> { 1, 1, 1, 1, 1 } });
			}
			m_status = last ? 0 : ThreeKingdom_Protocol.GAME_STU_FEVERGAME;
			Send(Spin(ThreeKingdom_Protocol.TK_G2U_FEVERGAME_SPIN_ACK, 0, FEVER_SYMBOL, FEVER_FACES[m_round].ToList(), paid));
			break;
		case ThreeKingdom_Protocol.TK_U2G_FEVERGAME_SETTLE_REQ:
			Pay();
			Send(Reply(ThreeKingdom_Protocol.TK_G2U_FEVERGAME_SETTLE_ACK, 0, m_status));
			break;
		case ThreeKingdom_Protocol.TK_U2G_BONUSGAME_SPIN_REQ:
			// the first round passes a stage, the second hits gold, the others exit until no life is left
			m_symbol = (0 == m_round) ? ThreeKingdom_Protocol.BONUS_SYMBOL_NEXT : (1 == m_round) ? ThreeKingdom_Protocol.BONUS_SYMBOL_GOLD : ThreeKingdom_Protocol.BONUS_SYMBOL_EXIT;
			m_round++;
			m_level += (ThreeKingdom_Protocol.BONUS_SYMBOL_NEXT == m_symbol) ? 1 : 0;
			m_win = LAMP_ODDS[m_symbol] * (m_level + 1) * m_bet;
			m_bonusWin += m_win;
			Send(Reply(ThreeKingdom_Protocol.TK_G2U_BONUSGAME_SPIN_ACK, 0, m_status, m_level, m_symbol, 0, m_level + 1, m_win, m_bonusWin));
			break;
		case ThreeKingdom_Protocol.TK_U2G_BONUSGAME_SETTLE_REQ:
			Pay();
			m_lives -= (ThreeKingdom_Protocol.BONUS_SYMBOL_EXIT == m_symbol) ? 1 : 0;
			m_status = (0 < m_lives) ? ThreeKingdom_Protocol.GAME_STU_BONUSGAME : 0;
			Send(Reply(ThreeKingdom_Protocol.TK_G2U_BONUSGAME_SETTLE_ACK, 0, m_status, m_lives));
			break;
		default:
			AskLocalServer(() => ThreeKingdom_LocalSever.Instance.OnRecvClientCommand(command)).ForEach(Send);
			break;
		}
	}

	// a spin's answer: error, next status, two values in the order its Recv reads them, the total win (what its lines pay), face, lines
	Command Spin(int type, int value1, int value2, List<int> face, List<iG01_WinLine> lines)
	{
		m_win = lines.Sum(l => l.m_lineWin);
		Command reply = Reply(type, 0, m_status, value1, value2, m_win);
		reply.WriteVector(face);
		reply.WriteVector(lines);
		return reply;
	}

	void Pay()
	{
		if (0 < m_win)
		{
			AddMoney(m_win);
		}
		m_win = 0;
	}
}
