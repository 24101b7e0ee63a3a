/*
 * Spawns spinning turrets and keeps a pool that fills with damage and coins over time, which
 * turret bullets draw from through getDamage and getCoin. Update adds the per-second rates each
 * frame and empties the pool while the current boss is dead. CreateWeapon links each new turret
 * back to this manager so that its bullets can reach the pool.
 */
using UnityEngine;

public class SpinningTurretWeaponManager : WeaponManager
{
	protected float currentDamage = 0f;
	protected float currentCoin = 0f;
	public float[] damagePerSecond = new float[]{13f,13f};
	public float[] maxDamagePerHit = new float[]{13f,13f};
	public float[] coinsPerSecond = new float[]{5f,7f};
	public float[] maxCoinsPerHit = new float[]{10f,15f};

	protected override void Update()
	{
		base.Update();
		if(PlayScene.instance.GetCurrentBoss().IsBossDead())
		{
			currentCoin = 0;
			currentDamage = 0;
			return;
		}
		// At 13 damage per second, two seconds of play bank 26 damage.
		currentDamage += damagePerSecond[GetWeaponLevel()] * Time.deltaTime;
		currentCoin += coinsPerSecond[GetWeaponLevel()] * Time.deltaTime;
	}
	
	public float getDamage()
	{
		// A full pool pays maxDamagePerHit and keeps the rest, so 26 banked with a cap of 13 pays
		// 13 and leaves 13; otherwise the whole remainder is paid, at least 1, and the pool
		// empties.
		if(currentDamage >= maxDamagePerHit[GetWeaponLevel()])
		{
			currentDamage -= maxDamagePerHit[GetWeaponLevel()];
			return maxDamagePerHit[GetWeaponLevel()];
		}
		float returnDam = currentDamage < 1 ? 1 : currentDamage;
		currentDamage = 0;
		return returnDam;
	}
	
	public float getCoin()
	{
		// Same draw as getDamage, but a small remainder is paid as is, so a bullet can carry 0
		// coins.
		if(currentCoin >= maxCoinsPerHit[GetWeaponLevel()])
		{
			currentCoin -= maxCoinsPerHit[GetWeaponLevel()];
			return maxCoinsPerHit[GetWeaponLevel()];
		}
		float returnCoin = currentCoin;
		currentCoin = 0;
		return returnCoin;
	}
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript weaponScript = null;
		
		int weaponLevel = GetWeaponLevel();

		bool createWeapon = false;
		// Creation is allowed below the cap, when the cap is negative, or when the cap does not
		// block creation.
		if(currentWeaponCount < maximumCount[weaponLevel] || maximumCount[weaponLevel] < 0 || !maxCountPreventsCreation)
		{
			createWeapon = true;
		}
		// Past a positive cap that does not block creation, an older weapon is queued for removal
		// after the prefab's destroyTime.
		if(createWeapon && maximumCount[weaponLevel] > 0 && currentWeaponCount >= maximumCount[weaponLevel] && !maxCountPreventsCreation)
		{
			if(weaponPrefab.GetComponent<WeaponScript>() != null)
				WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
		}
		if(createWeapon)
		{
			GameObject go = null;
			if(registerWeapon)
			{
				go = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			}
			else
			{
				go = Instantiate(weaponPrefab) as GameObject;
			}
			
			if(go != null)
			{
				weaponScript = go.GetComponent<WeaponScript>();
				weaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount++;
				
				Vector3 bulletStartPosition = iEndedPos;
				
				weaponScript.InitWeaponScript(iTouchedGO, bulletStartPosition, (WeaponLevel)GetWeaponLevel());
				
				LaunchWeapon(weaponScript, iEndedPos - iBeganPos, iLaunchForce, tapToAutoAim);
				// Set after launch; the prefab must carry a SpinningTurretWeaponScript, or this
				// dereferences null.
				go.GetComponent<SpinningTurretWeaponScript>().manager = this;
			}
		}
		return weaponScript;
	}
}
