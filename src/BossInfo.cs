using UnityEngine;

/// <summary>
/// One boss in the boss menu: its price, the stage it needs and whether it is bought. The name
/// holds one entry per language.
/// </summary>
public class BossInfo {
	
#region delegate
	public delegate void BossUnlockedDelegate(BossID iBossID);
	public static BossUnlockedDelegate bossUnlockedDelegate;
#endregion
	
	public BossInfo(BossID iBossID, BossPurchaseState iBossPurchaseState, float iCostCoin, float iCostDiamond, StageID iReqStage, string[] iName)
	{
		bossID				= iBossID;
		bossPurchaseState	= iBossPurchaseState;
		costCoin			= iCostCoin;
		costDiamond			= iCostDiamond;
		reqStage			= iReqStage;
		bossName			= iName;
	}
	
	public BossID				bossID				{ get; private set; }
	public BossPurchaseState	bossPurchaseState	{ get; private set; }
	public float				costCoin			{ get; private set; }
	public float				costDiamond			{ get; private set; }
	public StageID				reqStage			{ get; private set; }
	
	private string[] bossName;
	
	public string GetBossName()
	{
		return bossName[(int)GameModel.language];
	}
	
	public void UnlockBoss()
	{
		bossPurchaseState = BossPurchaseState.Unlocked;
		if(bossUnlockedDelegate != null)
		{
			bossUnlockedDelegate(bossID);
		}
	}
}
