/*
 * Drives one chest on a pick-a-chest reward screen. It shows the chest closed or open, reveals the
 * reward it was given, and passes taps on to whoever set chestTouchedDelegate. Content arrives
 * through SetChestContentInfo, and every state change (close, open, pick, reset) ends in
 * UpdateContentUI. That method first hides every reward sprite, the glow and the label, then shows
 * only the one that matches the reward while the chest is open. PickChest plays a jump and bounce
 * before opening, and rare or legendary weapon parts get a particle effect that CloseChest
 * removes.
 */
using System.Collections;
using UnityEngine;

public class ChestScript : MonoBehaviour
{
    /// <summary>
    /// Callback type for a tap; the chest passes itself, so one handler can serve a whole row of
    /// chests.
    /// </summary>
    public delegate void ChestTouchedDelegate(ChestScript iChestScript);

    public SpriteText chestLabel;
    public tk2dSprite glowSprite;
    public tk2dSprite backgroundSprite;
    public tk2dSprite contentCoins;
    public tk2dSprite contentDiamonds;
    public tk2dSprite contentHerats;
    public tk2dSprite contentWeaponPart;
    public GameObject rareWeaponPartPSPrefab;
    public GameObject legendaryWeaponPartPSPrefab;

    public int chestIndex;
    public bool isOpened;
    public bool isPicked;
    /// <summary>
    /// Recorded in Awake from the starting local position; DoJumpAnimation returns to the position
    /// the chest held when the jump started, not to this value.
    /// </summary>
    public Vector3 originalPosition;
    private GameObject rareWeaponPartPS;

    public ChestContentInfo chestContentInfo { get; private set; }
    public ChestTouchedDelegate chestTouchedDelegate;

    private void Awake()
    {
        this.originalPosition = this.transform.localPosition;
    }

    private void Start()
    {
        tk2dButton buttonComp = this.GetComponent<tk2dButton>();
        // The tk2d button path and ChestTouchedNGUIDelegate both end in the same null-checked
        // chestTouchedDelegate call.
        buttonComp.ButtonPressedEvent += tk2DButtonPressed;

        // Every chest starts shut, so its content stays hidden until OpenChest or a pick.
        this.CloseChest();
    }

    private void Update()
    {
    }

    private void tk2DButtonPressed(tk2dButton source)
    {
        if (this.chestTouchedDelegate != null)
        {
            this.chestTouchedDelegate(this);
        }
    }

    private void ChestTouchedNGUIDelegate()
    {
        if (this.chestTouchedDelegate != null)
        {
            this.chestTouchedDelegate(this);
        }
    }

    public void SetChestContentInfo(ChestContentInfo iChestContentInfo)
    {
        this.chestContentInfo = iChestContentInfo;
        this.UpdateContentUI();
    }

    public void CloseChest()
    {
        this.isOpened = false;
        this.backgroundSprite.spriteId = this.backgroundSprite.GetSpriteIdByName("chestGameChestClose");
        this.UpdateContentUI();
        this.StopRarePS();
    }

    public void PickChest(float iJumpDur)
    {
        // This marks the content record, not this component; the component's own isPicked is set
        // only once the jump animation finishes.
        this.chestContentInfo.isPicked = true;
        this.StartCoroutine(DoJumpAnimation(iJumpDur));
    }

    public void OpenChest()
    {
        this.isOpened = true;
        this.backgroundSprite.spriteId = this.backgroundSprite.GetSpriteIdByName("chestGameChestOpen");
        this.UpdateContentUI();
    }

    /// <summary>
    /// Timing with iJumpDur 0.2: rise 0.4 units over 0.2 s with sinusoidal easing, wait 0.201 s,
    /// fall back with a bounce over 0.4 s, then wait 0.6 s. The open chest therefore appears about
    /// 0.8 s after the call.
    /// </summary>
    private IEnumerator DoJumpAnimation(float iJumpDur)
    {
        float jumpHeight = 0.4f;
        Vector3 currentPos = this.transform.localPosition;
        Vector3 upPos = currentPos;
        upPos.y += jumpHeight;

        GHTool.MoveTo(this.gameObject, upPos, iJumpDur, 0f, EZAnimation.EASING_TYPE.SinusoidalOut);

        yield return new WaitForSeconds(iJumpDur + 0.001f);

        GHTool.MoveTo(this.gameObject, currentPos, iJumpDur * 2, 0f, EZAnimation.EASING_TYPE.BounceOut);

        // Waits for the doubled fall plus one more jump length, so the bounce has settled before
        // the chest shows as open.
        yield return new WaitForSeconds(iJumpDur * 3);

        this.isOpened = true;
        this.isPicked = true;
        this.backgroundSprite.spriteId = this.backgroundSprite.GetSpriteIdByName("chestGameChestOpen");
        this.UpdateContentUI();
    }

    private void UpdateContentUI()
    {
        FontModel fontModel = GameModel.instance.fontModel;

        // reset everything
        this.contentCoins.color = GHConst.COLOR_HIDDEN;
        this.contentDiamonds.color = GHConst.COLOR_HIDDEN;
        this.contentHerats.color = GHConst.COLOR_HIDDEN;
        this.contentWeaponPart.color = GHConst.COLOR_HIDDEN;
        this.glowSprite.color = GHConst.COLOR_HIDDEN;
        this.chestLabel.Color = GHConst.COLOR_HIDDEN;

        // color only the content found inside
        if (this.isOpened)
        {
            // Coins, diamonds and hearts share one layout: their icon, a matching font and an "x"
            // count label, e.g. count 25 shows "x25".
            if (this.chestContentInfo.rewardType == RewardType.Coins)
            {
                this.contentCoins.color = GHConst.COLOR_REGULAR;

                this.chestLabel.SetFont(fontModel.coinFont, fontModel.coinMaterial);
                this.chestLabel.Color = GHConst.COLOR_REGULAR;
                this.chestLabel.Text = "x" + this.chestContentInfo.count.ToString();
            }
            else if (this.chestContentInfo.rewardType == RewardType.Diamonds)
            {
                this.contentDiamonds.color = GHConst.COLOR_REGULAR;

                this.chestLabel.SetFont(fontModel.diamondFont, fontModel.diamondMaterial);
                this.chestLabel.Color = GHConst.COLOR_REGULAR;
                this.chestLabel.Text = "x" + this.chestContentInfo.count.ToString();
            }
            else if (this.chestContentInfo.rewardType == RewardType.Heart)
            {
                this.contentHerats.color = GHConst.COLOR_REGULAR;

                this.chestLabel.SetFont(fontModel.heartFont, fontModel.heartMaterial);
                this.chestLabel.Color = GHConst.COLOR_REGULAR;
                this.chestLabel.Text = "x" + this.chestContentInfo.count.ToString();
            }
            else if (this.chestContentInfo.rewardType == RewardType.WeaponPart)
            {
                // Weapon parts show no count label; the icon sprite is picked by name from the
                // part ID, e.g. ID 7 selects "iconWeaponPart7".
                this.contentWeaponPart.color = GHConst.COLOR_REGULAR;

                GHTool.ChangeSprite(this.contentWeaponPart, "iconWeaponPart" + this.chestContentInfo.weaponPartID.ToString());

                WeaponPartRareness rareness = GameModel.instance.GetWeaponPartInfo(this.chestContentInfo.weaponPartID).rareness;

                // Common parts get no effect; any other rareness starts a particle system.
                if(rareness != WeaponPartRareness.Common)
                    this.PlayRarePS(rareness);
            }
            else
            {
                // Any reward type not listed above reaches this branch, None included, and is only
                // logged.
                Debug.LogError("GH: The reward type:" + this.chestContentInfo.rewardType + " is not handled!");
            }

            // The glow shows for every reward type except None.
            if(this.chestContentInfo.rewardType != RewardType.None)
                this.glowSprite.color = GHConst.COLOR_REGULAR;
        }
    }

    private void PlayRarePS(WeaponPartRareness rareness)
    {
        // Only one effect instance is kept, so repeated refreshes while it exists do not spawn
        // more.
        if (rareWeaponPartPS == null)
        {
            // Rare uses the rare prefab; any other non-common rareness gets the legendary prefab.
            rareWeaponPartPS = rareness == WeaponPartRareness.Rare ? Instantiate(this.rareWeaponPartPSPrefab) as GameObject : Instantiate(this.legendaryWeaponPartPSPrefab) as GameObject;
            // Parented to the weapon-part icon so it moves with the chest's jump, then offset 0.01
            // along z from the icon.
            rareWeaponPartPS.transform.parent = this.contentWeaponPart.transform;

            Vector3 tempPos = new Vector3(0f, 0f, 0.01f);
            rareWeaponPartPS.transform.localPosition = tempPos;
        }
    }

    private void StopRarePS()
    {
        if (rareWeaponPartPS != null)
            Destroy(rareWeaponPartPS);
    }

    /// <summary>
    /// Closing alone leaves isPicked set, so reset clears it as well before the final refresh.
    /// </summary>
    public void ResetChest()
    {
        this.CloseChest();
        this.isPicked = false;
        this.UpdateContentUI();
    }
}
