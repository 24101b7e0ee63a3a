using UnityEngine;

/// <summary>
/// Shows the new rank on the level-up panel. The panel's buttons belong to the PanelScript on the
/// same object; this script only fills in the texts.
/// </summary>
public class LevelUpPanelScript : MonoBehaviour
{
	public SpriteText rankLabel;
	public SpriteText levelLabel;
	public SpriteText congratulationLabel;
	public SpriteText bonusLabel;
	public GameObject bonusGO;

	public void InitLevelUpPanel(int iLevel)
	{
		SetFont();
		RankInfo rankInfo = GameModel.instance.GetRankInfo(iLevel);
		if (rankLabel != null)
		{
			rankLabel.Text = rankInfo.GetFullRankTitle();
		}
		if (levelLabel != null)
		{
			levelLabel.Text = iLevel.ToString();
		}
		// The bonus is the level's diamond reward, which GameModel pays when the level is reached.
		if (rankInfo.rewardDiamonds > 0)
		{
			if (bonusLabel != null)
			{
				bonusLabel.Text = "+" + rankInfo.rewardDiamonds;
			}
		}
		else if (bonusGO != null)
		{
			bonusGO.SetActive(false);
		}
	}

	private void SetFont()
	{
		FontModel f = GameModel.instance.fontModel;
		f.SetLevelUpPanelRankFont(rankLabel);
		f.SetLevelUpPanelCongratulationFont(congratulationLabel);
		f.SetLevelUpPanelBonusLabelFont(bonusLabel);
	}
}
