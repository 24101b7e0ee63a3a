/*
 * Manages the shark weapon, which launches nothing itself, so Start, Update, LaunchWeapon and its
 * own CreateWeapon do nothing. Each qualifying touch spawns a shark through the base CreateWeapon,
 * initialises it at the weapon level and calls moveIntoPosition, after which the shark moves
 * itself. A Shark held from CreateShark is destroyed two seconds after deselection, and
 * reselection reinitialises only when none is held.
 */
using System.Collections;
using UnityEngine;

public class SharkWeaponManager : WeaponManager
{
    protected GameObject Shark;

    protected override void Awake()
	{
		base.Awake();
	}

	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		return null;
	}
	
	public override void DeselectWeaponManager()
	{
        if (Shark != null)
		{
			StartCoroutine(destroyShark());
		}
	}

	protected IEnumerator destroyShark()
	{
		// Shark stays set during the two-second wait, so a reselect in that window doesn't
		// reinitialise.
		yield return new WaitForSeconds(2);
		GameObject temp = Shark;
		Shark = null;
		Destroy(temp);
	}
	
	protected override void DestroyWeaponHandler(WeaponScript iWeaponScript)
	{
		base.DestroyWeaponHandler(iWeaponScript);
	}
	
	protected override IEnumerator DestroyManagerSoon()
	{
		return base.DestroyManagerSoon();
	}
	
	public override void InitWeaponManager(WeaponID iWeaponID)
	{
		base.InitWeaponManager(iWeaponID);
	}

    public void CreateShark()
    {
        Shark = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
        Shark.GetComponent<WeaponScript>().InitWeaponScript(Vector3.zero, GetWeaponLevel());
        Shark.GetComponent<SharkWeaponScript>().moveIntoPosition();
    }
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
	{

	}
	
	public override void ReselectWeaponManager()
	{
        if (Shark == null)
		{
			InitWeaponManager(weaponID);
		}
	}
	
	protected override void Start()
	{
	}

	protected override void Update() 
	{
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		bool canFire = false;
		
		// A touch begin always fires and restarts the auto-fire delay.
		if(iTouchType == TouchType.OnBegan)
		{
			initialAutoFireTimer = coolDownInitialAutoFire;
			isAutoFiring = false;
			swipeTimer = 1;
			canFire = true;
		}
		else
		{
			// if the shot is being cooled down, no more new weapon
			if(coolDownTimer > 0)
			{
				return; // only manual firing during cool down	
			}
			
			// Later moves fire only after the initial auto-fire delay has run out and the cooldown
			// is zero, and each such shot restarts the cooldown for the current level.
			if (iTouchType == TouchType.OnMoved && initialAutoFireTimer < 0 && canAutoFire)
			{	
				canFire = true;
				isAutoFiring = true;
				coolDownTimer = coolDownAutoFire[GetWeaponLevel()];
			}
		}
		
		if (canFire)
		{
			// Calls the base creation directly, because this class's CreateWeapon override returns
			// null.
			WeaponScript shark = base.CreateWeapon(weaponPrefab, iBeganPos, iEndedPos, 0f, TouchType.OnBegan);
			if (shark != null)
			{
				shark.InitWeaponScript(Vector3.zero, GetWeaponLevel());
				shark.GetComponent<SharkWeaponScript>().moveIntoPosition();
			}
		}
	}
}
