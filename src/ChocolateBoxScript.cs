/*
 * A grenade-type chocolate box that picks one of two sprites at Start. On its first collision it
 * starts pulsing its color and counting down detonateTimer seconds. When the timer ends it spawns
 * the explosion for its level and throws numOfChocolatePerExposion chocolate pieces upward,
 * keeping their colliders off for 0.1 s. It then applies area damage and destroys itself, which
 * also ends the endless pulse loop.
 */
using UnityEngine;
using System.Collections;

public class ChocolateBoxScript : GrenadeWeaponScript {

	private float PulsateTime = 0.2f;
	private float TimeBetweenPulse = 0.2f;
	private Color PulsateToColor = new Color(0.7f, 0.7f, 0.7f, 1.0f);
	
	public float detonateTimer = 4;
	public int numOfChocolatePerExposion = 8;
	public GameObject chocolatePrefab;
	
	/// <summary>
	/// Latch so later collisions don't start more pulse or detonation coroutines.
	/// </summary>
	private bool triggered = false;
	
	protected override void Start()
	{
		base.Start();
		transform.parent = PlayScene.instance.GetCurrentStage().transform;
		// Integer Random.Range excludes its upper bound, so this picks ChocolateBox01 or
		// ChocolateBox02.
		gameObject.GetComponent<tk2dSprite>().spriteId = gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("ChocolateBox0" + Random.Range(1, 3));
	}
	
	protected override void OnCollisionEnter (Collision iCollision)
	{
		if (triggered == false)
		{
			triggered = true;
			
			StartCoroutine(StartPulsating());
			StartCoroutine(Detonate());
		}
	}
	
	protected IEnumerator Detonate()
	{
		yield return new WaitForSeconds(detonateTimer);
		
		if (explosionPrefab != null)
		{
			// explosionPrefab is indexed by the weapon level.
			PlayScene.instance.InstantiateManagedGO(explosionPrefab[weaponLevelInInt], transform.position, Quaternion.identity);
		}
		
		if (chocolatePrefab != null)
		{
			// The pieces are kept in an array so the second loop can re-enable their colliders.
			GameObject[] chocolateGO = new GameObject[numOfChocolatePerExposion];
			
			for (int i = 0; i < numOfChocolatePerExposion; i++)
			{
				chocolateGO[i] = PlayScene.instance.InstantiateManagedGO(chocolatePrefab, transform.position, Quaternion.identity);
				
				if (chocolateGO[i] != null && chocolateGO[i].rigidbody != null && chocolateGO[i].collider != null)
				{
					chocolateGO[i].GetComponent<WeaponScript>().InitWeaponScript(transform.position, weaponLevelInInt);
					chocolateGO[i].collider.enabled = false;
					// Acceleration mode ignores mass: x in [-100, 100], y in [200, 250].
					chocolateGO[i].rigidbody.AddForce(Random.Range(-100f, 100f), Random.Range(200f, 250f), 0, ForceMode.Acceleration);
				}
			}
			
			// All pieces spawn at the same point; their colliders stay off for 0.1 s while they
			// spread.
			yield return new WaitForSeconds(0.1f);
			
			for (int i = 0; i < numOfChocolatePerExposion; i++)
			{
				if (chocolateGO[i] != null && chocolateGO[i].collider != null)
				{
					chocolateGO[i].collider.enabled = true;
				}
			}
		}
		
		DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, transform.position);
		
		Destroy(gameObject);	
	}
	
	protected IEnumerator StartPulsating()
	{
		// Step length is the frame time when pulsing starts; for example, a deltaTime of 0.02
		// gives 0.2 / 0.02 = 10 steps per half pulse.
		float goodWaitTime = Time.deltaTime;
		
		int changeIterations = (int)(PulsateTime / goodWaitTime);
		
		tk2dSprite boxSprite = gameObject.GetComponent<tk2dSprite>();
		
		// Per-step change in RGB; for example, white to 0.7 grey is 0.3 per channel, or 0.03 per
		// step at 10 steps. Alpha is never changed.
		Color colourDifference = boxSprite.color - PulsateToColor;
		colourDifference *= (1.0f/changeIterations);
		
		// Fades to the darker color, fades back, pauses, and repeats until the object is
		// destroyed.
		while (true)
		{	
			for (int i = 0; i < changeIterations; i++)
			{
				Color oldColour = boxSprite.color;
				oldColour.r -= colourDifference.r;
				oldColour.g -= colourDifference.g;
				oldColour.b -= colourDifference.b;

				boxSprite.color = oldColour;
				
				yield return new WaitForSeconds(goodWaitTime);
			}
			
			for (int i = 0; i < changeIterations; i++)
			{
				Color oldColour = boxSprite.color;
				oldColour.r += colourDifference.r;
				oldColour.g += colourDifference.g;
				oldColour.b += colourDifference.b;

				boxSprite.color = oldColour;
				
				yield return new WaitForSeconds(goodWaitTime);
			}
			
			yield return new WaitForSeconds(TimeBetweenPulse);
		}
	}
}
