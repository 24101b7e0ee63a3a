/*
 * Spawns sticky bombs in a fan of up to three per touch and launches each with an impulse.
 * CreateWeapon works out how many bombs fit under the level's cap. When the cap is reached and
 * recycling is allowed, it removes one weapon of this ID through WeaponManagerHandler, then passes
 * each new bomb to LaunchWeapon.
 */
using UnityEngine;

public class StickyBombWeaponManager : WeaponManager
{
    #region implemented abstract members of WeaponManager

    protected override WeaponScript
		CreateWeapon (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
    {
        WeaponScript aWeaponScript = null;
        int weaponLevel = GetWeaponLevel();
        int count = 0;

        bool canCreate = false;
        // Creation is allowed below the level's cap, or at any count when maxCountPreventsCreation
        // is false.
        if (currentWeaponCount < maximumCount[weaponLevel] || !maxCountPreventsCreation)
        {
            canCreate = true;
        }


        // Free slots, capped at three: with a cap of 5 and 1 active, count is 4 and becomes 3.
        count = maximumCount[weaponLevel] - currentWeaponCount;

        if (count > 3)
            count = 3;




        // At or over the cap with recycling enabled, one weapon of this ID is removed using the
        // prefab's destroyTime. Count is then recomputed without the cap of three: with cap 5 and
        // 5 active it becomes 1.
        if (canCreate && currentWeaponCount >= maximumCount[weaponLevel] && !maxCountPreventsCreation && weaponPrefab.GetComponent<WeaponScript>() != null)
        {

            WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
            currentWeaponCount--;
            count = maximumCount[weaponLevel] - currentWeaponCount;
        }

        if (canCreate)
        {
            for (int i=0; i< count; i++)
            {
                GameObject aWeaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);


                if (aWeaponGO != null)
                {

                    aWeaponScript = aWeaponGO.GetComponent<WeaponScript>();
                    aWeaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
                    currentWeaponCount++;

                    Vector3 theEndedPos = iEndedPos;

                    // The term i-1 spreads the spawn points, so i = 0, 1, 2 give X offsets of
                    // -0.2, 0 and +0.2.
                    aWeaponScript.InitWeaponScript(iTouchedGO, theEndedPos + Vector3.right * 0.2f * (i -1) , (WeaponLevel)GetWeaponLevel());


                    // The swipe direction is turned about Z by 25, 0 and -25 degrees for i = 0, 1,
                    // 2, fanning the bombs out.
                    LaunchWeapon(aWeaponScript, Quaternion.AngleAxis(-25 * (i-1), Vector3.forward) *    (iEndedPos - iBeganPos).normalized, iLaunchForce, tapToAutoAim);


                }
            }
        }

        // Returns only the last bomb created, or null when none was.
        return aWeaponScript;
    }

    protected override void LaunchWeapon (WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
    {
        Vector3 theLaunchVector = iLaunchVector;

        iWeaponScript.rigidbody.AddForce(theLaunchVector.normalized * iLaunchForce, ForceMode.Impulse);

        // LookRotation with -Z as up, followed by zeroing x and y, keeps only the turn about the Z
        // axis so the bomb faces along its launch in the 2D plane.
        Quaternion theRotationMultiplier = Quaternion.LookRotation(theLaunchVector , new Vector3(0, 0, -1));
        theRotationMultiplier.x = 0;
        theRotationMultiplier.y = 0;

        iWeaponScript.transform.rotation = theRotationMultiplier;
    }

    #endregion
}
