/*
 * Crowbar that, after a fast enough hit on a body part, shakes the boss by pushing its head and
 * body sideways in alternating directions over several frames from Update, and sometimes
 * hypnotises it.
 */
using UnityEngine;

public class CrowbarMeleeWeaponScript : SwordActionMeleeWeaponScript {
	
	public float[] vibrateForce = new float[]{2000,2000};
	
	protected float vibrateDelay = 0;
	protected float vibrateNum = 0;
	protected float timeBetweenVibration = 0.02f;
	protected int turn = 1;
	/// <summary>
	/// This is compared with the squared speed, so 50 means about 7.07 units per second.
	/// </summary>
	protected float minVelocityToVibrate = 50;
	protected float timesToVibrate = 10;
	
	BossScript boss = null;
	
	protected override void Start() 
	{
		base.Start();
	}
	
	protected override void Update() 
	{
		base.Update();
		
		if(vibrateDelay > 0) {
			vibrateDelay -= Time.deltaTime;
		}
		
		if (boss == null) {
			return;
		}
		
		if (vibrateNum > 0 && vibrateDelay <= 0) {
			// The force shrinks linearly: with a level value of 2000 the pushes run 2000, -1800,
			// 1600 and so on down to a size of 200, 0.02 s apart.
			boss.head.rigidbody.AddRelativeForce(vibrateForce[weaponLevelInInt] * (vibrateNum / timesToVibrate) * turn, 0, 0);
			boss.body.rigidbody.AddRelativeForce(vibrateForce[weaponLevelInInt] * (vibrateNum / timesToVibrate) * turn, 0, 0);
			vibrateNum--;
			vibrateDelay = timeBetweenVibration;
			turn *= -1;
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision) {
		
		base.OnCollisionEnter(iCollision);
		
		boss = PlayScene.instance.GetBoss();
		float velocityDif = gameObject.rigidbody.velocity.sqrMagnitude;
		
		if(velocityDif >= minVelocityToVibrate && boss != null && iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			vibrateNum = timesToVibrate;
			if(Random.value > 0.7f) {
				BossScript boss = PlayScene.instance.GetBoss();
				boss.PlayHypnotisedAction(1.0f);
			}
		}
	}
	
	protected override void OnDragBegin()
	{
		IsBeingDragged=true;
		// Dragging locks rotation and z movement and turns the crowbar to 90 degrees about z over
		// half a second.
		rigidbody.constraints =  RigidbodyConstraints.FreezeRotationX |  RigidbodyConstraints.FreezeRotationY |  RigidbodyConstraints.FreezeRotationZ |  RigidbodyConstraints.FreezePositionZ;		
		GHTool.RotateTo(gameObject,new Vector3(0,0,90),0.5f);
	}
}
