/*
 * Makes a dart stick to whatever it hits after the base arrow handling runs. It attaches to boss
 * parts or walls when the attach flags allow, and in rated-R mode it sometimes adds a blood spurt.
 */
using UnityEngine;

public class DartWeaponScript : ArrowMultiColouredWeaponScript
{
    public GameObject RatedRBloodSpurtPrefab;
    public float chanceToBloodSpurt = 0.33f;

    protected override void OnCollisionEnter(Collision iCollision)
    {
        Transform centralPoint = iCollision.transform;
        base.OnCollisionEnter(iCollision);
        if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
        {
            if (!hasAttached && willAttachToBoss)
            {
                hasAttached = true;
                hasStabbedBoss = true;
            }

            if (PlayScene.instance.IsBackWall(centralPoint.position))
            {
            }
        }
        else if (iCollision.gameObject.tag == GHConst.TAG_WALL || doWallExplosionOnOthers)
        {
            // Walls, and any collision when doWallExplosionOnOthers is set, attach under the wall
            // flags; the remaining case uses the same rule.
            if (!hasAttached && willAttachToWall && canCollideWall)
            {
                hasAttached = true;
            }
        }
        else
        {
            if (!hasAttached && willAttachToWall && canCollideWall)
            {
                hasAttached = true;
            }

        }

        if (hasAttached)
        {
            // Removing the rigidbody and parenting the dart to the hit object makes it move with
            // that object. Local z is set to 0.03 or -0.03 depending on weaponInFrontOfBoss, and
            // the rotation is reset to initialRotation.
            Destroy(gameObject.rigidbody);
            theTransform.parent = iCollision.transform;
            Vector3 localPosition = theTransform.localPosition;
            if (weaponInFrontOfBoss)
            {
                localPosition.z = -0.03f;
            }
            else
            {
                localPosition.z = 0.03f;
            }

            theTransform.localPosition = localPosition;
            theTransform.rotation = initialRotation;
            if (destroyColliderAfterStabbed)
            {
                gameObject.collider.enabled = false;
            }
        }

        // The spurt chance applies on each collision once the dart has stabbed the boss. The spurt
        // is parented to the dart so it follows it.
        if (GameModel.IsRatedR() && hasStabbedBoss && Random.value < chanceToBloodSpurt && RatedRBloodSpurtPrefab != null)
        {
            GameObject RatedRSpurt = Instantiate(RatedRBloodSpurtPrefab, transform.position, transform.rotation) as GameObject;
            RatedRSpurt.transform.parent = transform;
        }

        if (destroyAfterExplosion)
        {
            DestroyWeapon();
        }
    }
}
