/*
 * Fires a different prefab each time, chosen at random or in turn from weaponPrefabs. CreateWeapon
 * checks the per-level count limit and, if needed, asks the handler to remove an older weapon to
 * make room. It then creates, sets up and launches the new weapon.
 */
using UnityEngine;

public class MultiPrefabWeaponManager : WeaponManager
{
    public GameObject[] weaponPrefabs;
    protected int currentIndex;
    public bool randomWeapon = true;

	protected override void Start ()
	{
		base.Start();

        print("MultiPrefabWeaponManager started");
	}

	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
        // The prefab is picked before the limit check, so in sequential mode the index moves on
        // even when nothing gets created.
        GameObject prefabToUse = GetPrefab();
		
		WeaponScript weaponScript = null;
		int weaponLevel = GetWeaponLevel();
        GameObject weaponGO;
		
		bool canCreate = false;
		
		if( currentWeaponCount < maximumCount[weaponLevel] || !maxCountPreventsCreation ) 
		{
			canCreate = true;
		}

        print("multimanager current count:" + currentWeaponCount);

        // if not preventing creation, remove the exciting ball
        if (canCreate && currentWeaponCount >= maximumCount[weaponLevel] && !maxCountPreventsCreation
            && prefabToUse.GetComponent<WeaponScript>() != null)
        {
            // When the limit is reached but does not block creation, the count is lowered here and
            // raised again below, so it stays at the maximum.
            WeaponManagerHandler.RemoveWeaponGO(weaponID, prefabToUse.GetComponent<WeaponScript>().destroyTime);
            currentWeaponCount--;
        }
		if(canCreate)
		{
			weaponGO = WeaponManagerHandler.InstantiateWeapon( prefabToUse );
	
			if( weaponGO != null )
			{
				weaponGO.name = prefabToUse.name;
				
				weaponScript = weaponGO.GetComponent<WeaponScript>();
				weaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount ++;
	
				Vector3 touchedPos = iEndedPos;
				weaponScript.InitWeaponScript(iTouchedGO, touchedPos, (WeaponLevel)GetWeaponLevel() );
				
				LaunchWeapon( weaponScript, iEndedPos - iBeganPos, iLaunchForce, tapToAutoAim );
			}
			
		}

	
		return weaponScript;
	}

    protected virtual GameObject GetPrefab()
    {
        GameObject toUse = null;
        // Random.Range with ints leaves out the upper bound, so every index can be picked. An
        // empty array throws on indexing in either branch.
        if (randomWeapon)
        {
            toUse = weaponPrefabs[UnityEngine.Random.Range(0, weaponPrefabs.Length)];
        }
        else
        {
            toUse = weaponPrefabs[currentIndex];
            currentIndex++;
            // Wraps round, so three prefabs are used in the order 0, 1, 2, 0.
            currentIndex %= weaponPrefabs.Length;
        }
        return toUse;

    }
}
