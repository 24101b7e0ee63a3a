/// <summary>
/// Kinds of reward, from None and Empty through to a weapon part.
/// </summary>
public enum RewardType
{
	None,
	Empty,
	Coins,
	Diamonds,
	Heart,
	Xp,
	WeaponPart,
}
