/*
 * A trigger that frees the boss from the hoop when a boss body part enters it and the hoop reports
 * the boss as trapped, then plays a sound at the boss head.
 */
using UnityEngine;

public class ArcadeHoopDetachColliderScript : MonoBehaviour
{

	public GameObject hoopPrefab;
	public AudioClip detachSound;
	
	protected virtual void OnTriggerEnter ( Collider iCollider )
	{
		if( iCollider.gameObject.tag == GHConst.TAG_BODY_PART && hoopPrefab != null )
		{
			// The hoop script is read from whatever object is assigned to hoopPrefab.
			ArcadeHoopStageObjectScript hoop = hoopPrefab.GetComponent<ArcadeHoopStageObjectScript>();
			if( hoop != null && hoop.checkBossInHoop() )
			{
				hoop.DetachBossFromHoop();
				if( detachSound != null )
				{
					GHTool.PlaySound( detachSound, PlayScene.instance.GetBossHeadTransform().position );
				}
			}
		}
	}
}
