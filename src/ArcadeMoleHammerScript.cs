/*
 * A hammer that slams onto a mole hole and then removes itself. Start parents it to the stage,
 * stores its spawn point, lifts it to y = 1 and runs the slam. The slam drops to 0.3 above the
 * spawn point in 0.13 s, spawns an effect and sound, shakes the camera, squashes and restores the
 * scale, flies up 3 units and destroys the hammer, about 0.88 s in all. During the slam, a trigger
 * contact with a boss body part knocks and damages the boss once. A contact with an object whose
 * name contains the mole's name adds 1 score and marks that mole hit.
 */
using UnityEngine;
using System.Collections;

public class ArcadeMoleHammerScript : MonoBehaviour
{

	protected bool collidedWithBoss = false;
	
	public GameObject collisionBossPS;
	public GameObject collisionMolePS;
	
	public AudioClip collisionBossSound;
	public AudioClip collisionMoleSound;
	
	public GameObject mole;
	
	protected Vector3 orgPos;

	private void Start()
	{
		transform.parent =  ((StageScript) PlayScene.instance.GetCurrentStage()).transform;
		orgPos = transform.position;
		// x and z are kept and y is set to an absolute 1, so the slam always starts from that
		// height.
		transform.position = new Vector3( transform.position.x, 1.0f,transform.position.z);
		
		StartCoroutine( slamHammer());
	}
	
	
	protected virtual void OnTriggerEnter ( Collider iCollider )
	{
		if( !collidedWithBoss && iCollider.tag == GHConst.TAG_BODY_PART )
		{
			// Random.Range(0, 2) gives 0 or 1, so flip is ±1 and the sideways push of 5 goes
			// randomly left or right.
			float flip = 1 - Random.Range( 0, 2 ) * 2;
			PlayScene.instance.GetBossBodyTransform().rigidbody.AddForce( new Vector3( 5.0f * -flip, 10.0f, 0.0f ), ForceMode.VelocityChange );
			collidedWithBoss = true;
			if( collisionBossPS != null )
			{
				PlayScene.instance.InstantiateManagedGO( collisionBossPS, iCollider.transform.position, Quaternion.identity );
			}
			if( collisionBossSound != null )
			{
				GHTool.PlaySound( collisionBossSound, transform.position );
			}
			PlayScene.instance.GetBoss().AttackBoss( 10.0f, 3.0f, WoundID.Bruise, WeaponID.None, iCollider.GetComponent<BodyPart>() );
		}
		else if( iCollider.gameObject.name.Contains( mole.name ) )
		{
			if( ((StageScript) PlayScene.instance.GetCurrentStage()).gameObject.GetComponent<ArcadeStageScript>() != null )
			{
				((StageScript) PlayScene.instance.GetCurrentStage()).gameObject.GetComponent<ArcadeStageScript>().arcadeUpdateScore( 1 );	
			}
			iCollider.gameObject.GetComponent<ArcadeMoleStageObjectScript>().setHit();
		}
	}
	
	private IEnumerator slamHammer()
	{
		// MoveTo and the waits after it are paired by duration, so each step finishes before the
		// next begins.
		GHTool.MoveTo( gameObject, orgPos + new Vector3( 0.0f, 0.3f, 0.0f ), 0.13f );
		yield return new WaitForSeconds( 0.13f );
		if( collisionMolePS != null )
		{
			PlayScene.instance.InstantiateManagedGO( collisionMolePS, transform.position + new Vector3( 0.0f, -0.4f, -0.2f ), Quaternion.identity );
		}
		if( collisionMoleSound != null )
		{
			GHTool.PlaySound( collisionMoleSound, transform.position );
		}
		PlayScene.instance.mainCameraScript.shakeCamera( 0.3f, 0.03f );
		GHTool.ScaleTo( gameObject, new Vector3( 1.2f, .8f, 1.0f ), 0.15f );
		yield return new WaitForSeconds( 0.15f);
		GHTool.ScaleTo( gameObject, new Vector3( 1.0f, 1.0f, 1.0f ), 0.1f );
		yield return new WaitForSeconds( 0.1f );
		GHTool.MoveTo( gameObject, orgPos + new Vector3( 0.0f, 3.0f, 0.0f ), 0.1f );
		// The upward move takes 0.1 s; the longer wait keeps the hammer around until it is off the
		// hole before it is destroyed.
		yield return new WaitForSeconds( 0.5f );
		Destroy( gameObject );
	}
	
}
