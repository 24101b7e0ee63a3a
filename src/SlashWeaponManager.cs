/*
 * Keeps one slash weapon for touch input and reuses it across touches. A touch begin creates the
 * weapon or moves it to the touch, touch moves drive its slash, and the touch end parks it off
 * screen instead of destroying it.
 */
using UnityEngine;

public class SlashWeaponManager : WeaponManager
{
    protected SlashWeaponScript slashWeaponScript;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override WeaponScript CreateWeapon( GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType )
    {
        // Instantiate weapon
        WeaponScript newWeaponScript = null;
        int newWeaponLevel = GetWeaponLevel();
        // Instantiate a weapon
        GameObject newWeaponGO = WeaponManagerHandler.InstantiateWeapon( weaponPrefab );
        if( newWeaponGO != null )
        {
            newWeaponScript = newWeaponGO.GetComponent<WeaponScript>();
        }
        if( newWeaponScript != null )
        {
            // The new weapon starts off screen at the current weapon level; the touch arguments
            // are not used here.
            newWeaponScript.InitWeaponScript( GHConst.POS_OFF_SCREEN, newWeaponLevel );
        }
        return newWeaponScript;
    }

    public override void WeaponManagerAction( GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType )
    {
        if( iTouchType == TouchType.OnBegan )
        {
            if( slashWeaponScript == null )
                slashWeaponScript = CreateWeapon( iTouchedGO, iBeganPos, iEndedPos, launchForce, iTouchType ) as SlashWeaponScript;
            else if( slashWeaponScript != null )
            {
                GHTool.PlaySound( slashWeaponScript.creationSounds, iEndedPos );
                slashWeaponScript.gameObject.transform.position = iEndedPos;
            }
        }
        else if( iTouchType == TouchType.OnMoved )
        {
            if( slashWeaponScript != null )
            {
                slashWeaponScript.DoSlash( iTouchedGO, iBeganPos, iEndedPos );
            }
        }
        else if( iTouchType == TouchType.OnEnded )
        {
            if( slashWeaponScript != null )
            {
                // Parking keeps the instance for the next touch begin.
                slashWeaponScript.gameObject.transform.position = GHConst.POS_OFF_SCREEN;
            }
        }
    }
}
