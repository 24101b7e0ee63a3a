/*
 * Shows a modal alert panel and reports the user's choice through delegates that the caller
 * assigns. Start applies the alert fonts and hooks each button the prefab assigns. A tap calls the
 * matching delegate with this panel, so the caller can read parameter1 to parameter3, then
 * destroys the panel when pressButtonDestroyPanel is set. The yes, no and close taps also play a
 * click sound. The checkbox only toggles local state, which is reported through
 * checkBoxButtonDelegate when the panel is destroyed.
 */
using UnityEngine;

public class PanelScript : MonoBehaviour {

	public UIButton yesButton;
	public UIButton noButton;
    public UIButton closeButton;
	public UIButton darkBackButton;
    public UIButton backgroundCloseButton;
    public UIButton CheckBox;

	public SpriteText title;
	public SpriteText description;
	public SpriteText CheckBoxDescription;
	public SpriteText yesButtonLabel;
	public SpriteText noButtonLabel;
	
    public tk2dSprite checkBoxEnabledSprite;
    /// <summary>
    /// Starts false and flips on every checkbox tap; callers see it only through
    /// checkBoxButtonDelegate in OnDestroy.
    /// </summary>
    bool checkBoxEnabled = false;
    /// <summary>
    /// Caller-owned payload; every button delegate receives the panel itself, so it can read these
    /// back.
    /// </summary>
    public object parameter1;
    public object parameter2;
    public object parameter3;

	public delegate void YesButtonDelegate(PanelScript iPanelScript);
    public YesButtonDelegate yesButtonDelegate;
    public delegate void NoButtonDelegate(PanelScript iPanelScript);
    public NoButtonDelegate noButtonDelegate;
    public delegate void CloseButtonDelegate(PanelScript iPanelScript);
    public CloseButtonDelegate closeButtonDelegate;
    /// <summary>
    /// When false, button taps only run their delegates and the panel stays open until the caller
    /// destroys it.
    /// </summary>
    public bool pressButtonDestroyPanel = true;
    public delegate void BackgroundCloseButtonDelegate(PanelScript iPanelScript);
    public BackgroundCloseButtonDelegate backgroundCloseButtonDelegate;
    public delegate void CheckBoxButtonDelegate(bool iValue);
    public CheckBoxButtonDelegate checkBoxButtonDelegate;

    /// <summary>
    /// Null checks let a prefab leave out any button; darkBackButton and backgroundCloseButton
    /// share one handler.
    /// </summary>
    void Start() {
        SetFont();
        if (yesButton != null) {
            yesButton.AddInputDelegate(YesButtonHandler);
        }
        
        if (noButton != null) {
            noButton.AddInputDelegate(NoButtonHandler);
        }
        
        if (closeButton != null) {
            closeButton.AddInputDelegate(CloseButtonHandler);
        }
        
		if (darkBackButton != null) {
			darkBackButton.AddInputDelegate(BackgroundCloseButtonHandler);
		}
		
        if (backgroundCloseButton != null) {
            backgroundCloseButton.AddInputDelegate(BackgroundCloseButtonHandler);
        }
        
        if (CheckBox != null) {
            CheckBox.AddInputDelegate(CheckBoxButtonHandler);
        }
    }

	void Update () {
	}

    /// <summary>
    /// Reports the final checkbox state no matter which button, or which other code, destroyed the
    /// panel.
    /// </summary>
    void OnDestroy() {
        if (checkBoxButtonDelegate != null) {
            checkBoxButtonDelegate(checkBoxEnabled);
        }
    }

    void SetFont() {
        FontModel f = GameModel.instance.fontModel;
        
        f.SetAlertPanelTitleFont(title);
        f.SetAlertPanelDescriptionFont(description);
        f.SetAlertPanelOkayFont(yesButtonLabel);
        f.SetAlertPanelCancelFont(noButtonLabel);
		f.SetAlertPanelDescriptionFont(CheckBoxDescription);
    }
    
   /// <summary>
   /// Only TAP events act. The delegate runs before Destroy is requested, so it still sees this
   /// panel's fields and text.
   /// </summary>
   void YesButtonHandler(ref POINTER_INFO ptr) {
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
			GHTool.PlaySound(Sound.soundButtonClick);
			if ( yesButtonDelegate != null ) {
				yesButtonDelegate(this);
			}

			if ( pressButtonDestroyPanel ) {				
				Destroy(gameObject);
			}
		}
	}

    void NoButtonHandler(ref POINTER_INFO ptr) {
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
			GHTool.PlaySound(Sound.soundButtonClick);
			if ( noButtonDelegate != null ) {
				noButtonDelegate(this);
			}

			if ( pressButtonDestroyPanel ) {
				Destroy(gameObject);
			}
		}
	}

    void CloseButtonHandler(ref POINTER_INFO ptr) {
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
			GHTool.PlaySound(Sound.soundButtonClick);
			if ( closeButtonDelegate != null ) {
				closeButtonDelegate(this);
			}
			
			if ( pressButtonDestroyPanel ) {
				Destroy(gameObject);
			}
		}
    }

    /// <summary>
    /// Plays no click sound and calls closeButtonDelegate, so a background tap reaches the caller
    /// the same way a close-button tap does.
    /// </summary>
    void BackgroundCloseButtonHandler(ref POINTER_INFO ptr) {
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
			if ( closeButtonDelegate != null ) {
				closeButtonDelegate(this);
			}
			
			if ( pressButtonDestroyPanel ) {
				Destroy(gameObject);
			}
		}
    }

    /// <summary>
    /// The tick sprite follows the flag: Color.clear (alpha 0) hides it and white shows it; a
    /// missing sprite only skips the visual change.
    /// </summary>
    void CheckBoxButtonHandler(ref POINTER_INFO ptr) {
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
			if (checkBoxEnabled == true) {
				checkBoxEnabled = false;
				if (checkBoxEnabledSprite != null) {
					checkBoxEnabledSprite.color = Color.clear;
				}
			}
			else {
				checkBoxEnabled = true;
				if (checkBoxEnabledSprite != null) {
					checkBoxEnabledSprite.color = Color.white;
				}
			}
		}
    }

    void UpdateTextPosition() {
    }

    #region SET PRIVATE VARIABLE FUNCTIONS
    
    private const float ROW1_Y =  100f;
    private const float ROW2_Y =  34f;
    private const float ROW3_Y = -10f;
    
    public void SetTitle(string iString, bool iUpdatePosition) {
        title.text = iString;
        if (iUpdatePosition) {
            UpdateTextPosition();
        }
    }

    public void SetDescription(string iDescription, bool iUpdatePosition) {
		// Prepends GHConst.EZ_TEXT_PANEL_DESCRIPTION to every description; SetCheckBoxDescription
		// does the same.
		description.text = GHConst.EZ_TEXT_PANEL_DESCRIPTION + iDescription;
        if (iUpdatePosition) {
            UpdateTextPosition();
        }
    }

    public void SetCheckBoxDescription(string iDescription, bool iUpdatePosition) {
		CheckBoxDescription.text = GHConst.EZ_TEXT_PANEL_DESCRIPTION + iDescription;
        if (iUpdatePosition) {
            UpdateTextPosition();
        }
    }

	public void SetYesButtonText(string iText) {
		yesButtonLabel.Text = iText;
	}

	public void SetNoButtonText(string iText) {
		noButtonLabel.Text = iText;
	}

    #endregion
}
