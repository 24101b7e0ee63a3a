/*
 * Drives a thrown shuriken that homes toward the boss body, pushes and damages the boss body parts
 * it hits, and can stick to the boss or to walls. Start randomizes the homing strength and starts
 * two timers. CollideCooldown turns homing on after the level's cooldown, and StartCanCollideTimer
 * allows wall sticking after a short flight. Update applies homing while it is enabled, and
 * OnTriggerEnter suspends homing on each body-part hit until CollideCooldown ends again. Sticking
 * removes the rigidbody and parents the shuriken to whatever it hit.
 */
using UnityEngine;
using System;
using System.Collections;

public class ShurikenWeaponScript : WeaponScript
{
    public bool willAttachToBoss = true;
    public bool willAttachToWall = true;
    public bool bulletHoles = false;
    public bool destroyColliderAfterStabbed = true;
    public bool destroyAfterExplosion = true;

    public float homingForceRandomizerMultiplier = 0.2f;
    private bool homingEnabled = true;
    public float homingForce = 100.0f;
    public float homingMaximumSpeed = 2.0f;
    public float homingRotateSpeed = 500.0f;
    public float bulletChance = 0.3f;

    protected const float MIN_FLY_TIME_TO_STAB_WALL = 0.02f;
    protected FixedJoint stabJoint;
    protected BossScript boss;
    public float[] hitCooldown = { 1.0f, 1.0f };
    public float pushForce = 1.0f;
    public float spinSpeed = 0.5f;
    protected bool hasAttached;
    protected bool hasStabbedBoss;
    protected bool canCollideWall = false;
    protected Quaternion initialRotation;
    protected bool isCoolingDown;
    private GameObject explosionOnBoss;

    protected override void Start()
    {
        base.Start();
        StartCoroutine( StartCanCollideTimer() );
        isCoolingDown = false;
        // Homing stays off until the CollideCooldown started below finishes, so the shuriken first
        // flies without homing for hitCooldown[weaponLevelInInt] seconds.
        homingEnabled = false;
        StartCoroutine( CollideCooldown() );
        boss = PlayScene.instance.GetBoss();
        // Scales homingForce by a random factor within plus or minus
        // homingForceRandomizerMultiplier; with 100 and 0.2 it ends between 80 and 120.
        if( UnityEngine.Random.value > 0.5f )
        {
            homingForce -= homingForce * ( homingForceRandomizerMultiplier * UnityEngine.Random.value );
        }
        else
        {
            homingForce += homingForce * ( homingForceRandomizerMultiplier * UnityEngine.Random.value );
        }
        explosionOnBoss = GetExplosionPrefabOnBoss();
        initialRotation = theTransform.rotation;
    }

    protected override void Update()
    {
        // The boss may not exist yet; homing waits until GetBoss returns one.
        if( boss == null )
            boss = PlayScene.instance.GetBoss();

        if( boss == null )
            return;

        if( homingEnabled == true && gameObject.rigidbody != null )
        {
            float acceleration = homingForce * Time.deltaTime * gameObject.rigidbody.mass;
            Vector3 force = boss.body.transform.position - transform.position;
            // The force is the offset times its squared length, so it grows with the cube of
            // distance: at 2 units away it is 8 * acceleration along that direction.
            gameObject.rigidbody.AddForce( force * force.sqrMagnitude * acceleration, ForceMode.Force );
            // Speed is then clamped to homingMaximumSpeed.
            if( gameObject.rigidbody.velocity.magnitude > homingMaximumSpeed )
            {
                gameObject.rigidbody.velocity = gameObject.rigidbody.velocity.normalized * homingMaximumSpeed;
            }

            Vector3 spinVelocity = new Vector3();
            spinVelocity.z = spinSpeed;
            rigidbody.angularVelocity = spinVelocity;
        }
    }

    protected void OnTriggerEnter( Collider iCollision )
    {
        if( isCoolingDown ) return;
        Transform theOtherTransform = iCollision.transform;

        // GetBoss() may return null here, as in Update, so it is checked first.
        BossScript currentBoss = PlayScene.instance.GetBoss();
        if( GameModel.IsRatedR() && currentBoss != null && !currentBoss.IsBossDead() && bulletHoles && UnityEngine.Random.value < bulletChance )
        {
            currentBoss.addBulletHole( iCollision.gameObject );
        }

        if( iCollision.gameObject.tag == GHConst.TAG_BODY_PART )
        {
            // Only the first attachment counts; hasStabbedBoss records that it landed on the boss.
            if( !hasAttached && willAttachToBoss )
            {
                hasAttached = true;
                hasStabbedBoss = true;
            }
            if( PlayScene.instance.IsBackWall( theOtherTransform.position ) )
            {

            }
            Vector3 distanceVec = iCollision.gameObject.transform.position - transform.position;
            distanceVec.z = 0;
            distanceVec = distanceVec.normalized * 10;
            distanceVec *= pushForce;
            iCollision.gameObject.rigidbody.AddForce( distanceVec );
            hasCollided = false;
            isCoolingDown = true;
            // Homing is suspended after a hit and restored by CollideCooldown, which also clears
            // isCoolingDown.
            homingEnabled = false;
            StartCoroutine( CollideCooldown() );

            SendBossDamage( iCollision );

            if( explosionOnBoss != null )
                PlayScene.instance.InstantiateManagedGO( explosionOnBoss, transform.position, Quaternion.identity );
        }
        else if( iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers )
        {
            // canCollideWall stays false for the first MIN_FLY_TIME_TO_STAB_WALL seconds, so a
            // shuriken cannot stick to a wall it touches right after launch.
            if( !hasAttached && willAttachToWall && canCollideWall )
            {
                hasAttached = true;
            }
        }
        else if( !hasAttached && willAttachToWall && canCollideWall )
        {
            hasAttached = true;
        }

        // Attachment replaces physics with parenting. The shuriken then moves with the hit
        // transform and sits 0.03 local units behind it on z, or in front of it when
        // weaponInFrontOfBoss is true. It also keeps the rotation it had at Start.
        if( hasAttached )
        {
            Destroy( gameObject.rigidbody );
            theTransform.parent = iCollision.transform;
            Vector3 localFixedPosition = theTransform.localPosition;
            if( weaponInFrontOfBoss )
            {
                localFixedPosition.z = -0.03f;
            }
            else
            {
                localFixedPosition.z = 0.03f;
            }
            theTransform.localPosition = localFixedPosition;
            theTransform.rotation = initialRotation;
            if( destroyColliderAfterStabbed )
                gameObject.collider.enabled = false;
        }

        // Runs after any trigger that passes the cooldown check, not only after body-part hits.
        if (destroyAfterExplosion)
            DestroyWeapon();
    }

    protected IEnumerator CollideCooldown()
    {
        // weaponLevelInInt must be a valid index into hitCooldown, which holds two entries by
        // default.
        yield return new WaitForSeconds( hitCooldown[ weaponLevelInInt ] );
        isCoolingDown = false;
        homingEnabled = true;
    }

    protected IEnumerator StartCanCollideTimer()
    {
        yield return new WaitForSeconds( MIN_FLY_TIME_TO_STAB_WALL );
        canCollideWall = true;
    }

}
