/*
 * Sticky bomb grenade that can parent itself to a boss body part, drop its physics, and explode
 * after a beep. Start gives it a 50% chance to be sticky, and a wall bounce also makes it sticky.
 * OnCollisionEnter does the attaching and chains MakeSad and MakeNormal for the boss's face.
 * WaitAndExplode, overriding the grenade timer, explodes and may sever the limb the bomb is stuck
 * to.
 */
using UnityEngine;
using System.Collections;
	
public class StickyBombWeaponScript : GrenadeWeaponScript
{
    public const float BEEP_BEEP_SOUND_TIME = 0.5f;

    public AudioClip beepSound;
    protected bool hasBeepBeep = false;
    protected bool hasAttached = false;
    protected bool canAttach = false;

    public float chanceToSeverLimb = 0.01111f;

    protected override void Start()
    {
        base.Start();
        // Half the bombs can stick from launch; the rest can only stick after touching a wall.
        if(Random.value <= 0.5f)
        {

            canAttach = true;
        }
    }

    protected override void OnCollisionEnter (Collision collision)
	{

        // Collisions with other sticky bombs are ignored, as is everything after the bomb has
        // attached.
        StickyBombWeaponScript theOtherGermScript = collision.gameObject.GetComponent<StickyBombWeaponScript>();

        //hit boss, attach to boss
        if (hasAttached == false && theOtherGermScript == null)
        {
            if (collision.gameObject.tag == GHConst.TAG_BODY_PART && canAttach)
            {
                hasAttached = true;

                
                // Parenting to the hit part makes the bomb follow that limb; the rigidbody is
                // destroyed below so physics no longer moves it.
                gameObject.transform.parent = collision.transform;

                GHTool.PlaySound(collideBossSounds, transform.position, 0.7f);

                // 20% chance of a surprised face. Stopping MakeSad by name before restarting it
                // cancels a pending one, so the timing starts over.
                if(Random.value > 0.8f)
                {
                    PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Surprised);

                    StopCoroutine("MakeSad");
                    StartCoroutine("MakeSad");
                }

                StartCoroutine(MakeWeaponLight());

                Destroy(rigidbody);





            }
            else if(collision.gameObject.tag == GHConst.TAG_WALL)
            {
                GHTool.PlaySound(collideWallSounds, transform.position, 1f);
                // A wall bounce lets the bomb stick on its next body-part hit.
                canAttach = true;
            }
            else
            {
                GHTool.PlaySound(collideWallSounds, transform.position, 1f);
            }
           
        }
      

	}
	
    /// <summary>
    /// Switches the boss to sad after one second, then restarts MakeNormal, which returns the face
    /// to normal two seconds later.
    /// </summary>
    protected IEnumerator MakeSad()
    {
        yield return new WaitForSeconds(1f);

        PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Sad);

        StopCoroutine("MakeNormal");
        StartCoroutine("MakeNormal");

    }
	
    protected IEnumerator MakeNormal()
    {
        yield return new WaitForSeconds(2f);
        PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Normal);

    }

	protected override IEnumerator WaitAndExplode (float seconds)
	{
		yield return new WaitForSeconds(seconds);

        GHTool.PlaySound(beepSound, gameObject.transform.position, 0.5f);

        hasBeepBeep = true;


        yield return new WaitForSeconds(0.25f);


        DoExplosionWithDamage(explosionRadius, this.explosionForce, this.explosionUpwardMult,gameObject.transform.position);

        // After the explosion, a rated-R game may sever the limb the bomb is stuck to, with
        // chanceToSeverLimb odds (about 1.1% by default). The boss head is excluded.
        if (GameModel.IsRatedR() && hasAttached && Random.value < chanceToSeverLimb && 
            transform.parent != null &&
            transform.parent.gameObject.tag == GHConst.TAG_BODY_PART && 
            transform.parent.gameObject != PlayScene.instance.GetCurrentBoss().head.gameObject)
        {
            PlayScene.instance.GetCurrentBoss().SeverBossLimb(transform.parent.gameObject);
        }


	}

    /// <summary>
    /// Removes the collider 0.1 s after attaching so the stuck bomb stops colliding.
    /// </summary>
    protected IEnumerator MakeWeaponLight()
    {
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject.collider);
    }
	
}
