/*
 * A laser gun that, when clicked while idle, turns to one of a few fixed aims toward the boss,
 * fires a beam for 3 s and turns back. The shoot coroutine keeps isShooting set for the whole
 * sequence, about 5.5 s, which is what checkFiring reports. While fireCollider is set, Update
 * spawns a physics collider at the muzzle every MAX_SWIPE_TIME and pushes it along -aimVector;
 * those colliders are what damage the boss. The collider starts disabled until the coin script
 * enables it.
 */
using UnityEngine;
using System.Collections;

public class ArcadeLaserGunStageObjectScript : StageObjectScript
{
	
	protected float timer = 0.0f;

	public GameObject laserPrefab;
	public GameObject laserCreatePS;
	
	public GameObject laserCollidePrefab;
	protected GameObject laserCollideGO;
	
	protected Vector3 aimVector;
	
	public Transform muzzle;
	
	protected bool isShooting = false;
	protected bool fireCollider = false;
	
	protected Quaternion rotation = Quaternion.identity;

	protected override void Start ()
	{
		base.Start();
		collider.enabled = false;
	}

	protected override void Update ()
	{
		base.Update();
		if( timer > 0.0f )
		{
			timer -= Time.deltaTime;
		}
		// The timer gates the spawn rate: after each spawn it is reset to MAX_SWIPE_TIME from the
		// base class.
		if( fireCollider && timer <= 0.0f && laserCollidePrefab != null && muzzle != null )
		{
			laserCollideGO = PlayScene.instance.InstantiateManagedGO( laserCollidePrefab, muzzle.transform.position, Quaternion.identity );
			if( laserCollideGO != null )
			{
				// aimVector points from the boss to the gun, or is a fixed diagonal, so its
				// negation heads toward the boss; with (-1, 1, 0) the velocity is (5, -5, 0).
				laserCollideGO.rigidbody.AddForce( -aimVector*5.0f, ForceMode.VelocityChange );
			}
			timer = MAX_SWIPE_TIME;
		}
	}
	
	protected override void ClickAction( Vector3 iBeganPos, Vector3 iCurrentPos )
	{
		if( !isShooting )
		{
			base.ClickAction( iBeganPos, iCurrentPos );
			StartCoroutine( shoot() );
		}
	}
	
	private IEnumerator shoot()
	{
		GameObject laserGO = null, laserCreateGO = null;
			
			isShooting = true;
			aimVector = transform.position - PlayScene.instance.GetBossBodyTransform().position;
			// Up is +z. After x and y are zeroed, only the z components remain, and the angle read
			// from eulerAngles picks one of three branches.
			rotation = Quaternion.LookRotation( aimVector, new Vector3( 0.0f, 0.0f, 1.0f ) );
			
			rotation.x = 0.0f;
			rotation.y = 0.0f;
			
			
			// For z in [225, 315] the angle is turned a further 90 degrees and the computed
			// aimVector is kept. Otherwise the aim snaps to a diagonal: z of 150 gives -45 with
			// aim (-1, 1, 0), and z of 30 gives 45 with aim (-1, -1, 0).
			if( ( rotation.eulerAngles.z >= 225.0f && rotation.eulerAngles.z <= 315.0f ) )
			{
				rotation.eulerAngles += new Vector3( 0.0f, 0.0f, 90.0f );
			}
			else if( rotation.eulerAngles.z < 225.0f && rotation.eulerAngles.z > 90.0f )
			{
				rotation.eulerAngles = new Vector3( 0.0f, 0.0f, -45.0f );
				aimVector = new Vector3( -1.0f, 1.0f, 0.0f );
			}
			else
			{
				rotation.eulerAngles = new Vector3( 0.0f, 0.0f, 45.0f );
				aimVector = new Vector3( -1.0f, -1.0f, 0.0f );
			}
			
			GHTool.RotateTo( gameObject, rotation.eulerAngles, 1.0f );
			
			// Matches the 1-second rotation so the beam fires after the turn has finished.
			yield return new WaitForSeconds( 1.0f );
			if( laserPrefab != null && muzzle != null )
			{
				if( laserCreatePS != null )
				{
					laserCreateGO = Instantiate( laserCreatePS, muzzle.position + new Vector3( 0.0f, 0.0f, -0.1f ), Quaternion.identity ) as GameObject;
				}
				if( laserCreateGO != null )
				{
					laserCreateGO.transform.parent = transform;
					Destroy( laserCreateGO.GetComponent<ArcadeLaserGunBeamScript>() );
				}
				// Parented to the gun so that the beam follows the gun's later rotation.
				laserGO = Instantiate( laserPrefab, muzzle.position, rotation ) as GameObject;
				if( laserGO != null )
				{
					laserGO.transform.parent = transform;
					fireCollider = true;
					// Colliders spawn for 3 s, and the beam stays 0.5 s longer before it is
					// removed.
					yield return new WaitForSeconds( 3.0f );
					fireCollider = false;
					yield return new WaitForSeconds( 0.5f );
					Destroy( laserGO );
				}
				if( laserCreateGO != null )
				{
					Destroy( laserCreateGO );
				}
			}
			
			// isShooting is cleared only after this 1-second return, so the coin script's endGame
			// waits through it.
			GHTool.RotateTo( gameObject, Vector3.zero, 1.0f );
			yield return new WaitForSeconds( 1.0f );
			isShooting = false;
	}
	
	public virtual bool checkFiring()
	{
		return isShooting;
	}
	
}
