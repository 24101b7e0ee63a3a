/*
 * Fires the bore from a first-person view. On launch it hides its own sprite, attacks whatever
 * object lies under the launch point, moves the launched weapon to the muzzle's on-screen position
 * and turns it toward the target. Update shows the sprite again once the cooldown has fallen to
 * 0.3 or less after a shot, and clears fired so the color is reset once per shot.
 */
using UnityEngine;

public class CerebralBoreWeaponManagerScript : FPSWeaponManager
{
    protected bool fired = false;

    protected override void Update()
    {
        base.Update();
        if (fired && coolDownTimer <= 0.3f)
        {
            fired = false;
            if (gameObject.GetComponent<tk2dSprite>() != null)
            {
                gameObject.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
            }
        }
    }

    protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
    {
        if (gameObject.GetComponent<tk2dSprite>() != null)
        {
            gameObject.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
        }
        fired = true;

        // Converts the world launch point to screen space and picks the object there; a null
        // result is passed on to AttackOnObject as is.
        GameObject myObject = PlayScene.instance.PickGameObject(PlayScene.instance.mainCamera.WorldToScreenPoint(iLaunchVector));
        if (myObject != null)
        {
            Debug.Log("FPS Attack: " + myObject.name);
        }

        if (((WeaponScript)iWeaponScript).gameObject.GetComponent<FPSWeaponScript>() != null)
        {
            ((WeaponScript)iWeaponScript).gameObject.GetComponent<FPSWeaponScript>().AttackOnObject(myObject);
        }

        if (muzzleTransform != null && fpscamera != null)
        {
            ((WeaponScript)iWeaponScript).transform.position = PlayScene.instance.mainCamera.ScreenToWorldPoint(fpscamera.WorldToScreenPoint(muzzleTransform.position));
        }
        
        // The muzzle is offset by the main camera's x and y before aiming, and the rotation is
        // kept to the z axis.
        Vector3 muzzlePos = new Vector3(muzzleTransform.position.x + maincamera.transform.position.x, muzzleTransform.position.y + maincamera.transform.position.y, muzzleTransform.position.z);
        Quaternion q = Quaternion.LookRotation(iLaunchVector - muzzlePos, new Vector3(0, 0, -1));
        q.x = 0;
        q.y = 0;
        ((WeaponScript)iWeaponScript).transform.rotation = q;
    }

}
