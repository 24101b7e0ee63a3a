/*
 * Drives a thrown drill weapon. It hops toward the boss on a timer and keeps turning to face the
 * boss's head. When it strikes the head it may latch on, bore inward in timed steps, then fling
 * itself away and be destroyed. Update runs the hop and facing logic only while a Rigidbody exists
 * and drilling is false, so latching (which sets drilling and destroys the Rigidbody) shuts both
 * off. OnCollisionEnter starts the Drill coroutine, which starts DrillAnim for each step and ends
 * by calling DestroyWeapon, whose SelfDestruct coroutine removes the object after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class CerebralBoreSidewaysScript : WeaponScript
{
    //prefab
    public GameObject[] drillPSPrefab = new GameObject[2]; //index 0 is level 1, 1 is level 2 and Max level
    public GameObject[] drillFinishPSPrefab = new GameObject[2];//index 0 is level 1, 1 is level 2 and Max level
    public AudioClip drillSound;

    /// <summary>
    /// Minimum seconds between facing updates in Update.
    /// </summary>
    protected double updateTime = 0.02;
    //jump attack
    public float jumpTime = 1f;
    public float drillChange = 85f;
    /// <summary>
    /// Time of the last facing update, compared against updateTime.
    /// </summary>
    protected double timestamp;
    protected bool isGrounded = true;
    /// <summary>
    /// True means the boss head was last seen at a greater x and localScale.x has been negated. It
    /// picks the side of the horizontal hop and keeps the sprite flip from repeating every tick.
    /// </summary>
    protected bool directionflag = false;

    public int jumpFource = 500, jumpForwardForce = 500;
    public int jumpMultitude = 5;
    public int jumpShock = 1;
    
    public GameObject JumpPoint;
    protected double Jumptimestamp;
    /// <summary>
    /// -1 allows hops without limit; a positive value is decremented by Update.
    /// </summary>
    public int jumpCount = -1;
    public float bloodMultFactor = 1.4f;

    public GameObject body;
    public GameObject AttachRemainFish;
    public bool keepLooking = true;
    public bool drilling = false;
    public float timeBetweenDrills = 0.1f;
    public float bossHeadRadius = 0.32f;
    public Transform mouth;

    public int drillCount = 3;
    public float drillTime = 0.1f;

    protected BossScript boss;

    protected override void Awake()
    {
        base.Awake();
        // Stamping the hop timer here makes the first hop wait a full jumpTime after spawning.
        Jumptimestamp = Time.time;
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(SetLookAtBoss());
    }

    protected IEnumerator SetLookAtBoss()
    {
        // Facing is already on by default; after half a second this turns it on again and starts
        // the shake effect, which a head hit later switches off.
        yield return new WaitForSeconds(0.5f);
        keepLooking = true;
        GetComponent<AutoShakeScript>().shakeFlag = true;        
    }

    protected override void Update()
    {
        base.Update();

        if (rigidbody != null && !drilling)
        {
            // jump attack
            if (jumpCount > 0 || jumpCount == -1)
            {
                // With jumpTime 1 this check passes about once per second, and restamping
                // Jumptimestamp restarts the wait.
                if (Time.fixedTime - Jumptimestamp > jumpTime)
                {
                    Jumptimestamp = Time.time;

                    //make sure we have the boss
                    if (boss == null)
                        boss = PlayScene.instance.GetCurrentBoss();

                    // On the Spaceship stage the hop is a velocity change equal to the offset to
                    // the boss body, e.g. a body 4 units to the left adds 4 units per second
                    // leftward. Elsewhere it is a sideways push of jumpForwardForce toward the
                    // side directionflag picks, plus an upward push of jumpFource.
                    if (boss != null && PlayScene.instance.GetCurrentStageID() == StageID.Spaceship)
                    {
                        gameObject.GetComponent<Rigidbody>().AddForce(boss.body.transform.position - theTransform.position
                                                                    , ForceMode.VelocityChange);
                    }
                    else
                    {
                        if (directionflag)
                        {
                            gameObject.GetComponent<Rigidbody>().AddForce(jumpForwardForce, 0, 0);
                            gameObject.GetComponent<Rigidbody>().AddForce(0, jumpFource, 0);
                        }
                        else
                        {
                            gameObject.GetComponent<Rigidbody>().AddForce(-jumpForwardForce, 0, 0);
                            gameObject.GetComponent<Rigidbody>().AddForce(0, jumpFource, 0);
                        }
                    }
                }

                // This decrement runs on every frame that reaches this block, not only on frames
                // that hop, so a positive jumpCount runs out after that many Update frames; -1 is
                // never changed.
                if (jumpCount > 0)
                {
                    jumpCount--;
                }
            }

            // Look at boss
            if (keepLooking && Time.fixedTime - timestamp > updateTime)
            {
                timestamp = Time.time;
                // Any exception from looking up the boss or its head is swallowed, so the weapon
                // keeps its last facing for that tick.
                try
                {
                    Vector3 vector3 = PlayScene.instance.GetCurrentBoss().head.transform.position - transform.position;
                    // The sprite is mirrored only when the boss crosses to the other side relative
                    // to the flag, so the scale is negated once per crossing rather than on every
                    // update.
                    if (PlayScene.instance.GetCurrentBoss().head.transform.position.x > transform.position.x && directionflag == false)// Facing left
                    {
                        Vector3 localScale = transform.localScale;
                        localScale.x = localScale.x * -1;
                        transform.localScale = localScale;
                        directionflag = true;
                    }
                    else if (PlayScene.instance.GetCurrentBoss().head.transform.position.x < transform.position.x && directionflag == true)//Facing Right
                    {
                        Vector3 localScale = transform.localScale;
                        localScale.x = localScale.x * -1;
                        transform.localScale = localScale;
                        directionflag = false;
                    }

                    // The look rotation uses -z as up; zeroing x and y keeps only the z and w
                    // parts, so the weapon turns within the screen plane.
                    Quaternion q = Quaternion.LookRotation(vector3, new Vector3(0, 0, -1));
                    q.x = 0;
                    q.y = 0;
                    transform.rotation = q;
                }
                catch (System.Exception)
                {
                }

            }           
        }
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        float vsq = collision.relativeVelocity.sqrMagnitude;
        if (collision.gameObject.tag == "BodyPart")
        {	
            // Restamping on any body-part hit delays the next hop by a full jumpTime.
            Jumptimestamp = Time.time;

            SendBossDamage(collision);
            GHTool.PlaySound(collideBossSounds, transform.position);
            
            if (explosionPSOnBossPrefab != null)
            {
                Vector3 hitPos = (transform.position + collision.transform.position) / 2;
                hitPos.z = -0.7f;
                DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
            }

            float vertShift = 1;
            float horzShift = 0.3f;

            if (collision.gameObject.name == "head")
            {
                GetComponent<AutoShakeScript>().shakeFlag = false;

                // Random.Range(0, 100) yields 0–99, so drillChange 85 latches on 85 of the 100
                // values; otherwise the weapon only bounces off.
                if (Random.Range(0, 100) < drillChange)
                {
                    Transform tr = collision.gameObject.transform;
                    
                    Quaternion q = Quaternion.LookRotation(tr.position - theTransform.position, new Vector3(0, 0, -1));
                    q.x = 0;
                    q.y = 0;
                    theTransform.rotation = q;
                    // Snaps the weapon onto a circle of radius bossHeadRadius around the head
                    // center, along its current direction. It is then parented to the head so it
                    // follows the head's motion.
                    theTransform.position = tr.position + (theTransform.position - tr.position).normalized * bossHeadRadius;
                    theTransform.parent = collision.gameObject.transform;
                    drilling = true;
                    ResetDestroyTimer(7 );
                    // Removing the Rigidbody and DraggableObject stops physics and dragging; with
                    // drilling set, Update's hop and facing code no longer runs.
                    Destroy(rigidbody);
                    Destroy(GetComponent<DraggableObject>());
                    StartCoroutine(Drill(collision));
                }
            }
            else
            {
                vertShift = 0.5f;
                horzShift = 0.2f;
            }
        }
    }


    private IEnumerator Drill(Collision collision)
    {
        Transform bossHeadT = collision.gameObject.transform;
        
        // Each of the drillCount steps moves the weapon this far toward the head center. With
        // defaults (0.32 − 0.1) / 3 ≈ 0.073, so a local offset of 0.32 under a unit-scale head
        // goes 0.247, 0.173, 0.1, stopping 0.1 short of the center.
        float drillAmount = (bossHeadRadius - 0.1f) / drillCount;

        yield return new WaitForSeconds(drillTime);
        // One particle effect serves the whole sequence; it is spawned at the mouth and parented
        // to the head so it moves with it.
        GameObject drillPS = PlayScene.instance.InstantiateManagedGO(drillPSPrefab[weaponLevelInInt], mouth.position, theTransform.rotation);
        drillPS.transform.rotation = theTransform.rotation;
        drillPS.transform.parent = bossHeadT.transform;

        ParticleSystem[] ps = drillPS.GetComponentsInChildren<ParticleSystem>();
        
        for (int p = 0; p < drillCount; p++)
        {
            float localPosMag = theTransform.localPosition.magnitude;
            Vector3 newLocalPos = theTransform.localPosition.normalized * (localPosMag - drillAmount);
            // Keeping the original z shrinks only the in-plane distance.
            newLocalPos.z = theTransform.localPosition.z;

            if (drillSound != null) {
                GHTool.PlaySound(drillSound, theTransform.position);
            }
            foreach (ParticleSystem p1 in ps) {
                p1.enableEmission = true;
                p1.Play();
            }
            GetComponent<AutoShakeScript>().shakeFlag = true;
            StartCoroutine(DrillAnim(newLocalPos));
            // Each step emits for 40% of drillTime, then waits the other 60% plus 0.01 s before
            // dealing damage. With drillTime 0.1 and timeBetweenDrills 0.1 a step takes 0.21 s,
            // and three steps plus the first wait take about 0.73 s.
            yield return new WaitForSeconds(drillTime*0.4f);

            foreach (ParticleSystem p1 in ps) {
                // The rate compounds by bloodMultFactor after every step, so with 1.4 the second
                // step emits at 1.4 times and the third at 1.96 times the first step's rate.
                p1.emissionRate *= bloodMultFactor;
                p1.enableEmission = false;
            }
        
            yield return new WaitForSeconds(drillTime*0.6f + 0.01f);

            SendBossDamage(collision);
            // Snapping to the exact target gives each step its full depth even when DrillAnim has
            // not reached it.
            theTransform.localPosition = newLocalPos;
            GetComponent<AutoShakeScript>().shakeFlag = false;
            yield return new WaitForSeconds(timeBetweenDrills);
        }

        DestroyWeapon();
    }

    private  IEnumerator DrillAnim(Vector3 newLocalPos)
    {
        float timeSoFar = 0;
        float timeStep = 0.016666f;

        // Moves toward the target in fixed 1/60 s waits, blending by timeSoFar/drillTime, which
        // rises from 0. The loop runs while timeSoFar < drillTime − 0.1, so with the default
        // drillTime 0.1 it runs zero times and the snap in Drill does all the movement.
        while (timeSoFar < drillTime - 0.1f ) {
            yield return new WaitForSeconds(timeStep); //no matter what frame rate. smooth animation
            theTransform.localPosition = theTransform.localPosition + (newLocalPos - theTransform.localPosition) * (timeSoFar/drillTime);
            timeSoFar += timeStep;
        }
    }

    public override void DestroyWeapon()
    {
        StartCoroutine(SelfDestruct());
    }

    private IEnumerator SelfDestruct()
    {
        // After a drill the Rigidbody has already been destroyed, so no fling happens; otherwise
        // the weapon is flung left or right with equal chance.
        if (rigidbody != null) {
            if (Random.Range(0, 100) < 50) {
                GetComponent<Rigidbody>().AddForce(900f, 660f, 0);
            } else {
                GetComponent<Rigidbody>().AddForce(-900f, 660f, 0);                
            }
        }
        // As a trigger, the collider lets the weapon pass through everything during its last 1.5
        // seconds.
        GetComponent<Collider>().isTrigger = true;

        yield return new WaitForSeconds(1.5f);

        // Destroy the object
        Destroy(gameObject);
    }
}
