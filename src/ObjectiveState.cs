/// <summary>
/// The states an objective moves through. They are saved as ints, so their order must stay the
/// same.
/// </summary>
public enum ObjectiveState
{
	Hidden,
	Locked,
	Unlocked,
	Showing,
	Completed,
	Collected,
}
