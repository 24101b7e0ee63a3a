using UnityEngine;
using System.Collections;

/// <summary>
/// One boss entry of the boss tab. A locked boss is dimmed and shows its price, in diamonds when it
/// costs 5 or more diamonds (as HUD charges it), else in coins.
/// </summary>
public class BossMenuItemScript : MonoBehaviour {

    #region INSPECTOR VARIABLES

    public tk2dSprite bossIcon;
    public SpriteText displayName;
    public tk2dSprite costIcon;
    public SpriteText costLabel;
    public UIButton clickArea;

    #endregion

    #region PRIVATE VARIABLES

    readonly Color COLOR_TRANSPARENT = new Color(1f,1f,1f,0f);
    readonly Color COLOR_ORIGINAL = new Color(1f,1f,1f,1f);
    readonly Color COLOR_SEMI_BLACK = new Color(0.4f,0.4f,0.4f,1f);

    string COIN_ICON = "gameCoin";
    string DIAMOND_ICON = "gameDiamond";

    BossID bossID = BossID.None;

    public delegate void BossMenuItemClickedDelegate(BossID iBossID);
    public BossMenuItemClickedDelegate bossMenuItemClickedDelegate;

    #endregion

    #region INIT

    /// <summary>
    /// Call once per item; a second call would add the click handler twice.
    /// </summary>
    public void InitScript(BossID iBossID, BossMenuItemClickedDelegate iBossMenuItemClickedDelegate) {
        bossID = iBossID;
        BossInfo info = GameModel.instance.GetBossInfo(iBossID);
        if (info == null) {
            Debug.LogWarning("Cannot find BossID in BossInfo: " + iBossID);
            return;
        }
        GameModel.instance.fontModel.SetHUDBossIconFont(displayName);
        displayName.Text = info.GetBossName();
        // Sprite names are built from the enum name, as the weapon icons are.
        GHTool.ChangeSprite(bossIcon.gameObject, "iconBoss" + iBossID);
        if (info.bossPurchaseState == BossPurchaseState.Locked) {
            bossIcon.color = COLOR_SEMI_BLACK;
            costIcon.color = COLOR_ORIGINAL;
            if (info.costDiamond >= 5f) {
                GHTool.ChangeSprite(costIcon.gameObject, DIAMOND_ICON);
                costLabel.Text = info.costDiamond.ToString();
            }
            else {
                GHTool.ChangeSprite(costIcon.gameObject, COIN_ICON);
                costLabel.Text = info.costCoin.ToString();
            }
        }
        else {
            UnlockBossMenuIcon();
        }
        clickArea.AddInputDelegate(BossMenuItemHandler);
        bossMenuItemClickedDelegate += iBossMenuItemClickedDelegate;
    }

    #endregion

    #region HANDLER FUNCTIONS

    void BossMenuItemHandler(ref POINTER_INFO ptr) {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
            if ( bossMenuItemClickedDelegate != null ) {
                bossMenuItemClickedDelegate(bossID);
            }
        }
    }

    #endregion

    #region PUBLIC FUNCTIONS

    public void UpdateLanguage() {
        displayName.Text = string.Empty;
        GameModel.instance.fontModel.SetHUDBossIconFont(displayName);
        BossInfo info = GameModel.instance.GetBossInfo(bossID);
        if (info != null) {
            displayName.Text = info.GetBossName();
        }
    }

    public void UnlockBossMenuIcon() {
        bossIcon.color = COLOR_ORIGINAL;
        costIcon.color = COLOR_TRANSPARENT;
        costLabel.Text = string.Empty;
    }

    public void PlayUnlockBossAnimation() {
        UnlockBossMenuIcon();
        GHTool.PlaySound(Sound.soundPurchase);
        StartCoroutine(PlayUnlockAnimation());
    }

    /// <summary>
    /// The icon grows to 1.3x over 0.2 s and settles back over 0.2 s.
    /// </summary>
    IEnumerator PlayUnlockAnimation() {
        GHTool.ScaleTo(bossIcon.gameObject, new Vector3(1.3f, 1.3f, 1f), 0.2f);
        yield return new WaitForSeconds(0.2f);
        GHTool.ScaleTo(bossIcon.gameObject, new Vector3(1f, 1f, 1f), 0.2f);
    }

    #endregion
}
