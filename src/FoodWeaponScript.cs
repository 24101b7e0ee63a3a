/*
 * A thrown food weapon that splatters on hard impacts. A collision whose squared relative speed
 * reaches velocityToExplode damages the boss or counts as a wall hit, plays sound and explosion
 * effects and leaves remains. The food is then destroyed or disarmed. Dragging is off at Start and
 * is switched back on after 0.8 seconds by a coroutine.
 */
using UnityEngine;
using System.Collections;

public class FoodWeaponScript : WeaponScript
{
	#region PUBLIC PROPERTIES
	public GameObject[] prefabRemainsOnHead;
	public GameObject[] prefabRemainsOnBody;
	public GameObject[] prefabRemainsOnOther;
	public bool canAddRemainsToWall;
	public bool canExplodeMultipleTimes;
	/// <summary>
	/// When this is false, canExplodeMultipleTimes decides whether later impacts can still explode.
	/// </summary>
	public bool destoryOnHit = true;

	/// <summary>
	/// Compared against a squared speed, so 20 means a speed of about 4.47.
	/// </summary>
	public float velocityToExplode = 20f;
	protected const float DRAG_WAIT_TIME = 0.8f;
	#endregion
	
	#region GAMECODE

	protected override void Start () 
	{
		base.Start();

		DraggableObject dragScript = gameObject.GetComponent<DraggableObject>();

		if (dragScript != null)
		{
			dragScript.isDraggable = false;

			StartCoroutine(WaitAndEnableDragging(DRAG_WAIT_TIME, dragScript));
		}

	}

	protected override void OnCollisionEnter (Collision collision) 
	{
		float velocity = collision.relativeVelocity.sqrMagnitude;

		if (velocity >= velocityToExplode) 
		{

			if (collision.gameObject.tag == GHConst.TAG_BODY_PART) 
			{	
				// 10% of body-part hits call SendBossDamage with false and, if the boss is alive,
				// show a surprised expression. The rest use the one-argument call.
				if (Random.value > 0.9f) {
					SendBossDamage(collision, false);

					if (!PlayScene.instance.GetBoss().IsBossDead()) {
						PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Surprised, BossSound.Ah);
					}
				}
				else {
					SendBossDamage(collision);
				}

				GHTool.PlaySound(collideBossSounds, transform.position);
				
				//show explosion on boss
				if (explosionPSOnBossPrefab[weaponLevelInInt] != null) 
				{
					Vector3 explosionPosition = (transform.position + collision.transform.position)/2;
					explosionPosition.z = -0.7f;
					DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position);
				}
				
				//add crash remains
				float randomrange = 1f;
				float randompos = 0.1f;
				
				// Matched by object name, so only a part named exactly head gets the head remains
				// with scatter 0.1. Other parts use scatter 0.05.
				if (collision.gameObject.name == "head")
				{
					ShowFruitRemains(prefabRemainsOnHead,collision.gameObject.transform.position, collision.gameObject, randomrange, randompos);
				}
				else
				{
					//static values to make difference between head impact and other body part
					randomrange = 0.5f;
					randompos = 0.05f;
					ShowFruitRemains(prefabRemainsOnBody,collision.gameObject.transform.position,collision.gameObject, randomrange, randompos);
				}
				
				
				
				//destroy fruit only if boss is hit
				if (destoryOnHit) {
					DestroyWeapon();
				}
				else if (!canExplodeMultipleTimes)
				{
					// A threshold of 100000 needs a speed above about 316, so further explosions
					// effectively stop.
					velocityToExplode = 100000f;
				}
			} else {
				GHTool.PlaySound(collideWallSounds, transform.position);
				
				
				//show explosion on walls
				if (explosionPSOnBossPrefab[weaponLevelInInt] != null) 
				{
					Vector3 explosionPosition = (transform.position + collision.transform.position)/2;
					explosionPosition.z = -0.7f;
					DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position);
				}
				//add crash remains only if walls
				
				if (prefabRemainsOnOther != null && prefabRemainsOnOther.Length >= 1)
				{
					// The integer Range excludes its upper bound, so any element can be chosen.
					CreateRemains(collision.gameObject, transform.position, prefabRemainsOnOther[Random.Range(0, prefabRemainsOnOther.Length)]);
				}
				
			}
			
			if (destoryOnHit) {
				DestroyWeapon();
			}
			else if (!canExplodeMultipleTimes)
			{
				velocityToExplode = 100000f;
			}
		}
		
	}
	
	
	/// <summary>
	/// Shows the fruit remains.
	/// </summary>
	/// <param name='iRemains'>
	/// RS_PonderRemains.
	/// </param>
	/// <param name='iPos'>
	/// Position.
	/// </param>
	protected virtual void ShowFruitRemains(GameObject[] iRemains, Vector3 iPos, GameObject iObjectToAttach, float randomScale, float randomPos) {
		// A missing or empty array adds no remains.
		if (iRemains == null || iRemains.Length == 0)
			return;
		
		float randomlyPosition = randomPos;
		// Example: with randomPos 0.1 at (2,3), the remains land within x 1.9 to 2.1 and y 2.9 to
		// 3.1, at a fixed z of -1.006.
		var randomizedPosition = new Vector3(Random.Range(iPos.x-randomlyPosition,iPos.x+randomlyPosition), Random.Range(iPos.y-randomlyPosition,iPos.y+randomlyPosition), -1.006f);
		
		// Scales a 0 to 1 random value by the count and truncates it to pick a prefab.
		int randomizedRemains = (int)(iRemains.Length * Random.value);		
		GameObject crashDebris = Instantiate(iRemains[randomizedRemains], randomizedPosition, Quaternion.identity) as GameObject;
		
		float randomlyRotate = Random.value*360;
		// Random spin about z between 0 and 360 degrees.
		crashDebris.transform.Rotate(Vector3.forward, randomlyRotate);
		
		//attach crash debris to parent object so that remains moves with the object (rigidbody) to prevent physics simulation of the remains
		crashDebris.transform.parent = iObjectToAttach.transform;
	}

	private IEnumerator WaitAndEnableDragging(float seconds, DraggableObject dragScript)
	{
		yield return new WaitForSeconds(seconds);

		// The object becomes draggable only after the wait.
		dragScript.isDraggable = true;
	}
	#endregion

}
