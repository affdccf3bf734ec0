/// <summary>
/// Names the fever-game state by the protocol's fever-game status value.
/// </summary>
public static class GameState
{
	public const int FEVER_GAME = Dolphin_Protocol.GAME_STU_FEVERGAME;
}
