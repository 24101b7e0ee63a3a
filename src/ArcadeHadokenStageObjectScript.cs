/*
 * A clickable stage object that spawns a hadoken projectile when the insert-coin script on its
 * parent still has shots left. Each shot spends one shot and starts a one-second cooldown. The
 * collider starts disabled, so the object can't be clicked until other code enables it.
 */
using UnityEngine;
using System.Collections;

public class ArcadeHadokenStageObjectScript : StageObjectScript
{

	protected bool ready = true;

	public GameObject hadokenPrefab;
	
	protected override void Start ()
	{
		base.Start();
		collider.enabled = false;
	}
	
	protected override void ClickAction ( Vector3 iBeganPos, Vector3 iCurrentPos )
	{
		ArcadeHadokenInsertCoinScript ins = ( (GameObject) transform.parent.gameObject ).GetComponent<ArcadeHadokenInsertCoinScript>();
		if( ready && ins != null && ins.getHadokenLeft() > 0 )
		{
			base.ClickAction( iBeganPos, iCurrentPos );
			
			if( hadokenPrefab != null )
			{
				// Spawned off screen; the projectile's own Start moves it to its entry edge.
				Instantiate( hadokenPrefab, GHConst.POS_OFF_SCREEN, Quaternion.identity );
			}
			ins.useHadoken();
			ready = false;
			StartCoroutine( cooldown(1.0f) );
		}
	}
	
	protected IEnumerator cooldown( float seconds )
	{
		yield return new WaitForSeconds( seconds );
		ready = true;
	}
	
}
