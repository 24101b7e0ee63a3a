/*
 * Drives a hold-to-blow weapon. Pressing starts a repeating Blizzard call, greys the screen, turns
 * on one of two side particle systems, shakes the camera and restarts the sound. Releasing stops
 * all of that, fades the sound and switches sides for the next press. Each Blizzard tick spawns
 * one weapon at the active side, plus random flying objects for every prefab up to the weapon
 * level, pushed diagonally downward.
 */
using UnityEngine;
using System.Collections;

public class BlizzardWeaponManager : WeaponManager {

	public ParticleSystem[]		BlizzardPS;
	public float				BlizzardIntensity = 300f;
	
	private bool				blizzardOn;
	private bool				blizzardFromLeft = true;
	public float				ScreenShakeIntensity = 0.005f;
	public float				ScreenShakeDecayRate = 0.01f;
	
	public GameObject[]			FlyingObjectPrefabs;
	public int					MaxAmountPerPrefab = 5;
	public float				CreateFlyingObjectChance = 0.5f;
	
	private AudioSource 		BlizzardSound;

	
	/// <summary>
	/// Places the manager at the camera's x and y with z = -0.5 and caches the AudioSource, which
	/// must be on this object.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		Vector3 pos = PlayScene.instance.mainCamera.transform.position;
		pos.z = -0.5f;
		theTransform.position = pos;
		PlayScene.instance.whiteLightController.SetPositionBack();
		BlizzardSound = GetComponent<AudioSource>();
	}

	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		// The blizzardOn flag ignores repeated begins and stray ends, so only one InvokeRepeating
		// schedule runs at a time.
		if(iTouchType == TouchType.OnBegan && !blizzardOn)
		{
			blizzardOn = true;
			InvokeRepeating("Blizzard", coolDownInitialAutoFire, coolDownAutoFire[GetWeaponLevel()]);
			
			PlayScene.instance.whiteLightController.SetAlpha(0.6f, 3f, Color.gray);
			BlizzardPS[blizzardFromLeft ? 0 : 1].emissionRate = BlizzardIntensity;
			
			PlayScene.instance.mainCameraScript.shakeCamera(ScreenShakeIntensity, 0f);
			
			// Stops any fade still running from the last release so it does not keep cutting the
			// volume just reset to 1.
			StopCoroutine("FadeSound");
			BlizzardSound.Stop();
			BlizzardSound.volume = 1.0f;
			BlizzardSound.Play();

		}
		else if(iTouchType == TouchType.OnEnded && blizzardOn)
		{
			blizzardOn = false;
			CancelInvoke("Blizzard");
			PlayScene.instance.whiteLightController.SetAlpha(0f, 3f, Color.gray);
			BlizzardPS[blizzardFromLeft ? 0 : 1].emissionRate = 0f;
			
			// Shakes with zero as the second argument while blowing, and with intensity times
			// decay rate (0.005 × 0.01 = 0.00005 by default) on release.
			PlayScene.instance.mainCameraScript.shakeCamera(ScreenShakeIntensity, ScreenShakeIntensity*ScreenShakeDecayRate);
			
			StartCoroutine("FadeSound");
			
			
			blizzardFromLeft = !blizzardFromLeft;	// next blizzard from the other side
		}
	}
	
	private void Blizzard()
	{
		GameObject weapon = Instantiate(weaponPrefab) as GameObject;
		
		if(weapon != null)
		{
			WeaponScript weaponScript = weapon.GetComponent<WeaponScript>();
			
			Vector3 initialPosition = BlizzardPS[blizzardFromLeft ? 0 : 1].transform.position;
			initialPosition.x = initialPosition.x * 1.1f;	// put it a bit outside the ps
			initialPosition.y = PlayScene.instance.mainCamera.transform.position.y - 0.5f;	// spawn weapon on the boundary of the screen
			
			weaponScript.InitWeaponScript(initialPosition, GetWeaponLevel());
		}
		
		Vector3 blizzardPos = BlizzardPS[blizzardFromLeft ? 0 : 1].transform.position;
		
		for(int comboLevel = 0; comboLevel <= GetWeaponLevel(); comboLevel++)	// all combos up to and including current level
		{
			if(FlyingObjectPrefabs[comboLevel] == null)
				continue;
			
			// Each prefab gets MaxAmountPerPrefab independent rolls; at the defaults of 5 and 0.5
			// that averages 2.5 objects per prefab per tick.
			for(int i = 0; i < MaxAmountPerPrefab; i++)
			{
				if(Random.value < CreateFlyingObjectChance)
				{
					GameObject flyingObject = Instantiate(FlyingObjectPrefabs[comboLevel]) as GameObject;
					WeaponScript flyingWeaponScript = flyingObject.GetComponent<WeaponScript>();
					
					Vector3 initialPosition = new Vector3(Random.Range(blizzardPos.x * 0.3f, blizzardPos.x * 1.4f), Random.Range(0f, 3f), 0f);
					flyingWeaponScript.InitWeaponScript(initialPosition, 1);
					
					// The base direction (-1, -1) is turned by up to ±20 degrees; from the left it
					// turns a further 90 degrees, which maps (-1, -1) to (1, -1).
					Vector3 launchVector = Quaternion.Euler(0, 0, Random.Range(-20f, 20f)) * new Vector3(-1, -1, 0);
					if(blizzardFromLeft)
						launchVector = Quaternion.Euler(0, 0, 90f) * launchVector;
				
					flyingWeaponScript.rigidbody.AddForce(launchVector.normalized * launchForce, ForceMode.Acceleration);
				}
				
			}
		}
	}
	
	/// <summary>
	/// Ten steps of ×0.8, one per MIN_SWIPE_SPEED, leave about 0.107 of the starting volume before
	/// the sound stops.
	/// </summary>
	private IEnumerator FadeSound()
	{
		for(int i = 0; i < 10; i++)
		{
			BlizzardSound.volume *= 0.8f;
			yield return new WaitForSeconds(MIN_SWIPE_SPEED);
		}
		BlizzardSound.Stop();
	}
}
