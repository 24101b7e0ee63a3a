/*
 * A spell shard sticks on its first hit with a wall or a boss body part by becoming kinematic. On
 * a body part it also turns gravity off, faces the part and parents itself to it, so it moves with
 * the body. Because SpawnCount starts at 1, later collisions are ignored.
 */
using UnityEngine;

public class IceSpellShardWeaponScript : WeaponScript
{

    public GameObject IceSpikes;
    private int SpawnCount=1;

    protected override void OnCollisionEnter(Collision iCollision)
    {
        base.OnCollisionEnter(iCollision);

        if ((iCollision.gameObject.tag == GHConst.TAG_WALL) && SpawnCount>0)
         {
            rigidbody.isKinematic=true;

            SpawnCount--;
        }
        else if ((iCollision.gameObject.tag == GHConst.TAG_BODY_PART) && SpawnCount > 0)
        {
            rigidbody.isKinematic = true;
            rigidbody.useGravity = false;

            Vector3 dirOfTravel=iCollision.gameObject.transform.position-gameObject.transform.position;
            Quaternion newRotation = Quaternion.LookRotation(dirOfTravel, new Vector3(0, 0, -1));
            newRotation.x = 0;
            newRotation.y = 0;
            transform.rotation = newRotation;
            gameObject.transform.parent = iCollision.gameObject.transform;
            SpawnCount--;
        }
    }

}
