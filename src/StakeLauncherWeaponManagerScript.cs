/*
 * Fires stakes as first-person shots: the launch point is turned into a screen point to pick the
 * object under it, which the stake attacks directly, and the stake is placed at the muzzle as
 * fpscamera sees it and turned toward the target. The loaded stake model is pushed far back in z
 * while a shot is out and restored after the current level's returnStakeTime.
 */
using UnityEngine;
using System.Collections;


public class StakeLauncherWeaponManagerScript : FPSWeaponManager
{
	public GameObject stakeLoaded;
	protected Transform stakeLoadedT;
	public float[] returnStakeTime = new float[2];

	protected override void Start()
	{
		base.Start();
	
		if(stakeLoaded!=null){
			stakeLoadedT = stakeLoaded.transform;
			stakeLoadedT.localPosition = new Vector3(stakeLoadedT.localPosition.x,stakeLoadedT.localPosition.y,-0.1f); 
		}
	}
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{	
		if(stakeLoaded!=null){
			// Moving to z -100.1 hides the loaded stake, and -0.1 brings it back.
			stakeLoadedT.localPosition = new Vector3(stakeLoadedT.localPosition.x,stakeLoadedT.localPosition.y,-100.1f); 
		}
		
		GameObject target = PlayScene.instance.PickGameObject (PlayScene.instance.mainCamera.WorldToScreenPoint(iLaunchVector));
		
		if(target != null)
		{
			Debug.Log("FPS Attack: " + target.name) ;
		}
		
		if(iWeaponScript.gameObject.GetComponent<FPSWeaponScript>() != null)
			iWeaponScript.gameObject.GetComponent<FPSWeaponScript>().AttackOnObject(target);
		
		if(muzzleTransform !=null && fpscamera !=null){
			// Maps the muzzle from fpscamera's screen into the main camera's world so the stake
			// appears at the muzzle on screen.
			iWeaponScript.transform.position = PlayScene.instance.mainCamera.ScreenToWorldPoint( fpscamera.WorldToScreenPoint(muzzleTransform.position) );
		}
		
		Vector3 muzzlePoint = new Vector3(muzzleTransform.position.x + maincamera.transform.position.x ,muzzleTransform.position.y + maincamera.transform.position.y , muzzleTransform.position.z  );
		
		// Only the z and w parts of the look rotation are kept, so the stake turns about the view
		// axis alone.
		Quaternion rot = Quaternion.LookRotation(iLaunchVector - muzzlePoint , new Vector3(0,0,-1) );
		rot.x = 0;
		rot.y = 0;
		iWeaponScript.transform.rotation = rot;
		
		StartCoroutine(ReturnStake());

	}
	
	private IEnumerator ReturnStake(){
		yield return new WaitForSeconds( returnStakeTime[GetWeaponLevel()] );
		if(stakeLoaded!=null){
			stakeLoadedT.localPosition = new Vector3(stakeLoadedT.localPosition.x,stakeLoadedT.localPosition.y,-0.1f); 
		}
	}
}
