/*
 * Runs a handheld gun that fires while its handle is dragged and takes a new projectile when an
 * accepted weapon hits it while undragged. Update fires at most once per fireRate window. Each
 * shot sets the orientation from the boss's side, spawns a muzzle effect, launches one missile
 * (three above level 0) along the muzzle's up axis, kicks the gun back, animates the trigger and
 * hammer, and plays a sound. OnCollisionEnter replaces BlunderMissile with the prefab that
 * GetWeaponPrefab loads by the hitting object's name, then destroys that object.
 */
using UnityEngine;
using System.Collections;
public class BlunderbussWeaponScript : PointTowardsBossActionMeleeWeapon
{
	public GameObject handleRef;
	public GameObject BlunderMissile;
	public WeaponID[] AcceptedWeaponIDs;
	
	//fire rate logic
	protected double timestamp;
public double fireRate=1;
	
	//firing prefabs
	public GameObject firePS;
	public GameObject aquiredPS;
	
	//scene game Objects
	public GameObject Muzzle;
	public GameObject TriggerGO;
	public GameObject HammerGO;
	
	//sounds
	public AudioClip GunFire;
	public AudioClip GunLoad;
	
	//control values
	public float launchForce = 700f;
	/// <summary>
	/// 1 when the boss is to the left, -1 otherwise; it flips the sign of the trigger and hammer
	/// rotations.
	/// </summary>
	public int orientation = 1;
	
	protected override void Update()
	{
		
		base.Update();
		// The timestamp resets whenever a window passes, dragged or not, so a new drag can wait up
		// to fireRate before its first shot.
		if (Time.fixedTime-timestamp > fireRate)
		{
			timestamp = Time.time;
			
			if(handleRef.GetComponent<DraggableObject>().isBeingDragged)
			{
				timestamp = Time.time;
				
				
				BossScript theBoss = PlayScene.instance.GetBoss();
				if (theBoss.transform.position.x < transform.position.x)
				{
					orientation = 1;
				}
				else
				{
					orientation = -1;
				}
				
				
				GameObject temp = (GameObject)GameObject.Instantiate(firePS);
				Quaternion tempRot = Muzzle.transform.rotation;
				
				temp.transform.rotation = tempRot;
				temp.transform.position = Muzzle.transform.position;
				
				
				if (BlunderMissile != null)
				{
					// Each vector comes to the muzzle rotation applied to up; the side vectors get
					// a Y nudge of +0.35 and -0.37 before being normalized.
					Vector3 launchVector1 = (Muzzle.transform.position + Muzzle.transform.rotation * Vector3.up)  - Muzzle.transform.position;
					Vector3 launchVector2 = (Muzzle.transform.position + Muzzle.transform.rotation * Vector3.up) - Muzzle.transform.position;
					Vector3 launchVector3 = (Muzzle.transform.position + Muzzle.transform.rotation * Vector3.up) -Muzzle.transform.position;
					
					
					launchVector2.y+=0.35f;
					launchVector3.y-=0.37f;
					
					
					
					Vector3 missilePosition = Muzzle.transform.position;
					// All missiles spawn at the same fixed depth.
					missilePosition.z = -0.54f;
					
				
					GameObject missile1 = WeaponManagerHandler.InstantiateWeapon(BlunderMissile, false);
					// Moves the missile and all its children onto layer 19.
					SetLayers(missile1, 19);
					missile1.transform.rotation = Muzzle.transform.rotation;
					AutoDestroyObject damageDestroyer1 = missile1.AddComponent<AutoDestroyObject>();
					// The centre missile lasts 2 s and the two side missiles 10 s.
					damageDestroyer1.destroyTime = 2f;
					missile1.GetComponent<WeaponScript>().InitWeaponScript(missilePosition, weaponLevelInInt);
					missile1.rigidbody.AddForce(launchVector1.normalized * launchForce, ForceMode.Impulse);
					
					//pepper missiles
					if(weaponLevelInInt >0)
					{
						GameObject missile2 = WeaponManagerHandler.InstantiateWeapon(BlunderMissile, false);
						SetLayers(missile2, 19);
						missile2.transform.rotation = Muzzle.transform.rotation;
						AutoDestroyObject damageDestroyer2 = missile2.AddComponent<AutoDestroyObject>();
						damageDestroyer2.destroyTime = 10f;
						missile2.GetComponent<WeaponScript>().InitWeaponScript(missilePosition, weaponLevelInInt);
						missile2.rigidbody.AddForce(launchVector2.normalized * launchForce, ForceMode.Impulse);
						
						GameObject missile3 = null;
						missile3 = WeaponManagerHandler.InstantiateWeapon(BlunderMissile, false);
						SetLayers(missile3, 19);
						missile3.transform.rotation = Muzzle.transform.rotation;
						AutoDestroyObject damageDestroyer3 = missile3.AddComponent<AutoDestroyObject>();
						damageDestroyer3.destroyTime = 10f;
						missile3.GetComponent<WeaponScript>().InitWeaponScript(missilePosition, weaponLevelInInt);
						missile3.rigidbody.AddForce(launchVector3.normalized * launchForce, ForceMode.Impulse);
					}
					
					// Finally, reset weapon destroy timer;
					ResetDestroyTimer();
				}
				AnimateFiring();
				// Recoil force applied in the gun's local space.
				rigidbody.AddRelativeForce(new Vector3(-300,-500,0));
				GHTool.PlaySound(GunFire, transform.position, 1f);
				
				
				
				ResetDestroyTimer();
				
				
			
			}
			
	
			// The fall-out check runs only inside a passed fireRate window.
			if (transform.position.y < -5f)
			{
				DestroyWeapon();
			}
		
		}
	}
	
	/// <summary>
	/// Sets the layer depth-first through the whole hierarchy; a null root does nothing.
	/// </summary>
	private void SetLayers(GameObject obj, int layerNum)
	{
		if(null == obj)
		{
			return;
		}
		
		obj.layer = layerNum;
			
		foreach(Transform child in obj.transform)
		{
			if(null == child)
			{
				continue;
			}
			SetLayers(child.gameObject, layerNum);
		}

	}
	
	
	private void AnimateFiring()
	{	
		// Both coroutines run at once, so the trigger and hammer animate together.
		StartCoroutine(AnimateMagnumTrigger());
		StartCoroutine(AnimateMagnumHammer());
		
		
		
		
	}
	
	private  IEnumerator AnimateMagnumTrigger()
	{
		if(TriggerGO != null)
		{
			// Turns -10 degrees, then starts turning back after 0.02 s; a -1 orientation mirrors
			// the sign.
			float rotateAmount = -10;
			if(orientation == -1)
			{
				rotateAmount = 10;
			}
			GHTool.RotateTo(TriggerGO, new Vector3(0f,0f,rotateAmount), .2f);
			yield return new WaitForSeconds(.02f);
			GHTool.RotateTo(TriggerGO, new Vector3(0f,0f,0f), .2f);
		}
	}
	
	private  IEnumerator AnimateMagnumHammer()
	{
		if(HammerGO != null)
		{
			float rotateAmount = 10;
			if(orientation == -1)
			{
				rotateAmount = -10;
			}
			GHTool.RotateTo(HammerGO, new Vector3(0f,0f,rotateAmount), .1f);
			yield return new WaitForSeconds(.03f);
			GHTool.RotateTo(HammerGO, new Vector3(0f,0f,0f), .1f);
		}
		
	}
	
	protected override void OnCollisionEnter(Collision collision)
	{
		if(handleRef.GetComponent<DraggableObject>().isBeingDragged == false )
		{
			WeaponScript theWeapon = (WeaponScript)collision.gameObject.GetComponent<WeaponScript>();
			
			if (theWeapon != null)
			{
				print("was hit by a weapon!");
				
				bool isAccepted = false;
				// An empty AcceptedWeaponIDs array accepts nothing.
				for(int i=0; i<AcceptedWeaponIDs.Length;i++ )
				{
					if (theWeapon.weaponID == AcceptedWeaponIDs[i])
					{
						isAccepted = true;
					}
				}
				
				if (isAccepted == true)
				{						
					BlunderMissile = GetWeaponPrefab(theWeapon.gameObject);
					GameObject temp = (GameObject)GameObject.Instantiate(aquiredPS);
					Quaternion tempRot = Muzzle.transform.rotation;
				
					temp.transform.rotation = tempRot;
					temp.transform.position = Muzzle.transform.position;
					
					GHTool.PlaySound(GunLoad);
				
				
					Destroy(collision.gameObject);
				}
				
			}
		}		
	}
	
	/// <summary>
	/// Cuts the name at its first '(' so an instance such as "Rock(Clone)" loads "Weapons/Rock".
	/// Returns null when no GameObject exists at that path.
	/// </summary>
	public static GameObject GetWeaponPrefab(GameObject iGO) 
	{
		
		string weaponName = iGO.name;
		string resourcesPath = string.Empty;
		
		GameObject weaponPrefab = null;
		
		// If game object name includes "(", remove it for load name;
		if (weaponName.Contains("(")) 
		{
			int bracketIndex = weaponName.IndexOf("(");
			resourcesPath = "Weapons/" + weaponName.Substring(0, bracketIndex);
		} 
		else 
		{
			resourcesPath = "Weapons/" + weaponName;
		}
		
		weaponPrefab = Resources.Load(resourcesPath) as GameObject;
		
		return weaponPrefab;
		
	}
}
