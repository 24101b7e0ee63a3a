/*
 * Forwards a portal body's wall hits to its PortalWeaponScript. Hitting a box-collider wall snaps
 * the portal flat against it and freezes it, unless the other portal is within 0.9 units. Every
 * other hit makes it a trigger and calls BeforeDestroy.
 */
using UnityEngine;

public class PortalCollider : MonoBehaviour {
	
	public PortalWeaponScript ps;

	protected void OnCollisionEnter(Collision iCollision)
	{
		if(ps == null)
		{
			return;
		}
		if(iCollision.gameObject.tag == GHConst.TAG_WALL && iCollision.gameObject.GetComponent<BoxCollider>())
		{
			// Don't snap if other portal is close
			if (ps.GetOtherPortal() == null || Vector3.Distance(ps.GetOtherPortal().transform.position, ps.transform.position) >= 0.9f)
			{
				ps.LineUpWithWall(iCollision.gameObject.GetComponent<BoxCollider>().size, iCollision.gameObject.transform.position);
				rigidbody.isKinematic = true;
				GetComponent<BoxCollider>().isTrigger = true;
				return;
			}
		}
		GetComponent<BoxCollider>().isTrigger = true;
		ps.BeforeDestroy();
	}
}
