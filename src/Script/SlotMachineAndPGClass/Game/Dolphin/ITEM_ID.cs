/*
 * Names cheat items by the cheat-key handler's slot-type codes, so each item's value is the code
 * itself.
 */
namespace Dolphin
{
    // 作弊項目, 同 Dolphin_CheatKeyHnd 的 SLOTTYPE 碼
    public enum ITEM_ID
    {
        CHANGE_TO_BONUS_GAME = Dolphin_CheatKeyHnd.SLOTTYPE_BONUSGAME,
        BONUS_GAME_AWARD_SAME = Dolphin_CheatKeyHnd.SLOTTYPE_ALLSAMEWIN,
        CHANGE_TO_RESULT_GAME = Dolphin_CheatKeyHnd.SLOTTYPE_MAINGAME,
        JACKPOT_OK = Dolphin_CheatKeyHnd.SLOTTYPE_ODDx50,
    }
}
