/*
 * Drives a homing rocket that first wanders between random points near the top of the camera view
 * and then, after a random 10 to 15 seconds by default, homes on the boss body. Start caches the
 * camera and starts both timers. The coroutines refresh randomPos and then clear isSeekingRandom,
 * and Update pushes the rigidbody toward whichever target is current. A hit on a body part other
 * than the head can sever a limb before the base collision handling runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiRocketBulletScript : ArrowWeaponScript
{
    protected Vector3 randomPos;
	
	private Rigidbody thePhysics;

    private Transform cameraT;
    private float cameraAspect;

    private Transform bossBodyT;
	
	public float randomYRange = 0.3f;
    public float randomXRange = 1.5f;

    public float minTimeInRandom = 10f;
    public float maxTimeInRandom = 15f;
    public float switchRandomPosTime = 1.5f;

    protected bool isSeekingRandom = true;
    public float[] chanceToSeverLimbsOnHit = new float[2];
	// Use this for initialization
	protected override void Start ()
	{
		StartCoroutine("AutoDestoryGameObject");
		GHTool.PlaySound(creationSounds, transform.position);
        GetComponent<AudioRepeatScript>().StartLoop();
		
		transform.parent = PlayScene.instance.GetCurrentStage().transform;
		
		thePhysics = gameObject.rigidbody;
		
        cameraT = PlayScene.instance.mainCamera.transform;
        // Aspect times orthographic size is half the visible width, and it sets the horizontal
        // range for random targets.
        cameraAspect = PlayScene.instance.mainCamera.aspect * PlayScene.instance.mainCamera.orthographicSize;

        SeekToRandomPosition();
        StartCoroutine(changeRandomPos(switchRandomPosTime));

        StartCoroutine(WaitAndSeekToBoss(UnityEngine.Random.Range(minTimeInRandom, maxTimeInRandom)));

	}

    protected override void OnCollisionEnter(Collision iCollision)
    {
        // Random.value is compared with the chance for this level, so a chance of 0 never severs
        // anything; heads are left out by name.
        if (GameModel.IsRatedR() 
            && UnityEngine.Random.value < chanceToSeverLimbsOnHit[weaponLevelInInt] && iCollision.gameObject.tag == GHConst.TAG_BODY_PART
            && !iCollision.gameObject.name.Contains("head"))
        {
            PlayScene.instance.GetBoss().SeverBossLimb(iCollision.gameObject);
        }

        base.OnCollisionEnter(iCollision);
    }

    protected void SeekToRandomPosition()
    {
        Vector3 cameraPos = cameraT.position;
        // The target's x lies within half a view width of the camera, its y is 0.5 to 1 above the
        // camera centre, and its z is 0.
        randomPos = new Vector3(UnityEngine.Random.Range(-cameraAspect, cameraAspect) + cameraPos.x,
                UnityEngine.Random.Range(0.5f, 1f) + cameraPos.y,
                0f);
    }

    protected IEnumerator changeRandomPos(float waitSeconds)
    {
        // isSeekingRandom is checked only after each wait, so the loop ends on the first pass
        // after WaitAndSeekToBoss has cleared it.
        while (isSeekingRandom)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(waitSeconds, waitSeconds+0.2f));
            SeekToRandomPosition();
        }
    }

    protected IEnumerator WaitAndSeekToBoss(float waitSeconds)
    {
        yield return new WaitForSeconds(waitSeconds);
        isSeekingRandom = false;
    }

	/// <summary>
	/// Overridden. Do some seeking stuffs
	/// </summary>
	protected override void Update()
	{
        // The boss transform is looked up every frame until it is found; without it the rocket
        // gets no homing force.
        if (bossBodyT == null)
        {
            bossBodyT = PlayScene.instance.GetBossBodyTransform();
        }

        if (bossBodyT == null)
        {
            return;
        }


        Vector3 seekedPosition;
        if (isSeekingRandom)
        {
            seekedPosition = randomPos;
        }
        else
        {
            seekedPosition = bossBodyT.position;
        }

        if (homingEnabled && thePhysics != null)
        {
            // move to target
            float finalHomingForce = homingForce * Time.deltaTime * thePhysics.mass;

            // Multiplying the force by mass cancels mass out of the resulting acceleration.
            thePhysics.AddForce((seekedPosition - theTransform.position).normalized * finalHomingForce, ForceMode.Force);
            if (thePhysics.velocity != Vector3.zero)
            {
                // make it look at where it's moving
                Quaternion rot = Quaternion.LookRotation(thePhysics.velocity, new Vector3(0,0,-1));
                // Zeroing the x and y components keeps only the turn about the z axis, so the
                // rocket turns within the screen plane.
                rot.x = 0;
                rot.y = 0;
                theTransform.rotation = Quaternion.Slerp(theTransform.rotation, rot, Time.deltaTime * homingRotateSpeed);
            }
            
            // limit velocity
            if (thePhysics.velocity.magnitude > homingMaximumSpeed)
            {
                thePhysics.velocity = thePhysics.velocity.normalized * homingMaximumSpeed;
            }
        }
	}

	
}
