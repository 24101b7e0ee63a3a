/*
 * Draws the player's multiplier as a bar with a percentage label and a localized description.
 * Start draws the current value and subscribes to the static multiplier and language delegates.
 * OnDestroy removes both subscriptions so that no event reaches a destroyed bar. Each 100% fills
 * the bar once, and the back and front colors step up by tier so the previous tier shows behind
 * the filling one. An increase spawns an effect.
 */
using UnityEngine;

public class MultiplierBarScript : MonoBehaviour
{
	public tk2dSprite backBar;
	public tk2dSprite backBarLeft;
	public tk2dSprite backBarRight;
	public tk2dSprite frontBar;
	public tk2dSprite frontBarLeft;
	public tk2dSprite frontBarRight;
	public SpriteText percentageText;
	public SpriteText descriptionText;
	public GameObject increaseMultiplierPrefab = null;

	public Color bluegray = new Color(0,0,0);
	public Color green = new Color(0,1,0);
	public Color orange = new Color(1,0,0);
	public Color red = new Color(1,0,0);

	public float maxBarWidth = 100f;

	/// <summary>
	/// The first UpdateBar in Start overwrites this value before the handler is subscribed, so the
	/// handler always compares with the last drawn value.
	/// </summary>
	protected int previousPercentage = 9001;

	private void Start()
	{
		int percentage = GameModel.instance.playerInfo.GetMultiplierAsInt();

		UpdateBar(percentage);

		PlayerInfo.updateMultiplierDelegate += UpdateMultiplierHandler;
		
		UpdateDescriptionText(GameModel.language);
		GameModel.changedLanguageDelegate += UpdateDescriptionText;
	}

	private void OnDestroy()
	{
		PlayerInfo.updateMultiplierDelegate -= UpdateMultiplierHandler;
		GameModel.changedLanguageDelegate -= UpdateDescriptionText;
	}

	private void UpdateMultiplierHandler (double newMultiplier, int percentage)
	{
		// The effect plays only on a rise, e.g. 120 after 110, and not on a drop or on the same
		// value.
		UpdateBar(percentage, (percentage > previousPercentage));
	}

	protected void UpdateBar(int percentage)
	{
		UpdateBar(percentage, false);
	}

	protected void UpdateBar(int percentage, bool playEffect)
	{
		previousPercentage = percentage;

		if(backBar != null)
		{
			Vector3 curScale = backBar.scale;
			curScale.x = maxBarWidth;
			backBar.scale = curScale;
		}
		if(frontBar != null)
		{
			Vector3 curScale = frontBar.scale;
			// Each 100% fills the bar once. For example, 150 gives half of maxBarWidth, and
			// each nonzero multiple of 100 is drawn full.
			curScale.x =  (percentage > 0 && percentage % 100 == 0) ? maxBarWidth : (percentage % 100f) / 100f * maxBarWidth;
			frontBar.scale = curScale;
		}
		if(percentageText != null)
		{
			percentageText.Text= "" + percentage + "%";
		}
		// Tiers: up to 100 uses bluegray behind green, 101 to 200 uses green behind orange, and
		// 201 to 300 uses orange behind red. Above 300 no tier matches and the colors stay as they
		// were. The exact multiples 100, 200 and 300 stay in the lower tier and are drawn as a
		// full bar.
		if(percentage / 100 == 0 || percentage == 100)
		{
			if(backBar != null)
			{
				backBar.color = bluegray;
			}
			if(backBarLeft != null)
			{
				backBarLeft.color = bluegray;
			}
			if(backBarRight != null)
			{
				backBarRight.color = bluegray;
			}
			if(frontBar != null)
			{
				frontBar.color = green;
			}
			if(frontBarLeft != null)
			{
				frontBarLeft.color = green;
			}
			if(frontBarRight != null)
			{
				frontBarRight.color = green;
			}
		}
		else if(percentage / 100 == 1 || percentage == 200)
		{
			if(backBar != null)
			{
				backBar.color = green;
			}
			if(backBarLeft != null)
			{
				backBarLeft.color = green;
			}
			if(backBarRight != null)
			{
				backBarRight.color = green;
			}
			if(frontBar != null)
			{
				frontBar.color = orange;
			}
			if(frontBarLeft != null)
			{
				frontBarLeft.color = orange;
			}
			if(frontBarRight != null)
			{
				frontBarRight.color = orange;
			}
		}
		else if(percentage / 100 == 2 || percentage == 300)
		{
			if(backBar != null)
			{
				backBar.color = orange;
			}
			if(backBarLeft != null)
			{
				backBarLeft.color = orange;
			}
			if(backBarRight != null)
			{
				backBarRight.color = orange;
			}
			if(frontBar != null)
			{
				frontBar.color = red;
			}
			if(frontBarLeft != null)
			{
				frontBarLeft.color = red;
			}
			if(frontBarRight != null)
			{
				frontBarRight.color = red;
			}
		}

		// The right end piece is hidden unless the bar is full; a later full value within the
		// tiers restores it through the tier colors set above.
		if(percentage % 100 != 0 || percentage == 0)
		{
			if(frontBarRight != null)
			{
				frontBarRight.color = Vector4.zero;
			}
		}
		if(playEffect && increaseMultiplierPrefab != null)
		{
			PlayScene.instance.InstantiateManagedGO(increaseMultiplierPrefab, gameObject.transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// Runs at Start and on each language change, re-applying the font before setting the localized
	/// text.
	/// </summary>
	private void UpdateDescriptionText(Language lang)
	{
		SetFont();
		if(descriptionText != null)
		{
			descriptionText.Text = "x " + Localization.GetLocalizedString(112);
		}
	}

	private void SetFont()
	{
		FontModel fm = GameModel.instance.fontModel;
		fm.SetHUDMultiplierDescriptionFont(descriptionText);
	}
}
