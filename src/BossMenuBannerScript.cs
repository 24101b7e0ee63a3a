using UnityEngine;

/// <summary>
/// The custom boss banner at the top of the boss tab. A tap on its play button chooses the custom
/// boss; a tap on its edit button opens the photo editor.
/// </summary>
public class BossMenuBannerScript : MonoBehaviour {

    public UIButton playButton;
    public UIButton editButton;
    public SpriteText bannerLabel;

    BossID bossID = BossID.BossCustom;

    public delegate void BossMenuItemClickedDelegate(BossID iBossID);
    public BossMenuItemClickedDelegate bossMenuItemClickedDelegate;

    /// <summary>
    /// Call once per banner; a second call would add the click handlers twice.
    /// </summary>
    public void InitScript(BossID iBossID, BossMenuItemClickedDelegate iBossMenuItemClickedDelegate) {
        bossID = iBossID;
        GameModel.instance.fontModel.SetCustomBossBannerFont(bannerLabel);
        if (playButton != null) {
            playButton.AddInputDelegate(PlayButtonHandler);
        }
        if (editButton != null) {
            editButton.AddInputDelegate(EditButtonHandler);
        }
        bossMenuItemClickedDelegate += iBossMenuItemClickedDelegate;
    }

    void PlayButtonHandler(ref POINTER_INFO ptr) {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
            if ( bossMenuItemClickedDelegate != null ) {
                bossMenuItemClickedDelegate(bossID);
            }
        }
    }

    /// <summary>
    /// HUD's handler takes BossEdit as the edit request.
    /// </summary>
    void EditButtonHandler(ref POINTER_INFO ptr) {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
            if ( bossMenuItemClickedDelegate != null ) {
                bossMenuItemClickedDelegate(BossID.BossEdit);
            }
        }
    }
}
