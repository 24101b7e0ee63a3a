/// <summary>
/// Names five states a boss can be in, from standing to tutorial.
/// </summary>
public enum BossState
{
	Stand,
	Dead,
	Recovering,
	Flatten,
	Tutorial,
}
