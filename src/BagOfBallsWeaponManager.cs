/*
 * Throws a randomly chosen sport ball from the muzzle for each accepted touch and leaves the rest
 * of the touch handling to the FPS weapon manager. CreateWeapon applies the per-level count cap,
 * either refusing a new ball or removing an older one. It also stores the touch end point in a
 * static field.
 */
using UnityEngine;

public class BagOfBallsWeaponManager : FPSWeaponManager
{

	public GameObject[] sportBalls;
	protected Vector3 offScreenPos;
	/// <summary>
	/// Last touch end point; static, so one value is shared by every manager.
	/// </summary>
	public static Vector3 throwtowards;
	
	public float forceMulti = 10;
	public float torqueMulti = 10;
	
	public float shotCoolDown = 0.5f;
	public float throwSpeed = 0.25f;
	
	protected override void Start()
	{
		// Parks the manager half a unit below its initial position before the base setup runs.
		offScreenPos = GetInitialPosition();
		
		offScreenPos.y -= 0.5f;
		
		this.transform.position = offScreenPos;
		
		base.Start();
	}

	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos,
	        float iLaunchForce, TouchType iTouchType)
	{		
		WeaponScript _weaponScript = null;
		
		int _weaponLevel = GetWeaponLevel();

		bool _proceed = false;
		// At or past the cap, creation still goes ahead when maxCountPreventsCreation is false.
		if (currentWeaponCount < maximumCount[_weaponLevel] || maxCountPreventsCreation == false)
		{
			_proceed = true;
		}
		
		// A drag over an object never spawns a ball.
		if(iTouchedGO != null && iTouchType == TouchType.OnMoved)
		{
			_proceed = false;
		}

		// At the cap with recycling allowed, an older ball is removed using the prefab's
		// destroyTime.
		if (_proceed == true && 
		    currentWeaponCount >= maximumCount[_weaponLevel] && 
		    maxCountPreventsCreation == false &&
		    weaponPrefab.GetComponent<WeaponScript>() != null)
		{
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
		}

		if (_proceed == true)
		{
			// Integer Random.Range leaves out the upper bound, so any index of sportBalls can be
			// picked.
			int index = Random.Range(0, sportBalls.Length);
			
			GameObject tempPrefab = WeaponManagerHandler.InstantiateWeapon(sportBalls[index]);
			
			if(tempPrefab!=null)
			{
				// Caps the ball's spin at 10 radians per second.
				tempPrefab.transform.rigidbody.SetMaxAngularVelocity(10);
				
				_weaponScript = tempPrefab.GetComponent<WeaponScript>();
				
				// ? Not sure why we listen to the destory copy of this weapon ?
				_weaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				
				currentWeaponCount++;
				
				Vector3 _launchPoint = muzzleTransform.position;

				_weaponScript.InitWeaponScript(iTouchedGO, _launchPoint, (WeaponLevel)GetWeaponLevel());
				
				throwtowards = iEndedPos;
			} // end if		
		} // end if
		
		return _weaponScript;
	}

	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		base.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
	}
    
}
