/// <summary>
/// Tip marks tutorial tips; Hint marks the notifications that BuildNarratorMessageTable picks out
/// by name.
/// </summary>
public enum NarratorMessageType
{
	Tip,
	Hint,
}
