/// <summary>
/// The sources that earned income is recorded under.
/// </summary>
public enum IncomeType
{
	None,
	IAP,
	Crown,
	ChestGameFreePlay,
	ChestGamePaidPlay,
}
