/*
 * Drives an orthographic gameplay camera. Each frame it scales and fades a border sprite and steps
 * a zoom-in, hold and zoom-out sequence that follows a given transform. When no zoom is following
 * a transform, it eases toward the boss head within the stage bounds. It then applies a decaying
 * random shake and passes the frame's camera movement to the parallax background objects. Bounds,
 * follow axes and parallax settings are reloaded half a second after the start and after each
 * stage change. It also spawns blood splats and remains as children of the camera at the near
 * clipping plane, leaving an AutoDestroyObject to fade and remove them.
 */
using UnityEngine;
using System.Collections;

public class CameraScript : MonoBehaviour
{
    public Camera mainCamera;
	/// <summary>
	/// Fetched lazily in Update; while it is null, Update does nothing else that frame.
	/// </summary>
	protected BossScript boss;
	
	protected GameObject bossHead;
	protected Transform bossHeadTransform;
	
    /// <summary>
    /// Fraction of the remaining distance covered per frame while catching up to the boss; with 0.1
    /// and 5 units left, the step is 0.5 before the speed cap.
    /// </summary>
    public float cameraMoveDamper = 0.1f;
    /// <summary>
    /// Per-frame cap on that catch-up step, in world units; it is cut to a tenth while the boss is
    /// being dragged.
    /// </summary>
    public float maxCameraSpeed = 0.4f;
    
    /// <summary>
    /// False while the camera is catching up to the boss head; it turns true again once a step
    /// shrinks to 0.001 units or less.
    /// </summary>
    protected bool isBossInBounds = true;
    /// <summary>
    /// When an axis flag is false, that axis of the camera displacement is zeroed before reaching
    /// the parallax objects; both come from the stage's follow settings.
    /// </summary>
    protected bool parallaxX = true;
    protected bool parallaxY = true;
    
    public float nearClippingPlane {get; protected set;}
    public float cameraApsectRatio {get; protected set;}
    protected ParallaxObjectScript[] backgroundParralaxObjects;
    
    /// <summary>
    /// Recorded at the end of each Update, after the shake offset, so the next frame's displacement
    /// is measured from where the camera was actually drawn.
    /// </summary>
    protected Vector3 lastCameraPosition;
    
    public tk2dSprite whiteBorder;
    /// <summary>
    /// Captured once in Start and multiplied each frame by the orthographic size, so the border
    /// scales with the view.
    /// </summary>
    protected Vector3 whiteborderScale;
    private Vector3 WHITE_BORDER_POS = new Vector3(0f, 0f, -2.212f);
    
    // To fade out the white border later
    protected bool borderFadeOut;
    protected float borderFadeTime;
    protected float borderFadeCounter;
    
    public string[] borderImageNames;
    
    /// <summary>
    /// World area the view edges must stay inside; it defaults to the view at stage setup, centred
    /// on the origin, and is replaced per followed axis by the stage's follow settings.
    /// </summary>
    public float cameraBoundTop {get;	protected set;}
    public float cameraBoundBottom {get;	protected set;}
    public float cameraBoundRight {get;	protected set;}
    public float cameraBoundLeft {get;	protected set;}
    public bool isFollowingBossX {get; protected set;}
    public bool isFollowingBossY {get; protected set;}
    /// <summary>
    /// How far the boss head may drift from the camera centre on a followed axis before the camera
    /// starts catching up.
    /// </summary>
    public float bossBoundX {get; protected set;}
    public float bossBoundY {get; protected set;}
    
    private void Start ()
    {
        whiteBorder.transform.localPosition = WHITE_BORDER_POS;
        whiteborderScale = whiteBorder.transform.localScale;
        isShaking = false;
        
        isFollowingBossX = false;
        isFollowingBossY = false;
        
        // Falls back to a Camera on the same GameObject when none is assigned.
        if (mainCamera == null)
        {
            mainCamera = gameObject.GetComponent<Camera>();
        }
        
        // Cached because blood and remains are placed at this z, and the aspect ratio spreads
        // random blood across the width.
        nearClippingPlane = mainCamera.nearClipPlane;
        cameraApsectRatio = mainCamera.aspect;
        lastCameraPosition = transform.position;
        
        // Try to add the background objects to an array in this class
        StageHandler.stageChangedDelegate += new StageHandler.StageChangedDelegate(this.stageChangedHandler);
        // Stopping the named coroutine before starting it keeps only one pending setup, and
        // running it here sets up the first stage as well.
        StopCoroutine("WaitAndHandleStageChange");
        StartCoroutine("WaitAndHandleStageChange");
    }
    
    /// <summary>
    /// Changes only RGB and keeps the current alpha; does nothing without a border sprite.
    /// </summary>
    public void SetBorderColor(Color color){
    	if(whiteBorder != null){
    		Color borderColor = whiteBorder.color;
    		borderColor.r = color.r;
    		borderColor.g = color.g;
    		borderColor.b = color.b;
    		whiteBorder.color = borderColor;
    	}
    }
    public void SetBorderAlpha(float alpha){
    	if(whiteBorder != null){
    		Color borderColor = whiteBorder.color;
    		borderColor.a = alpha;
    		whiteBorder.color = borderColor;
    	}
    }
    public float GetBorderAlpha(){
    	return whiteBorder.color.a;
    }
    /// <summary>
    /// Update then lowers alpha linearly to 0 over the given seconds; with time 2, alpha is 0.75
    /// after 0.5 s. A time of zero or less ends the fade on the next frame without touching alpha.
    /// </summary>
    public void FadeBorderOut(float time){
    	borderFadeTime = time;
    	borderFadeCounter = borderFadeTime;
    	borderFadeOut = true;
    }
    public void SetBoarderImage(string name){
    	GHTool.SwitchImageTo(whiteBorder.gameObject, name);
    }
	/// <summary>
	/// The order matters: border, zoom phases, then following, and only after the position is
	/// settled are shake and parallax applied.
	/// </summary>
	private void Update ()
    {
		if(boss == null)
		{
			// Returns early, so border, zoom, shake and parallax all wait until the scene reports
			// a boss.
			boss = PlayScene.instance.GetBoss();
			return ;
		}
    	
    	whiteBorder.transform.localScale = whiteborderScale * mainCamera.orthographicSize;
    	
    	if(borderFadeOut && borderFadeCounter > 0){
    		borderFadeCounter -= Time.deltaTime;
    		Color wColor = whiteBorder.color;
    		if(borderFadeTime < 0){
    			wColor.a = 0;
    		}else{
	    		wColor.a = borderFadeCounter / borderFadeTime;
    		}
    		whiteBorder.color = wColor;
    	}else{
    		borderFadeOut = false;
    	}
    	// A three-phase state machine with at most one phase flag set: size changes linearly
    	// toward the target, holds, then changes linearly back.
    	if(isZoomingIn){
    		if(zoomInTimer <= 0){
    			// Snapping to the target removes the drift left by summing per-frame steps.
    			mainCamera.orthographicSize = targetZoomSize;
    			isZoomingIn = false;
    			isZoomingHold = true;
    			if(whiteBorder != null && showBorder){
    				borderColor.a = 0.85f;
    				whiteBorder.color = borderColor;
    			}
    		}else{
    			// With an original size of 5, a target of 2.5 and a 1 s zoom-in, size falls 2.5
    			// per second, about 0.042 per frame at 60 fps.
    			float delta = (targetZoomSize - originalCameraSize) / zoomInDuration * Time.deltaTime;
    			mainCamera.orthographicSize += delta;
    			zoomInTimer -= Time.deltaTime;
    			if(whiteBorder != null&& showBorder){
    				// Alpha is 0.85 minus the remaining fraction, so it climbs linearly and
    				// reaches 0.85 as the timer runs out.
    				borderColor.a = 0.85f - zoomInTimer / zoomInDuration;
    				whiteBorder.color = borderColor;
    			}
    		}
    	}else if(isZoomingHold){
    		if(zoomHoldTimer <= 0){
    			isZoomingHold = false;
    			isZoomingOut = true;
    			// Swapping the sizes lets the same linear formula run in reverse; the 2.5 view
    			// returns to 5.
    			targetZoomSize = originalCameraSize;
    			originalCameraSize = mainCamera.orthographicSize;
    		}else{
    			zoomHoldTimer -= Time.deltaTime;
    		}
    	}else if(isZoomingOut){
    		if(zoomOutTimer <= 0){
    			// Ends the sequence: stops following, restores the size and re-enables the FPS
    			// camera disabled when the zoom began. The camera is recentred on the origin only
    			// when the stage follows the boss on neither axis.
    			isZoomingOut = false;
    			isFollowingObject = false;
    			mainCamera.orthographicSize = targetZoomSize;
    			PlayScene.instance.FPSCamera.enabled = true;
    			if(!isFollowingBossX && ! isFollowingBossY){
    				transform.position = Vector3.zero;
    			}
    			if(whiteBorder != null && showBorder){
    				borderColor.a = 0;
    				whiteBorder.color = borderColor;
    			}
    		}else{
    			float delta = (targetZoomSize - originalCameraSize) / zoomOutDuration * Time.deltaTime;
    			mainCamera.orthographicSize += delta;
    			zoomOutTimer -= Time.deltaTime;
    			if(whiteBorder != null && showBorder){
    				// Falls linearly from 1 to 0 as the zoom-out timer runs out.
    				borderColor.a = zoomOutTimer / zoomOutDuration;
    				whiteBorder.color = borderColor;
    			}
    		}
    	}
    	
    	// Centres on the target at the camera's z and then clamps the view inside the bounds. With
    	// size 2.5 and aspect 1.5 the view is 5 by 7.5, so a right bound of 6 caps x at 2.25. If
    	// the view is larger than the bounds, the left and bottom clamps run last and win.
    	if(isFollowingObject && transformToFollow != null){
    		Vector3 newPos = transformToFollow.position;
    		newPos.z = transform.position.z;
    		
    		float top = mainCamera.orthographicSize * 2;
    		float right = top * mainCamera.aspect;
    		if(newPos.x + right / 2 > cameraBoundRight){
    			newPos.x = cameraBoundRight - right / 2;
    		}
    		if(newPos.x - right / 2 < cameraBoundLeft){
    			newPos.x = cameraBoundLeft + right / 2;
    		}
    		if(newPos.y + top / 2 > cameraBoundTop){
    			newPos.y = cameraBoundTop - top / 2;
    		}
    		if(newPos.y - top / 2 < cameraBoundBottom){
    			newPos.y = cameraBoundBottom + top / 2;
    		}
    		transform.position = newPos;
    	}else if(isFollowingBossX || isFollowingBossY){
    		if(bossHeadTransform == null)
    		{
    			// The head transform is looked up lazily and kept once found.
    			bossHeadTransform = PlayScene.instance.GetBossHeadTransform();
    			if (bossHeadTransform != null)
    				bossHead = bossHeadTransform.gameObject;
    		}
    		
        	// Two modes: catching up to the head, or standing still and only checking how far the
        	// head has drifted.
        	if(!isBossInBounds){
	    		// Calculate position for static camera
	    		Vector3 dest = bossHeadTransform.position;
	    		// The target keeps z at 0 and sets each axis not followed to 0.
	    		dest.z = 0;
	    		if(!isFollowingBossX){
	    			dest.x = 0;
	    		}
	    		if(!isFollowingBossY){
	    			dest.y = 0;
	    		}
	    		
	    		float top = mainCamera.orthographicSize * 2;
	    		float right = top * mainCamera.aspect;
	    		if(dest.x + right / 2 > cameraBoundRight){
	    			dest.x = cameraBoundRight - right / 2;
	    		}
	    		if(dest.x - right / 2 < cameraBoundLeft){
	    			dest.x = cameraBoundLeft + right / 2;
	    		}
	    		if(dest.y + top / 2 > cameraBoundTop){
	    			dest.y = cameraBoundTop - top / 2;
	    		}
	    		if(dest.y - top / 2 < cameraBoundBottom){
	    			dest.y = cameraBoundBottom + top / 2;
	    		}
	    		
	        	// Calculate how much camera should move
	        	Vector3 delta = dest - transform.position;
	        	delta *= cameraMoveDamper; // slow it down
	        	float currentMaxSpeed = maxCameraSpeed;
                // While the boss is dragged, the default cap of 0.4 becomes 0.04 units per frame.
                if (PlayScene.instance.GetBoss().IsBeingDragged())
                {
                    currentMaxSpeed *= 0.1f;
                }
	        	if(delta.magnitude > currentMaxSpeed){
	        		delta.Normalize();
	        		delta *= currentMaxSpeed;
	        	}
	        	
	        	// A step this small ends the catch-up and snaps exactly onto the destination.
	        	if(delta.magnitude <= .001f){
	        		isBossInBounds = true;
	        		transform.position = dest;
	        	}else{
	        		transform.position += delta;
	        	}
	        }else{
    		
	    		// Calculate if boss is too far to left / right
	    		Vector3 delta = transform.position - bossHeadTransform.position;
		        if(Mathf.Abs(delta.x) > bossBoundX && isFollowingBossX){
		        	isBossInBounds = false;
		    	}
		        if(Mathf.Abs(delta.y) > bossBoundY && isFollowingBossY){
		        	isBossInBounds = false;
		        }
	        }
        }
        
        Vector3 cameraDisplacement = transform.position - lastCameraPosition;
        // Movement from following shifts the shake origin by the same amount, so the shake stays
        // centred on the moving camera.
        startShakePosition += cameraDisplacement;
        if(isShaking)
        {
        	// Each frame picks a random offset within a sphere of radius intensity around the
        	// origin. Intensity drops by the decay per frame regardless of frame time, so 0.5 with
        	// a decay of 0.05 lasts 10 frames.
        	if(shakeIntensity > 0)
        	{
	        	Vector3 shakePos = startShakePosition + (UnityEngine.Random.insideUnitSphere * shakeIntensity);
	        	shakePos.z = transform.position.z;
	        	transform.position = shakePos;
	        	
	        	shakeIntensity -= shakeDecay;
	        }else{
	        	StopShake();
	        }
        }
        
        // Parallax receives the displacement measured before this frame's shake offset.
        updateAllBackgroundObjects(cameraDisplacement);
        lastCameraPosition = transform.position;
    }
    
	public bool isShaking {get;	protected set;}
	
    protected float shakeDecay;
    protected float shakeIntensity;
    
    protected Vector3 startShakePosition;
	
	/// <summary>
	/// A call during a shake keeps the original origin so repeated calls cannot drift the camera;
	/// intensity and decay are replaced, not added.
	/// </summary>
	public void shakeCamera(float iShakeIntensity, float iShakeDecay){
		if(!isShaking){
			startShakePosition = transform.position;
		}
		shakeIntensity = iShakeIntensity;
		shakeDecay = iShakeDecay;
		isShaking = true;
	}
	//stop shaking and restore the position the shake started from
	public void StopShake(){
		isShaking = false;
		transform.position = startShakePosition;
		shakeIntensity = 0;
		shakeDecay = 1;
	}
    
    private bool isZoomingIn;
    private bool isZoomingHold;
    private bool isZoomingOut;
    private float zoomInTimer;
    private float zoomHoldTimer;
    private float zoomOutTimer;
    private float zoomInDuration;
    private float zoomHoldDuration;
    private float zoomOutDuration;
    
    /// <summary>
    /// Set when a zoom starts and cleared when the zoom-out ends; while set, it takes precedence
    /// over following the boss.
    /// </summary>
    private bool isFollowingObject;
    private Transform transformToFollow;

    private float targetZoomSize;
    private float originalCameraSize;
    
    public void ZoomToTransform(float iSize, float iDuration, Transform iTransform)
    {
    	// Uses the same duration for all three phases and shows the border in black.
    	ZoomToTransform(iSize, iDuration, iDuration, iDuration, iTransform, true, Color.black);
    }
    /// <summary>
    /// iSize multiplies the current size, so 0.5 halves the view height; durations are in seconds,
    /// and a zero duration makes that phase snap on its first frame.
    /// </summary>
    public void ZoomToTransform(float iSize, float iZoomIn, float iZoomHold, float iZoomOut, Transform iTransform, bool iShowBorder, Color iBorderColor)
    {
        if (isInZoomSequence()) return; // Don't permit multiple zooms at the same time
        
    	// Disabled for the whole sequence; Update re-enables it when the zoom-out ends.
    	PlayScene.instance.FPSCamera.enabled = false;
        showBorder = iShowBorder;
        borderColor = iBorderColor;
		isZoomingIn = true;
    	isZoomingHold = false;
    	isZoomingOut = false;
    	zoomInTimer = iZoomIn;
    	zoomHoldTimer = iZoomHold;
    	zoomOutTimer = iZoomOut;
    	zoomInDuration = iZoomIn;
    	zoomHoldDuration = iZoomHold;
    	zoomOutDuration = iZoomOut;
    	
    	originalCameraSize = mainCamera.orthographicSize;
    	targetZoomSize = iSize * mainCamera.orthographicSize;
    	transformToFollow = iTransform;
    	isFollowingObject = true;
    }
    
    public bool isInZoomSequence()
    {
        return isZoomingIn || isZoomingHold || isZoomingOut;
    }
    
    public GameObject[] wallBlood;
    /// <summary>
    /// Rises with each hit: below 5 no blood is spawned, from 5 to below 10 the chance is 20%, and
    /// from 10 up it is 60%.
    /// </summary>
    protected float currentBloodLevel;
    protected float defaultDestroyTime = 3.0f;
    protected float defaultBloodIncremental = 1.0f;
    
    /// <summary>
    /// Seconds after the level first reaches 10 before it drops back to 0.
    /// </summary>
    private float maxBloodDuration = 3.0f;
    
    public void AddScreenBlood()
    {
        AddScreenBlood(defaultBloodIncremental);
    }
    /// <summary>
    /// Keeps at most one reset coroutine pending.
    /// </summary>
    private bool isWaitingToReset = false;
    private IEnumerator ResetBloodLevelSoon()
    {
        isWaitingToReset = true;
        yield return new WaitForSeconds(maxBloodDuration);
        currentBloodLevel = 0f;
        isWaitingToReset = false;
    }
    /// <summary>
    /// With the default increment of 1, hits 1 to 4 never spawn blood, hits 5 to 9 spawn it 20% of
    /// the time, and later hits 60% of the time until the reset.
    /// </summary>
    public void AddScreenBlood(float iIncremental)
    {
        currentBloodLevel += iIncremental;
        bool iCreateBlood = false;
        
        float random = UnityEngine.Random.value;
        
        if (currentBloodLevel < 5)
        {
            // minimun wall blood
        }
        else if (currentBloodLevel < 10)
        {
            if (random < 0.2)
            {
                iCreateBlood = true;
            }
        }
        else
        {
            if (random < 0.6)
            {
                iCreateBlood = true;
            }
            
            // Reset the blood level
            if (!isWaitingToReset)
            {
                StartCoroutine(ResetBloodLevelSoon());
            }
        }
        
        if (iCreateBlood == true)
        {
            BossScript currentBoss = PlayScene.instance.GetCurrentBoss();
            if (currentBoss == null)
            {
                CreateBlood();
            }
            else
            {
                const float range = 1.1f;
                float localPosX = UnityEngine.Random.Range(-range, range);
                float localPosY = UnityEngine.Random.Range(-range, range);

                // want to be able to fit between the beak and hat
                localPosX = localPosX * Mathf.Abs(localPosX);
                localPosY = localPosY * Mathf.Abs(localPosY);

                // should be with a x units of the target
                float posX = localPosX + currentBoss.headTransform.position.x;
                float posY = localPosY + currentBoss.headTransform.position.y;
                // The integer overload excludes the upper bound, giving 3 to 9 whole seconds.
                float destroyTime = UnityEngine.Random.Range(3, 10);
                CreateBlood(new Vector3(posX, posY, nearClippingPlane), destroyTime);
            }
        }
    }
    private void CreateBlood()
    {
        // Places blood at a random world x between minus and plus the aspect ratio and y between
        // -1 and 1, at the near plane, living the default 3 s.
        CreateBlood(new Vector3(cameraApsectRatio * UnityEngine.Random.Range(-1.0f, 1.0f),	    // x
                                UnityEngine.Random.Range(-1.0f, 1.0f),                          // y
                                nearClippingPlane),										        // z
                                defaultDestroyTime);
    }
    private void CreateBlood(float idestroyTime)
    {
        CreateBlood(new Vector3(cameraApsectRatio * UnityEngine.Random.Range(-1.0f, 1.0f),	    // x
                                UnityEngine.Random.Range(-1.0f, 1.0f),                          // y
                                nearClippingPlane),										        // z
                    idestroyTime);
    }
    private void CreateBlood(Vector3 iPosition)
    {
        CreateBlood(iPosition, defaultDestroyTime);
    }

    private void CreateBlood(Vector3 iPosition, float idestroyTime)
    {
        // A non-rated-R game, or one with no blood prefabs, returns here.
        if (GameModel.IsRatedR() == false || wallBlood.Length <= 0)
        {
            return;
        }

        // A null entry in the prefab array produces no blood for this call.
        int randomBloodIndex = UnityEngine.Random.Range(0, wallBlood.Length);
        
        GameObject instBlood = null;
        
        if (wallBlood[randomBloodIndex] != null)
        {
            // Spawned off screen and moved only after it has been parented, scaled and rotated.
            instBlood = PlayScene.instance.InstantiateManagedGO(wallBlood[randomBloodIndex], GHConst.POS_OFF_SCREEN, Quaternion.identity);
        }
        if (instBlood != null)
        {
            float rand = UnityEngine.Random.Range(.5f, 2.0f);
            Transform bloodTransform = instBlood.transform;
            
            bloodTransform.parent = transform;
            // Uniform scale from 0.5 to 2 and a random spin about z make repeated splats look
            // different.
            bloodTransform.localScale = new Vector3(rand, rand, 1);
            bloodTransform.Rotate(Vector3.forward, UnityEngine.Random.Range(0.0f, 360f));
            
            bloodTransform.position = new Vector3(iPosition.x, iPosition.y, nearClippingPlane);
            
            AutoDestroyObject destroyScript = instBlood.AddComponent<AutoDestroyObject>();
            if (destroyScript != null)
            {
                destroyScript.destroyTime = idestroyTime;
                destroyScript.fadeOut = true;
                destroyScript.fadeOutTime = 1.0f;
            }
        }
    }
    
    /// <summary>
    /// Jitters x and y by up to randomPosition, adds the same random amount up to randomScale to
    /// every scale axis, and rotates up to randomRotation degrees about z; a scale of 1 with
    /// randomScale 0.2 gives 0.8 to 1.2.
    /// </summary>
    public void AddRemainsToCamera(GameObject remainsPrefab, Vector3 iPosition, float randomPosition, Quaternion iRotation, float randomRotation, Vector3 iScale, float randomScale)
    {   
        iPosition = new Vector3(UnityEngine.Random.Range(-randomPosition, randomPosition) + iPosition.x,
                                UnityEngine.Random.Range(-randomPosition, randomPosition) + iPosition.y,
                                iPosition.z);
        iScale = iScale + UnityEngine.Random.Range(-randomScale, randomScale) * Vector3.one;
        iRotation = iRotation * Quaternion.AngleAxis(UnityEngine.Random.Range(-randomRotation, randomRotation), Vector3.forward);
        AddRemainsToCamera(remainsPrefab, iPosition, iRotation, iScale);
    }
    /// <summary>
    /// Parents the copy to the camera with z forced to the near plane. An existing
    /// AutoDestroyObject keeps its settings; otherwise one is added with a 1 s life and fade.
    /// </summary>
    public void AddRemainsToCamera(GameObject remainsPrefab, Vector3 iPosition, Quaternion iRotation, Vector3 iScale)
    {
        GameObject remains = Instantiate(remainsPrefab, iPosition, iRotation) as GameObject;
        remains.transform.parent = transform;
        remains.transform.position = new Vector3(iPosition.x, iPosition.y, nearClippingPlane);
        remains.transform.localScale = iScale;
        AutoDestroyObject autoDestroy = null;
        autoDestroy = remains.GetComponent<AutoDestroyObject>();
        if (autoDestroy == null)
        {
            Debug.LogWarning("Remains added to camera with no destroy script, attempting to add");
            autoDestroy = remains.AddComponent<AutoDestroyObject>();
            if (autoDestroy != null)
            {
                autoDestroy.destroyTime = 1.0f;
                autoDestroy.fadeOut = true;
                autoDestroy.fadeOutTime = 1.0f;
            }
            else
            {
                Debug.LogError("Remains added to camera with no destroy script, failed to add AutoDestroyScript to remains");
            }
        }
    }
    
    /// <summary>
    /// Does nothing when the stage gave no parallax objects.
    /// </summary>
    protected void updateAllBackgroundObjects(Vector3 cameraDisplacement)
    {
        if(!parallaxX)
        {
            cameraDisplacement.x = 0.0f;
        }
        if(!parallaxY)
        {
            cameraDisplacement.y = 0.0f;
        }
        if (backgroundParralaxObjects != null && backgroundParralaxObjects.Length > 0)
        {
            foreach (ParallaxObjectScript parallaxObject in backgroundParralaxObjects)
            {
                parallaxObject.updateCameraMove(cameraDisplacement);
            }
        }
    }
    
    /// <summary>
    /// Restarting the coroutine means rapid stage changes produce a single setup, 0.5 s after the
    /// last one.
    /// </summary>
    protected void stageChangedHandler(StageID newStage)
    {
        StopCoroutine("WaitAndHandleStageChange");
        StartCoroutine("WaitAndHandleStageChange");
    }
    
    protected IEnumerator WaitAndHandleStageChange()
    {
        yield return new WaitForSeconds(0.5f);
        backgroundParralaxObjects = null;
        lastCameraPosition = Vector3.zero;
        
        // Default bounds are the current view centred on the origin; size 5 and aspect 1.6 give
        // top 5 and right 8.
        cameraBoundTop = mainCamera.orthographicSize;
        cameraBoundBottom = -cameraBoundTop;
        cameraBoundRight = cameraBoundTop * mainCamera.aspect;
        cameraBoundLeft = -cameraBoundRight;
        
        bossBoundX = 9999;
        bossBoundY = 9999;
        isFollowingBossX = false;
        isFollowingBossY = false;

        StageScript curentStage = PlayScene.instance.GetCurrentStage();
        if (curentStage != null)
        {
            CameraFollowScript followScript = curentStage.gameObject.GetComponent<CameraFollowScript>();
            if (followScript != null)
            {
                // Each followed axis takes its bounds from the stage and turns on boss following
                // for that axis.
                if(followScript.followX)
                {
                    cameraBoundRight = followScript.maxX;
                    cameraBoundLeft = followScript.minX;
                    isFollowingBossX = true;
                }
                if(followScript.followY)
                {
                    cameraBoundTop = followScript.maxY;
                    cameraBoundBottom = followScript.minY;
                    isFollowingBossY = true;
                }

                bossBoundX = followScript.bossBoundX;
                bossBoundY = followScript.bossBoundY;
                backgroundParralaxObjects = followScript.backgroundParralaxObjects;
                
                parallaxX = followScript.parallaxX;
                parallaxY = followScript.parallaxY;
            }
        }
        // Displacement on the next frame is measured from the origin.
        lastCameraPosition = Vector3.zero;
    }
    
    /// <summary>
    /// Set per zoom; the caller supplies RGB, while the zoom phases overwrite the alpha.
    /// </summary>
    private bool showBorder = true;
    private Color borderColor = Color.black;
}
