/// <summary>
/// The six coin packs and six diamond packs offered by IAP.
/// </summary>
public enum IAPItem
{
	Coins1,
	Coins2,
	Coins3,
	Coins4,
	Coins5,
	Coins6,
	Diamonds1,
	Diamonds2,
	Diamonds3,
	Diamonds4,
	Diamonds5,
	Diamonds6,
}
