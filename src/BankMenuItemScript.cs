using UnityEngine;
using System.Collections;

/// <summary>
/// One store entry: a coin or diamond pack, or the free coin or free diamond offer. It shows the
/// pack's amount and price, and the promotion bonus while one is on.
/// </summary>
public class BankMenuItemScript : MonoBehaviour {

    #region INSPECTOR VARIABLES

    public UIButton clickArea;
    public SpriteText amountLabel;
    public SpriteText priceLabel;
    public SpriteText bonusLabel;

    #endregion

    #region PRIVATE VARIABLES

    readonly Vector3 HOT_ICON_POS = new Vector3(0.2f, 0.15f, -0.05f);

    BankItemID bankItemID = BankItemID.FreeCoin;
    bool isPack = false;
    IAPItem iAPItem = IAPItem.Coins1;
    GameObject hotIconGO = null;

    public delegate void BankMenuItemClickedDelegate(BankItemID iBankItemID);
    public BankMenuItemClickedDelegate bankMenuItemClickedDelegate;

    #endregion

    #region INIT

    /// <summary>
    /// Call once per item; a second call would add the click handler twice.
    /// </summary>
    public void InitScript(BankItemID iBankItemID, BankMenuItemClickedDelegate iBankMenuItemClickedDelegate) {
        bankItemID = iBankItemID;
        // Packs share their names with IAPItem; the free offers have no IAPItem.
        object item = GHTool.GetEnum(typeof(IAPItem), iBankItemID.ToString());
        isPack = (item != null);
        if (isPack) {
            iAPItem = (IAPItem)item;
        }
        SetFont();
        UpdatePrice();
        if (bonusLabel != null) {
            bonusLabel.Text = string.Empty;
        }
        if (clickArea != null) {
            clickArea.AddInputDelegate(BankMenuItemHandler);
        }
        bankMenuItemClickedDelegate += iBankMenuItemClickedDelegate;
    }

    void SetFont() {
        FontModel f = GameModel.instance.fontModel;
        f.SetHUDStoreIconFont(amountLabel);
        f.SetHUDStoreIconFont(priceLabel);
        f.SetHUDStoreIconFont(bonusLabel);
    }

    #endregion

    #region HANDLER FUNCTIONS

    void BankMenuItemHandler(ref POINTER_INFO ptr) {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
            if ( bankMenuItemClickedDelegate != null ) {
                bankMenuItemClickedDelegate(bankItemID);
            }
        }
    }

    #endregion

    #region PUBLIC FUNCTIONS

    /// <summary>
    /// Amounts and prices come from the server vars, so this runs again once they are loaded.
    /// </summary>
    public void UpdatePrice() {
        if (!isPack) {
            return;
        }
        IAPHandler iAPHandler = GameModel.instance.iAPHandler;
        if (amountLabel != null) {
            amountLabel.Text = iAPHandler.GetPackAmount(iAPItem).ToString();
        }
        if (priceLabel != null) {
            priceLabel.Text = "$" + iAPHandler.GetPackCost(iAPItem);
        }
    }

    public void AddBonusAmount() {
        if (!isPack || bonusLabel == null) {
            return;
        }
        int bonus = GameModel.instance.iAPHandler.GetBonusAmount(iAPItem);
        if (bonus > 0) {
            bonusLabel.Text = "+" + bonus;
        }
    }

    public void RemoveBonusAmount() {
        if (bonusLabel != null) {
            bonusLabel.Text = string.Empty;
        }
    }

    public void AddHotIcon(GameObject iHotIcon) {
        if (iHotIcon == null) {
            return;
        }
        hotIconGO = iHotIcon;
        hotIconGO.transform.parent = transform;
        hotIconGO.transform.localPosition = HOT_ICON_POS;
    }

    #endregion

#region PULSATE HOT ICON FUNCTIONS
    public void StartPulsateHotIcon() {
        if ( hotIconGO != null ) {
            // Stopped first so repeated calls do not stack two pulse loops.
            StopCoroutine("PulsateHotIcon");
            StartCoroutine("PulsateHotIcon");
        }
    }

    public void StopPulsateHotIcon() {
        StopCoroutine("PulsateHotIcon");
        if ( hotIconGO != null ) {
            hotIconGO.transform.localScale = Vector3.one;
        }
    }

    IEnumerator PulsateHotIcon() {
        const float DUR_UP = 0.25f;
        const float DUR_DOWN = 0.06f;
        const float DUR_ORIGINAL = 0.01f;
        const float WAIT_NEXT_OSCIL = 0.4f;
        const int OSCIL = 3;

        Vector3 SCALE_UP = new Vector3(1.1f, 1.1f, 1.1f);
        Vector3 SCALE_DOWN = new Vector3(0.93f, 0.93f, 0.93f);
        Vector3 SCALE_ORIGINAL = new Vector3(1f, 1f, 1f);

        // Pulses while the menu is open, as the new-weapon icons do.
        while (HUD.IsMenuOpen()) {
            if (hotIconGO != null) {
                for (int i = 0; i < OSCIL; ++i) {
                    GHTool.ScaleTo(hotIconGO, SCALE_UP, DUR_UP);
                    yield return new WaitForSeconds(DUR_UP);
                    GHTool.ScaleTo(hotIconGO, SCALE_DOWN, DUR_DOWN);
                    yield return new WaitForSeconds(DUR_DOWN);
                    GHTool.ScaleTo(hotIconGO, SCALE_ORIGINAL, DUR_ORIGINAL);
                    yield return new WaitForSeconds(DUR_ORIGINAL);
                }
                yield return new WaitForSeconds(WAIT_NEXT_OSCIL);
            }
            else {
                yield break;
            }
        }
    }
#endregion
}
