/*
 * Drives one row of the objectives list. InitScript reads the objective's title, description,
 * rewards, boss icon and state from the game model and lays out the row. At most two rewards are
 * shown, and the row keeps their icons. A tap on the collect button, acted on only while the
 * objective is Completed, asks the model to collect and flies copies of those icons away.
 * UpdateLanguage switches fonts, then refills the texts, and leaves them empty once the objective
 * is Collected.
 */
using UnityEngine;
using System.Collections;

public class ObjectiveMenuItemScript : MonoBehaviour {
	public tk2dSprite icon;
	public SpriteText title;
	public SpriteText description;
	public tk2dSprite[] rewardIcon;
	public SpriteText[] rewardLabel;
	public UIButton collectNowButton;
	public tk2dSprite collectNowButtonSprite;
	public SpriteText collectNowButtonText;
	/// <summary>
	/// Sprite names indexed by the integer value of a BossID. They are read only when an
	/// objective's bossFace is not None.
	/// </summary>
	public string[] iconImageNames; // indexing from BossID
	
	/// <summary>
	/// Stays None until InitScript runs. The tap handler and UpdateLanguage look the objective up
	/// by this value.
	/// </summary>
	private ObjectiveID theObjectiveID = ObjectiveID.None;
	
	/// <summary>
	/// Number of reward slots. rewardLabel and rewardIcon are read at indices 0 and 1, so each
	/// needs at least two elements.
	/// </summary>
	private int MAX_REWARDS = 2;
	private int rewardCount;
	
	/// <summary>
	/// Icons that CollectRewardNowEnum animates on collection; null marks an unused slot.
	/// </summary>
	private GameObject reward1GO;
	private GameObject reward2GO;
	
	private Vector3 REWARD_TOP_POS = new Vector3(1.1f, 0.12f, 0f);
	private Vector3 REWARD_BOTTOM_POS = new Vector3(1.1f, 0.02f, 0f);
	private Vector3 REWARD_MIDDLE_POS = new Vector3(1.1f, 0.02f, 0f);
	
	/// <summary>
	/// The out position differs only in z (10.2). HideCollectNowButton pairs it with disabling the
	/// button and recoloring its sprite.
	/// </summary>
	private Vector3 COLLECT_NOW_BUTTON_IN_POS = new Vector3(1.01f, -0.1f, -0.06f);
	private Vector3 COLLECT_NOW_BUTTON_OUT_POS = new Vector3(1.01f, -0.1f, 10.2f);
	
	public delegate void CollectNowButtonPressedDelegate(ObjectiveID iObjectiveID);
	public CollectNowButtonPressedDelegate collectNowButtonPressedDelegate;
	
	public ObjectiveID objectiveID {
		get { return theObjectiveID; }	
	}
	
	public void InitScript(ObjectiveID iObjectiveID)	{
		ObjectiveInfo info = GameModel.instance.GetObjectiveInfo(iObjectiveID);
		theObjectiveID = iObjectiveID;
		
		gameObject.name = iObjectiveID.ToString();
		title.Text = info.GetObjectiveTitle();
		description.Text = info.GetObjectiveDescription();
		ShowRewards(info);
		// Only Completed objectives get an active collect button; every other state hides it.
		if (info.objectiveState == ObjectiveState.Completed) {
            ShowCollectNowButton();
		}
		else {
			HideCollectNowButton();	
		}

        // With BossID.None the icon keeps the prefab's sprite.
        if (info.bossFace != BossID.None) {
            GHTool.SwitchImageTo(icon.gameObject, iconImageNames[(int)info.bossFace]);
        }

        // connect delegate
		collectNowButton.AddInputDelegate(CollectNowButtonPressedHandler);
	}

	/// <summary>
	/// Fills reward slots in the fixed order coin, diamond, heart, XP, taking only positive amounts
	/// and stopping at MAX_REWARDS. For coin 0, diamond 5, heart 2 and XP 10, slot 0 shows +5
	/// diamond, slot 1 shows +2 heart, and XP is dropped. It then positions the labels by how many
	/// slots were used and records which icons to animate.
	/// </summary>
	private void ShowRewards(ObjectiveInfo iObjectiveInfo) 
	{
		FontModel fontModel = GameModel.instance.fontModel;
		
		int index = 0;
		// coin reward
		if (iObjectiveInfo.rewardCoin > 0) {
			// The coin check needs no bound on index because a coin reward always lands in slot 0.
			rewardLabel[index].Text = "+" + iObjectiveInfo.rewardCoin;
			rewardLabel[index].Color = GHConst.COLOR_COIN;
			GHTool.ChangeSprite(rewardIcon[index].gameObject, "objectivePanelRewardCoin");
			index++;
		}
		// diamond reward
		if (iObjectiveInfo.rewardDiamond > 0 && index < MAX_REWARDS) {
			rewardLabel[index].Text ="+" +iObjectiveInfo.rewardDiamond;
			rewardLabel[index].Color = GHConst.COLOR_DIAMOND;
			GHTool.ChangeSprite(rewardIcon[index].gameObject, "objectivePanelRewardDiamond");
			index++;
		}
		// heart reward
		if (iObjectiveInfo.rewardHeart > 0 && index < MAX_REWARDS) {
			rewardLabel[index].Text = "+" + iObjectiveInfo.rewardHeart;
			rewardLabel[index].Color = GHConst.COLOR_HEART;
			GHTool.ChangeSprite(rewardIcon[index].gameObject, "objectivePanelRewardHeart");
			index++;
		}
		// XP reward
		if (iObjectiveInfo.rewardXP > 0 && index < MAX_REWARDS) {
			rewardLabel[index].Text ="+" +iObjectiveInfo.rewardXP;
			rewardLabel[index].Color = GHConst.COLOR_XP;
			GHTool.ChangeSprite(rewardIcon[index].gameObject, "objectivePanelRewardXP");
			index++;
		}
		
		rewardCount = index; 
		
		// With no reward both references are null, so a collect tap plays no fly animation.
		if (index == 0) { // normally won't be happening because most of objective has a reward defined
			reward1GO = null;	
			reward2GO = null;
		}
		else if (index == 1) { // just to make the single reward align in the middle
			rewardLabel[0].transform.localPosition = REWARD_MIDDLE_POS;	
			rewardLabel[1].Text = string.Empty;
			rewardIcon[1].color = GHConst.COLOR_HIDDEN;
			reward1GO = rewardIcon[0].gameObject;
			reward2GO = null;
		}
		else if (rewardCount == 2) { // objectiveInfo can only have up to 2 reward right now
			rewardLabel[0].transform.localPosition = REWARD_TOP_POS;
			rewardLabel[1].transform.localPosition = REWARD_BOTTOM_POS;
			reward1GO = rewardIcon[0].gameObject;
			reward2GO = rewardIcon[1].gameObject;
		}
		
	}
	
	public void ShowCollectNowButton()
	{
		collectNowButton.enabled = true;
		collectNowButton.transform.localPosition = COLLECT_NOW_BUTTON_IN_POS;
		collectNowButtonSprite.color = GHConst.COLOR_REGULAR;
	}
	
	private void HideCollectNowButton()
	{
		collectNowButton.enabled = false;
		collectNowButton.transform.localPosition = COLLECT_NOW_BUTTON_OUT_POS;
		collectNowButtonSprite.color = GHConst.COLOR_HIDDEN;
	}
	
	/// <summary>
	/// Acts only on TAP events. The state is read again at tap time, so nothing happens unless the
	/// model still reports Completed. The model call comes before the fly animations start.
	/// </summary>
	private void CollectNowButtonPressedHandler(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){
			ObjectiveInfo info = GameModel.instance.GetObjectiveInfo(objectiveID);
			
			if (info.objectiveState == ObjectiveState.Completed) {
				GameModel.instance.CollectObjectiveReward(objectiveID);	
				
				if (reward1GO != null) {
					StartCoroutine(CollectRewardNowEnum(reward1GO));
				}
				if (reward2GO != null) {
					StartCoroutine(CollectRewardNowEnum(reward2GO));
				}
			}
		}
	}
	
	/// <summary>
	/// Animates a copy, not the original. The icon is cloned at its world position, then moved to
	/// (1.2, 4, its own z) while it fades to zero alpha over FLY_TIME. After the same 1.3 seconds
	/// the clone is destroyed and the row's icon stays in place.
	/// </summary>
	IEnumerator CollectRewardNowEnum(GameObject iRewardGO) 
	{
		float FLY_TIME = 1.3f;
		
		GameObject tempRewardGO = Instantiate(iRewardGO, iRewardGO.transform.position, Quaternion.identity) as GameObject;
		tempRewardGO.layer = 8;
		GHTool.MoveTo(tempRewardGO, new Vector3(1.2f, 4f, iRewardGO.transform.position.z), FLY_TIME);
		GHTool.FadeTo(tempRewardGO, 0f, FLY_TIME);
		
		yield return new WaitForSeconds(FLY_TIME);
		Destroy(tempRewardGO);
	}
	
	public void UpdateLanguage() {
		ObjectiveInfo info = GameModel.instance.GetObjectiveInfo(objectiveID);
		// Texts are emptied before the fonts change and refilled only below. A null or Collected
		// objective therefore ends with a blank title, description and button text.
		title.Text = string.Empty;
		description.Text = string.Empty;
		collectNowButtonText.Text = string.Empty;
		
		FontModel fontModel = GameModel.instance.fontModel;
		fontModel.SetObjectiveItemTitleFont(title);
		fontModel.SetObjectiveItemDescriptionFont(description);
		fontModel.SetObjectiveItemCollectNowFont(collectNowButtonText);
		
		if (info != null && info.objectiveState != ObjectiveState.Collected) {
			print("title: -----" + info.GetObjectiveTitle());
			title.Text = info.GetObjectiveTitle();
        	description.Text = info.GetObjectiveDescription();
        	collectNowButtonText.Text = Localization.GetLocalizedString(85); // "COLLECT NOW!"
		}
	}
}
