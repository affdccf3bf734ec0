/// <summary>
/// Fever states take the protocol's main, fever and bonus status values.
/// </summary>
public enum iG01_FeverStatus
{
    Normal = Dolphin_Protocol.GAME_STU_MAINGAME,
    Green = Dolphin_Protocol.GAME_STU_FEVERGAME,
    Bonus = Dolphin_Protocol.GAME_STU_BONUSGAME,
}
