/*
 * Throws a randomly chosen ball from sportBalls toward the touch point whenever creation is
 * allowed, and keeps this object parked just below its initial position. CreateWeapon checks the
 * count cap, skips moved touches that began on an object, spawns the ball at the muzzle and passes
 * the touch end point to LaunchWeapon, which tweens the ball there and gives it random spin.
 */
using UnityEngine;

public class SportBallsWeaponManager : FPSWeaponManager
{
	public GameObject[] sportBalls;
	protected Vector3 offScreenPos;
	
	public float forceMulti = 10f;
	public float torqueMulti = 10f;
	public float shotCoolDown = 0.5f;
	
	protected override void Start()
	{
		offScreenPos = GetInitialPosition();
		// Parks half a unit below the start point before the base Start runs.
		offScreenPos.y -= 0.5f;
		transform.position = offScreenPos;
		base.Start();
	}
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript weaponScript = null;
		
		int weaponLevel = GetWeaponLevel();

		bool createWeapon = false;
		if(currentWeaponCount < maximumCount[weaponLevel] || !maxCountPreventsCreation)
		{
			createWeapon = true;
		}
		// A drag that began on an object does not throw a ball.
		if(createWeapon && iTouchedGO != null && iTouchType == TouchType.OnMoved)
		{
			createWeapon = false;
		}
		// Past a cap that does not block creation, an older ball is queued for removal after the
		// prefab's destroyTime.
		if(createWeapon && currentWeaponCount >= maximumCount[weaponLevel] && !maxCountPreventsCreation)
		{
			if(weaponPrefab.GetComponent<WeaponScript>() != null)
				WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
		}
		if(createWeapon)
		{
			int sportBallIndex = Random.Range(0, sportBalls.Length);
			GameObject go = WeaponManagerHandler.InstantiateWeapon(sportBalls[sportBallIndex]);
			
			if(go != null)
			{
				go.transform.rigidbody.SetMaxAngularVelocity(10f);
				weaponScript = go.GetComponent<WeaponScript>();
				weaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount++;
				
				Vector3 weaponStartPosition = muzzleTransform.position;
				
				weaponScript.InitWeaponScript(iTouchedGO, weaponStartPosition, (WeaponLevel)GetWeaponLevel());
				
				// Passes the end position itself, not a direction, because LaunchWeapon treats it
				// as the target point.
				LaunchWeapon(weaponScript, iEndedPos, iLaunchForce, tapToAutoAim);
			}
		}
		return weaponScript;
	}
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{
		Vector3 moveToPos = iLaunchVector;
		moveToPos.z = -0.54f;
		// Tweens the ball to the touch point at depth -0.54 over 0.25 s.
		GHTool.MoveTo(iWeaponScript.gameObject, moveToPos, 0.25f);
		// Each torque component is random in [-1, 1] before scaling by torqueMulti.
		Vector3 tempVector = new Vector3(Random.value * 2f - 1f, Random.value * 2f - 1f, Random.value * 2f - 1f);
		iWeaponScript.transform.rigidbody.AddTorque(tempVector * torqueMulti);

		transform.position = offScreenPos;
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		base.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
	}
}
