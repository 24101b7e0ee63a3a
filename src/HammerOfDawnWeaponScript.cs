/*
 * Drops a projectile from just below the stage roof, at a slightly random x, straight down at 10
 * units per second, and spawns its beam effect. After the base handler has dealt with the first
 * collision of any kind, the projectile is destroyed.
 */
using UnityEngine;

public class HammerOfDawnWeaponScript : WeaponScript {
	public GameObject BeamPS;
		
	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		
		Vector3 pos = theTransform.position;
		pos.x += UnityEngine.Random.Range(-0.08f,0.08f);
		pos.y = PlayScene.instance.getStageRoofY()-0.1f;
		theTransform.position = pos;
		
		rigidbody.velocity = new Vector3(0.0f,-10.0f,0.0f);
		
		if (BeamPS!=null)
			PlayScene.instance.InstantiateManagedGO(BeamPS, pos, Quaternion.identity);
	}
		
	//For Hammer of dawn, it hammers on hit
	protected override void OnCollisionEnter(Collision iCollision)
	{
		base.OnCollisionEnter(iCollision);
		
		Destroy(this.gameObject);
	}
}
