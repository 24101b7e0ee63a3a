/*
 * Drives a two-state seesaw that is toggled by clicks, by the collider relay through flipSeesaw,
 * and by its own timer. Going up swaps the sprite, kicks every rigidbody near the stand upward,
 * and starts a coroutine that drops it again after MAX_SWIPE_TIME unless a click lowers it first.
 * Going down moves the stand and cancels that coroutine. isSeesawUp is the shared state, and
 * checkSeesaw reads it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PlaygroundSeesawScript : StageObjectScript 
{
	private static string SPRITE_SEESAW_UP = "StagePlaygroundSeesawUp";
	private static string SPRITE_SEESAW_DOWN = "StagePlaygroundSeesawDown";
	
	private static Vector3 POS_SEESAW_UP = new Vector3( 0.030f, -0.200f, 0.0f );
	private static Vector3 POS_SEESAW_DOWN = new Vector3( -0.076f, -0.276f, 0.0f );
	
	public tk2dSprite seesawSprite;
	public GameObject seesawStandGO;
	public GameObject weaponPartUnderSeesaw;
	
	public AudioClip seasawSound;
	public AudioClip impactBossSound;
	
	bool isSeesawUp = false;
	
	public float seesawImpulseForce = 160f;
	
	protected override void Awake()
	{
		base.Awake();
		
		if ( seesawSprite == null )
			seesawSprite = gameObject.GetComponent<tk2dSprite>();
		
		if ( seesawStandGO == null )
			Debug.LogError ( "seesawStandGO is NULL. Need to drag it in man~!" );
	}
	
	protected override void Start ()
	{
		base.Start ();
	}
	
	protected override void Update ()
	{
		base.Update ();
	}
	
	public override void TouchAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iCurrentPos, TouchType iTouchType)
	{
		base.TouchAction(iTouchedGO, iBeganPos, iCurrentPos, iTouchType);
	}
	
	protected override void ClickAction (Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		
		if (seesawStandGO == null)
		{
			Debug.LogError ("seesawStandGO is NULL. Need to drag it in!");
			return;
		}
		
		GHTool.PlaySound (seasawSound, transform.position);
		
		int spriteId = 0;
		if ( isSeesawUp )
		{
			spriteId = seesawSprite.GetSpriteIdByName( SPRITE_SEESAW_DOWN );
			seesawStandGO.transform.localPosition = POS_SEESAW_DOWN;
			if( weaponPartUnderSeesaw != null ){
				// Going up and going down shift this part's z by -1 and +1, so the two shifts
				// cancel over a full cycle.
				weaponPartUnderSeesaw.transform.localPosition += new Vector3(0.0f, 0.0f, 1.0f);
			}

			
			// String-based StopCoroutine only stops coroutines started by name, which is why
			// StartCoroutine below also uses the string.
			StopCoroutine("WaitAndMoveSeesawStandUp");
		}
		else	
		{
			spriteId = seesawSprite.GetSpriteIdByName( SPRITE_SEESAW_UP );
			
			// Anything within 0.16 of the stand gets an impulse of -50 to 49 sideways and
			// seesawImpulseForce upward; each boss body part found plays the impact sound again.
			Collider[] colliders = Physics.OverlapSphere(seesawStandGO.transform.position, 0.16f);
			for (int i=0; i<colliders.Length; i++)
			{
				GameObject attachedGO = colliders[i].gameObject;
				Rigidbody rigidBody = attachedGO.rigidbody;
				if(rigidBody != null)
				{
					rigidBody.AddForce( UnityEngine.Random.Range( -50, 50), seesawImpulseForce, 0f, ForceMode.Impulse);
				}
				if (attachedGO.tag == GHConst.TAG_BODY_PART)
				{
					GHTool.PlaySound (impactBossSound, transform.position);
				}				
			}

			if( weaponPartUnderSeesaw != null ){
				weaponPartUnderSeesaw.transform.localPosition += new Vector3(0.0f, 0.0f, -1.0f);
			}
			
			
			
			// Stopping first leaves a single pending drop timer that restarts from zero.
			StopCoroutine("WaitAndMoveSeesawStandUp");
			StartCoroutine("WaitAndMoveSeesawStandUp");
		}


		
		// The flag only flips when the sprite lookup returns a nonzero id, even though the stand
		// move and the forces above have already been applied.
		if (spriteId > 0)
		{
			seesawSprite.spriteId = spriteId;
			isSeesawUp = !isSeesawUp;
		}
	}
	
	public bool checkSeesaw()
	{
		return isSeesawUp;
	}
	
	public void flipSeesaw()
	{
		ClickAction(transform.position, transform.position);
	}	
	
	protected IEnumerator WaitAndMoveSeesawStandUp()
	{
		yield return new WaitForSeconds (MAX_SWIPE_TIME);
		if( isSeesawUp ){
			flipSeesaw ();
		}
	}
}
