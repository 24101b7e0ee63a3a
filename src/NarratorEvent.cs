/// <summary>
/// Narrator event IDs; the enum declares no values.
/// </summary>
public enum NarratorEvent
{
}
