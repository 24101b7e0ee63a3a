/*
 * Drives a thrown fish-market item at the boss. Start picks a spawn point on a screen edge from
 * the camera aspect and precomputes a per-second velocity that reaches the boss head or body in
 * timeToThrowBack seconds. Update moves and spins the item until it has collided. OnTriggerEnter
 * then applies the type-specific hit: the item sticks, is eaten, or becomes a physics body, and
 * the boss is damaged. Crab and Fish hits start coroutines that keep moving the item with physics,
 * and OnCollisionEnter lets a landed Crab keep damaging body parts. The methods share the collided
 * flag and the cached boss transforms.
 */
using System;
using GHTools;
using UnityEngine;
using System.Collections;

public class FishMarketWeaponScript : MonoBehaviour
{
    public enum WeaponType
    {
        Starfish,
        SeaUrchin,
        Swordfish,
        Clam,
        Crab,
        Fish,
        Shrimp
    }

    public WeaponType weaponType;
    /// <summary>
    /// Flight time in seconds from the spawn point to the target; it divides the spawn offset to
    /// give differenceX and differenceY.
    /// </summary>
    public float timeToThrowBack = 0.3f;
    public GameObject HitPS;
    public AudioClip DizzySound;
    public AudioClip HitSound;
    /// <summary>
    /// Added to the spawn scale of the spinning types, then shrunk off over timeToThrowBack seconds
    /// during flight.
    /// </summary>
    protected float extraScale = 1;
    /// <summary>
    /// Side sign for Fish and Swordfish, either 1 or -1.
    /// </summary>
    protected float flip = 1f;

    protected BossScript boss;
    protected Transform bossHeadT;
    protected Transform bossBodyT;
    protected Transform theTransform;
    /// <summary>
    /// Once true, Update stops moving the item and OnTriggerEnter ignores further hits.
    /// </summary>
    protected bool collided = false;
    protected float differenceX = 0f;
    protected float differenceY = 0f;
    /// <summary>
    /// Derived from the horizontal offset at spawn, not from a random draw.
    /// </summary>
    protected float randomForce = 0f;

    protected virtual void Start()
    {
        boss = PlayScene.instance.GetBoss();
        theTransform = transform;
        theTransform.parent = PlayScene.instance.GetCurrentStage().transform;
        bossBodyT = PlayScene.instance.GetBossBodyTransform();
        bossHeadT = PlayScene.instance.GetBossHeadTransform();
        float aspect = PlayScene.instance.mainCamera.aspect;

        if (weaponType == WeaponType.Starfish || weaponType == WeaponType.Clam || weaponType == WeaponType.SeaUrchin || weaponType == WeaponType.Shrimp || weaponType == WeaponType.Crab)
        {
            // Integer Range excludes its upper bound, so side is 1, 2 or 3.
            int side = UnityEngine.Random.Range(1,4);
           if (side == 1)
               theTransform.position = new Vector3(-aspect, UnityEngine.Random.Range(-1f, 1f), -0.54f); //left
           else if (side == 2)
               theTransform.position = new Vector3(aspect * UnityEngine.Random.Range(-1f, 1f), -1f, -0.54f); //bottom
            if(side == 3)
                theTransform.position = new Vector3(aspect, UnityEngine.Random.Range(-1f, 1f), -0.54f); //right

            theTransform.localScale +=  Vector3.one * extraScale;

           // Velocity in units per second. For example, spawning at x = -1.5 with the head at x =
           // 0 and timeToThrowBack 0.3 gives 5 units per second. The head position is sampled only
           // here, so a moving head is not tracked.
           differenceX = (bossHeadT.position.x - theTransform.position.x) / timeToThrowBack;
           differenceY = (bossHeadT.position.y - theTransform.position.y) / timeToThrowBack;

           // The same offset of 1.5 gives an impulse of 150. Its sign sends Crab and Clam hits,
           // and the pushed head, in the direction of flight.
           randomForce = (bossHeadT.position.x - theTransform.position.x) * 100;
        }
        else if (weaponType == WeaponType.Fish) 
        {
            // Range(0,2) returns 0 or 1, so flip is 1 or -1.
            flip = 1 - UnityEngine.Random.Range(0,2) * 2;
            theTransform.localScale = new Vector3(0.4f, 0.4f, 1f);           
            // With flip -1 every axis of the scale becomes negative, giving (-0.4, -0.4, -1).
            theTransform.localScale *= flip;
            // A flip of 1 spawns at the right edge and -1 at the left, matching the mirrored
            // sprite.
            theTransform.position = new Vector3(flip*aspect, UnityEngine.Random.Range(-1f, 1f), -0.54f);
            differenceX = (bossBodyT.position.x - theTransform.position.x) / timeToThrowBack;
            differenceY = (bossBodyT.position.y - theTransform.position.y) / timeToThrowBack;
        }
        else if (weaponType == WeaponType.Swordfish)
        {

            flip = 1 - UnityEngine.Random.Range(0,2) * 2;
            theTransform.position = new Vector3(flip * aspect, UnityEngine.Random.Range(-1f, 1f), -0.48f);
            theTransform.localScale = new Vector3(0.7f*flip, 0.7f, 1f);
            differenceX = (bossBodyT.position.x - theTransform.position.x) / timeToThrowBack;
            differenceY = (bossBodyT.position.y - theTransform.position.y) / timeToThrowBack;

            // Points the swordfish at the body. Zeroing x and y leaves only the z component of the
            // quaternion, so it turns in the screen plane.
            Quaternion quater = Quaternion.LookRotation(bossBodyT.position - theTransform.position);
            quater.x = 0;
            quater.y = 0;
            theTransform.rotation = quater;
        }
        gameObject.AddComponent<destroyThisTimed>().destroyTime = 10f;

    }

    protected virtual void Update()
    {
       float deltaTime = Time.deltaTime;
        if (!collided && boss != null)
        {
            if (weaponType == WeaponType.Starfish || weaponType == WeaponType.SeaUrchin || weaponType == WeaponType.Clam || weaponType == WeaponType.Crab || weaponType == WeaponType.Shrimp)
            {
                // Spins one full turn per second.
                theTransform.Rotate (Vector3.forward * 360 * deltaTime);
                theTransform.position += new Vector3(differenceX*deltaTime, differenceY*deltaTime, 0);
                // Shrinks at extraScale/timeToThrowBack per second, so with extraScale 1 and 0.3 s
                // the added size is gone at about the time of arrival. It stops once x drops to
                // 0.5.
                if (theTransform.localScale.x > 0.5f)
                    theTransform.localScale -= new Vector3(extraScale/timeToThrowBack*deltaTime, extraScale/timeToThrowBack*deltaTime,0);
            }
            else if (weaponType == WeaponType.Swordfish || weaponType == WeaponType.Fish)
            {
                theTransform.position += new Vector3(differenceX*deltaTime, differenceY*deltaTime, 0);
                if (weaponType == WeaponType.Fish)
                {
                    theTransform.Rotate(new Vector3(0,0,360*deltaTime));
                }
            }
        }
    }

    protected virtual void OnTriggerEnter(Collider _collider)
    {
        // Only the first body-part hit counts, and only while a boss exists.
        if (!collided && boss != null && _collider.gameObject.tag == GHConst.TAG_BODY_PART)
        {
            // Transforms are fetched again because the boss parts may have changed since Start.
            bossBodyT = PlayScene.instance.GetBossBodyTransform();
            bossHeadT = PlayScene.instance.GetBossHeadTransform();
            // A Starfish sticks only to the head. On any other body part no branch below matches
            // and collided stays false, but the boss is still damaged at the end.
            if (weaponType == WeaponType.Starfish && _collider.gameObject == PlayScene.instance.GetBossHeadTransform().gameObject)
            {
                if (HitPS != null)
                    PlayScene.instance.InstantiateManagedGO(HitPS, theTransform.position, Quaternion.identity);
                if (HitSound != null)
                    GHTool.PlaySound(HitSound);
                // The offset adds -0.54 to the head z and jitters x and y by up to 0.1, so several
                // starfish do not overlap exactly.
                theTransform.position = bossHeadT.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), -0.54f);
                // Parenting makes the starfish follow the head from now on.
                theTransform.parent = bossHeadT;
                collided = true;
            }
            else if (weaponType == WeaponType.SeaUrchin)
            {
                if (HitPS != null)
                    PlayScene.instance.InstantiateManagedGO(HitPS, theTransform.position, Quaternion.identity);
                if (HitSound != null)
                    GHTool.PlaySound(HitSound);
                // Resetting the scale discards whatever in-flight shrink was left before the
                // urchin is parented to the part it hit.
                theTransform.localScale = Vector3.one;
                theTransform.parent = _collider.gameObject.transform;
                collided = true;
            }
            else if (weaponType == WeaponType.Swordfish)
            {
                if (HitPS != null)
                    PlayScene.instance.InstantiateManagedGO(HitPS, theTransform.position, Quaternion.identity);
                if (HitSound != null)
                    GHTool.PlaySound(HitSound);
                theTransform.parent = _collider.gameObject.transform;
                collided = true;
            }
            else if (weaponType == WeaponType.Shrimp)
            {
                if (HitPS != null)
                    PlayScene.instance.InstantiateManagedGO(HitPS, theTransform.position, Quaternion.identity);
                if (HitSound != null)
                    GHTool.PlaySound(HitSound);
                // The shrimp is eaten: the boss grows and chews, then the item is removed. Destroy
                // is deferred to the end of the frame, so the damage call below still runs.
                if (boss != null) {
                    boss.MakeBossFat (40);
                    boss.PlayChewingAction (3);
                }
                Destroy(gameObject);
            }
            else if (weaponType == WeaponType.Crab || weaponType == WeaponType.Fish)
            {
                theTransform.localScale = new Vector3(0.4f, 0.4f, 1f);
                gameObject.AddComponent<Rigidbody>();
                // Turning off the trigger makes the item collide physically. After that, contacts
                // arrive through OnCollisionEnter instead.
                gameObject.collider.isTrigger =  false;
                // Keeps the item in the screen plane and lets it rotate only about z.
                rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
                rigidbody.mass = 5;
                rigidbody.angularDrag = 1;
                collided = true;
                if (weaponType == WeaponType.Crab)
                {
                    rigidbody.AddForce(randomForce,200,0, ForceMode.Impulse);
                    // The head receives the same horizontal impulse, so boss and crab are pushed
                    // the same way.
                    bossHeadT.gameObject.rigidbody.AddForce(randomForce,0,0,ForceMode.Impulse);
                }
                else if (weaponType == WeaponType.Fish)
                {
                    // The impulse sign is opposite to flip. A fish spawned at the right (flip 1)
                    // gets -200 and keeps travelling left.
                    rigidbody.AddForce(200*-flip,200,0, ForceMode.Impulse);
                    bossHeadT.gameObject.rigidbody.AddForce(200*-flip,0,0,ForceMode.Impulse);
                    StartCoroutine(fishFlop());
                    if (HitPS != null)
                        PlayScene.instance.InstantiateManagedGO(HitPS, theTransform.position, Quaternion.identity);
                    if (HitSound != null)
                        GHTool.PlaySound(HitSound);
                }

                if (weaponType == WeaponType.Crab)
                    StartCoroutine(AttackCrab());

            }
            else if (weaponType == WeaponType.Clam)
            {
                theTransform.localScale = Vector3.one;
                gameObject.AddComponent<Rigidbody>();
                rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
                rigidbody.mass = 5;
                rigidbody.AddForce(randomForce,200,0, ForceMode.Impulse);
                bossHeadT.gameObject.rigidbody.AddForce(randomForce,0,0,ForceMode.Impulse);
                collided = true;

                GameObject HitPS_0;
                HitPS_0 = null;

                if (HitPS != null)
                    HitPS_0 = Instantiate(HitPS, bossHeadT.position + new Vector3(0,0.3f,0), Quaternion.identity) as GameObject;
                if (HitPS_0 != null)
                    HitPS_0.transform.parent = bossHeadT;
                if (HitSound != null)
                    GHTool.PlaySound(HitSound, theTransform.position);
                if (DizzySound != null)
                    GHTool.PlaySound(DizzySound, theTransform.position);
                if (boss != null)
                    boss.PlayDizzyAction();
            }
            // Runs for every body-part trigger that passed the check above, whichever branch ran.
            PlayScene.instance.GetBoss().AttackBoss(20, 10, WoundID.None, WeaponID.None, null);
        }
    }

    protected virtual void OnCollisionEnter (Collision iCollision)
    {
        if (boss != null)
        {
            // Only applies to a Crab, which collides physically once its trigger is turned off.
            // Each contact with a body part deals a small cut.
            if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART && weaponType == WeaponType.Crab)
            {
                PlayScene.instance.GetBoss().AttackBoss(5, 1, WoundID.Cut, WeaponID.None, iCollision.gameObject.GetComponent<BodyPart>());
                if (HitPS != null)
                    PlayScene.instance.InstantiateManagedGO(HitPS, theTransform.position, Quaternion.identity);
                if (HitSound != null)
                    GHTool.PlaySound(HitSound);
            }
        }
    }

    /// <summary>
    /// Every two seconds, while the object is active, the fish hops with an upward impulse of 100,
    /// spins with a torque of ±10 about z chosen at random, and replays the hit sound.
    /// </summary>
    protected IEnumerator fishFlop()
    {
        while(gameObject.active)
        {
            yield return new WaitForSeconds(2);
            gameObject.rigidbody.AddForce(0,100,0, ForceMode.Impulse);
            int randomNum = UnityEngine.Random.Range(0,2);
            if (randomNum == 0)
                rigidbody.AddTorque(new Vector3(0,0,10));
            else 
                rigidbody.AddTorque(new Vector3(0,0,-10));
            if (HitSound != null)
                GHTool.PlaySound(HitSound);
            yield return null;
        }
    }

   

    protected IEnumerator AttackCrab()
    {
        // Seconds between facing updates.
        double updateTime = 0.02; //check for better location
        double timestamp = 0; //time of lastt check
        bool directionflag = false; //false for left, true for right

        // Seconds between jumps. The jump forces use the default continuous force mode, unlike the
        // impulses on hit.
        float jumpTime = 1.0f;
        double Jumptimestamp = 0;
        int jumpFource = 500; //jump height constant
        int jumpForwardForce = 500;

        // -1 means jump without limit, a positive value counts down the remaining jumps, and 0
        // stops jumping. It starts at -1 and is never set positive here, so the crab jumps every
        // jumpTime seconds for as long as it is active.
        int jumpCount = -1;

        bool keepLooking = true;

        while(gameObject.active)
        {
            // Fetched every frame so the crab follows the current boss parts.
            bossBodyT = PlayScene.instance.GetBossBodyTransform();
            bossHeadT = PlayScene.instance.GetBossHeadTransform();

            /// jump
           if (jumpCount > 0 || jumpCount == -1) {
                if (Time.fixedTime - Jumptimestamp > jumpTime) {
                    Jumptimestamp = Time.time;
    
                    // Jumps forward in the facing direction, to the right when directionflag is
                    // true, together with an upward push.
                    if (directionflag == true) {
                        gameObject.GetComponent<Rigidbody> ().AddForce (jumpForwardForce, 0, 0);
                        gameObject.GetComponent<Rigidbody> ().AddForce (0, jumpFource, 0);
                    } else {
                        gameObject.GetComponent<Rigidbody> ().AddForce (-jumpForwardForce, 0, 0);
                        gameObject.GetComponent<Rigidbody> ().AddForce (0, jumpFource, 0);
                    }
                }
                if (jumpCount > 0)
                    jumpCount -- ;
            }


           if (keepLooking && Time.fixedTime - timestamp > updateTime) 
            {
                timestamp = Time.time;
                
                Vector3 bossPosition = bossHeadT.position - theTransform.position;
                // When the head crosses to the other side, the x scale is mirrored once and
                // directionflag records the new facing. Mirroring only on a change keeps the
                // sprite from flipping every check.
                if (bossHeadT.position.x > theTransform.position.x && directionflag == false) { //rotate body parts
                    Vector3 scale = theTransform.localScale;
                    scale.x *= -1f;
                    theTransform.localScale = scale;
                    directionflag = true;
                }
                else if (bossHeadT.position.x < theTransform.position.x && directionflag == true) {
                    Vector3 scale = theTransform.localScale;
                    scale.x *= -1f;
                    theTransform.localScale = scale;
                    directionflag = false;
                }

                // Turns toward the head with -z as up. Zeroing x and y keeps only the screen-plane
                // twist, as in the swordfish aim.
                Quaternion rotation = Quaternion.LookRotation(bossPosition, new Vector3(0,0,-1));
                rotation.x = 0;
                rotation.y = 0;
                theTransform.rotation = rotation;

            }
            yield return null; 
        }
    }
}
