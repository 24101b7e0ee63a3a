using UnityEngine;

/// <summary>
/// Flak pellet that reflects off arena walls and deals its normal hit only on a boss part or after
/// maxBounces wall hits.
/// </summary>
public class FlakCannonWeaponScript : GunWeaponScript {
	
	public bool randomBouncesOffWalls = false;
	int bounceCount = 0;
	public int maxBounces = 2;
	Vector3 vel;
	Rigidbody rb;
	
	protected override void Start () {
		base.Start ();
		rb = gameObject.rigidbody;
	}
	protected override void Update(){
		// Velocity is cached each frame because by OnCollisionEnter the physics step has already
		// changed it.
		vel = rb.velocity;
	}
	protected override void OnCollisionEnter (Collision iCollision)
	{
		//if the touched GO is a wall, then do the bounce behaviour;
		
		if(iCollision.gameObject.tag == GHConst.TAG_WALL) {
			
			bounceCount++;
			
			//bounce the current velocity, instead of bouncing the contact normal;
			Vector3 newVel = vel;
			
			// Wall side is told by collider name, so the arena walls must use exactly these four
			// names.
			if(iCollision.collider.name == "LeftWall" || iCollision.collider.name == "RightWall") {
				newVel.x *= -1;
				newVel.y *= Random.value <= 0.5f || !randomBouncesOffWalls? 1:-1;//randomize the dir of one vel comp;
			}
			else if(iCollision.collider.name == "TopWall" || iCollision.collider.name == "BottomWall") {
				newVel.y *= -1;
				newVel.x *= Random.value <= 0.5f || !randomBouncesOffWalls? 1:-1;//randomize the dir of one vel comp;
			}
			
			rigidbody.velocity = newVel;
			
		}
		
		
		// A pellet passes its bounce limit at maxBounces + 1 wall hits, e.g. the third wall with
		// maxBounces 2.
		if(bounceCount > maxBounces || iCollision.gameObject.tag == GHConst.TAG_BODY_PART) {
			base.OnCollisionEnter (iCollision);
		}
	}
}
