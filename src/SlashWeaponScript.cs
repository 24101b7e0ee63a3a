/*
 * Makes a weapon that follows the touch and hits what it passes through only while it moves fast
 * enough. A coroutine samples the weapon's position every VELOCITY_DELTA seconds and sets
 * isSlashing. DoSlash, called on each touch move, uses that flag to toggle the trail particles and
 * eases the weapon toward the touch. OnTriggerEnter uses the same flag, together with a cooldown
 * timer counted down in Update, to launch and damage what it hits.
 */
using System.Collections;
using UnityEngine;

public class SlashWeaponScript : WeaponScript
{
    public GameObject slashingEffect;
    protected GameObject slashingEffectGO;
    protected ParticleSystem slashingPS;
    public float explosionCoolDown = 0.3f;
    protected float explosionCoolDownTimer;
    public bool canOnlySlashBoss = true;
    protected bool isSlashing;
    public Vector2 dragOffset = new Vector2( 0.0f, 0.0f );
    protected Vector3 lastDeltaPosition = Vector3.zero;

    protected float currentVelocitySquare;
    public float minimumSlashingVelocitySquare = 0.15f;
    protected float VELOCITY_DELTA = 0.05f;

    protected BossScript BS;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        BS = PlayScene.instance.GetBoss();
        if( slashingEffect != null )
        {
            slashingEffectGO = Instantiate( slashingEffect ) as GameObject;
            if( slashingEffectGO != null )
            {
                // The trail is placed at the sphere collider's center when there is one, and it is
                // parented so it follows the weapon.
                slashingEffectGO.transform.position = gameObject.transform.position + ( gameObject.GetComponent<SphereCollider>() == null ? Vector3.zero : gameObject.GetComponent<SphereCollider>().center );
                slashingEffectGO.transform.parent = gameObject.transform;
                slashingPS = slashingEffectGO.GetComponent<ParticleSystem>();
            }
        }
        StartCoroutine( CheckSlashingVelocity() );
    }

    protected override void Update()
    {
        if (explosionCoolDownTimer >= 0)
            explosionCoolDownTimer -= Time.deltaTime;
    }

    protected virtual void OnTriggerEnter( Collider icollider )
    {
        if( isSlashing && explosionCoolDownTimer <= 0 )
        {
            GameObject theOtherGO = icollider.gameObject;
            // The timer resets on any qualifying trigger, even one that the tag check below then
            // ignores.
            explosionCoolDownTimer = explosionCoolDown;

            if( theOtherGO.tag == "BodyPart" || !canOnlySlashBoss )
            {
                // Set slash velocity to blocks
                Vector3 randomizedVelocity = icollider.rigidbody.velocity;
                // Upward velocity becomes at least explosionForce: with explosionForce 5, a y of 2
                // becomes 5 and a y of 7 becomes 12.
                if( randomizedVelocity.y <= explosionForce ) // only apply force if less than explosion force
                    randomizedVelocity.y = explosionForce;
                else randomizedVelocity.y += explosionForce;
                if (!theOtherGO.rigidbody.isKinematic)
                theOtherGO.rigidbody.velocity = randomizedVelocity;

                // Do effects
                if (explosionPSOnBossPrefab[weaponLevelInInt] != null )
                    DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, icollider.transform.position);

                if (theOtherGO.tag == "BodyPart")
                {
                    GHTool.PlaySound(collideBossSounds, transform.position);
                    SendBossDamage( theOtherGO.GetComponent<BodyPart>() );

					// The part named body gets twice the velocity; a hit on any other part moves
					// the boss body with the same velocity instead.
					if (theOtherGO.name == "body")
                    {
						if (!theOtherGO.rigidbody.isKinematic)
                        theOtherGO.rigidbody.velocity = randomizedVelocity*2;
                    }
                    else
                    {
                        GameObject bossGO = PlayScene.instance.GetBoss().body.gameObject;
                        if (!bossGO.rigidbody.isKinematic)
                            bossGO.rigidbody.velocity = randomizedVelocity;
                    }
                }
            }
        }

        // Runs on every trigger, whether or not a hit was applied.
        icollider.enabled = false;
        icollider.enabled = true;
    }

    public virtual void DoSlash( GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos )
    {
        // Get final touch
        Vector3 finalTouchPosition = iEndedPos;

        // update slashing PS
        if (isSlashing)
        {
            if (slashingPS != null)
                slashingPS.enableEmission = true;
        }
        else if (slashingPS != null)
            slashingPS.enableEmission = false;

        // Transfer from touch position to game coord
        Vector3 finalPosition = finalTouchPosition;
        finalPosition.x += dragOffset.x;
        finalPosition.y += dragOffset.y;
        // Depth is fixed per layer, whatever z the touch had.
        finalPosition.z = weaponInFrontOfBoss ? -0.54f : -0.48f;

        // Update object's position to trace the touch position
        gameObject.transform.position = Vector3.Lerp( gameObject.transform.position, finalPosition, .5f );
    }

    protected IEnumerator CheckSlashingVelocity()
    {
        while( true )
        {
            // This is the squared distance moved in one sample, not divided by time; the 0.15
            // default means about 0.39 units per 0.05 seconds.
            currentVelocitySquare = ( gameObject.transform.position - lastDeltaPosition ).sqrMagnitude;
            if( currentVelocitySquare >= minimumSlashingVelocitySquare )
            {
                isSlashing = true;
            }
            else
            {
                isSlashing = false;
            }
            lastDeltaPosition = transform.position;
            yield return new WaitForSeconds( VELOCITY_DELTA );
        }
    }
}
