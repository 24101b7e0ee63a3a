/*
 * An ice block sheds ice cubes and shows cracks as it is detonated, and bursts when its hit points
 * run out or when the boss dies. Hit points and the one-second hit cooldown are static, so every
 * block shares them; the damage level belongs to each block. Explode resets the shared hit points,
 * whitens the boss and limits its limb and head joints, then destroys the block.
 */
using UnityEngine;

public class IceBlockDetonatableScript : DetonatableObjectScript
{
    public GameObject iceExplosionPS;
    public AudioClip explosionSound;

    public GameObject iceCubePrefab;

    public GameObject crack1;
    public GameObject crack2;

    /// <summary>
    /// Static, so all blocks share it; only Explode resets it to MAX_HIT_POINTS.
    /// </summary>
    private static int hitPoints = 5;

    public static int iceBlockLevel = 0;

    /// <summary>
    /// Static time of the last counted hit, shared by every block.
    /// </summary>
    private static float CDTimer = 0.0f;

    int damageLvl = 0;

    private int MAX_HIT_POINTS = 5;

    protected void Start()
    {
        // Unsubscribed in OnDestroy so the static delegate does not keep calling a destroyed
        // block.
        BossScript.bossDeathDelegate += BossDeathHandler;
    }

    protected void OnDestroy()
    {
        BossScript.bossDeathDelegate -= BossDeathHandler;
    }

    protected void BossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart)
    {
        Explode();
    }

    public override void DetonateNow()
    {
        // Independent of the cooldown: any detonation can drop a single cube.
        if (Random.value < 0.7f && iceCubePrefab != null)
        {
            GameObject theIceCube = PlayScene.instance.InstantiateManagedGO(iceCubePrefab, transform.position, Quaternion.identity);

            if (theIceCube != null)
            {
                theIceCube.rigidbody.AddForce(Random.Range(-3f, 3f), Random.Range(3f, 7f), 0, ForceMode.VelocityChange);
                theIceCube.rigidbody.AddTorque(0, 0, Random.Range(-5f, 5f), ForceMode.VelocityChange);
            }
        }

        // Counts at most one hit per second across all blocks; because CDTimer starts at 0, no hit
        // counts before one second of game time.
        if (Time.time - 1.0f > CDTimer)
        {
            hitPoints--;
            CDTimer = Time.time;
            // Starting from 5, hits leave 4, 3, 2, 1, 0. The even values 4, 2 and 0 raise
            // damageLvl to 1, 2 and 3 and spawn 3, 6 and 9 cubes, and reaching 0 explodes the
            // block.
            if (hitPoints%2==0)
            {
                damageLvl ++;

                if (explosionSound != null)
                {
                    GHTool.PlaySound(explosionSound);
                }
                if (iceCubePrefab != null) 
                {
                     for (int i=0; i < damageLvl*3; i++)
                     {
                        GameObject theIceCube = PlayScene.instance.InstantiateManagedGO(iceCubePrefab, transform.position, Quaternion.identity);

                        if (theIceCube != null)
                        {
                            theIceCube.rigidbody.AddForce(Random.Range(-3f, 3f), Random.Range(3f, 7f), 0, ForceMode.VelocityChange);
                            theIceCube.rigidbody.AddTorque(0, 0, Random.Range(-5f, 5f), ForceMode.VelocityChange);
                        }
                     }
                }

                if (hitPoints <= 0)
                {
                    Explode();
                }
                else
                {
                    // Cracks show only at block level 3: crack1 on the first damage step and
                    // crack2 on the second.
                    if (iceBlockLevel==3 && damageLvl==1 && crack1 != null)
                    {
                        crack1.GetComponent<tk2dSprite>().color = Color.white;
                    } else if (iceBlockLevel==3 && damageLvl==2 && crack2 != null)
                    {
                        crack2.GetComponent<tk2dSprite>().color = Color.white;
                    }
                }
             }
        }
    }

    protected void Explode()
    {
        hitPoints = MAX_HIT_POINTS;

        BossScript boss = PlayScene.instance.GetBoss();
        boss.changeEntireBossColour(Color.white, 2f, true);
        boss.leftFoot.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Limited;
        boss.rightFoot.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Limited;
        boss.leftHand.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Limited;
        boss.rightHand.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Limited;
        boss.head.GetComponent<ConfigurableJoint>().angularZMotion = ConfigurableJointMotion.Limited;

        if (iceExplosionPS != null)
        {
            Instantiate(iceExplosionPS, transform.position, Quaternion.identity);
        }

        Destroy(gameObject);
    }
}
