using UnityEngine;

/// <summary>
/// <para>Overrides the GunWeaponScript Start and Visual State method,
/// features props of the GunWeapon and Bonus Effects</para>
/// </summary>
/// <example>
/// <para>
/// Example Setup of BB Gun
/// In the Inspector, set:
/// 	Group ID = 3
/// 	Relative Velocity X = -5
/// 	Relative Velocity Y = 0
/// 	Relative Velocity Z = -4.34
/// 	Launch Force = 2.0
/// 	Camera Mode = SLING
///		Weapon Type = DRAG
/// </para></example>
public class BBGunWeaponScript : GunWeaponScript
{
    // Don't delete these values because these are set to defaults
    public float[] bonusChance = { 0f, 0f }; // here just incase we want to change them later
    public float[] bonusMultiplier = { 5f, 5f };

    public float bonusDestroyPSTime = 1f;
    
    public GameObject bonusEffect;
    public AudioClip bonusSound;

    protected GameObject bonusPS = null;

    protected override void Start()
    {
        base.Start();

        // bonusChance is a probability per weapon level from 0 to 1; at the default of 0 a bonus
        // happens only if Random.Range returns exactly 0.
        if ((bonusChance[weaponLevelInInt] - Random.Range(0f, 1f)) >= 0f)
        {
            Color c = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f);

            if (GetComponent<tk2dSprite>() != null)
            {
                GetComponent<tk2dSprite>().color = c;
            }

            if (bonusEffect != null)
            {
                bonusPS = PlayScene.instance.InstantiateManagedGO(bonusEffect, transform.position, Quaternion.identity);
            }

            if (bonusPS != null)
            {
                // Parenting makes the bonus effect follow the pellet; the added component removes
                // it after bonusDestroyPSTime.
                bonusPS.transform.parent = transform;
                destroyThisTimed timed = bonusPS.AddComponent<destroyThisTimed>();
                timed.destroyTime = bonusDestroyPSTime;
            }

            if (bonusSound != null)
            {
                GHTool.PlaySound(bonusSound, transform.position);
            }
            // A bonus pellet multiplies its level's coin reward, 5 times by default.
            coinsPerHit[weaponLevelInInt] = coinsPerHit[weaponLevelInInt] * bonusMultiplier[weaponLevelInInt];
        }
    }

    /// <summary>
    /// <para>makes the bonus effect always towards the top</para>
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (bonusPS != null)
        {
            // Overrides the rotation inherited from the parent so the effect stays upright.
            bonusPS.transform.rotation = Quaternion.identity;
        }
    }

}
