/*
 * Debug buttons that each send one cheat request, identified by an item ID, to the server. In
 * release builds the whole object is hidden.
 */
using UnityEngine;

public class FeverCheatBtnHnd : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {
        // Only per-frame callbacks stop here. The public handlers below can still be invoked.
        enabled = false;
		if (lannelio.VersionEx.IS_RELEASE_VERSION)
		{
			gameObject.SetActive(false);
		}
    }

    public void onCheatFever()
    {
        // A request goes out only after the client has received a server packet. Before that, a
        // click does nothing.
        if (Dolphin.DolphinClient.m_bRecvServerPacket)
        {
            Dolphin_Join_Send.Instance.Send_CheatReq((int)Dolphin.ITEM_ID.CHANGE_TO_BONUS_GAME);
        }
    }

    public void onCheatFeverAllSameWin()
    {
        if (Dolphin.DolphinClient.m_bRecvServerPacket)
        {
            Dolphin_Join_Send.Instance.Send_CheatReq((int)Dolphin.ITEM_ID.BONUS_GAME_AWARD_SAME);
        }
    }

    public void onCheatBonus()
    {
        if (Dolphin.DolphinClient.m_bRecvServerPacket)
        {
            Dolphin_Join_Send.Instance.Send_CheatReq((int)Dolphin.ITEM_ID.CHANGE_TO_RESULT_GAME);
        }
    }

    public void onCheatOdds()
    {
        if (Dolphin.DolphinClient.m_bRecvServerPacket)
        {
            Dolphin_Join_Send.Instance.Send_CheatReq((int)Dolphin.ITEM_ID.JACKPOT_OK);
        }
    }
}
