/*
 * Builds and maintains the objectives list panel, counting filled rows against MAX_SLOT. Start
 * adapts the frame layout for the iPad HUD ratio and subscribes to objective, button, auto-show
 * and language events. It then loads rows: Showing objectives are appended, Completed ones are
 * inserted at the top, and free slots are filled with the model's next unlocked objectives. When a
 * reward is collected the row is removed after a delay. If a slot is then free, the next unlocked
 * objective is added, announced through newEventInObjectivePanelDelegate and scrolled to. Rows are
 * tracked by objective ID in a dictionary used by completion and language changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectivePanelScript : MonoBehaviour {
	/// <summary>
	/// Target number of filled rows; filledSlotCount is compared against it when the list is topped
	/// up.
	/// </summary>
	private const int MAX_SLOT = 3;
	
	public UIScrollList scrollList;
	public GameObject prefabObjectiveItem;
	
	public tk2dButton closeButton;
	public tk2dButton darkScreenButton;
	
	public SpriteText panelTitle;
	public GameObject fakeButton;
	public SpriteText playerCompletedCount;
	public SpriteText totalCount;
	
	public GameObject frameBottom;
	public GameObject frameLeft;
	public GameObject frameRight;
	public GameObject frameCenter;
	
	/// <summary>
	/// Default layout values. Start replaces several of them with taller iPad values before
	/// applying them.
	/// </summary>
	private Vector3 FRAME_BOTTOM_POS = new Vector3(0, -0.96f, 0);
	private Vector3 FRAME_LEFT_SCALE = new Vector3(1f, 1f, 1f);
	private Vector3 FRAME_RIGHT_SCALE = new Vector3(1f, 1f, 1f);
	private Vector3 FRAME_CENTER_SCALE = new Vector3(110f, 1f, 1f);
	
	private Vector3 FAKE_BUTTON_POS = new Vector3(0, 0f, 0.152f);
	private Vector3 FAKE_BUTTON_SCALE = new Vector3(1f, 1f, 1f);
	
	private Vector3 SCROLL_LIST_POS = new Vector3(0f, -0.1f, -0.05f);
	private Vector3 SCROLL_LIST_SCALE = new Vector2(2.65f, 1.6f);

    /// <summary>
    /// Maps each objective ID to its row script. Entries are written when rows are added and read
    /// by CompleteObjectiveHandler, the removal coroutine and UpdateLanguage.
    /// </summary>
    private Dictionary<ObjectiveID, ObjectiveMenuItemScript> objectiveMenuItem = new Dictionary<ObjectiveID, ObjectiveMenuItemScript>();
    
    private Vector3 OBJECTIVE_PANEL_OUT_POS = GHConst.POS_OFF_SCREEN;
    
    /// <summary>
    /// Every add path increments this count and the collection coroutine decrements it.
    /// </summary>
    private int filledSlotCount;
    /// <summary>
    /// False during the first LoadObjectivePanel pass and true afterwards. It decides whether a
    /// newly added showing row refreshes its language at once.
    /// </summary>
    private bool hasBeenLoaded; 
     
    public delegate void NewEventInObjectivePanelDelegate(ObjectiveID iObjectiveID);
    /// <summary>
    /// Static, so listeners subscribe without a reference to the panel instance.
    /// </summary>
    public static NewEventInObjectivePanelDelegate newEventInObjectivePanelDelegate;
    
    public delegate void ClosedObjectivePanelDelegate();
    public static ClosedObjectivePanelDelegate closedObjectivePanelDelegate;
    
    private void Start()
    {
		// The iPad ratio gets a taller frame: vertical scales of about 1.4, and a lower bottom
		// edge and fake button.
		if (GameModel.screenRatioHUD == ScreenRatioHUD.iPad) {
			FRAME_BOTTOM_POS = new Vector3(0, -1.617f, 0);
			FRAME_LEFT_SCALE = new Vector3(1f, 1.427f, 1f);
			FRAME_RIGHT_SCALE = new Vector3(1f, 1.427f, 1f);
			FRAME_CENTER_SCALE = new Vector3(110f, 1.4f, 1f); 
			FAKE_BUTTON_POS = new Vector3(0, -0.3f, 0.152f);
			FAKE_BUTTON_SCALE = new Vector3(1f, 1.4f, 1f);
		}
		frameBottom.transform.localPosition = FRAME_BOTTOM_POS;
		frameLeft.transform.localScale = FRAME_LEFT_SCALE;
		frameRight.transform.localScale = FRAME_RIGHT_SCALE;
		frameCenter.transform.localScale = FRAME_CENTER_SCALE;
		
		fakeButton.transform.localPosition = FAKE_BUTTON_POS;
		fakeButton.transform.localScale = FAKE_BUTTON_SCALE;
		
        ObjectiveInfo.completeObjectiveDelegate += CompleteObjectiveHandler;
        ObjectiveInfo.collectRewardNowDelegate += CollectRewardNowHandler;
        
		closeButton.ButtonPressedEvent += CloseButtonHandler;
		darkScreenButton.ButtonPressedEvent += CloseButtonHandler;
		
		GameModel.autoShowObjectiveDelegate += AutoShowObjectiveHandler;	
		
		GameModel.changedLanguageDelegate += ChangedLanguageDelegateHandler;
		
        LoadObjectivePanel();
        
        UpdateObjectivesCompletedAndCollectedCount();
        // The subtraction happens before concatenation, so a count of 21 becomes the text "20".
        totalCount.Text = GHConst.OBJECTIVE_ID_COUNT-1 + string.Empty;
    }
    
    private void LoadObjectivePanel()
    {
        GameModel model = GameModel.instance;
        
        ObjectiveID[] allOjbectiveIDs = model.allObjectiveIDs;
        
        // The first pass restores saved state. None entries are skipped, Showing rows are
        // appended, Completed rows go to the top, and other states add nothing.
        for (int i=0; i<allOjbectiveIDs.Length; i++) {
			// skip over
            if (allOjbectiveIDs[i] == ObjectiveID.None) {
                continue;
            }
            
            ObjectiveInfo objectiveInfo = model.GetObjectiveInfo(allOjbectiveIDs[i]);
            if (objectiveInfo != null) {
                if (objectiveInfo.objectiveState == ObjectiveState.Showing) {
                    AddShowingObjectiveToScrollList(allOjbectiveIDs[i]);
                }
                if (objectiveInfo.objectiveState == ObjectiveState.Completed) {
                    AddCompletedObjectiveToScrollList(allOjbectiveIDs[i]);
                }
            }
        }
        
		// fill objective slot if it is not full
        int counter = 0;
        // The second pass tops up to MAX_SLOT. counter caps the loop at OBJECTIVE_ID_COUNT + 1
        // calls, so when the model returns None the loop logs and retries until that cap instead
        // of running forever. For example, with 1 filled slot, two successful calls fill slots 2
        // and 3 and end the loop.
        ObjectiveID nextObjectiveID = ObjectiveID.None;
        while (filledSlotCount < MAX_SLOT && counter <= GHConst.OBJECTIVE_ID_COUNT) {
            nextObjectiveID = model.GetNextUnlockedObjective();
            if (nextObjectiveID == ObjectiveID.None) {
                Debug.Log("Objective slot is not full and NO MORE next unlocked objectives");            
            }
            else {
                AddShowingObjectiveToScrollList(nextObjectiveID);
            }
            counter++;
        }
        
        hasBeenLoaded = true;
    }
    
    /// <summary>
    /// Appends a row at the end of the list, registers it, tells the model the objective is shown,
    /// and counts the slot. It returns the row so callers can scroll to it. The dictionary
    /// assignment overwrites any earlier row with the same ID.
    /// </summary>
    private GameObject AddShowingObjectiveToScrollList(ObjectiveID iObjectiveID)
    {
		GameObject objectiveItemGO = Instantiate(prefabObjectiveItem) as GameObject;
        ObjectiveMenuItemScript objectiveMenuItemScript = objectiveItemGO.GetComponent<ObjectiveMenuItemScript>();
        objectiveMenuItemScript.InitScript(iObjectiveID);
        scrollList.AddItem(objectiveItemGO);
        if (hasBeenLoaded) { // if false it will automatically load language in the InitScript()
        	objectiveMenuItemScript.UpdateLanguage();
        }
        objectiveMenuItem[iObjectiveID] = objectiveMenuItemScript;
        
        GameModel.instance.ShowObjective(iObjectiveID);
            
        filledSlotCount++;
        return objectiveItemGO;
    }
    
    /// <summary>
    /// Unlike the showing path, this inserts at index 0 so completed objectives sit at the top. It
    /// does not call ShowObjective or the row's UpdateLanguage.
    /// </summary>
    private GameObject AddCompletedObjectiveToScrollList(ObjectiveID iObjectiveID)
    {
		GameObject objectiveItemGO = Instantiate(prefabObjectiveItem) as GameObject;
        UIListItemContainer objectiveContainer = objectiveItemGO.GetComponent<UIListItemContainer>();
        ObjectiveMenuItemScript objectiveMenuItemScript = objectiveItemGO.GetComponent<ObjectiveMenuItemScript>();
        objectiveMenuItemScript.InitScript(iObjectiveID);
        scrollList.InsertItem(objectiveContainer, 0);
        objectiveMenuItem[iObjectiveID] = objectiveMenuItemScript;
        
        filledSlotCount++;
        print("filledSlotCount " + this.filledSlotCount);
        return objectiveItemGO;
    }
    
    private void UpdateObjectivesCompletedAndCollectedCount()
    {
        // Both counts are added as integers before the empty string turns the sum into text, so 3
        // collected and 1 completed show "4".
        playerCompletedCount.Text =  GameModel.instance.GetObjectiveCollectedCount() + GameModel.instance.GetObjectiveCompletedCount() + string.Empty;
    }
    
	/// <summary>
	/// Moves the panel off screen without a click sound, then notifies closedObjectivePanelDelegate
	/// listeners.
	/// </summary>
	private void DarkScreenButtonHandler(tk2dButton iButton) {
		transform.position = OBJECTIVE_PANEL_OUT_POS;
		if (closedObjectivePanelDelegate != null) {
			closedObjectivePanelDelegate.Invoke();
		}
	}
	
    /// <summary>
    /// Closing moves the panel off screen rather than destroying it, so rows and subscriptions
    /// remain. The close button and the dark screen both use this handler.
    /// </summary>
    private void CloseButtonHandler(tk2dButton iButton)
    {
    	GHTool.PlaySound(Sound.soundButtonClick);
        transform.position = OBJECTIVE_PANEL_OUT_POS;
        if (closedObjectivePanelDelegate != null) {
			closedObjectivePanelDelegate.Invoke();
		}
    }

    private void CompleteObjectiveHandler(ObjectiveID iObjectiveID)
    {
        // Completion of an objective that has no row is only logged.
        if (!objectiveMenuItem.ContainsKey(iObjectiveID)) {
            Debug.LogWarning("GH: ObjectiveHandler: given ObjectiveID got completed but it is NOT Showing in Objective Panel!");
            return;
        }
        
        objectiveMenuItem[iObjectiveID].ShowCollectNowButton();
        UpdateObjectivesCompletedAndCollectedCount();
    }
    
    private void CollectRewardNowHandler(ObjectiveID iObjectiveID)
    {
    	GHTool.PlaySound(Sound.soundImpact16);
        StartCoroutine(RemoveAndInsertNewObjectiveEnum(iObjectiveID));
    }
    
	/// <summary>
	/// Adds a row only if the objective is still Unlocked, whatever the current slot count.
	/// </summary>
	private void AutoShowObjectiveHandler(ObjectiveID iObjectiveID) {
		print("AUTO SHOW " + iObjectiveID);
		if (GameModel.instance.GetObjectiveInfo(iObjectiveID).objectiveState == ObjectiveState.Unlocked) {
			GameModel.instance.ShowObjective(iObjectiveID);	
			AddShowingObjectiveToScrollList(iObjectiveID);
		}
	}
	
    /// <summary>
    /// Timed sequence: after 0.4 s the row is removed and its slot freed, and after another 0.6 s a
    /// replacement is added if a slot is free. The replacement is announced to listeners, scrolled
    /// into view over 0.5 s and signalled with a sound.
    /// </summary>
    private IEnumerator RemoveAndInsertNewObjectiveEnum(ObjectiveID iObjectiveID)
    {
        yield return new WaitForSeconds(0.4f);
        // The dictionary is indexed directly, so an ID with no row throws KeyNotFoundException
        // here.
        UIListItemContainer objectiveContainer = objectiveMenuItem[iObjectiveID].gameObject.GetComponent<UIListItemContainer>();
        scrollList.RemoveItem(objectiveContainer, true, true);
        filledSlotCount--;
        print("filledSlotCount " + this.filledSlotCount);
        yield return new WaitForSeconds(0.6f);
        if (filledSlotCount < MAX_SLOT) {
            // With no unlocked quest left (ObjectiveID.None), no row is added.
            ObjectiveID nextObjectiveID = GameModel.instance.GetNextUnlockedObjective();
            if (nextObjectiveID == ObjectiveID.None) {
                yield break;
            }
            GameObject objectiveItemGO = AddShowingObjectiveToScrollList(nextObjectiveID);
            if (newEventInObjectivePanelDelegate != null) {
            	newEventInObjectivePanelDelegate.Invoke(nextObjectiveID);
            }
            objectiveContainer = objectiveItemGO.GetComponent<UIListItemContainer>();
            scrollList.ScrollToItem(objectiveContainer, 0.5f);
            GHTool.PlaySound(Sound.soundBlop);
        }
        else {
            print("GH: Objective slots are full");
        }            
    }

	private void ChangedLanguageDelegateHandler(Language iLanguage) {
		UpdateLanguage();
	}

    /// <summary>
    /// The title text is cleared before the font switch and set afterwards.
    /// </summary>
    private void UpdateLanguage() {
        panelTitle.Text = string.Empty;
        
        // set fonts
		FontModel fontModel = GameModel.instance.fontModel;
        fontModel.SetObjectivePanelTitleFont(panelTitle);
        
        // localize title
        panelTitle.Text = Localization.GetLocalizedString(100); // "QUESTS";
        
		// Only Completed or Showing objectives are refreshed. Rows whose info is null or whose
		// state is anything else keep their current text.
		foreach (ObjectiveMenuItemScript objectiveMenuItem in objectiveMenuItem.Values) {
			ObjectiveInfo objectiveInfo = GameModel.instance.GetObjectiveInfo(objectiveMenuItem.objectiveID);
			if (objectiveInfo == null) { // for those NONE purpose "spacers" NONE
				
			} else if (objectiveInfo.objectiveState == ObjectiveState.Completed ||
				objectiveInfo.objectiveState == ObjectiveState.Showing ) {
				objectiveMenuItem.UpdateLanguage();	
			}
		}
    }
}
