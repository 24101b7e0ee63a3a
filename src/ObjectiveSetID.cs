/// <summary>
/// Objective set IDs; the enum declares no values.
/// </summary>
public enum ObjectiveSetID
{
}
