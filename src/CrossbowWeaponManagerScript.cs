/*
 * Turns touch phases into pull-back crossbow shots. A touch places the launcher near the touch
 * point, facing the boss head. Firing happens by auto fire while dragging or by a tap on release,
 * and creates a bolt through CreateWeapon, which keeps it in arrowBullet. A loaded bolt is
 * launched on the next drag event, opposite to the drag; a tapped bolt is launched at once; a bolt
 * still loaded on release is destroyed. When ammo runs out the string image is set to pulled after
 * the reload delay.
 */
using UnityEngine;
using System.Collections;

public class CrossbowWeaponManagerScript : GunWeaponManager {
	
	WeaponScript arrowBullet;
	
	//the sounds made after firing
	public AudioClip bulletCreationSound;
		
	/// <summary>
	/// Static, so all crossbow managers share it; it is reset on touch start and end and grows by
	/// the time between shots.
	/// </summary>
	public static float shootingTime=0;
	protected float startShootingTime=0;
	
	public GameObject crossbowString;
	public string pulled;
	public string released;
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		float curCoolDownAutoFire=coolDownAutoFire[GetWeaponLevel()];
		float curCoolDownClick=coolDownClick[GetWeaponLevel()];		
		
		bool doFireWeapon=false;
		justReloaded=false;
		
		if(!boss)
		{
			boss = PlayScene.instance.GetCurrentBoss();
		}
		
		if(iTouchType==TouchType.OnBegan)
		{
			shootingTime = 0;
			startShootingTime = Time.time;
			
			weaponActive=true;
			kickStart=-1;
			Vector3 newPos;
			
			Vector3 dirVec = Vector3.zero;
			if(boss != null) {
				dirVec = (boss.head.transform.position - iBeganPos).normalized;
			}
			
			// Places the launcher 0.3 units from the touch toward the boss head, or on the touch
			// itself when there is no boss.
			newPos=iBeganPos + dirVec*0.3f;
			
			if(isGunInFrontOfBoss)
			{
				newPos.z=-0.54f;
			}
			else
			{
				newPos.z=-0.48f;
			}
			
			theTransform.position = newPos ;		
			
			if(boss!=null)
			{
				RotateLauncher(theTransform.localPosition - boss.head.transform.position);
				flipScale = 1f;
				// Mirrors the sprite horizontally when the head lies to the left of the launcher.
				if(boss.head.transform.position.x < theTransform.position.x)
				{
					flipScale = -1;
				}
				
				Vector3 flipVector = theTransform.localScale;
				theTransform.localScale = new Vector3(flipScale*Mathf.Abs(flipVector.x),flipVector.y,flipVector.z);
			}
			
			initialAutoFireTimer = coolDownInitialAutoFire;
		}
		else if(iTouchType==TouchType.OnMoved)
		{
			Vector3 vector = iEndedPos-theTransform.position;
			RotateLauncher(vector);
			if(initialAutoFireTimer<=0&&coolDownTimer<=0)
			{
				doFireWeapon=true;
				coolDownTimer=curCoolDownAutoFire;
			}
			// This check runs before this call's own firing, so a bolt created on this move is
			// launched by a later move event.
			if(arrowBullet!=null&&arrowBullet.rigidbody!=null)
			{
				if(crossbowString != null) {
					GHTool.SwitchImageTo(crossbowString,released);
				}
				
				// The force points from the finger back to the launcher, so dragging down-left
				// shoots up-right.
				Vector3 force = theTransform.position - iEndedPos;
				force.z = 0.0f;//do not allow 3d change
				arrowBullet.rigidbody.velocity=new Vector3(0,0,0);
				
				LaunchWeapon(arrowBullet, force, launchForce, tapToAutoAim);
				arrowBullet = null;
				GHTool.PlaySound (bulletCreationSound, theTransform.position);
				
				if(kickDist.Length > 0 && kickTime.Length > 0)
				{
					DoKick(iEndedPos - theTransform.position);
				}
			}
		}
		else if(iTouchType==TouchType.OnEnded)
		{
			shootingTime = 0;
			
			if(arrowBullet!=null)
			{
				arrowBullet.DestroyWeapon();
				arrowBullet=null;
			}
			if(allowManualFiring&&coolDownTimer<=0)
			{
				doFireWeapon=true;
				coolDownTimer=curCoolDownClick;
			}
		}
		
		
		// An empty magazine cancels this shot and reloads; switchImageEnum shows the pulled string
		// after the level's pumpTime.
		if(ammoRemain<=0)
		{ 
			ReloadGun();
			doFireWeapon=false;	
			StartCoroutine(switchImageEnum());
		}
		
		if(doFireWeapon)
		{
			shootingTime += Time.time - startShootingTime;
			
			startShootingTime = Time.time;
			
			ammoRemain--;
			WeaponScript newWeapon = CreateWeapon(iTouchedGO, theTransform.position, iEndedPos, launchForce, iTouchType);
			if(newWeapon == null) {
				return; 
			}
			if(iTouchType==TouchType.OnEnded)
			{
				// A tap fires its bolt at once, since no later drag will launch it.
				Vector3 tapForce = theTransform.position - iEndedPos;
				tapForce.z = 0.0f;//do not allow 3d change
				LaunchWeapon(newWeapon, tapForce, launchForce, tapToAutoAim);
				arrowBullet = null;
			}
			if(pumpDelay.Length > 0)
			{	
				DoPump(pumpDelay[GetWeaponLevel()]);
			}
			
			if(bulletShellPrefab!=null && bulletShellPopTransform!=null)
			{
				PopBulletShell(bulletShellPopTransform.position);
			}
		}
		
		
		if(iTouchType==TouchType.OnEnded)
		{
			theTransform.position=GHConst.POS_OFF_SCREEN;
			weaponActive=false;
		}
	}
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript newWeapon=null;
		
		int curWeaponLevel=GetWeaponLevel();
		
		GameObject newWeaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
		
		if(newWeaponGO != null) {
			newWeapon = newWeaponGO.GetComponent<WeaponScript>();
			newWeapon.InitWeaponScript(iTouchedGO, muzzleTransform.position, (WeaponLevel)GetWeaponLevel());
			Vector3 direction=iBeganPos-iEndedPos;
			direction.z=0;
			// Aims the bolt's forward axis along the flattened begin-to-end direction with z as
			// up; zeroing x and y keeps only the z and w components.
			Quaternion rotation=Quaternion.LookRotation(direction,new Vector3(0,0,1));
			rotation.x=0.0f;
			rotation.y=0.0f;
			Transform newTransform=newWeapon.transform;
			newTransform.rotation=rotation;
			
			arrowBullet=newWeapon;
		}
		return newWeapon;
	}
	
	IEnumerator switchImageEnum() {
		yield return new WaitForSeconds(pumpTime[GetWeaponLevel()]);
		if(crossbowString != null) {
			GHTool.SwitchImageTo(crossbowString,pulled);
		}
	}
}
