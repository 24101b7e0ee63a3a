using UnityEngine;

/// <summary>
/// One of a pair of portals. Each new portal pairs with the last one that is still alone; its
/// PortalCollider sticks it flat onto the wall it hits, or removes it.
/// </summary>
public class PortalWeaponScript : WeaponScript
{
	private static PortalWeaponScript lonePortal = null;

	private PortalWeaponScript otherPortal = null;

	protected override void Start()
	{
		base.Start();
		if (lonePortal != null && lonePortal != this)
		{
			otherPortal = lonePortal;
			lonePortal.otherPortal = this;
			lonePortal = null;
		}
		else
		{
			lonePortal = this;
		}
	}

	public PortalWeaponScript GetOtherPortal()
	{
		return otherPortal;
	}

	/// <summary>
	/// Lays the portal on the face of the wall: a tall wall is a side wall, a wide one the floor or
	/// the roof. The portal goes to the side of the wall it came from.
	/// </summary>
	public void LineUpWithWall(Vector3 iWallSize, Vector3 iWallPosition)
	{
		Vector3 pos = theTransform.position;
		if (iWallSize.y > iWallSize.x)
		{
			float side = pos.x < iWallPosition.x ? -1f : 1f;
			pos.x = iWallPosition.x + side * iWallSize.x / 2f;
			theTransform.rotation = Quaternion.Euler(0f, 0f, 90f);
		}
		else
		{
			float side = pos.y < iWallPosition.y ? -1f : 1f;
			pos.y = iWallPosition.y + side * iWallSize.y / 2f;
			theTransform.rotation = Quaternion.identity;
		}
		theTransform.position = pos;
		if (rigidbody != null)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.isKinematic = true;
		}
	}

	/// <summary>
	/// Unpairs the portal, so the next one shot pairs with its partner, and removes it.
	/// </summary>
	public void BeforeDestroy()
	{
		if (otherPortal != null)
		{
			otherPortal.otherPortal = null;
			lonePortal = otherPortal;
			otherPortal = null;
		}
		else if (lonePortal == this)
		{
			lonePortal = null;
		}
		DestroyWeapon();
	}
}
