/*
 * Sends gun hits through: a collider with GunWeaponScript entering this trigger calls
 * DoAttackedAction on the assigned poop maker, and other colliders are ignored.
 */
using UnityEngine;

public class PlaygroundPoopMakerWeaponInterceptorScript : MonoBehaviour 
{
    public PlaygroundPoopMakerScript parentScript;
    
    protected virtual void OnTriggerEnter(Collider iCollider)
    {
		bool isHit = false;
		
        if(iCollider.gameObject.GetComponent<GunWeaponScript>() != null)
        {
            Debug.Log("Hamster shot with a gun!!");
			isHit = true;
        }
		
		if (isHit)
		{
			if (parentScript != null)
			{
				parentScript.DoAttackedAction();
			}
		}
    }
}
