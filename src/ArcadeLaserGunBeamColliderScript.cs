/*
 * A collider launched along the laser beam. It plays the laser sound when it starts. On its first
 * collision with a boss body part, and only if a hit effect is assigned, it spawns that effect,
 * damages the boss and adds 1 arcade score. It destroys itself on any collision.
 */
using UnityEngine;

public class ArcadeLaserGunBeamColliderScript : MonoBehaviour
{
	public GameObject beamHitPS;
	protected bool collided = false;
	
	public AudioClip laserSound;
	
	protected virtual void Start ()
	{
		if( laserSound != null )
		{
			GHTool.PlaySound( laserSound, transform.position );
		}
	}
	
	protected virtual void OnCollisionEnter ( Collision iCollider )
	{
		if( !collided )
		{
			// Both conditions are required, so without beamHitPS a body-part hit does no damage
			// and gives no score.
			if( iCollider.gameObject.tag == GHConst.TAG_BODY_PART && beamHitPS != null )
			{
				collided = true;
				PlayScene.instance.InstantiateManagedGO( beamHitPS, transform.position + new Vector3( 0.0f, 0.0f, -0.01f ), Quaternion.identity );
				PlayScene.instance.GetBoss().AttackBoss( 6.0f, 2.0f, WoundID.Burn, WeaponID.None, iCollider.gameObject.GetComponent<BodyPart>() );
				if( ((StageScript) PlayScene.instance.GetCurrentStage()).gameObject.GetComponent<ArcadeStageScript>() != null )
				{
					((StageScript) PlayScene.instance.GetCurrentStage()).gameObject.GetComponent<ArcadeStageScript>().arcadeUpdateScore( 1 );
				}
			}
		}
		Destroy( gameObject );
	}
}
