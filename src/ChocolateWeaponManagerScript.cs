/*
 * Adds two special throws to the standard weapon manager. For each request that passes the count
 * check at a level above 0, it may throw a poop piece (chanceToThrowPoop). If that roll fails, it
 * may throw a chocolate box (chanceToThrowChocolateBox). Otherwise it uses base CreateWeapon.
 * Special pieces spawn at the touch end point, are pushed along the swipe and return null, leaving
 * currentWeaponCount unchanged.
 */
using UnityEngine;

public class ChocolateWeaponManagerScript : WeaponManager 
{
	public GameObject poopPrefab;
	public GameObject chocolateBoxPrefab;
	
	public float chanceToThrowPoop = 0.1f;
	public float chanceToThrowChocolateBox = 0.2f;
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType) 
	{
		int tWeaponLevel = GetWeaponLevel();
		
		// A negative cap means unlimited.
		if (currentWeaponCount < maximumCount[tWeaponLevel] || maximumCount[tWeaponLevel] < 0 || maxCountPreventsCreation == false)
		{
			// The box is rolled only after the poop roll fails; with the defaults that is 0.9 ×
			// 0.2 = 0.18 per throw.
			if (tWeaponLevel > 0 && Random.value < chanceToThrowPoop && poopPrefab != null)
			{
				GameObject tPoop = Instantiate(poopPrefab, new Vector3(iEndedPos.x, iEndedPos.y, -0.54f), Quaternion.identity) as GameObject;
				if (tPoop != null)
				{	
					// The force is the swipe vector times the launch force, in mass-independent
					// Acceleration mode.
					tPoop.rigidbody.AddForce((iEndedPos - iBeganPos) * iLaunchForce, ForceMode.Acceleration);
					
					// Faces the swipe with -z as up, then clears the x and y parts, leaving a
					// rotation about z only.
					Quaternion tPoopQuat = Quaternion.LookRotation((iEndedPos - iBeganPos), new Vector3(0, 0, -1)) ;
					tPoopQuat.x = 0;
					tPoopQuat.y = 0;

					tPoop.transform.rotation = tPoopQuat;
				} 
			}
			else if (tWeaponLevel > 0 && chocolateBoxPrefab != null && Random.value < chanceToThrowChocolateBox )
			{
				Vector3 tPos = new Vector3(iEndedPos.x, iEndedPos.y, -0.54f);
				
				GameObject tChocolteBox = Instantiate(chocolateBoxPrefab, tPos, Quaternion.identity) as GameObject;
				if (tChocolteBox != null)
				{
					tChocolteBox.GetComponent<WeaponScript>().InitWeaponScript(tPos, GetWeaponLevel());
					tChocolteBox.rigidbody.AddForce((iEndedPos - iBeganPos) * iLaunchForce, ForceMode.Acceleration);
					
					Quaternion tBoxQuat = Quaternion.LookRotation((iEndedPos - iBeganPos), new Vector3(0, 0, -1)) ;
					tBoxQuat.x = 0;
					tBoxQuat.y = 0;

					tChocolteBox.transform.rotation = tBoxQuat;
					
				} 
			}
			else
			{
				return base.CreateWeapon (iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType);
			}
		}
		
		// Reached when the cap blocks creation or a special piece was thrown.
		return null;
	}
}
