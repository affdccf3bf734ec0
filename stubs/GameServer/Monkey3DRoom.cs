// Stand-in for the Monkey3D game server: timed rounds for one user; the game's own Monkey3D_LocalSever answers the join and starts each round, the room does the rest.
using System;
using System.Collections.Generic;
using System.Threading;
using Bralefen.Common;

public class Monkey3DRoom : GameRoom
{
	const int PAUSE_MS = 1000;	// from joining the room to the first round, from the stop of the bets to the draw

	readonly Random m_random = new Random();
	Timer m_timer;
	int m_ratio = 1, m_betTime;
	uint m_roundNo;
	List<int> m_odds = new List<int>();
	List<int> m_bets;
	int m_totalBet;
	bool m_playing, m_stopped, m_finalBet;
	iG04_PrizeInfo m_prize;

	public override string gameName { get { return "IG_Monkey3D"; } }
	public override uint themeId { get { return 3807; } }

	public override void OnJoin()
	{
		foreach (Command reply in AskLocalServer(Monkey3D_LocalSever.Instance.JoinLocalServer))
		{
			reply.ReadInt32();
			iG04_ThemeInfo theme = reply.ReadObject<iG04_ThemeInfo>();
			m_ratio = theme.m_iMoneyRatio;
			m_betTime = theme.m_iBetTime;
			reply.ResetContentPosition();
			Send(reply);
		}
	}

	public override void OnCommand(Command command)
	{
		lock (this)
		{
			switch (command.type)
			{
			case Monkey3D_Protocol.MONKEY3D_U2G_JOIN_ROOM_REQ:
				// the local server answers JOIN_ROOM_ACK and GAME_BETTING: the round starts on the timer
				List<Command> replies = AskLocalServer(() => Monkey3D_LocalSever.Instance.OnRecvClientCommand(command));
				Send(replies[0]);
				Later(PAUSE_MS, () => StartRound(replies[1]));
				break;
			case Monkey3D_Protocol.MONKEY3D_U2G_BET_REQ:
				Bet(command);
				break;
			case Monkey3D_Protocol.MONKEY3D_U2G_GAME_DRAWING_ACK:
				Result();
				break;
			case Monkey3D_Protocol.MONKEY3D_U2G_GAME_RESULTING_ACK:
				if (!m_playing)
				{
					AskLocalServer(() => Monkey3D_LocalSever.Instance.OnRecvClientCommand(command)).ForEach(StartRound);
				}
				break;
			case Monkey3D_Protocol.MONKEY3D_U2G_CLIENT_LOG:
				Log("client log: " + command.ReadString(Bralefen.Serialization.StringType.WIDE_UTF8));
				break;
			}
		}
	}

	// GAME_BETTING: round number, history, odds, seed; the bets close after the theme's bet time
	void StartRound(Command betting)
	{
		m_roundNo = betting.ReadUint32();
		betting.ReadVector<iG04_HistoryItem>();
		m_odds = betting.ReadVector<int>();
		betting.ResetContentPosition();
		m_bets = new List<int>(new int[15]);
		m_totalBet = 0;
		m_stopped = m_finalBet = false;
		m_playing = true;
		Send(betting);
		Later(m_betTime * 1000, StopBetting);
	}

	// the room's timer: one pending call, dropped once the user has left
	void Later(int ms, Action action)
	{
		m_timer = new Timer(_ => { lock (this) if (joined) action(); }, null, ms, Timeout.Infinite);
	}

	// BET_REQ: round number, the 15 bets, their total, state (1: the last bet of the round); the credit pays the bets
	void Bet(Command command)
	{
		uint roundNo = command.ReadUint32();
		iG04_BetInfo bets = command.ReadObject<iG04_BetInfo>();
		int total = command.ReadInt32();
		sbyte state = command.ReadInt8();
		int charge = (total - m_totalBet) * m_ratio;
		Monkey3D_Protocol.EM_BET_RESULT_TYPE result = Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_SUCCESS;
		if (roundNo != m_roundNo || m_finalBet || !m_playing)
		{
			result = Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_ERROR_TIMING;
		}
		else
		{
			if (charge > money)
			{
				result = Monkey3D_Protocol.EM_BET_RESULT_TYPE.BET_RESULT_NOMONEY;
			}
			else
			{
				AddMoney(-charge);
				m_bets = bets.m_vecBetList;
				m_totalBet = total;
			}
			m_finalBet = 1 == state;
		}
		Command ack = new Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_BET_ACK);
		ack.WriteUint32(m_roundNo);
		ack.WriteUint8((byte)result);
		ack.WriteObject(new iG04_BetInfo { m_vecBetList = m_bets });
		ack.WriteInt32(m_totalBet);
		ack.WriteInt8(state);
		Send(ack);
		if (m_finalBet && m_stopped)
		{
			Draw();
		}
	}

	void StopBetting()
	{
		Command stop = new Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_GAME_STOP_BETTING);
		stop.WriteUint32(m_roundNo);
		Send(stop);
		m_stopped = true;
		if (m_finalBet)
		{
			Later(PAUSE_MS, Draw);
		}
	}

	// GAME_DRAWING: one light (its area is position % 12: character and colour), a baccarat result, three enemy slots
	void Draw()
	{
		int position = m_random.Next(24), area = position % 12;
		m_prize = new iG04_PrizeInfo();
		m_prize.m_cBaccaratPrize = (sbyte)m_random.Next(3);
		m_prize.m_cBaccaratOdds = (sbyte)m_odds[BaccaratArea()];
		for (int i = 0; i < 3; i++)
		{
			m_prize.m_vecEnemySlot.Add((sbyte)m_random.Next(Monkey3D_Protocol.ENEMY_GOD, Monkey3D_Protocol.ENEMY_SPIDER + 1));
		}
		iG04_PrizeItem item = new iG04_PrizeItem();
		item.m_cPrizePosition = (sbyte)position;
		item.m_cSymbolPeople = (sbyte)(area / 3 + Monkey3D_Protocol.PEOPLE_MONKEY);
		item.m_cSymbolColor = (sbyte)(area % 3 + Monkey3D_Protocol.COLOR_RED);
		item.m_iOdds = m_odds[area];
		m_prize.m_vecPrizeItemList.Add(item);
		Command drawing = new Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_GAME_DRAWING);
		drawing.WriteUint32(m_roundNo);
		drawing.WriteObject(m_prize);
		drawing.WriteInt32(m_random.Next(65536));
		drawing.WriteInt8((sbyte)m_random.Next(3));
		drawing.WriteInt8((sbyte)m_random.Next(6));
		Send(drawing);
		Log(string.Format("round {0}: bets {1}, light {2}, baccarat {3}, enemies {4}", m_roundNo, m_totalBet, position, m_prize.m_cBaccaratPrize, string.Join(" ", m_prize.m_vecEnemySlot)));
	}

	// banker 13, tie 12, player 14
	int BaccaratArea()
	{
		return new[] { Monkey3D_Protocol.BET_ID_BACCARAT_BANKER, Monkey3D_Protocol.BET_ID_BACCARAT_DRAW, Monkey3D_Protocol.BET_ID_BACCARAT_PLAYER }[m_prize.m_cBaccaratPrize];
	}

	// GAME_RESULTING: round number, total, main, baccarat and bonus wins (bet × odds of the won areas); the credit takes the win
	void Result()
	{
		if (!m_playing || null == m_prize)
		{
			return;
		}
		int area = m_prize.m_vecPrizeItemList[0].m_cPrizePosition % 12, bac = BaccaratArea();
		int main = m_bets[area] * m_odds[area], baccarat = m_bets[bac] * m_odds[bac];
		AddMoney((main + baccarat) * m_ratio);
		Command resulting = new Command((byte)Monkey3D_Protocol.MONKEY3D_G2U_GAME_RESULTING);
		resulting.WriteUint32(m_roundNo);
		resulting.WriteInt32(main + baccarat);
		resulting.WriteInt32(main);
		resulting.WriteInt32(baccarat);
		resulting.WriteInt32(0);
		Send(resulting);
		Log(string.Format("round {0}: win {1} (main {2}, baccarat {3})", m_roundNo, main + baccarat, main, baccarat));
		m_prize = null;
		m_playing = false;
	}
}
