/*
 * Holds one chest reward: its type, its amount or weapon part, a value worked out from per-unit
 * values in the server variables or from the part's diamond cost, and display text.
 */
using UnityEngine;

public class ChestContentInfo
{

    public WeaponPartID weaponPartID;
    public bool isPicked;

    public ChestContentInfo()
    {
        // Starts empty with a count of 0; chestValue stays 0 until set.
        rewardType = RewardType.Empty;
        count = 0;
    }

    public RewardType rewardType { get; private set; }
    public int count { get; private set; }
    public float chestValue { get; private set; }

    /// <summary>
    /// Value is count times the per-unit value for coins, diamonds or hearts; 3 coins at 10 each
    /// give 30. For any other type, chestValue keeps its previous value.
    /// </summary>
    public void SetChestContent(RewardType iRewardType, int iCount)
    {
        rewardType = iRewardType;
        count = iCount;
        
        if (iRewardType == RewardType.Coins)
        {
            chestValue = iCount * GameModel.instance.serverVars.chestGameCoinValue;
        }
        else if (iRewardType == RewardType.Diamonds)
        {
            chestValue = iCount * GameModel.instance.serverVars.chestGameDiamondValue;
        }
        else if (iRewardType == RewardType.Heart)
        {
            chestValue = iCount * GameModel.instance.serverVars.chestGameHeartValue;
        }
    }

    /// <summary>
    /// The count is left unchanged; the part and its diamond cost are stored only when the type is
    /// WeaponPart.
    /// </summary>
    public void SetChestContent(RewardType iRewardType, WeaponPartID iWeaponPartID)
    {
        rewardType = iRewardType;

        if (iRewardType == RewardType.WeaponPart)
        {
            weaponPartID = iWeaponPartID;
            chestValue = GameModel.instance.GetWeaponPartInfo(iWeaponPartID).costDiamond;
        }
    }

    public void SetChestContentAsEmpty()
    {
        rewardType = RewardType.Empty;
    }

    /// <summary>
    /// Amounts are followed by the localized word chosen for that count, weapon parts show the part
    /// name, and Empty gives an empty string.
    /// </summary>
    public override string ToString()
    {
        string retStr = string.Empty;
        if (rewardType == RewardType.Coins)
        {
            retStr = count + " " + Localization.GetCoinString(count);
        }
        else if (rewardType == RewardType.Diamonds)
        {
            retStr = count + " " + Localization.GetDiamondString(count);
        }
        else if (rewardType == RewardType.Heart)
        {
            retStr = count + " " + Localization.GetHeartString(count);
        }
        else if (rewardType == RewardType.WeaponPart)
        {
            retStr = GameModel.instance.GetWeaponPartInfo(weaponPartID).GetWeaponPartName();
        }
        else if (rewardType == RewardType.Empty)
        {
            retStr = string.Empty;
        }

        return retStr;
    }
}
