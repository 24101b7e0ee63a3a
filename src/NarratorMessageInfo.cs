/*
 * Holds one narrator message's text for each language, plus its ID, type and show limit, and
 * answers whether it may still be shown. The show count starts from the constructor, grows through
 * increaseTimesSeen and can be overwritten from saved data.
 */
using UnityEngine;

/*
 * an instance holds data necessary for a messages in NarratorMessagesHandler
 */ 
public class NarratorMessageInfo {
	// string for each language
	private string[] message = new string[GHConst.LANGUAGE_COUNT];	
	
	public NarratorMessageInfo(
		string[] iMessage, 
		NarratorMessageID iNarratorMessageID, 
		NarratorMessageType iNarratorMessageType, 
		int iMaxTimesCanShow,
		int iTimesHasShown)
	{
		// The caller's array replaces the preallocated one.
		message = iMessage;
		narratorMessageID = iNarratorMessageID;
		narratorMessageType = iNarratorMessageType;
		maxTimesCanShow = iMaxTimesCanShow;
		timesHasShown = iTimesHasShown;		
	}
	
    public NarratorMessageID narratorMessageID {
        get; private set;
    }
	
	public NarratorMessageType narratorMessageType {
		get; private set;
	}
	
	public int maxTimesCanShow {
		get; private set;	
	}
	
	public int timesHasShown {
		get; private set;
	}
	
	public string GetMessage()
	{
		// The text is picked by the current language's enum value, so the array needs an entry at
		// that index.
		return message[(int)GameModel.language];
	}
	
	public void increaseTimesSeen()
	{
		timesHasShown++;
	}	
	
	public bool canShow()
	{
		// A limit of -1 means unlimited. With a limit of 3, counts 0 to 2 allow showing and 3 does
		// not.
		return (maxTimesCanShow == -1 || timesHasShown < maxTimesCanShow);
	}
	
	public void SetTimesHasShownBySaveFile(int iTimesHasShown) {
        timesHasShown = iTimesHasShown;
    }
}
