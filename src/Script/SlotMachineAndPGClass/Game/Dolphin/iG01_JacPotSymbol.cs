/// <summary>
/// The bonus jackpot symbol is the protocol's chest symbol id.
/// </summary>
public enum iG01_JacPotSymbol
{
    BONUS = Dolphin_Protocol.GAME_SYMBOLID_CHEST,
}
