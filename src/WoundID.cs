/// <summary>
/// Ten wound values after None, which is zero; NoWound is a separate value, one.
/// </summary>
public enum WoundID
{
	None,
	NoWound,
	Bruise,
	Cut,
	Burn,
	Freeze,
	Swollen,
	Shocked,
	Tickle,
	IceBlock,
	Bandage,
}
