/// <summary>
/// The two priority levels a narrator message can have.
/// </summary>
public enum NarratorMessagePriority
{
	LowPriority,
	HighPriority,
}
