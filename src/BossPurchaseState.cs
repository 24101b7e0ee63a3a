/// <summary>
/// Whether a boss can be bought; BuyBoss only buys a Locked boss.
/// </summary>
public enum BossPurchaseState
{
	Locked,
	Unlocked,
}
