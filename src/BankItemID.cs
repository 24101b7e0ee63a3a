/// <summary>
/// HUD hides bank items by index: 0 FreeDiamond, 10 Diamonds5, 11 Coins5, 12 Diamonds6, 13 Coins6.
/// </summary>
public enum BankItemID
{
	FreeDiamond,
	FreeCoin,
	Diamonds1,
	Coins1,
	Diamonds2,
	Coins2,
	Diamonds3,
	Coins3,
	Diamonds4,
	Coins4,
	Diamonds5,
	Coins5,
	Diamonds6,
	Coins6,
}
