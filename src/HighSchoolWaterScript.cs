/*
 * A weapon that behaves like the ice cube weapon, grows from a tenth of full size over one second,
 * and counts any collision as hitting the floor.
 */
using UnityEngine;

public class HighSchoolWaterScript : FastFoodIceCubeWeaponScript 
{
    protected override void OnCollisionEnter(Collision iCollision)
	{
        // Set before the base handler runs so the base sees the floor hit.
        hasHitFloor = true;
        
        base.OnCollisionEnter (iCollision);
	}
    
	protected override void Start()
    {
        base.Start ();
        
        transform.localScale = Vector3.one * 0.1f;
        
        GHTool.ScaleTo(gameObject, Vector3.one, 1.0f);
	}
}
