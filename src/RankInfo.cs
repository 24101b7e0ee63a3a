/*
 * Holds one rank's level, diamond reward and XP needed, plus per-language title arrays; both
 * getters index those arrays by GameModel.language cast to int, so each array needs an entry at
 * every language's index.
 */
using UnityEngine;

public class RankInfo {

    public int level { get; private set; }
    public int rewardDiamonds { get; private set; }
    public float xpToLevelUp { get; private set; }
    string[] fullRankTitle;
    string[] rankTitle;
    
    // Constructor
    public RankInfo(int iLevel, string[] iFullRankTitle, string[] iRankTitle, int iRewardDiamonds, float iXpToLevelUp) {
        level = iLevel;
        fullRankTitle = iFullRankTitle;
        rankTitle = iRankTitle;
        rewardDiamonds = iRewardDiamonds;
        xpToLevelUp = iXpToLevelUp;
    }

    public string GetFullRankTitle() { return fullRankTitle[(int)GameModel.language]; }
    
    public string GetRankTitle() { return rankTitle[(int)GameModel.language]; }
    
}
