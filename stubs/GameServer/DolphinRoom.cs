// Stand-in for the Dolphin game server: the game's own Dolphin_LocalSever answers; the base charges the bet and pays the win.
using Bralefen.Common;

public class DolphinRoom : GameRoom
{
	int m_win;

	public override string gameName { get { return "IG_Dolphin"; } }
	public override uint themeId { get { return 3206; } }

	public override void OnJoin()
	{
		AskLocalServer(Dolphin_LocalSever.Instance.JoinLocalServer).ForEach(Send);
	}

	// the bet is charged before the SPIN_ACK, the win paid before the SPIN_SETTLE_ACK, as the game shows them
	public override void OnCommand(Command command)
	{
		int bet = (Dolphin_Protocol.DOLPHIN_U2G_SPIN_REQ == command.type) ? command.ReadInt32() : 0;
		command.ResetContentPosition();
		if (bet > money)
		{
			Send(Reply(Dolphin_Protocol.DOLPHIN_G2U_CHARGE_FAILED, Dolphin_Protocol.CHARGE_FAILED_INSUFFICIENT_CREDIT, bet - money, 0, 0));
			return;
		}
		foreach (Command reply in AskLocalServer(() => Dolphin_LocalSever.Instance.OnRecvClientCommand(command)))
		{
			if (Dolphin_Protocol.DOLPHIN_G2U_SPIN_ACK == reply.type)
			{
				for (int i = 0; i < 4; i++)
				{
					reply.ReadInt32();
				}
				m_win = reply.ReadInt32();
				reply.ResetContentPosition();
				AddMoney(-bet);
			}
			else if (Dolphin_Protocol.DOLPHIN_G2U_SPIN_SETTLE_ACK == reply.type && 0 < m_win)
			{
				AddMoney(m_win);
				m_win = 0;
			}
			Send(reply);
		}
	}
}
