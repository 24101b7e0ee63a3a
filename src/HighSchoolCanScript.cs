/*
 * Lets the player open and close a can by clicking, and capture the boss's head when it is thrown
 * into the open can. A capture shrinks and flips the head, pins it with a FixedJoint, and pushes
 * the head, body and limbs back by ZoffSet in z. One second later isBossInCan is set and break
 * limits are applied. Update then waits for the joint to disappear, undoes every z shift and the
 * scale, and frees the can for another capture. bossScript is refreshed through spawnBossDelegate
 * whenever a boss spawns.
 */
using UnityEngine;
using System.Collections;


public class HighSchoolCanScript : StageObjectScript {

	protected BossScript bossScript;
    protected bool isBossTouchingCan;

    /// <summary>
    /// Set only by DelayDestroyJoint, one second after a capture, and cleared in Update once the
    /// joint is gone; while it is true, OnTriggerStay cannot capture and a click cannot close the
    /// lid.
    /// </summary>
    protected bool isBossInCan;

    protected bool isLidOpen;

    public AudioClip soundHeadIn;

	public GameObject LidOn;
	public GameObject LidOff;
    public GameObject Trash;

    /// <summary>
    /// Non-null from the moment of capture until the joint breaks, which is what blocks a second
    /// capture during the first second.
    /// </summary>
    protected FixedJoint canBossJoint;

    public Transform stuffTran;

    public Transform frontTran;
    public float forceToBreakJoint;
    public float torqueToBreakJoint;
    public float AddYToHead = 0.1f;

    /// <summary>
    /// Squared speed threshold for a capture; the default of 10 means a head speed above about
    /// 3.16.
    /// </summary>
    public float minSqrMag = 10f;

    protected override void Start() {

		base.Start();

		isBossInCan = false;
		isLidOpen = false;

		bossScript = PlayScene.instance.GetCurrentBoss();

		BossHandler.spawnBossDelegate += SpawnBossHandler;

        if (LidOff != null && LidOff.GetComponent<tk2dSprite>() != null) {
            // The open-lid sprite starts hidden with its collider off, so the can begins closed;
            // ClickAction keeps the colour and the collider in step.
            LidOff.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
            LidOff.collider.enabled = false;
        }
		
        if (Trash != null && Trash.GetComponent<tk2dSprite>() != null) {
            Trash.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);

        }
    }
    /// <summary>
    /// Depth shift applied to the boss parts on capture and undone on release; AttachBossToCan and
    /// Update must use the same value with opposite signs.
    /// </summary>
    protected float ZoffSet = 0.38f;
    protected override void Update() {
        base.Update();

        if (isBossInCan) {
            // A joint destroyed by exceeding its break limits reads as null here. This block then
            // mirrors AttachBossToCan step by step: scale back to 1, each part moved by -ZoffSet,
            // and the collider centre moved by +ZoffSet.
            if(canBossJoint == null){

                bossScript.head.transform.localScale = new Vector3(1f,1f,1f);
                Vector3 iPos = bossScript.head.transform.position;
                bossScript.head.transform.position = new Vector3(iPos.x,iPos.y,iPos.z - ZoffSet);

                Vector3 bodyPos = bossScript.body.transform.position;
                Vector3 centerPos = bossScript.body.GetComponent<CapsuleCollider>().center;
                bossScript.body.transform.position = new Vector3(bodyPos.x,bodyPos.y,bodyPos.z - ZoffSet);

                bossScript.body.GetComponent<CapsuleCollider>().center = new Vector3(centerPos.x,centerPos.y, centerPos.z + ZoffSet);
                Vector3 leftHandPos = bossScript.leftHand.transform.position;
                bossScript.leftHand.transform.position = new Vector3(leftHandPos.x,leftHandPos.y,leftHandPos.z - ZoffSet);

                Vector3 leftFootPos = bossScript.leftFoot.transform.position;
                bossScript.leftFoot.transform.position = new Vector3(leftFootPos.x,leftFootPos.y,leftFootPos.z - ZoffSet);
                Vector3 rightHandPos = bossScript.rightHand.transform.position;
                bossScript.rightHand.transform.position = new Vector3(rightHandPos.x,rightHandPos.y,rightHandPos.z - ZoffSet);
                Vector3 rightFootPos = bossScript.rightFoot.transform.position;
                bossScript.rightFoot.transform.position = new Vector3(rightFootPos.x,rightFootPos.y,rightFootPos.z - ZoffSet);

                // Clearing the flag ends the capture, so OnTriggerStay may attach the head again.
                isBossInCan = false;
                bossScript.head.collider.isTrigger = false;

            }

            // Zero break limits make the joint break on a coming physics step, so a dead or
            // fruit-ninja-killed boss is released and then restored by the block above on a later
            // frame.
            if(PlayScene.instance.GetBoss().IsBossDead() || PlayScene.instance.GetBoss().isFruitNinjaKill){
                if(canBossJoint != null){
                    canBossJoint.breakForce = 0;
                    canBossJoint.breakTorque = 0;
                }
            }
        }
    }

    protected void OnTriggerStay(Collider iCollider){
       // Only an open lid with no capture in progress can take the head.
       if(isLidOpen && canBossJoint == null && !isBossInCan){

            if(iCollider.gameObject.name == "head"){
                if(iCollider.gameObject.rigidbody.velocity.sqrMagnitude > minSqrMag){
                    // Need to check if player is throwning the head in we to force player throw it the right way
                    Vector3 deltaPos = this.transform.position - PlayScene.instance.GetBossHeadTransform().position;
                    Vector3 vel = iCollider.gameObject.rigidbody.velocity;


                    // deltaPos points from the head to the can, so a non-negative product means
                    // the head is moving toward the can vertically, or not moving vertically at
                    // all. Example: a head above the can and falling gives deltaPos.y < 0 and
                    // vel.y < 0, product > 0, capture; a head above the can and rising gives a
                    // negative product, no capture.
                    if(deltaPos.y * vel.y >= 0 )
                    { //both positive or both negative
                        if(!PlayScene.instance.GetBoss().IsBossDead())
                        {
                            AttachBossToCan();
                            
                            if(GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective12).objectiveState == ObjectiveState.Showing){
                                GameModel.instance.CompleteObjective(ObjectiveID.Objective12);
                            }
                        }
                    }
                }
            }
        }
    }

	protected void AttachBossToCan(){
		GHTool.PlaySound(soundHeadIn,this.transform.position);
		
        bossScript.head.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        
        Vector3 ipos = bossScript.head.transform.position;
        
        // Centres the head on the can at the x and y of theTransform, raised by AddYToHead, and
        // moves it ZoffSet further in z like the other parts below.
        bossScript.head.transform.position = new Vector3(theTransform.position.x, theTransform.position.y + AddYToHead, ipos.z + ZoffSet);
        
        Vector3 bodyPos = bossScript.body.transform.position;
        
        Vector3 centerPos = bossScript.body.GetComponent<CapsuleCollider>().center;
        
        bossScript.body.transform.position = new Vector3(bodyPos.x, bodyPos.y, bodyPos.z + ZoffSet);

        // The collider centre moves the opposite way to the body, offsetting the body's shift
        // along z.
        bossScript.body.GetComponent<CapsuleCollider>().center = new Vector3(centerPos.x, centerPos.y, centerPos.z - ZoffSet);

        Vector3 leftHandPos = bossScript.leftHand.transform.position;
        
        bossScript.leftHand.transform.position = new Vector3(leftHandPos.x, leftHandPos.y, leftHandPos.z + ZoffSet);

        Vector3 leftFootPos = bossScript.leftFoot.transform.position;
        
        bossScript.leftFoot.transform.position = new Vector3(leftFootPos.x, leftFootPos.y, leftFootPos.z + ZoffSet);

        Vector3 rightHandPos = bossScript.rightHand.transform.position;
        
        bossScript.rightHand.transform.position = new Vector3(rightHandPos.x, rightHandPos.y, rightHandPos.z + ZoffSet);

        Vector3 rightFootPos = bossScript.rightFoot.transform.position;
        
        bossScript.rightFoot.transform.position = new Vector3(rightFootPos.x, rightFootPos.y, rightFootPos.z + ZoffSet);

        Quaternion iRot = Quaternion.identity;
        // A 180-degree turn about z turns the head upside down.
        iRot.eulerAngles = new Vector3(0f, 0f, 180f);

        bossScript.head.transform.rotation = iRot;

        // As a trigger the head gets no collision response while it sits in the can; Update sets
        // it back on release.
        bossScript.head.collider.isTrigger = true;




        // The joint is added to the can itself, so the head stays held to the can until the break
        // limits are exceeded.
        canBossJoint = this.gameObject.AddComponent<FixedJoint>();

        canBossJoint.connectedBody = bossScript.head.rigidbody;

        // Until this coroutine sets the limits, and before isBossInCan lets Update zero them,
        // nothing here lets the joint break during the first second.
        StartCoroutine(DelayDestroyJoint(1f));
    }
    
    
    protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {
		base.ClickAction(iBeganPos, iCurrentPos);
		
		// Closing needs an open lid and no boss in the can. Every other click, including one on an
		// open can that holds the boss, runs the opening branch, which leaves the lid open.
		if (isLidOpen && !isBossInCan) {
            
            if (LidOn != null && LidOff != null && Trash != null) {
                
                if (LidOn.GetComponent<tk2dSprite>() != null) {
                    LidOn.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
                }
                
                if (LidOff.GetComponent<tk2dSprite>() != null) {
                    LidOff.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
                }
                
                if (Trash.GetComponent<tk2dSprite>() != null) {
                    Trash.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
                }

                isLidOpen = false;
                // The open-lid collider follows its sprite: off when it is hidden, on when it is
                // shown.
                LidOff.collider.enabled = false;
                GHTool.PlaySound(soundHeadIn, this.transform.position);
		    }
        } else if (LidOn != null && LidOff != null && Trash != null) {
            if (LidOn.GetComponent<tk2dSprite>() != null) {
                LidOn.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
            }
            
            if (LidOff.GetComponent<tk2dSprite>() != null) {
                LidOff.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
            }
            
            if (Trash.GetComponent<tk2dSprite>() != null) {
                Trash.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
            }

            isLidOpen = true;
            LidOff.collider.enabled = true;
            GHTool.PlaySound(soundHeadIn, this.transform.position);
        }
	}
	
	protected IEnumerator DelayDestroyJoint(float iInterval) {
		yield return new WaitForSeconds(iInterval);
		
		isBossInCan = true;
        // A limit of zero or less leaves the joint's break value unchanged, so the head then stays
        // until the boss dies.
        if (forceToBreakJoint > 0)
           canBossJoint.breakForce = forceToBreakJoint;

        if(torqueToBreakJoint > 0)
           canBossJoint.breakTorque =  torqueToBreakJoint;

    }

    public virtual void clickCan(){
        // Uses the can's own position for both points, so a click on the lid acts as a click on
        // the can.
        ClickAction(this.transform.position, this.transform.position);
    }

    private void SpawnBossHandler(BossID iBossID) {
            // Keeps bossScript pointing at the current boss after a respawn, since capture and
            // release both act through it.
            bossScript = PlayScene.instance.GetCurrentBoss();

    }
}
