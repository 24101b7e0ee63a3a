/// <summary>
/// Covers the play scene can show; the only one declared is the chest game.
/// </summary>
public enum PlaySceneCover
{
	ChestGame,
}
