/*
 * Creates bananas and owns the shared slip flag, clearing it every two seconds so a new slip can
 * start. When deselected, it destroys itself after 180 seconds unless it is reselected or creates
 * a banana first.
 */
using UnityEngine;
using System.Collections;

public class BananaWeaponManager : WeaponManager 
{
	public static bool		bossSlipping;
    public static bool      hasBananaDick;
	protected override void Start()
	{
		base.Start();
		bossSlipping				= false;
        hasBananaDick               = false;
		StartCoroutine( CanSlip(2.0f) );
	}
	
	protected IEnumerator CanSlip(float iInterval)
	{
		while( true )
		{
			// give it time for the boss to cancel animations and get back to stand state
			yield return new WaitForSeconds( iInterval );
			bossSlipping 	= false;
		}
	}

    protected override WeaponScript CreateWeapon(GameObject iTouchedGO,
        Vector3 iBeganPos,
        Vector3 iEndedPos,
        float iLaunchForce,
        TouchType iTouchType)
    {
        WeaponScript weapon = base.CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType);
        // Creating a banana cancels a pending self-destruction.
        StopCoroutine("DestroyWeapon");

        return weapon;
    }
	public override void DeselectWeaponManager()
	{
		StopCoroutine("DestroyWeapon");
		// Started by name so the string-based StopCoroutine calls in this class can cancel it.
		StartCoroutine("DestroyWeapon", 180.0f);
	}

	public override void ReselectWeaponManager()
	{
		StopCoroutine("DestroyWeapon");
	}

	protected IEnumerator DestroyWeapon(float iInterval)
	{
		yield return new WaitForSeconds( iInterval );
		Destroy(gameObject);
	}

}
