/// <summary>
/// Four stage states, from Locked at zero to Unlocked at three.
/// </summary>
public enum StageState
{
	Locked,
	Unavailable,
	Constructing,
	Unlocked,
}
