/*
 * Runs a speech bubble that shows text, glides after the current boss's head for a while after
 * each SetText, and fades in or out. A touch or left click near the bubble fades it out. The
 * bubble font comes from the game's font model at start and again on every language change.
 * Fade-in and fade-out each have a busy flag that a coroutine clears once the fade's duration has
 * passed, so calls made during a running fade are ignored.
 */
using UnityEngine;
using System.Collections;

public class BubbleScript : MonoBehaviour {
	
	
	public SpriteText bubbleText;
	private bool followBoss = false;
	private float Y_OFFSSET = .6f;
	public Transform bossTransform;
	private float X_OFFSSET = 0;	
	
	
	private bool isFadeingOut = false;
	private bool isFadeingIn = false;

	private Language currentBubbleLang;	
	// Use this for initialization
	void Start () {
		// Subscribed here so the bubble font follows language changes; OnDestroy removes this
		// handler.
		GameModel.changedLanguageDelegate += ChangedLanguageHandler;
        SetFont();
	}

	void OnDestroy() {
		GameModel.changedLanguageDelegate -= ChangedLanguageHandler;
	}

    void ChangedLanguageHandler(Language iLanguage){
        SetFont();
    }

    void SetFont(){
        FontModel fontModel = GameModel.instance.fontModel;
        fontModel.SetBossTalkBubbleFont(bubbleText);
    }
	
	
	public void SetBossTransform(Transform iBossTransform) {
		bossTransform = iBossTransform;
	}
	
	// Update is called once per frame
	void Update () {
		if(followBoss){
			// With no transform set, the current boss's head is looked up each frame until a boss
			// exists.
			if(bossTransform == null){
				if(PlayScene.instance.GetCurrentBoss() != null){
					bossTransform = PlayScene.instance.GetCurrentBoss().head.transform;
				}
			} else {
				float speed = 2f;
				Vector3 targetPos = new Vector3(bossTransform.position.x+X_OFFSSET,bossTransform.position.y+Y_OFFSSET, -2);
				// Slerp with t = deltaTime*2 covers a fraction of the remaining distance each
				// frame, for example about 3.3% at 60 fps, so the bubble eases toward a point 0.6
				// above the head at z -2.
				Vector3 newPos = Vector3.Slerp(transform.position, targetPos, Time.deltaTime*speed);
				transform.position = newPos;
			}
		}
		CheckForTouches();
	}
	
	private void CheckForTouches() {
		bool isTouchBegin = false;
		Vector3 pointPos = Vector3.zero;
		
		foreach (Touch touch in Input.touches) {
			if(touch.phase == TouchPhase.Began) {
				isTouchBegin = true;
				pointPos = GHTool.GetWorldPos(touch.position);
			}     
		}  
		// A left click in the same frame replaces any touch position found above.
		if(Input.GetMouseButtonDown(0)){
			isTouchBegin = true;
			pointPos = GHTool.GetWorldPos(Input.mousePosition);
		}
		
		if(isTouchBegin) {
			float rangeX= 0.4f;
			float rangeY= 0.25f;
			// The hit box reaches 0.4 to each side of the bubble centre and 0.25 above and below
			// it.
			if(Mathf.Abs(transform.position.x - pointPos.x) < rangeX) {
				if(Mathf.Abs(transform.position.y - pointPos.y) < rangeY) {
					FadeOutText();
				}
			}
		}
	}
	
	/*******START of SETTEXT Public FUNCTIONS*********/
	public void SetText(string iText) {
		bubbleText.Text = iText;
		followBoss = true;
		// Restarting the coroutine measures the follow window, BossScript.DEFAULT_EXPRESSION_DUR
		// plus 2 seconds, from the latest text.
		StopCoroutine("StopFollowingBoss");
		StartCoroutine("StopFollowingBoss");
	}
	
	private IEnumerator StopFollowingBoss() {
		yield return new WaitForSeconds(BossScript.DEFAULT_EXPRESSION_DUR + 2f);
		followBoss = false;
	}
	
	/*******END of SETTEXT Public FUNCTIONS*********/
	
	/*******START of Fading Animation Functions*********/
	public void FadeInText() {
		FadeInText(.3f);
	}
		
	public void FadeInText(float iDur) {
		if(isFadeingIn) {
			return;
		}
		
		// Without fading, alpha is set at once on both the text and this object's tk2dSprite, and
		// the busy flag stays untouched.
		if(!GameModel.canDoFading) {
			float a = 1;
			Color ce = bubbleText.Color;
	    	ce.a = a;
	    	bubbleText.Color = ce;
			tk2dSprite bubbleSprite = gameObject.GetComponent<tk2dSprite>();
			Color cS = bubbleSprite.color;
	    	cS.a = a;
	    	bubbleSprite.color = cS;
			return;
		}
		
		isFadeingIn = true;
		GHTool.FadeTo(gameObject, 1, iDur);
		if(bubbleText != null) {
			GHTool.FadeText(bubbleText, 1, iDur);
			StartCoroutine(DoneFadeInText(iDur));
		}
	}
	
	IEnumerator DoneFadeInText(float iDur) {
		// The flag clears just after the fade's duration, after which new fade-ins are accepted.
		yield return new WaitForSeconds(iDur + .001f);
		isFadeingIn = false;
	}
	
	public void FadeOutText() {
		FadeOutText(.3f);
	}
	
	public void FadeOutText(float iDur) {
		if(isFadeingOut) {
			return;
		}	
		
		if(!GameModel.canDoFading) {
			float a = 0;
			Color ce = bubbleText.Color;
	    	ce.a = a;
	    	bubbleText.Color = ce;
			tk2dSprite bubbleSprite = gameObject.GetComponent<tk2dSprite>();
			Color cS = bubbleSprite.color;
	    	cS.a = a;
	    	bubbleSprite.color = cS;				
			return;
		}
		
		GHTool.FadeTo(gameObject, 0, iDur);
		if(bubbleText != null) {
			GHTool.FadeText(bubbleText, 0, iDur);
			// The busy flag and its reset coroutine only run when there is a text to fade.
			isFadeingOut = true;
			StartCoroutine(DoneFadeOutText(iDur));
		}
	}
	
	
	

	
	IEnumerator DoneFadeOutText(float iDur) {
		yield return new WaitForSeconds(iDur + .001f);
		isFadeingOut = false;
	}
	/*******END of Fading Animation Functions*********/	
}
