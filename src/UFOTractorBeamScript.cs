/*
 * Pulls the boss body toward this beam's parent while the beam is switched on and the body
 * collider is inside the trigger. EnableTractorBeam and DisableTractorBeam create or destroy the
 * beam particle object, set isActive and control the loop sound. OnDestroy removes any leftover
 * particle object.
 */
using System;
using UnityEngine;

public class UFOTractorBeamScript : MonoBehaviour
{
	public GameObject TractorBeamPS;
	public AudioRepeatScript audioRepeatScript;
    private GameObject TractorBeamPSGO;
    private bool isActive;
	Transform thisTransform;
	private BossScript boss;
	
	protected virtual void Start()
	{
		thisTransform = transform;
	}
	
	protected virtual void OnTriggerStay(Collider iCollider)
	{
		if (isActive && iCollider.gameObject.tag == GHConst.TAG_BODY_PART && iCollider.name.Contains("body"))
		{
			if (boss == null) boss = PlayScene.instance.GetBoss();
			
			// Force toward the parent's position, scaled by 700 times the frame time.
			Vector3 forceVec = (thisTransform.parent.transform.position - boss.body.transform.position) * 700 * Time.deltaTime;
			
			// A positive but small upward part is raised by ×1.2 steps until it reaches 700·dt.
			// For example, with dt = 0.02 the limit is 14, and y = 7 becomes 8.4, 10.08, 12.1,
			// then 14.5. A zero or downward y is left as is.
			while (forceVec.y < 700 * Time.deltaTime && forceVec.y > 0)
			{
				forceVec *= 1.2f;
			}
			
			// Speeds above √2 are reset to zero before the pull, so the body can't build up
			// momentum.
			if (boss.body.rigidbody.velocity.sqrMagnitude > 2)
				boss.body.rigidbody.velocity = Vector3.zero;
			
			boss.body.rigidbody.AddForce(forceVec, ForceMode.Acceleration);
		}	
	}
	
	protected virtual void OnDestroy()
	{
		if (TractorBeamPSGO != null)
        {
            Destroy(TractorBeamPSGO);
        }
	}	
	
    public void EnableTractorBeam()
    {
        // Creates the particle object only once, so repeated enables reuse it.
        if(TractorBeamPSGO == null && TractorBeamPS != null)
        {
            TractorBeamPSGO = Instantiate(TractorBeamPS, thisTransform.position, Quaternion.identity) as GameObject;            
        }
		
		if (TractorBeamPSGO != null)
		{
	        TractorBeamPSGO.transform.parent = thisTransform;
		}
		
        isActive = true;
		if (audioRepeatScript != null) audioRepeatScript.StartLoop();
    }
    
    public void DisableTractorBeam()
    {
        if (TractorBeamPSGO != null)
        {
            Destroy(TractorBeamPSGO);
        }
        isActive = false;
		if (audioRepeatScript != null) audioRepeatScript.StopLoop();
    }	
}
