/*
 * Builds a fibre wire from a chain of anchor points, one projectile per touch. Each new point gets
 * a sequential ID and joins the static pointsList, which every instance of this manager shares. It
 * is launched along the swipe vector, and the previous point stretches its rope to it. When a
 * point is destroyed, it calls RegisterDestroyPointHandler with its ID, and that entry is taken
 * out of the list.
 */
using UnityEngine;
using System.Collections;

public class FibreWireWeaponManagerPrefab : WeaponManager{
	public GameObject FibreWire;
	GameObject lastEndPoint;
	public int iteratingPointID;
	
	public static ArrayList pointsList = new ArrayList();
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript weaponScript = null;
		int weaponLevel = GetWeaponLevel();
		bool makeNewWeapon = false;
		
		if (currentWeaponCount < maximumCount[weaponLevel] || !maxCountPreventsCreation)
		{
			makeNewWeapon = true;
		}
		// 2. The maximum number of weapons is reached and there is a need to remove 
		// the least used weapon
		if (makeNewWeapon && currentWeaponCount >= maximumCount[weaponLevel] && !maxCountPreventsCreation)
		{
			if (weaponPrefab.GetComponent<WeaponScript>() != null)
			{
				WeaponManagerHandler.RemoveWeaponGO( weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
				currentWeaponCount--;
			}
		}

		if (makeNewWeapon)
		{
			GameObject weaponGO = null;
			// Points are created through WeaponManagerHandler when registerWeapon is set, and by
			// plain Instantiate otherwise.
			if (registerWeapon) {
				weaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
			} else {
				weaponGO = Instantiate(weaponPrefab) as GameObject;
			}
			if (weaponGO != null)
			{
				weaponScript = weaponGO.GetComponent<WeaponScript>();
				weaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount++;
				FibreWireWeaponScript newlyCreatedScript = weaponGO.GetComponent<FibreWireWeaponScript>();
				newlyCreatedScript.myPointID = iteratingPointID;
				iteratingPointID++;
				newlyCreatedScript.registerDestroyPointHandler += RegisterDestroyPointHandler;
				pointsList.Add(weaponGO);
				Vector3 weaponPos = iEndedPos;
				weaponScript.InitWeaponScript(iTouchedGO, weaponPos, (WeaponLevel)GetWeaponLevel ());
				// The launch vector is the swipe from the touch's start to its end, not the end
				// point itself.
				LaunchWeapon(weaponScript, iEndedPos - iBeganPos, iLaunchForce, tapToAutoAim);
				
				// Only a second or later point links to an earlier one, so each point's rope ends
				// at the next point created.
				if(currentWeaponCount>1 && lastEndPoint!=null ){
					FibreWireWeaponScript prevfbscript = lastEndPoint.GetComponent<FibreWireWeaponScript>();
					prevfbscript.RescaleRope(weaponGO);
				}
				lastEndPoint =weaponGO;
			}
		}
		return weaponScript;
	}
	
	public ArrayList getPointsArray(){
		return pointsList;
	}
	
	public void RegisterDestroyPointHandler(int pointID){
	try{
		// Removes at most one entry, the first with a matching ID. Any exception thrown in the
		// loop is discarded.
		for(int i=0;i<pointsList.Count;i++){
			GameObject go = (GameObject)pointsList[i];
			if(go.GetComponent<FibreWireWeaponScript>().myPointID ==pointID){
					pointsList.RemoveAt(i);
				break;
			}
		}
	}catch(System.Exception){
		
	}
	}
}
