/*
 * Turns the boss, or a dragged Spikie weapon, into a monster inside a coffin. A click opens the
 * lid. Holding a dragged body part or Spikie in the trigger for timeToHold seconds while the lid
 * is open locks the target at bossHoldPosition. A coroutine then closes the lid, shakes it with
 * particles and sounds, reopens it and releases the target. coffinLidOpen, coffinLidOpening,
 * isMonsterizing and timerToHold are shared by all these paths and decide which steps may start.
 */
using UnityEngine;
using System.Collections;

public class VerticalCoffinScript : StageObjectScript {
    /**
     * The vertical coffin takes a boss and converts it into a monster after
     * some time.
     */
    public GameObject coffinLid;
    /// <summary>
    /// This turns true only after the open delay has elapsed, and it gates the start of any
    /// monsterization.
    /// </summary>
    protected bool coffinLidOpen = false;
    protected bool coffinLidOpening = false;
    public float timeToHold = 1.0f;
    public Transform bossHoldPosition;
    /// <summary>
    /// Seconds a dragged target has been held in the trigger. Body parts and Spikie share it, and
    /// it resets on exit, when a transformation starts and when one ends.
    /// </summary>
    protected float timerToHold = 0.0f;
    public float timeToMonsterizeBoss = 1.0f;
    public float deepFryerDamage = 15.0f;
    public float coinPerDamage = 3.0f;
    /// <summary>
    /// Set when the boss is already dead as its monsterization starts; it picks the objective
    /// branch instead of the angry expression.
    /// </summary>
    protected bool dazzed = false;
    protected GameObject Spikie;

    protected FixedJoint theJoint;
    public AudioClip coffinSound;

    protected bool isMonsterizing = false;
    public AudioClip monsterizingSound;
    public AudioClip doneMonsterizingSound;
	public GameObject headBoltsPrefab;
    public ParticleSystem monsterizePS;
    public GameObject bossButtSmokePrefab;
    
    protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {
        // Only when idle and closed is the lid pulled forward to local z -0.3 and the whole coffin
        // hierarchy moved to layer 10. OpenCoffin is called either way and does nothing if the lid
        // is already open or opening.
        if (!coffinLidOpen && !isMonsterizing) {
            coffinLid.transform.localPosition = Vector3.forward * -.3f;
            SetLayers(this.gameObject, 10);
        }
        OpenCoffin(1f);
    }

    /// <summary>
    /// Assigns the layer to obj and, recursively, to every descendant; a null object ends that
    /// branch.
    /// </summary>
    private void SetLayers(GameObject obj, int layerNum)
	{
	    if (null == obj)
	    {
	        return;
        }

        obj.layer = layerNum;
        foreach (Transform child in obj.transform)
        {
            if (null == child)
            {
                continue;
            }
            SetLayers(child.gameObject, layerNum);
        }
    }

	protected void OpenCoffin(float time)
    {
        // The lid tween always lasts 1 s; time only sets how long before coffinLidOpen turns true.
        if (!coffinLidOpen && !coffinLidOpening) {
            coffinLidOpening = true;
		    StartCoroutine(OpenCoffinTrueSoon(time));
            GHTool.MoveBy(coffinLid, Vector3.right * MAX_SWIPE_TIME, 1);
            GHTool.RotateBy(coffinLid, Vector3.forward * -25, 1);
            if (coffinSound != null) {
                GHTool.PlaySound(coffinSound, transform.position);
            }
        }
	}

    protected IEnumerator OpenCoffinTrueSoon(float time) {
        yield return new WaitForSeconds(time);
		coffinLidOpen = true;
		coffinLidOpening = false;
    }


    protected void CloseCoffin(float time)
    {
        if (coffinLidOpen) {
		    coffinLidOpen = false;
		    GHTool.MoveBy(coffinLid, Vector3.left * MAX_SWIPE_TIME, 1);
            GHTool.RotateBy(coffinLid, Vector3.forward * 25, 1);
            if (coffinSound != null) {
                GHTool.PlaySound(coffinSound, transform.position);
            }
        }
    }

    protected override void Start() {
        base.Start();
		
        coffinLid.transform.localPosition = Vector3.forward * -.01f;
    }
	
	protected virtual void OnTriggerStay (Collider iCollider)
	{
		    if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART) {
		       DraggableObject newObj = iCollider.gameObject.GetComponent<DraggableObject>();
		       if (newObj != null && newObj.isBeingDragged) {
		           // The hold time builds only while the dragged part stays inside. Once it
		           // reaches timeToHold, with the lid open and no monsterization running, the boss
		           // transformation starts.
		           timerToHold+=Time.deltaTime;
		           if(timerToHold >= timeToHold && !isMonsterizing && coffinLidOpen) {
					   timerToHold = 0.0f;
		               StartBossMonsterize();
		           }
		       }
		    }
            // based on weapon ID rather than whether iCollider is a character
            if (iCollider.gameObject.GetComponent<WeaponScript>() && iCollider.gameObject.GetComponent<WeaponScript>().weaponID == WeaponID.Spikie) {
               DraggableObject newObj = iCollider.gameObject.GetComponent<DraggableObject>();
               if (newObj != null && newObj.isBeingDragged) {
                   timerToHold+=Time.deltaTime;
                   if(timerToHold >= timeToHold && !isMonsterizing && coffinLidOpen) {
                       timerToHold = 0.0f;
                       // Spikie is kept so the start and end steps can move, scale and release it.
                       Spikie = iCollider.gameObject;
                       StartSpikieMonsterize();
                    
                        if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective54).objectiveState == ObjectiveState.Showing){

							GameModel.instance.CompleteObjective(ObjectiveID.Objective54);
						}
                   }
               }
            }
    }

    protected virtual void OnTriggerExit (Collider iCollider)
    {
		    if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART) {
		       DraggableObject newObj = iCollider.gameObject.GetComponent<DraggableObject>();
		       if (newObj != null && newObj.isBeingDragged) {
		           // Leaving the trigger while still dragged drops the hold time, so the hold must
		           // be unbroken.
		           timerToHold = 0.0f;
		       }
		    }
            if (iCollider.gameObject.GetComponent<BensWeaponScript>()) {
               DraggableObject newObj = iCollider.gameObject.GetComponent<DraggableObject>();
               if (newObj != null && newObj.isBeingDragged) {
                   timerToHold = 0.0f;
               }
            }
    }

    protected virtual void StartBossMonsterize() {
        isMonsterizing = true;
        BossScript boss = PlayScene.instance.GetBoss();
        // The boss is locked, placed 0.03 units toward -z from the hold point and shrunk to 0.65
        // until EndBossMonsterization undoes this.
        boss.LockBoss(true);
        boss.gameObject.transform.position = bossHoldPosition.position + Vector3.back*.03f;
        boss.transform.localScale = Vector3.one*.65f;
        if (boss.IsBossDead()) {
            dazzed = true;
        }
        StartCoroutine(MonsterizeBoss(timeToMonsterizeBoss));
    }

    protected virtual void StartSpikieMonsterize() {
        isMonsterizing = true;
        Spikie.transform.position = bossHoldPosition.position + Vector3.back*.03f;
        Spikie.transform.localScale = Vector3.one*.65f;
        // Making Spikie kinematic stops physics from moving it off the hold point;
        // EndSpikieMonsterization turns physics back on.
        Spikie.transform.rigidbody.isKinematic = true;
        Spikie.transform.rotation = Quaternion.identity;
        StartCoroutine(MonsterizeSpikie(timeToMonsterizeBoss));
    }

    protected IEnumerator MonsterizeBoss(float time) {
        // Timeline for time = 1: the lid closes, 0.33 s wait, three sound steps of 0.33 s each,
        // the transformation, the lid reopens, 0.33 s wait, then the release, about 1.67 s in all.
        CloseCoffin(time/3.0f);
        // wait for closed
        yield return new WaitForSeconds(time/3.0f);
        monsterizePS.enableEmission = true;
        monsterizePS.Play();
        BossScript theBoss = PlayScene.instance.GetBoss();
        coffinLid.GetComponent<AutoShakeScript>().shakeFlag = true;
        int damageBossIterations = 3;
        for (int i = 0; i < damageBossIterations; i++) {
            // Each branch draws a fresh random value, so Ouch0 plays 40% of the time, Ouch1 0.6 ×
            // 0.34 ≈ 20%, and Ouch2 about 40%.
            if (Random.value < .4f)
                PlayScene.instance.GetBoss().PlaySound(BossSound.Ouch0);
            else if (Random.value < .34f)
                PlayScene.instance.GetBoss().PlaySound(BossSound.Ouch1);
            else 
                PlayScene.instance.GetBoss().PlaySound(BossSound.Ouch2);
            if (monsterizingSound != null) {
                GHTool.PlaySound(monsterizingSound, transform.position);
            }
            yield return new WaitForSeconds(time/damageBossIterations);
        }
        // make boss monster
		PlayScene.instance.GetBoss().PlayBossTurnsIntoMonsterAction(headBoltsPrefab);
        coffinLid.GetComponent<AutoShakeScript>().shakeFlag = false;
        monsterizePS.enableEmission = false;
        // reopen ::
        OpenCoffin(time/3.0f);
        yield return new WaitForSeconds(time/3.0f);
        // A boss that was dead at the start completes Objective40, if it is showing, instead of
        // turning angry.
        if (!dazzed) {
            PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Angry, false, 1.5f);
            if (doneMonsterizingSound != null) {
                GHTool.PlaySound(doneMonsterizingSound, transform.position);
            }
        } else {
			if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective40).objectiveState == ObjectiveState.Showing)
			{
				GameModel.instance.CompleteObjective(ObjectiveID.Objective40);
			}
        }
        EndBossMonsterization();
    }

    protected IEnumerator MonsterizeSpikie(float time) {
        CloseCoffin(time/3.0f);
        // wait for closed
        yield return new WaitForSeconds(time/3.0f);
        monsterizePS.enableEmission = true;
        monsterizePS.Play();
        // The lid keeps shaking through the reopen; only EndSpikieMonsterization switches it off.
        coffinLid.GetComponent<AutoShakeScript>().shakeFlag = true;
        int damageBossIterations = 3;
        for (int i = 0; i < damageBossIterations; i++) {
            if (monsterizingSound != null) {
                GHTool.PlaySound(monsterizingSound, transform.position);
            }
            yield return new WaitForSeconds(time/damageBossIterations);
        }
        monsterizePS.enableEmission = false;
        // reopen ::
        OpenCoffin(time/3.0f);
        yield return new WaitForSeconds(time/3.0f);
        if (doneMonsterizingSound != null) {
            GHTool.PlaySound(doneMonsterizingSound, transform.position);
        }
        EndSpikieMonsterization();
    }

    protected virtual void EndBossMonsterization() {
        timerToHold = 0.0f;
        PlayScene.instance.GetBoss().UnlockBoss();
        isMonsterizing = false;
        // The release moves the boss 0.4 units toward -x, at depth -0.5, over 0.1 s and restores
        // scale 1 over 0.4 s.
        GHTool.MoveTo(PlayScene.instance.GetBoss().gameObject,
               new Vector3(PlayScene.instance.GetBoss().gameObject.transform.position.x - .4f,
                           PlayScene.instance.GetBoss().gameObject.transform.position.y,
                           -.5f),
               .1f);
        GHTool.ScaleTo(PlayScene.instance.GetBoss().gameObject, Vector3.one, .4f);
    }

    protected virtual void EndSpikieMonsterization() {
        timerToHold = 0.0f;
        isMonsterizing = false;
        Spikie.transform.rigidbody.isKinematic = false;
        coffinLid.GetComponent<AutoShakeScript>().shakeFlag = false;
        GHTool.MoveTo(Spikie,
               new Vector3(Spikie.transform.position.x - .4f,
                           Spikie.transform.position.y,
                           -.48f),
               .1f);
        // Spikie moves the same way, but to depth -0.48, and grows to scale 2 rather than 1.
        GHTool.ScaleTo(Spikie, Vector3.one*2.0f, .4f);
    }

}
