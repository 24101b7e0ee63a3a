/*
 * Grows an ice ball in steps on a coroutine, then bursts it into shards and an explosion, hits the
 * boss head and destroys the weapon. Start launches GrowIceBall by name, so OnTriggerEnter can
 * stop it and restart it by the same name. That happens when a fireball whose parent sits within
 * 0.1 units overlaps the ball. The meeting happens at most once: it doubles growSize, tints the
 * ball and later shards toward colourChange, and runs a lightning sequence whose screen dimming
 * OnDestroy clears.
 */
using UnityEngine;
using System.Collections;

public class IceBallWeaponScript : PassThroughWeaponScript
{
    public GameObject iceBall;
    public GameObject iceShard;
    public GameObject iceExplodePrefab;

    /// <summary>
    /// Indexed by weaponLevelInInt in checkDestroy, so each array needs an entry for every weapon
    /// level.
    /// </summary>
    public int[] explodeShardDamage;
    public float[] explodedCoinsPerHit;

    public AudioClip explosionSound;

    public Color colourChange;
    /// <summary>
    /// Set once a matching fireball is met; it stops OnTriggerEnter from repeating and makes
    /// checkDestroy tint the shards.
    /// </summary>
    protected bool foundTheFire = false;

    public GameObject lightning;
    public AudioClip lightningSound;

    public int growSize = 10;
    public float growthFactor = 0.05f;
    public float growthRate = 0.7f;

    public int explodeShardCount = 10;
    public int explodeShardForce = 700;
    public int explodeShardRadius = 10;

    public float minDamageDistance = 1.2f;

    protected override void Start()
    {
        base.Start();
        StartCoroutine("GrowIceBall");
    }

    IEnumerator GrowIceBall()
    {
        // Starts from the current scale, so a restart after the fireball keeps the size already
        // reached. With the defaults, 10 steps add 0.5 to x and y over about 7 seconds.
        Vector3 ballScale = iceBall.gameObject.transform.localScale;

        for (int i = 0; i < growSize; i++)
        {
            ballScale.y += growthFactor;
            ballScale.x += growthFactor;
            iceBall.gameObject.transform.localScale = ballScale;

            yield return new WaitForSeconds(growthRate);

            // Checked after each wait. With growSize 10, i=5 gives exactly 0.5 and does not pass,
            // so the collider radius becomes 5 from step 6 onward.
            if (((float)i / growSize) > .5)
            {
                SphereCollider myCollider = gameObject.GetComponent<SphereCollider>();
                myCollider.radius = 5;
            }
        }
        // Reached only when the loop finishes; StopCoroutine halts the coroutine before it gets
        // here.
        checkDestroy();
    }

    void checkDestroy()
    {
        for (int i = 0; i < explodeShardCount; i++)
        {
            Vector3 shardPos = gameObject.transform.position;
            // Random.value * 3 - 1.5 places each shard within 1.5 units of the ball centre on x
            // and y, at a fixed depth.
            shardPos.x += (Random.value * 30f * 0.1f) - 1.5f;
            shardPos.y += (Random.value * 30f * 0.1f) - 1.5f;
            shardPos.z = -0.43f;

            GameObject iceSpark = Instantiate(iceShard) as GameObject;

            if (foundTheFire == true)
            {
                iceSpark.GetComponent<tk2dSprite>().color = colourChange;
            }

            iceSpark.transform.position = shardPos;
            // Points from the shard back toward the ball centre; LookRotation uses -Z as up, and
            // the next lines keep only the quaternion's z and w parts.
            Vector3 dirOfTravel = gameObject.transform.position - shardPos;
            Quaternion newRotation = Quaternion.LookRotation(dirOfTravel, new Vector3(0, 0, -1));
            newRotation.x = 0;
            newRotation.y = 0;
            iceSpark.transform.rotation = newRotation;
        }

        GHTool.PlaySound(explosionSound);
        DoExplosion(iceExplodePrefab, explodeShardForce, explosionTorque, (float)explodeShardRadius, 0f, gameObject.transform.position);

        //Attack head
        BossScript boss = PlayScene.instance.GetBoss();
        // Hits the head directly for the level's shard damage, whatever the shards themselves
        // touch.
        boss.AttackBoss(explodeShardDamage[weaponLevelInInt], explodedCoinsPerHit[weaponLevelInInt], WoundID.Cut, weaponID, boss.head);

        DestroyWeapon();
    }

    public override void OnTriggerEnter(Collider iCollider)
    {
        base.OnTriggerEnter(iCollider);

        if (foundTheFire == false)
        {
            FireballWeaponScript fireScript = iCollider.gameObject.GetComponent<FireballWeaponScript>();
            if (fireScript != null)
            {
                GameObject parentObject = null;
                if (iCollider.gameObject.transform.parent != null)
                {
                    parentObject = iCollider.gameObject.transform.parent.gameObject;
                }
                // The fireball collider must have a parent, and that parent must be almost exactly
                // at this ball's position.
                if ((parentObject != null) && Vector3.Distance(transform.position, parentObject.transform.position) < .1f)
                {
                    foundTheFire = true;
                    StopCoroutine("GrowIceBall");
                    // Doubled before ChangeColor and ShootLightning start, so both size their
                    // loops from the doubled value. With the default 10 doubled to 20, the colour
                    // fades over 10 steps and 11 lightning strikes fire.
                    growSize *= 2;
                    StartCoroutine("GrowIceBall");
                    StartCoroutine(ChangeColor());
                    StartCoroutine(ShootLightning());

                    // Completes the objective only while it is in the Showing state.
                    if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective64).objectiveState == ObjectiveState.Showing)
                    {
                        GameModel.instance.CompleteObjective(ObjectiveID.Objective64);
                    }
                }
            }
        }
    }

    IEnumerator ShootLightning()
    {
        PlayScene.instance.whiteLightController.SetAlpha(0.7f, 1.0f, Color.black);
        Vector3 lightstrike= Vector3.zero;
        lightstrike.z = -3.0f;
        lightstrike.y = -1.0f;

        // Runs growSize/2 + 1 times because of <=, with one strike every 2 * growthRate seconds; a
        // missing lightning prefab still keeps the waits.
        for (int i = 0; i <= growSize / 2; i++)
        {
            // Only x follows the ball, jittered by up to one unit; y and z stay fixed.
            lightstrike.x = transform.position.x+ Random.Range(-1.0f, 1.0f);
            if (lightning != null)
            {
                PlayScene.instance.InstantiateManagedGO(lightning, lightstrike, Quaternion.identity);
                GHTool.PlaySound(lightningSound,lightstrike);
            }
            yield return new WaitForSeconds(growthRate*2);
        }

        PlayScene.instance.whiteLightController.SetAlpha(0f, 1.0f, Color.black);
    }

    IEnumerator ChangeColor()
    {
        int changeIterations = growSize /2;
        tk2dSprite iceImage = iceBall.GetComponent<tk2dSprite>();
        // Per-channel difference, alpha included, split into changeIterations equal steps so the
        // last step lands on colourChange. For example, red going from 1.0 to 0.5 over 10 steps
        // loses 0.05 each step.
        Color colorDiff = iceImage.color - colourChange; // Calculate RGBA differences

        // If changeIterations is 0, the loop below never runs and the colour is left unchanged.
        colorDiff *= (1f / changeIterations);

        for (int j = 0; j < changeIterations; j++)
        {
            Color oldColour = iceImage.color;
            oldColour -= colorDiff;
            iceImage.color= oldColour;
            yield return new WaitForSeconds(growthRate);
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Restores the light alpha in case ShootLightning was interrupted before its final reset.
        PlayScene.instance.whiteLightController.SetAlpha(0f, 1.0f, Color.black);
    }

}
