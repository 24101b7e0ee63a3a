/// <summary>
/// The steps a round passes through, from the Play prompt to the continue countdown.
/// </summary>
public enum GameState
{
	PressPlayToBegin,
	Shuffling,
	ChestPicking,
	ItemRevealing,
	ItemCollecting,
	ItemCollected,
	ContinueCountDown,
}
