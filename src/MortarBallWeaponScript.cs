/*
 * Defines a mortar ball that, after the base collision handling, spawns
 * numberOfBreaksInto[weaponLevelInInt] pieces of mortarBreaksIntoPrefab in a fan when it hits
 * something, each piece set to the same level and pushed outward.
 */
using UnityEngine;

public class MortarBallWeaponScript : ArrowWeaponScript
{
    public GameObject mortarBreaksIntoPrefab;
    public int[] numberOfBreaksInto = new int[] { 3, 5 };
    public float angleOfSpread = 30f;

    /// <summary>
    /// Breaks into several smaller pieces spread in a fan on collision.
    /// </summary>
    /// <param name="iCollision">The collision.</param>
    protected override void OnCollisionEnter(Collision iCollision)
    {
        base.OnCollisionEnter(iCollision);
        
        // This is the starting angle of the fan. With angleOfSpread 30 and 3 pieces it is -45, so
        // the pieces go out at -45, -15 and 15 degrees about the z axis from straight up.
        float currAngle = -angleOfSpread * (float)numberOfBreaksInto[weaponLevelInInt] / 2f;
        Quaternion axisAngle;
        Vector3 directionVec = Vector3.up * 0.5f;
        if (mortarBreaksIntoPrefab != null)
        {
            for (int i = 0; i < numberOfBreaksInto[weaponLevelInInt]; i++)
            {
                Vector3 axisVec = directionVec;
                axisAngle = Quaternion.AngleAxis(currAngle, Vector3.forward);
                axisVec = axisAngle * axisVec;
                // position the node offset by the axis vector.
                GameObject go = (GameObject)Instantiate(mortarBreaksIntoPrefab,
                    transform.position + axisVec * 0.5f,
                    transform.rotation);
                go.GetComponent<WeaponScript>().InitWeaponScript(transform.position + axisVec * 0.5f, weaponLevelInInt);
                // The force works out to axisVec * 200, a push of 100 along the piece's direction,
                // and acceleration mode means mass does not change it.
                go.rigidbody.AddForce((transform.position + axisVec * 200) - transform.position, ForceMode.Acceleration);
                currAngle += angleOfSpread;
            }
        }
    }
}
