using UnityEngine;

/// <summary>
/// The need-more-coins or need-more-diamonds panel: an alert panel with two packs to buy, the
/// cheapest one that covers the shortfall and the better value one. The close button is the
/// PanelScript one.
/// </summary>
public class FundingPanelScript : PanelScript {

	public UIButton cheapestButton;
	public UIButton valueButton;
	public UIButton adsButton;

	public tk2dSprite icon;
	public tk2dSprite adsIcon;

	public SpriteText cheapestBuyLabel;
	public SpriteText valueBuyLabel;
	public SpriteText cheapestDescription;
	public SpriteText cheapestPrice;
	public SpriteText cheapestReward;
	public SpriteText valueDescription;
	public SpriteText valuePrice;
	public SpriteText valueReward;

	public IAPItem cheapPackage;
	public IAPItem valuePackage;

	public delegate void CheapestButtonDelegate(FundingPanelScript iPanelScript);
	public CheapestButtonDelegate cheapestButtonDelegate;
	public delegate void ValueButtonDelegate(FundingPanelScript iPanelScript);
	public ValueButtonDelegate valueButtonDelegate;

	private string adsIconType = string.Empty;

	/// <summary>
	/// The pack buttons are wired here, so PanelScript's own Start still wires the close buttons.
	/// </summary>
	void Awake() {
		SetFundingFont();
		if (cheapestButton != null) {
			cheapestButton.AddInputDelegate(CheapestButtonHandler);
		}
		if (valueButton != null) {
			valueButton.AddInputDelegate(ValueButtonHandler);
		}
		// The ads offer shows only when ShowAds is called.
		if (adsButton != null) {
			adsButton.AddInputDelegate(AdsButtonHandler);
			adsButton.gameObject.SetActive(false);
		}
	}

	void SetFundingFont() {
		FontModel f = GameModel.instance.fontModel;
		f.SetFundingPanelBuyButtonFont(cheapestBuyLabel);
		f.SetFundingPanelBuyButtonFont(valueBuyLabel);
		f.SetFundingPanelCheapestBuyDescriptionFont(cheapestDescription);
		f.SetFundingPanelValueBuyDescriptionFont(valueDescription);
	}

	void CheapestButtonHandler(ref POINTER_INFO ptr) {
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
			GHTool.PlaySound(Sound.soundButtonClick);
			if ( cheapestButtonDelegate != null ) {
				cheapestButtonDelegate(this);
			}
			if ( pressButtonDestroyPanel ) {
				Destroy(gameObject);
			}
		}
	}

	void ValueButtonHandler(ref POINTER_INFO ptr) {
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
			GHTool.PlaySound(Sound.soundButtonClick);
			if ( valueButtonDelegate != null ) {
				valueButtonDelegate(this);
			}
			if ( pressButtonDestroyPanel ) {
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// The free offer pays only when an ad completes, which AdsHandler decides.
	/// </summary>
	void AdsButtonHandler(ref POINTER_INFO ptr) {
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
			GHTool.PlaySound(Sound.soundButtonClick);
			if (adsIconType.ToLower().Contains("diamond")) {
				GameModel.instance.adsHandler.FreeDiamondButtonAction();
			}
			else {
				GameModel.instance.adsHandler.FreeCoinButtonAction();
			}
			if ( pressButtonDestroyPanel ) {
				Destroy(gameObject);
			}
		}
	}

	#region SET PRIVATE VARIABLE FUNCTIONS

	public void SetBuy(string iText) {
		SetText(cheapestBuyLabel, iText);
		SetText(valueBuyLabel, iText);
	}

	/// <summary>
	/// The icon type is the sprite name of the currency icon.
	/// </summary>
	public void SetIcon(string iIconType) {
		if (icon != null) {
			GHTool.ChangeSprite(icon, iIconType);
		}
	}

	public void SetCheapestDescription(string iText) {
		SetText(cheapestDescription, iText);
	}

	public void SetCheapestPrice(string iText) {
		SetText(cheapestPrice, iText);
	}

	public void SetCheapestReward(string iText) {
		SetText(cheapestReward, iText);
	}

	public void SetValueDescription(string iText) {
		SetText(valueDescription, iText);
	}

	public void SetValuePrice(string iText) {
		SetText(valuePrice, iText);
	}

	public void SetValueReward(string iText) {
		SetText(valueReward, iText);
	}

	public void ShowAds(string iIconType) {
		adsIconType = iIconType;
		if (adsButton != null) {
			adsButton.gameObject.SetActive(true);
		}
		if (adsIcon != null) {
			GHTool.ChangeSprite(adsIcon, iIconType);
		}
	}

	void SetText(SpriteText iSpriteText, string iText) {
		if (iSpriteText != null) {
			iSpriteText.Text = iText;
		}
	}

	#endregion
}
