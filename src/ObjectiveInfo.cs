using UnityEngine;

/// <summary>
/// One quest: its state, rewards and text. Title and description hold one entry per language.
/// </summary>
public class ObjectiveInfo {
	
#region delegate
	public delegate void CompleteObjectiveDelegate(ObjectiveID iObjectiveID);
	public static CompleteObjectiveDelegate completeObjectiveDelegate;
	
	public delegate void CollectRewardNowDelegate(ObjectiveID iObjectiveID);
	public static CollectRewardNowDelegate collectRewardNowDelegate;
#endregion
	
	public ObjectiveInfo(ObjectiveID iObjectiveID, ObjectiveState iObjectiveState, int iRewardCoin, int iRewardDiamond, int iRewardHeart, int iRewardXP, BossID iBossFace, string[] iTitle, string[] iDescription)
	{
		objectiveID		= iObjectiveID;
		objectiveState	= iObjectiveState;
		rewardCoin		= iRewardCoin;
		rewardDiamond	= iRewardDiamond;
		rewardHeart		= iRewardHeart;
		rewardXP		= iRewardXP;
		bossFace		= iBossFace;
		title			= iTitle;
		description		= iDescription;
	}
	
	public ObjectiveID		objectiveID		{ get; private set; }
	public ObjectiveState	objectiveState	{ get; set; }
	public int				rewardCoin		{ get; private set; }
	public int				rewardDiamond	{ get; private set; }
	public int				rewardHeart		{ get; private set; }
	public int				rewardXP		{ get; private set; }
	/// <summary>
	/// The boss whose face is the quest's icon; None keeps the prefab's icon.
	/// </summary>
	public BossID			bossFace		{ get; private set; }
	
	private string[] title;
	private string[] description;
	
	public string GetObjectiveTitle()
	{
		return title[(int)GameModel.language];
	}
	
	public string GetObjectiveDescription()
	{
		return description[(int)GameModel.language];
	}
}
