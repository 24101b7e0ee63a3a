/*
 * Breakable bulb with two behaviours chosen by the object's name at Start. The LightBulbs0Prefab
 * bulb glows about 35% of the time, and a glowing bulb smashed hard enough spawns the boss effect,
 * plays its sound and electrifies the boss. The LightBulbs1Prefab bulb builds numOfPieces hidden
 * broken pieces far away and, when smashed, moves them beside itself; OnDestroy removes those
 * pieces.
 */
using UnityEngine;

public class LightBulbsWeaponScript : ShardMakerWeaponScript
{
	public GameObject brokenLights;
	public GameObject lightGlow;
	public AudioClip SuperBulbSound;
	public int numOfPieces = 2;
	protected bool isGlowing = false;
	protected string weaponName;
	protected GameObject[] allPieces;
	protected Transform lightsTransform;
	
	protected override void Start()
	{
		base.Start();
		
		weaponName = name;
		
		allPieces = new GameObject[numOfPieces];

		lightsTransform = transform;
		
		if (weaponName == "LightBulbs0Prefab" && Random.value > 0.65f && lightGlow != null)
		{
			isGlowing = true;
			GameObject gloworb = PlayScene.instance.InstantiateManagedGO(lightGlow, lightsTransform.position, Quaternion.identity);
			Vector3 pos = gloworb.transform.position;
			// The glow sits 0.05 below the bulb and is parented to it so it follows.
			pos.y -= 0.05f;
			gloworb.transform.position = pos;
			
			gloworb.transform.parent = transform;
		}
		
		if (weaponName == "LightBulbs1Prefab")
		{
			for (int i = 0; i < numOfPieces; i++)
			{//Instantiate all the pieces to be cut out, and place them in another spot so they don't overlap the ACTUAL weapon.
			
				if (brokenLights != null)
				{
					GameObject tempOb = PlayScene.instance.InstantiateManagedGO(brokenLights, new Vector3(1000, 1000, 100000), Quaternion.identity);
					tempOb.SetActive(false);
					allPieces[i] = tempOb;
					float pieceMod = 90f;
					Vector3 piecesAngle = Vector3.zero;

					// The angle is -(2i - 1) * 90, so piece 0 gets +90 and piece 1 gets -90,
					// turning the two halves opposite ways.
					piecesAngle.z = -(i + (i - 1)) * pieceMod;
					
					tempOb.transform.eulerAngles = piecesAngle;
				}
			}
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		base.OnCollisionEnter(iCollision);
		float sqrMagnitude = iCollision.relativeVelocity.sqrMagnitude;
		// The squared relative speed is compared, so velocityToExplode is a squared threshold;
		// slower hits get only the base handling.
		if (sqrMagnitude >= velocityToExplode)
		{
			if( weaponName == "LightBulbs0Prefab" && isGlowing )
			{
				GameObject newPS = (GameObject)PlayScene.instance.InstantiateManagedGO(explosionPSOnBossPrefab[0], transform.position, Quaternion.identity);
				if (SuperBulbSound != null)
				{
					GHTool.PlaySound(SuperBulbSound, transform.position);
				}
				PlayScene.instance.GetBoss().PlayElectrifiedAction(false);
			}
			else if(weaponName == "LightBulbs1Prefab")
			{
				bool firstLight = true;
				foreach (GameObject thisObject in allPieces)
				{//Move the two broken light pieces into the correct position, and also them active
					thisObject.SetActive(true);

					Vector3 thisPosition = lightsTransform.position;
					
					// Pieces alternate 0.1 right and 0.1 left of the bulb's position.
					if (firstLight)
					{
						thisPosition.x += 0.1f;
						firstLight = false;
					}
					else
					{
						thisPosition.x -= 0.1f;
						firstLight = true;
					}
					
					thisObject.transform.position = thisPosition;
				}
			}
			DestroyWeapon();
		}
	}

	protected override void OnDestroy()
	{
		for (int i = 0; i < numOfPieces; i++)
		{
			if (allPieces[i] != null)
			{
				Destroy(allPieces[i]);
			}
		}
		base.OnDestroy();
	}
}
