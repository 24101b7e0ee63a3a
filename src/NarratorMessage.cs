/// <summary>
/// A message waiting in the Narrator's queue.
/// </summary>
public class NarratorMessage {
	
	public string message;
	public NarratorMessageID messageID;
	public NarratorMessagePriority priority;
}
