/*
 * Adds a per-level magazine to the base manager's firing. Each shot fired once coolDownTimer has
 * run out uses one round. When the magazine is empty, the next action reloads it and starts the
 * reload delay instead of firing. Charging sounds play while auto-fire is winding up, and lockedOn
 * is raised on a shot and cleared when the touch ends.
 */
#define USE_GC_BOUNDS

using UnityEngine;

public class HammerOfDawnWeaponManager : WeaponManager {
	
	public AudioClip reloadSound;
	public Color[] colours;
	public AudioClip[] chargingSounds;
	
	protected bool lockedOn = false;
	
	/// <summary>
	/// Both arrays are indexed by GetWeaponLevel and so need an entry for each level.
	/// </summary>
	public int[] ammoCount = new int[2];
	public float[] reloadTime = new float[2];
	
	/// <summary>
	/// Stays -1 until Start or InitWeaponManager fills it from ammoCount.
	/// </summary>
	protected int ammoRemain = -1;
	
	protected bool weaponActive = false;
	
	// Use this for initialization
	protected override void Start () {
		
		ammoRemain = ammoCount[GetWeaponLevel()];
		
		weaponActive = true;
		
		base.Start();
	}
	
	public override void WeaponManagerAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		// The reload uses up this action: with ammoCount 5, five actions fire and the sixth only
		// reloads.
		if (ammoRemain <= 0)
		{
			ReloadGun();
		}
		else
		{
			if (coolDownTimer <= 0f)
			{
				lockedOn = true;
				
				ammoRemain--;
				
				base.WeaponManagerAction (iTouchedGO, iBeganPos, iEndedPos, iTouchType);
			}
		}
		
		if (initialAutoFireTimer > 0f && isAutoFiring)
		{
			GHTool.PlaySound(chargingSounds, theTransform.position);
		}
		
		if (iTouchType == TouchType.OnEnded)
		{
			lockedOn = false;
		}
	}
	
	public override void InitWeaponManager (WeaponID iWeaponID)
	{		
		base.InitWeaponManager (iWeaponID);
		
		ammoRemain = ammoCount[GetWeaponLevel()];
	}
	
	protected virtual void ReloadGun()
	{
		ammoRemain = ammoCount[GetWeaponLevel()];
		
		// The reload reuses the fire cool-down, so the next shot waits for reloadTime.
		coolDownTimer = reloadTime[GetWeaponLevel()];
	}
	
	public override void DeselectWeaponManager ()
	{
		weaponActive = false;
		
		base.DeselectWeaponManager ();
	}
	
	protected override WeaponScript CreateWeapon (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		weaponActive = true;
		
		return base.CreateWeapon (iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType);
	}
}
