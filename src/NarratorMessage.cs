/// <summary>
/// A message waiting in the Narrator's queue. A value: the Narrator reads its current message
/// before any has been shown (ID None) and removes it from the queue by its fields.
/// </summary>
public struct NarratorMessage {
	
	public string message;
	public NarratorMessageID messageID;
	public NarratorMessagePriority priority;
}
