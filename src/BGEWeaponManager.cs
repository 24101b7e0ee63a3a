using UnityEngine;

public class BGEWeaponManager : SlashWeaponManager
{

	protected BGEWeaponScript BGEWeaponScript;	// make sure to delete instance when leaving scene

	// use BGEWeapon script for indexing
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		// might be the first
		if (iTouchType == TouchType.OnBegan) // called when GUI collider is hit
		{
			// create weapon here or reset weapon
			if (BGEWeaponScript == null)
			{
				// Only one glove exists per manager; later touches reuse it instead of creating
				// another.
				BGEWeaponScript = CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, launchForce, iTouchType) as BGEWeaponScript;
			}
			else if (BGEWeaponScript != null) // else reset weapon
			{
				GHTool.PlaySound(BGEWeaponScript.creationSounds, iEndedPos);
				BGEWeaponScript.gameObject.transform.position = iEndedPos;
				
				// The static flag makes the next MoveAndLook recompute which side the glove faces.
				global::BGEWeaponScript.flip = true;
			}
		}

		if (iTouchType == TouchType.OnMoved && BGEWeaponScript != null)
		{
			BGEWeaponScript.MoveAndLook(iTouchedGO, iBeganPos, iEndedPos);
		}

		if (iTouchType == TouchType.OnEnded && BGEWeaponScript != null)
		{
			// Parks the glove off screen on release rather than destroying it, so it can be
			// reused.
			BGEWeaponScript.gameObject.transform.position = GHConst.POS_OFF_SCREEN;
		}
	}

	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		BGEWeaponScript _weaponScript = base.CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType) as BGEWeaponScript;

		return _weaponScript;
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();

		if (BGEWeaponScript != null)
		{
			// The manager owns the glove, so it is destroyed along with the manager.
			Destroy(BGEWeaponScript.gameObject);
		}
    }
    
} // end of BGEWeaponManager
