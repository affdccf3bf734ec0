/// <summary>
/// Recovery types reuse the protocol's main, fever and bonus status values.
/// </summary>
public enum iG01_RecoverType
{
    Normal = Dolphin_Protocol.GAME_STU_MAINGAME,
    Fever = Dolphin_Protocol.GAME_STU_FEVERGAME,
    Bonus = Dolphin_Protocol.GAME_STU_BONUSGAME,
}
