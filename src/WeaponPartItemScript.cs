/*
 * Controls a part box that flies in, is opened by one tap and collected by a second. Start moves
 * the object to the world origin while scaling it to 1 over FLY_TIME, after which the box counts
 * as closed unless already collected. InitScript sets the part and hooks the tk2dButton press;
 * with iShowReward it shows the part icon at once and marks the box opened. Collecting adds the
 * part to the game model, then fades the box and destroys it.
 */
using UnityEngine;
using System.Collections;

public class WeaponPartItemScript : MonoBehaviour {
	/// <summary>
	/// INIT while flying in, when taps are ignored; CLOSED awaits the opening tap; OPENED awaits
	/// the collecting tap; DONE after collection.
	/// </summary>
	protected const int BOX_INIT = -1;
    protected const int BOX_CLOSED = 0;
    protected const int BOX_OPENED = 1;
	protected const int BOX_DONE = 2;

    public WeaponPartID weaponPartID;

    public tk2dSprite icon;
	public tk2dSprite itemTopOpen;
	public tk2dSprite itemTopClosed;
    public tk2dSprite itemBottom;
    public ParticleEmitter emitPS;

    public AudioClip openSound;
    public AudioClip collectSound;

    protected static float FLY_TIME = 1.5f;
    protected int boxState = BOX_INIT;

    protected virtual void Start () {
        StartCoroutine (FlyToCenter ());
    }

    /// <summary>
    /// Either error return leaves the button unhooked, so the box never reacts to taps.
    /// </summary>
    public void InitScript(WeaponPartID iWeaponPartID, bool iShowReward) {
        
        if (icon == null) {
            Debug.LogError("GH: WeaponPartItemScript inspector variable not setup!");
            return;
        }
        
        if (iWeaponPartID == WeaponPartID.None) {
            Debug.LogError("GH: iWeaponPartID is NONE!");
            return;
        }
        weaponPartID = iWeaponPartID;
        
        if ( iShowReward ) {
			GHTool.ChangeSprite(icon, "iconWeaponPart" + weaponPartID);
			boxState = BOX_OPENED;
        }
		else {
			GHTool.ChangeSprite(icon, "hudTransparentPixel");
		}
		tk2dButton btn = gameObject.GetComponent<tk2dButton>();
		btn.viewCamera = PlayScene.instance.HUDCamera;
		btn.ButtonPressedEvent += WeaponPartClickedHandler;
    }
    
    public void WeaponPartClickedHandler(tk2dButton iButton) {
        if ( boxState == BOX_CLOSED ) {
            boxState = BOX_OPENED;
            
            if ( itemTopOpen != null && itemBottom != null && itemTopClosed != null) {
                itemTopOpen.color = new Color(1f, 1f, 1f, 1f);
				itemTopClosed.color = new Color(0f, 0f, 0f, 0f);
            }
            
            if ( emitPS != null ) { emitPS.emit = true; }
            GHTool.ChangeSprite(icon, "iconWeaponPart" + weaponPartID);
            if ( openSound != null ) { GHTool.PlaySound(openSound); }
        }
        
        else if ( boxState == BOX_OPENED ) {
            // DONE is set right away, so taps during the fade are ignored and the part is added
            // only once.
            GameModel.instance.AddWeaponPart(weaponPartID);
            boxState = BOX_DONE;
            
			if ( collectSound != null ) { GHTool.PlaySound(collectSound); }
            GHTool.CreateNotificationPanel("Found weapon part: " + weaponPartID, 1f);

            StartCoroutine(FlyAwayAndFade());
        }
    }
    
    public void setColor(Color iColor) {
        if ( itemBottom != null ) { 
            itemBottom.color = iColor;
        }
    }
    
    /// <summary>
    /// The icon flies toward HUD.OPEN_BUTTON_IN_POS while fading over 1.5 s, the box parts fade in
    /// 0.3 s, and the object is destroyed once the 1.5 s have passed.
    /// </summary>
    protected IEnumerator FlyAwayAndFade () {
        float fadeDuration = 1.5f;
        
        if ( emitPS != null ) { emitPS.emit = false; }
        
        GHTool.MoveTo(icon.gameObject, HUD.OPEN_BUTTON_IN_POS, fadeDuration);
        GHTool.FadeTo(icon.gameObject, 0f, fadeDuration);
        
        GHTool.FadeTo(itemTopOpen.gameObject, 0f, 0.3f);
        GHTool.FadeTo(itemBottom.gameObject, 0f, 0.3f);
        
        yield return new WaitForSeconds(fadeDuration);
        Destroy(gameObject);
    }

    protected IEnumerator FlyToCenter () {
        GHTool.MoveTo(gameObject, new Vector3(0f, 0f, 0f), FLY_TIME);
        GHTool.ScaleTo(gameObject, new Vector3(1f, 1f, 1f), FLY_TIME, 0f, EZAnimation.EASING_TYPE.QuadraticIn, null, null);
        
        yield return new WaitForSeconds(FLY_TIME);
        // Keeps a box collected during the flight from dropping back to CLOSED.
        if ( boxState != BOX_DONE ) { boxState = BOX_CLOSED; }
    }
}
