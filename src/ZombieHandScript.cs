/*
 * Drives a pair of zombie hands that rise to claw boss body parts or snatch liquor bottles that
 * enter its trigger. Each claw hit, reported by the claws' ZombieHandWeaponScript, raises
 * hitCount. Past maxHitCount a small random chance locks the boss, pulls it down, buries it for
 * ten seconds and then lets it escape. hasCollidedBoss gives a random cooldown between attacks,
 * isDrinking keeps one rise running at a time, and canGrabBoss stops a second burial from starting
 * during the first.
 */
using UnityEngine;
using System.Collections;

public class ZombieHandScript : StageObjectScript {

    /// <summary>
    /// Set when an attack starts and cleared by RunHitCoolDownTimer, so at most one attack starts
    /// per cooldown.
    /// </summary>
    public bool hasCollidedBoss;
    public GameObject zombieHands;
    public float triggerCoolDownTime = 5f;
    public GameObject zombieHandImage;
    public GameObject zombieClaws;

    public float jumpHeight = 0.5f;
    public bool activateTriggerStay = true;

    Vector3 initPos = Vector3.zero;

    public bool canAttack = true;

    public GameObject zombieHold;
    public int hitCount;
    public int maxHitCount = 10;
    public bool canGrabBoss = true;
	public float buryDistance = 0.8f;

    public float buryTime = 3f;
    public int burySteps = 20;
    public GameObject buriedBossPS;
    public GameObject BossEscapePS;

    Vector3 holdPos = Vector3.zero;

    /// <summary>
    /// Empty body: the base Awake does not run for this object.
    /// </summary>
    protected override void Awake() {
    }
    protected override void Start() {
        ZombieHandWeaponScript weaponScript = zombieClaws.GetComponent<ZombieHandWeaponScript>();
        // Plain assignment replaces any earlier handler on the claws, so each claw hit reaches
        // RegisterHitHandler alone.
        weaponScript.registerHit = new ZombieHandWeaponScript.RegisterHit(this.RegisterHitHandler);
        holdPos = zombieHold.gameObject.transform.position;
    }
    public void OnTriggerEnter(Collider iCollider) {
        // An attack also sets isDrinking, so the same contact cannot start a drink below; a drink
        // in turn blocks attacks until its rise ends.
        if (iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollidedBoss && canAttack && !isDrinking) {

            hasCollidedBoss = true;

            StopCoroutine("RunHitCoolDownTimer");
            StartCoroutine(RunHitCoolDownTimer());

            isDrinking = true;
                        
            DoZombieAttack(iCollider);
        }
        if (iCollider.gameObject.GetComponent<WeaponScript>() &&
            iCollider.gameObject.GetComponent<WeaponScript>().weaponID == WeaponID.LiquorBottles && !isDrinking) {

            isDrinking = true;

            DoZombieDrink(iCollider);

        }

        // While attacks are off, the hands are moved to x = -50 on every contact.
        if (!canAttack) {
            Vector3 zombieHandsOff = zombieHands.gameObject.transform.position;
            zombieHandsOff.x = -50f;

            zombieHands.gameObject.transform.position = zombieHandsOff;

        }

    }

    public void OnTriggerStay(Collider iCollider) {
        // Repeats the attack check for body parts that stay in the trigger once the cooldown ends;
        // unlike OnTriggerEnter it neither checks nor sets isDrinking.
        if (activateTriggerStay && iCollider.gameObject.tag == GHConst.TAG_BODY_PART && !hasCollidedBoss && canAttack) {

            hasCollidedBoss = true;

            StopCoroutine("RunHitCoolDownTimer");
            StartCoroutine(RunHitCoolDownTimer());
            DoZombieAttack(iCollider);
        }

        if (!canAttack) {
            Vector3 zombieHandsOff = zombieHands.gameObject.transform.position;
            zombieHandsOff.x = -50f;

            zombieHands.gameObject.transform.position = zombieHandsOff;

        }
    }

    public void DoZombieAttack(Collider iCollider) {

        initPos = zombieHands.gameObject.transform.position;
        // The hands start 0.4 units left of the body part; the Vector3 overload below uses 0.2.
        initPos.x = iCollider.gameObject.transform.position.x - 0.4f;

        zombieHands.transform.position = initPos;

        StopCoroutine("ZombieHandAttack");
        StartCoroutine(ZombieHandAttack());

    }

    public void DoZombieAttack(Vector3 iVector) {

        initPos = zombieHands.gameObject.transform.position;
        initPos.x = iVector.x - 0.2f;

        zombieHands.transform.position = initPos;

        StopCoroutine("ZombieHandAttack");
        StartCoroutine(ZombieHandAttack());

    }


    public void RegisterHitHandler() {
        hitCount++;

        // Random.Range on ints excludes 100, so the roll is 1..99 and passes only for 1..6, about
        // 6%. It is tried only once hitCount exceeds maxHitCount, which is from the 11th hit with
        // the default of 10.
        if (Random.Range(1, 100) < 7 && hitCount > maxHitCount && canGrabBoss) {

            BossScript theBossScript = PlayScene.instance.GetBoss();

            if (!theBossScript.IsBossDead() && !theBossScript.isBossDrasticEffect && !theBossScript.canFruitNinjaKill) {
                canGrabBoss = false;

                StartCoroutine(PullBossToGround());
            } else {
                // A blocked grab halves the count, rounding down (13 becomes 6), so several more
                // hits are needed before the next try.
                hitCount = Mathf.FloorToInt(hitCount * 0.5f);
            }
        }
    }

    public IEnumerator PullBossToGround() {

        BossScript BS = PlayScene.instance.GetBoss();

        Vector3 bodyPos = BS.body.gameObject.transform.position;
        BS.LockBoss(true);
        // The boss root is set to the body's position after locking, so the moves below start from
        // where the body was.
        BS.gameObject.transform.position = bodyPos;

        Vector3 ipos = zombieHold.gameObject.transform.position;

        // The target x is midway between hands and body: hands at x 1.0 and body at x 2.0 give
        // 1.5; y and z come from zombieHold.
        ipos.x = zombieHands.transform.position.x + (BS.body.gameObject.transform.position.x -
            zombieHands.transform.position.x) / 2;

        GHTool.MoveTo(BS.gameObject, ipos, MAX_SWIPE_TIME);

        // ipos becomes the burial target, buryDistance below the hold point, and is used by
        // MoveBossDown and the particle effect.
        ipos.y -= buryDistance;

        BS.PlaySound(BossSound.Ah);

        GHTool.ChangeSprite(zombieHandImage.gameObject, "ZombieHands1");

        Quaternion reverseRotation = zombieHands.transform.rotation;
        reverseRotation.z = 0;
        zombieHands.transform.rotation = reverseRotation;

        DoZombieAttack(zombieHands.transform.position);

        BS.PlayGettingBuriedAnimation();

        // Sinks the boss over buryTime seconds while this coroutine waits; with the defaults this
        // takes 3 seconds of the 10-second wait below.
        StartCoroutine(MoveBossDown(buryTime, burySteps, zombieHold.gameObject.transform.position, ipos));

        GameObject buryPS = Instantiate(buriedBossPS) as GameObject;

        Vector3 iposPS = ipos;
        // The particle effect takes the target x but a fixed height of -1 and a fixed depth of
        // -0.5.
        iposPS.y = -1;
        iposPS.z = -0.5f;

        buryPS.transform.position = iposPS;

        yield return new WaitForSeconds(10f);

        // Fetched again because the boss may have changed during the wait.
        BS = PlayScene.instance.GetBoss();

		canAttack = true;

        BS.UnlockBoss();
        BS.PlaySurpriseAction();
        GameObject unburyPS = Instantiate(BossEscapePS) as GameObject;
        unburyPS.transform.position = BS.head.gameObject.transform.position;

        // Nudges the freed boss 0.4 to the right over 0.1 seconds and sets its z to -0.5.
        GHTool.MoveTo(BS.gameObject, new Vector3(BS.gameObject.transform.position.x + 0.4f, BS.gameObject.transform.position.y, -0.5f), 0.1f);

        // Only now can the next grab start, with hitCount back at 0.
        canGrabBoss = true;
        hitCount = 0;
    }
    public IEnumerator MoveBossDown(float iTime, int totalSteps, Vector3 currentPos, Vector3 targetPos) {
        BossScript theBoss = PlayScene.instance.GetBoss();

        int steps = 0;

        Vector3 diffenceVector = currentPos - targetPos;
        // The boss sinks by the y gap in equal steps, each taken from its own position at that
        // moment. Example: buryDistance 0.8 over 20 steps is 0.04 every 0.15 seconds when iTime is
        // 3.
        float deltaY = diffenceVector.y / totalSteps;

        while (steps < totalSteps) {
            yield return new WaitForSeconds(iTime / totalSteps);
            Vector3 ipos = theBoss.gameObject.transform.position;
            ipos.y -= deltaY;
            theBoss.gameObject.transform.position = ipos;

            steps++;
        }

    }

    public void EndGrapple(FixedJoint iJoint) {

        if (iJoint != null) {
            // Destroys only the joint component, not the objects it joins; a null joint is
            // ignored.
            DestroyObject(iJoint);
        }

    }

    private IEnumerator BreakGrapple(float grappleTime, FixedJoint iJoint) {

        yield return new WaitForSeconds(grappleTime);

        EndGrapple(iJoint);

        // Attacks are turned back on five seconds after the joint is removed.
        yield return new WaitForSeconds(5f);

        canAttack = true;
    }

    protected IEnumerator RunHitCoolDownTimer() {
        // Float Random.Range gives a cooldown of triggerCoolDownTime to triggerCoolDownTime + 10
        // seconds, which is 5 to 15 with the default.
        yield return new WaitForSeconds(Random.Range(triggerCoolDownTime, triggerCoolDownTime + 10));
        hasCollidedBoss = false;
    }

    protected IEnumerator ZombieHandAttack() {

        Vector3 zombieHandsOrigPosition = zombieHands.gameObject.transform.position;
        // The hands restart from a fixed height, lower for the iPad screen ratio, then rise by
        // jumpHeight and come back down over 5.3 seconds.
        zombieHandsOrigPosition.y = -1.5f;
        if (GameModel.screenRatio == ScreenRatio.iPad) {
            zombieHandsOrigPosition.y = -1.83f;
        }
        zombieHands.gameObject.transform.position = zombieHandsOrigPosition;

        Vector3 attackPos = zombieHands.gameObject.transform.position;
        attackPos.y += jumpHeight;

        Vector3[] pathNodes = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero };

        pathNodes[0] = zombieHandsOrigPosition;
        pathNodes[1] = attackPos;
        pathNodes[2] = zombieHandsOrigPosition;

        iTween.MoveTo(zombieHands.gameObject, iTween.Hash("path", pathNodes,
                                                          "time", 5.3f));

        GHTool.RotateBy(zombieHands.gameObject, new Vector3(0f, 0f, -75f), 1f);

        yield return new WaitForSeconds(0.6f);

        GHTool.ChangeSprite(zombieHandImage.gameObject, "ZombieHands2");

        // The claw sprite shows from 0.6 to 2.1 seconds after the rise begins.
        yield return new WaitForSeconds(1.5f);

        GHTool.ChangeSprite(zombieHandImage.gameObject, "ZombieHands1");

        Quaternion reverseRotation = zombieHands.transform.rotation;
        reverseRotation.z = 0;
        zombieHands.transform.rotation = reverseRotation;

        // isDrinking is cleared at 2.1 seconds while the 5.3-second path is still running, so a
        // new attack or drink may start before the hands come back down.
        isDrinking = false;
    }
    public Transform drinkSpot;
    /// <summary>
    /// Shared by attacks and drinks so that only one of them starts at a time; both coroutines
    /// clear it.
    /// </summary>
    protected bool isDrinking = false;

    public void DoZombieDrink(Collider iCollider) {

        initPos = zombieHands.gameObject.transform.position;
        initPos.x = iCollider.gameObject.transform.position.x - 0.4f;

        zombieHands.transform.position = initPos;

        StopCoroutine("ZombieDrink");
        StartCoroutine(ZombieDrink(iCollider));

    }

    protected IEnumerator ZombieDrink(Collider iCollider) {

        GameObject drink = iCollider.gameObject;
        bool gotDrink = false;

        Vector3 zombieHandsOrigPosition = zombieHands.gameObject.transform.position;
        zombieHandsOrigPosition.y = -1.5f;
        if (GameModel.screenRatio == ScreenRatio.iPad) {
            zombieHandsOrigPosition.y = -1.83f;
        }
        zombieHandsOrigPosition.y = -1.5f;
        if (GameModel.screenRatio == ScreenRatio.iPad) {
            zombieHandsOrigPosition.y = -1.83f;
        }

        zombieHands.gameObject.transform.position = zombieHandsOrigPosition;

                
        // The bottle's position is read after this second, so the hands aim where it is then. A
        // bottle destroyed in the meantime compares equal to null, and the hands then simply rise
        // by jumpHeight.
        yield return new WaitForSeconds(1f);

        Vector3 attackPos;

        if (drink == null) {
            attackPos = zombieHands.gameObject.transform.position;
            attackPos.y += jumpHeight;
        } else {
            attackPos = drink.transform.position;
            // The top of the path sits 0.4 below the bottle.
            attackPos.y -= 0.4f;
        }
        

        Vector3[] pathNodes = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero };

        pathNodes[0] = zombieHandsOrigPosition;
        pathNodes[1] = attackPos;
        pathNodes[2] = zombieHandsOrigPosition;

        iTween.MoveTo(zombieHands.gameObject, iTween.Hash("path", pathNodes,
                                                          "time", 5.3f));

        GHTool.RotateBy(zombieHands.gameObject, new Vector3(0f, 0f, -75f), 1f);

        yield return new WaitForSeconds(0.6f);

        GHTool.ChangeSprite(zombieHandImage.gameObject, "ZombieHands2");


        // Checked once, 0.6 seconds into the move, against the hands' position at that moment.
        // Within 0.7 units the bottle loses its collider and rigidbody and rides in the hands at
        // drinkSpot, tilted 40 degrees.
        if (drink != null && Vector3.Distance(zombieHands.gameObject.transform.position, drink.transform.position) < 0.7) {
            Vector3 rotateTo = new Vector3(0f, 0f, 40f);
            
            Destroy(drink.collider);

            Destroy(drink.rigidbody);

            drink.transform.parent = zombieHands.gameObject.transform;

            drink.transform.position = drinkSpot.position;

            drink.transform.Rotate(rotateTo);

            gotDrink = true;
            
        }

        yield return new WaitForSeconds(1.5f);

        GHTool.ChangeSprite(zombieHandImage.gameObject, "ZombieHands1");

        Quaternion reverseRotation = zombieHands.transform.rotation;
        reverseRotation.z = 0;
        zombieHands.transform.rotation = reverseRotation;

        isDrinking = false;

        if (gotDrink) {
            // The caught bottle is destroyed when the hands lower, and Objective57 is completed if
            // it is showing.
            Destroy(drink);

            if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective57).objectiveState == ObjectiveState.Showing) {                
                GameModel.instance.CompleteObjective(ObjectiveID.Objective57);
            
            }

        }

    }
}
