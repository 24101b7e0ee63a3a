/*
 * Runs a timed black-hole effect fixed to the main camera. playAnimation sets startDimmingScreen
 * about 4.8 seconds in and clears it 9 seconds later. While that flag is set, Update pulls the
 * boss body toward the effect and darkens the screen overlay, and OnTriggerStay damages and spins
 * the body. Afterwards the overlay fades back and the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class UFOBlackHolePSScript : WeaponScript
{
	public ParticleSystem blackHole;
	public ParticleSystem blackholeBeams;
	public ParticleSystem CosmicParts;
	public ParticleSystem CosmicSmoke;
	public ParticleSystem Cherenkov;
	
	public ParticleSystem InWaves;
	public ParticleSystem InWavesInitial;
	public tk2dSprite dimScreen; 
	public AudioClip initialSound;
	public AudioRepeatScript audioRepeatScript;
	
	private bool startDimmingScreen = false;
	private bool startLightingScreen = false;
	private Color dimScreenColor;	
	
	private Transform bossT;
	
	private float damageTimer = 0;
	
	/// <summary>
	/// Seconds for the overlay alpha to rise from 0 to 1; dimming lasts 9 seconds, enough to reach
	/// full.
	/// </summary>
	private float dimScreenTimer = 6;
	/// <summary>
	/// Seconds for the overlay alpha to fall from 1 to 0; the 5 seconds before destruction cover
	/// it.
	/// </summary>
	private float lightScreenTimer = 3; 
	
	protected override void Start()
	{
		transform.parent = PlayScene.instance.mainCamera.transform;
		dimScreenColor = dimScreen.color;
		StartCoroutine(playAnimation());	
	}
	
	
	protected override void Update()
	{
		if (bossT == null)
		{
			bossT = PlayScene.instance.GetBossBodyTransform();
		}
		
		if (startDimmingScreen)
		{
			// Acceleration is 100 times the offset, so the pull grows with distance; an offset of
			// 0.5 gives 50.
			bossT.rigidbody.AddForce((theTransform.position - bossT.position)*100, ForceMode.Acceleration);	
		}
		
		if (startDimmingScreen && dimScreenColor.a < 1.0f)
		{
			dimScreenColor.a += Time.deltaTime/dimScreenTimer;
			dimScreen.color = dimScreenColor;
		}
		
		if (startLightingScreen && dimScreenColor.a > 0.0f)
		{
			dimScreenColor.a -= Time.deltaTime/lightScreenTimer;
			dimScreen.color = dimScreenColor;
		}
	}
	
	
	
	protected IEnumerator playAnimation()
	{	
		Vector3 centerPOS = PlayScene.instance.mainCamera.transform.position;
		centerPOS.z = -0.7f;
		GHTool.MoveTo(gameObject, centerPOS, 2);
			
		yield return new WaitForSeconds(3);
		
		// The three pulses 0.4 seconds apart play only when both the emitter and the sound are
		// set.
		if (InWavesInitial != null && initialSound != null)
		{	
			InWavesInitial.Emit(2);
			GHTool.PlaySound(initialSound, transform.position);
			yield return new WaitForSeconds(0.4f);
			InWavesInitial.Emit(2);
			GHTool.PlaySound(initialSound, transform.position);
			yield return new WaitForSeconds(0.4f);
			InWavesInitial.Emit(2);
			GHTool.PlaySound(initialSound, transform.position);
		}
		
		yield return new WaitForSeconds(1);
		PlayScene.instance.mainCameraScript.shakeCamera(.1f, .0002f);
		startDimmingScreen = true;
		if (audioRepeatScript != null) audioRepeatScript.StartLoop();
		if (blackholeBeams != null) blackholeBeams.enableEmission = true;
		if (CosmicParts != null) CosmicParts.enableEmission = true;
		if (InWaves != null) InWaves.enableEmission = true;
		if (blackHole != null) blackHole.enableEmission = true;
		
		yield return new WaitForSeconds(5);
		if (blackholeBeams != null) blackholeBeams.enableEmission = false;
		if (CosmicParts != null) CosmicParts.enableEmission = false;
		if (InWaves != null) InWaves.enableEmission = false;
		if (blackHole != null) blackHole.enableEmission = false;
		if (Cherenkov != null) Cherenkov.enableEmission = false; 
		if (CosmicSmoke != null) CosmicSmoke.enableEmission = false;
		
		yield return new WaitForSeconds(4);
		
		startDimmingScreen = false;
		yield return new WaitForSeconds(1);
		startLightingScreen = true;	
		if (audioRepeatScript != null) audioRepeatScript.StopLoop();
		yield return new WaitForSeconds(5);
		Destroy(gameObject);
		
		
	}
	
	
	
	protected void OnTriggerStay(Collider iCollider)
	{
		if (startDimmingScreen && iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			if (bossT == null)
			{
				bossT = PlayScene.instance.GetBossBodyTransform();
			}
			if (iCollider.name.Contains("body"))
			{
				
				
				// Damage fires at once on contact, then again each time 0.5 seconds of contact
				// time has passed; the timer only counts down while the body stays in the trigger.
				if (damageTimer <= 0)
				{
					SendBossDamage(iCollider);
					damageTimer = 0.5f;
				}
				else
				{
					damageTimer -= Time.deltaTime;
				}
					
				// Damps velocity by 5% per call while adding a fixed Z spin.
				if (bossT.rigidbody.velocity.sqrMagnitude>0) bossT.rigidbody.velocity *= 0.95f;
				bossT.rigidbody.AddTorque(Vector3.forward * 30, ForceMode.VelocityChange); 
			}
		}
		
	}
}
