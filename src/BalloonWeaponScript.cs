/*
 * Ties a balloon to the boss. If the boss is alive, Start aims at the nearest boss body part, then
 * looks for a body-part collider right at bossJoint and pins bossJoint to it with a
 * ConfigurableJoint. Each frame the balloon gets an upward impulse that is four times stronger
 * while attached. Attachments are counted per body part in a static array shared by every
 * instance; once all six parts carry a balloon and Objective69 is showing, the objective
 * completes, and OnDestroy undoes the count. The balloon pops after a randomized delay, and
 * attached limbs may be severed on attach or on boss death and later reattached.
 */
using UnityEngine;
using System.Collections;

public class BalloonWeaponScript : WeaponScript 
{
	public GameObject		balloon;
	public GameObject		stringPrefab;
	public GameObject		bossJoint;
	
	protected BossScript	boss;
	/// <summary>
	/// Upward force per second applied in Update; it swaps between the two values below as the
	/// balloon attaches and detaches.
	/// </summary>
	protected float 		balloonForce;
	protected float			balloonForceWhenNotAttached	= 600.0f;
	protected float			balloonForceWhenAttached	= 2400.0f;
	protected ConfigurableJoint configJoint;

    public float            autoPopTime = 20.0f;

    private float              chanceToSeverLimbOnKill = 0.4f;
    private float              chanceToSeverLimbOnAttach = 0.08f;
    private float              timeToReattachLimb = 10.0f;
    protected bool             limbSevered;
    private bool ReattachWhenDestroyed;
    private bool destroyDelegateAlreadyCalled = false;
    private Collider contactedCollider;
    /// <summary>
    /// Live balloon counts per part: 0 head, 1 rightHand, 2 rightFoot, 3 leftHand, 4 leftFoot, 5
    /// body. The array is static, so every instance shares it.
    /// </summary>
    protected static int[] balloonsOnBodyParts = new int[6];

    //--------------------------------------------------------
    // Start
    //--------------------------------------------------------
	protected override void Start()
	{
		base.Start();
		balloonForce = this.balloonForceWhenNotAttached;

        if (balloon != null)
        {
            balloon.GetComponent<WeaponScript>().InitWeaponScript(this.transform.position, this.weaponLevelInInt);
        }

        if(boss == null)
		{
			boss = PlayScene.instance.GetBoss();
		}
        if (!boss.IsBossDead())
        {
            Collider[] colliders = Physics.OverlapSphere(this.transform.position, 1.0f);
            // boss.body is the fallback when no tagged collider lies within one unit. Starting the
            // best distance at 1000 lets any such collider replace it.
            BodyPart bodyPart = boss.body;
            float bestSquareDistance = 1000.0f;
            foreach (Collider col in colliders)
            {
                if (!col)
                {
                    continue;
                }
                if (col.gameObject.tag == GHConst.TAG_BODY_PART)
                {
                    if ((transform.position - col.transform.position).sqrMagnitude < bestSquareDistance)
                    {
                        bestSquareDistance = (transform.position - col.transform.position).sqrMagnitude;
                        bodyPart = col.GetComponent<BodyPart>();
                    }
                }
            } // next collider

            // Returning here skips the joint, the auto-pop coroutine and the boss-death
            // subscription.
            if (bodyPart == null)
            {
                return;
            }

            // The weapon is rotated toward the part only within one unit (squared distance under
            // 1.0) and only when a stringPrefab is set.
            if ((this.transform.position - bodyPart.transform.position).sqrMagnitude < 1.0f &&
                stringPrefab != null)
            {
                Quaternion quat = Quaternion.identity;
                if (boss != null)
                {
                    quat = Quaternion.LookRotation(bodyPart.transform.position - transform.localPosition, new Vector3(0, 0, 1));
                    // Zeroing x and y keeps only the turn about the Z axis from the look rotation.
                    quat.x = 0;
                    quat.y = 0;
                    transform.rotation = quat;

                }
            }
        }
		
        

        // A tiny 0.05 probe at bossJoint's x and y but at the boss body's depth, so the match does
        // not depend on the joint's z; the first tagged collider found wins.
        Collider[] colliders2 = Physics.OverlapSphere(new Vector3(bossJoint.transform.position.x, bossJoint.transform.position.y, boss.body.transform.position.z), 0.05f);
        bool contacted = false;
        contactedCollider = null;
        // FIND bodyPart's collider
        foreach (Collider col in colliders2)
        {
            if (!col)
            {
                continue;
            }
            if (col.gameObject.tag == GHConst.TAG_BODY_PART)
            {
                contacted = true;
                contactedCollider = col;
                break;
            }
        } // next collider
		
		if( contacted && !boss.IsBossDead() )
		{
            // Names outside these six leave the counts unchanged. OnDestroy checks the same names,
            // so the counts stay balanced.
            if (contactedCollider.gameObject.name == "head")
            {
                print("HEAD");
                ++balloonsOnBodyParts[0];
            }
            else if (contactedCollider.gameObject.name == "rightHand")
            {
                print("RIGHT HAND");
                ++balloonsOnBodyParts[1];
            }
            else if (contactedCollider.gameObject.name == "rightFoot")
            {
                print("RIGHT FOOT");
                ++balloonsOnBodyParts[2];
            }
            else if (contactedCollider.gameObject.name == "leftHand")
            {
                print("LEFT HAND");
                ++balloonsOnBodyParts[3];
            }
            else if (contactedCollider.gameObject.name == "leftFoot")
            {
                print("LEFT FOOT");
                ++balloonsOnBodyParts[4];
            }
            else if (contactedCollider.gameObject.name == "body")
            {
                print("BODY");
                ++balloonsOnBodyParts[5];
            }

            // Complete only when every one of the six slots holds at least one balloon at the same
            // time.
            bool complete = true;
            for (int i = 0; i < balloonsOnBodyParts.Length; i++)
            {
                if (balloonsOnBodyParts[i] <= 0)
                {
                    complete = false;
                    break;
                }
            }
            if (complete && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective69).objectiveState == ObjectiveState.Showing)
            {
                GameModel.instance.CompleteObjective(ObjectiveID.Objective69);
            }

			// Translation and X/Y rotation are locked and Z rotation is left free, so the balloon
			// hangs from the part yet can swing in the screen plane.
			configJoint						= bossJoint.AddComponent<ConfigurableJoint>();
			configJoint.xMotion				= ConfigurableJointMotion.Locked;
			configJoint.yMotion				= ConfigurableJointMotion.Locked;
			configJoint.zMotion				= ConfigurableJointMotion.Locked;
			configJoint.angularXMotion		= ConfigurableJointMotion.Locked;
			configJoint.angularYMotion		= ConfigurableJointMotion.Locked;
			configJoint.angularZMotion		= ConfigurableJointMotion.Free;
			configJoint.connectedBody		= contactedCollider.rigidbody;
			balloonForce					= balloonForceWhenAttached;
            this.transform.position = new Vector3(transform.position.x, transform.position.y, -0.48f);

            // In rated-R play, an 8% roll severs the part if that limb is not already severed.
            // ReattachWhenDestroyed makes OnDestroy put it back, and TimedReattachLimb does so
            // after ten seconds.
            if ( GameModel.IsRatedR() && Random.value < chanceToSeverLimbOnAttach && !boss.IsLimbSevered( contactedCollider.GetComponent<BodyPart>().bodyPartType))
            {
                ReattachWhenDestroyed = true;
                SeverAttachedLimb();
                StartCoroutine(TimedReattachLimb());
            }
		}
		else
		{
			contactedCollider = null;
			DetachBalloon();
		}

        StartCoroutine(AutoPopBalloon());

        //  check to see if it severs limb when the boss dies
        BossScript.bossDeathDelegate += bossDeathHandler;
	}

    //--------------------------------------------------------
    // Update
    //--------------------------------------------------------
	protected override void Update()
	{
		base.Update();
		if(boss == null)
		{
			boss = PlayScene.instance.GetBoss();
		}
		if (balloon != null)
		{
			// The impulse is scaled by deltaTime, so the push per second matches balloonForce at
			// any frame rate; attached, at 60 frames per second, that is 40 per frame.
			balloon.rigidbody.AddForce(Vector3.up * balloonForce * Time.deltaTime, ForceMode.Impulse);
		}
		// A joint left with no connected body frees the balloon.
		if (configJoint != null && configJoint.connectedBody == null)
		{
			DetachBalloon();
		}
	}

    //--------------------------------------------------------
    // DetachBalloon
    //--------------------------------------------------------
	public void DetachBalloon()
	{
		// Making the balloon's collider a trigger stops it from colliding physically as it floats
		// off.
		balloon.collider.isTrigger = true;
		isDestroied = true;
		
		if( destroyWeaponDelegate != null )
		{
            // Recorded so OnDestroy does not notify the listener a second time.
            destroyDelegateAlreadyCalled = true;
			destroyWeaponDelegate(this);
		}
		
		if (configJoint != null)
		{
			Destroy(configJoint);
		}
		
		// The balloon starts rising from rest under the weaker unattached force.
		balloon.rigidbody.velocity = Vector3.zero;
		balloonForce = this.balloonForceWhenNotAttached;
	}

    //--------------------------------------------------------
    // OnDestroy
    //--------------------------------------------------------
    protected override void OnDestroy()
    {
        if (ReattachWhenDestroyed)
        {
            // Reattaches a limb severed on attach, as long as the joint still holds a connected
            // body.
            if (configJoint != null && configJoint.connectedBody != null)
            {
                boss.AttachBossLimbs(configJoint.connectedBody.GetComponent<BodyPart>());
            }
        }

        // Balances the count made in Start. contactedCollider is cleared in Start when no count
        // was made.
        if (contactedCollider != null)
        {
            if (contactedCollider.gameObject.name == "head")
            {
                print("Destroy HEAD");
                --balloonsOnBodyParts[0];
            }
            else if (contactedCollider.gameObject.name == "rightHand")
            {
                print("Destroy RIGHT HAND");
                --balloonsOnBodyParts[1];
            }
            else if (contactedCollider.gameObject.name == "rightFoot")
            {
                print("Destroy RIGHT FOOT");
                --balloonsOnBodyParts[2];
            }
            else if (contactedCollider.gameObject.name == "leftHand")
            {
                print("Destroy LEFT HAND");
                --balloonsOnBodyParts[3];
            }
            else if (contactedCollider.gameObject.name == "leftFoot")
            {
                print("Destroy LEFT FOOT");
                --balloonsOnBodyParts[4];
            }
            else if (contactedCollider.gameObject.name == "body")
            {
                print("Destroy BODY");
                --balloonsOnBodyParts[5];
            }
        }

        if (!destroyDelegateAlreadyCalled && destroyWeaponDelegate != null)
        {
            destroyWeaponDelegate(this);
        }

        // The delegate is static, so unsubscribing stops it from calling this destroyed instance.
        BossScript.bossDeathDelegate -= bossDeathHandler;
    }

    //--------------------------------------------------------
    // AutoPopBalloon
    //--------------------------------------------------------
    protected IEnumerator AutoPopBalloon()
    {
        // The delay varies by plus or minus twenty percent; with autoPopTime 20, the pop comes
        // between 16 and 24 seconds.
        yield return new WaitForSeconds(autoPopTime * Random.Range(0.8f, 1.2f));
        if (balloon != null)
        {
            balloon.GetComponent<WeaponScript>().DoExplosion(balloon.transform.position);
        }
    }

    //--------------------------------------------------------
    // TimedReattachLimb
    //--------------------------------------------------------
    protected IEnumerator TimedReattachLimb()
    {
        yield return new WaitForSeconds(timeToReattachLimb);
        // Only a part still joined after ten seconds is reattached.
        if (configJoint != null && configJoint.connectedBody != null)
        {
            boss.AttachBossLimbs(configJoint.connectedBody.GetComponent<BodyPart>());
        }
    }

    //--------------------------------------------------------
    // SeverAttachedLimb
    //--------------------------------------------------------
    private void SeverAttachedLimb()
    {
        if (!GameModel.IsRatedR() || configJoint == null || configJoint.connectedBody == null)
        {
            return;
        }

        BodyPart bodyPart = configJoint.connectedBody.GetComponent<BodyPart>();

        // limbSevered limits each instance to one sever, and a part of type Body is never severed
        // here.
        if (!limbSevered && bodyPart != null && bodyPart.bodyPartType != BodyPartType.Body)
        {
            limbSevered = true;
            boss.SeverBossLimb(bodyPart.bodyPartType, true);
        }
    }

    //--------------------------------------------------------
    // Callbacks
    //--------------------------------------------------------
    protected void bossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart)
    {
        // The parameters are ignored; a 40% roll in rated-R play severs whatever limb this balloon
        // holds.
        if (GameModel.IsRatedR() && Random.value < chanceToSeverLimbOnKill)
        {
            SeverAttachedLimb();
        }
    }
}
