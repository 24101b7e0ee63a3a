/*
 * While dragged, turns a melee weapon to face the boss head, or a point 0.4 below it when
 * aimForBody is set, and mirrors it when it crosses the head's x. Flips are throttled by
 * flipCoolDownTimer, which a coroutine started in Start lowers by flipCoolDownTime every
 * flipCoolDownTime seconds.
 */
using UnityEngine;
using System.Collections;

public class PointTowardsBossActionMeleeWeapon : SwordActionMeleeWeaponScript {

	protected bool onRight = false;

    public float minDistanceAwayToRotate = 0.3f;
    
    public bool flipWeaponAction = true;
    public float flipCoolDownTime = 0.3f;
    protected float flipCoolDownTimer = 0;
	public bool aimForBody = true;

	protected override void Start () 
    {
		base.Start();
		StartCoroutine(flipCoolDownTimerEnum(flipCoolDownTime));
	}
	
    protected System.Collections.IEnumerator flipCoolDownTimerEnum(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            // The timer has no floor: an idle timer goes negative so the next crossing flips at
            // once, while a fresh flip waits at most one tick.
            flipCoolDownTimer -= delay;
        }
    }
    
	// Overridden
	protected override void OnDragBegin()
	{
		IsBeingDragged = true;
		this.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
	}
	
	// Overridden
	protected override void OnDragMoved()
	{
		GameObject bossHeadGO = PlayScene.instance.GetBoss().head.gameObject;
		
		Vector3 headTranslation = ((aimForBody) ? (bossHeadGO.transform.position - new Vector3(0, .4f, 0)) : 
		(bossHeadGO.transform.position)) - transform.position;

		// Clearing x and y below keeps only the z and w parts of this rotation.
		Quaternion quaternion = Quaternion.LookRotation(headTranslation, new Vector3(0,0,-1));
		
		quaternion.x = 0;
		quaternion.y = 0;
		
		// Comparing sqrMagnitude against 0.3 means the weapon must be about 0.55 units from the
		// target point before it rotates.
		if((headTranslation.sqrMagnitude > minDistanceAwayToRotate) && useRotationAction)
		{
			this.transform.rotation = quaternion;
			
			if(flipWeaponAction)
			{
				if(this.transform.position.x > bossHeadGO.transform.position.x)
				{
					if(onRight && flipCoolDownTimer <= 0)
					{
						onRight = false;
						
						Vector3 scale = transform.localScale;
						scale.x *= -1;
						transform.localScale = scale;
						
						flipCoolDownTimer = flipCoolDownTime;
					}
				}
				else
				{
					if(!onRight && flipCoolDownTimer <= 0)
					{
						onRight = true;
						
						Vector3 scale = transform.localScale;
						scale.x *= -1;
						transform.localScale = scale;
						
						flipCoolDownTimer = flipCoolDownTime;
					}
				}
			}
		}
	}
}
