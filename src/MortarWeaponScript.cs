/*
 * Gives the mortar its own side switching. It mirrors the body, the collider and the stored
 * positions, moves the vehicle to the camera's x plus the mirrored start offset, and swings the
 * gun about the turret point.
 */
using UnityEngine;

public class MortarWeaponScript : CannonWeaponScript
{
    /// <summary>
    /// Overriden. Switches sides of stage. Mirrors graphic. Also 
    /// adjusts firing location and gun rotation.
    /// </summary>
    protected override void switchDirection()
    {
        // Together with the matching step at the end, this keeps the gun raised by 0.08 exactly
        // while directionFlag is true: leaving true lowers it here, and entering true raises it
        // there.
        tankGun.transform.localPosition += ((directionFlag ? Vector3.down : Vector3.zero) * 0.08f);

        directionFlag = !directionFlag;

        // mirror the body
        Vector3 newTankBodyScale = tankBody.transform.localScale;
        newTankBodyScale.x = newTankBodyScale.x * -1.0f;
        tankBody.transform.localScale = newTankBodyScale;

        Vector3 newBoxCenter = GetComponent<SphereCollider>().center;
        newBoxCenter.x = newBoxCenter.x * -1.0f;

        GetComponent<SphereCollider>().center = newBoxCenter;

        initialPosition.x = initialPosition.x * -1.0f;
        driveToPosition.x = driveToPosition.x * -1.0f;

        Vector3 holderPos = PlayScene.instance.mainCamera.transform.position;
        holderPos.y = 0;
        transform.position = holderPos + initialPosition;

        // find the turretposition and set that to the rotation point.
        Transform theTurret = tankBody.transform.FindChild("TurretPosition");
        turretRotationPoint.transform.position = theTurret.position;

        float nextRotation = directionFlag ? 180 : 0;
        tankGun.transform.RotateAround(turretRotationPoint.transform.position,
            Vector3.forward, (nextRotation - tankGun.transform.rotation.eulerAngles.z));

        // Flipping the gun's y scale after the 180-degree swing keeps its graphic upright instead
        // of upside down.
        newBoxCenter = tankGun.transform.localScale;
        newBoxCenter.y = newBoxCenter.y * -1.0f;
        tankGun.transform.localScale = newBoxCenter;

        tankGun.transform.localPosition += ((directionFlag ? Vector3.up : Vector3.zero) * 0.08f);
    }
}
