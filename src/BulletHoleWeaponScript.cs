/*
 * Spawns an optional blood particle effect parented to this bullet hole at start. When
 * AutoDestroyObject destroys it, it reports bulletHoleID through removeBulletHole. Any exception
 * from that call, including an unset callback, is swallowed.
 */
using UnityEngine;

public class BulletHoleWeaponScript : MonoBehaviour 
{
	public int bulletHoleID = 0;
	public delegate void RemoveBulletHole(int zitId);
	public RemoveBulletHole removeBulletHole = null;
	public GameObject bloodPS = null;
	public BossScript boss = null;
	
	private void Start()
	{
		GameObject temp = null;
		if (bloodPS != null)
		{
			temp = PlayScene.instance.InstantiateManagedGO(bloodPS, transform.position, Quaternion.identity);
		}
		if (temp != null)
		{
			temp.transform.parent = this.transform;
		}
		
		
		AutoDestroyObject autoDestroyComponent = GetComponent<AutoDestroyObject>();
		autoDestroyComponent.destroyObjectCall += this.DestroyObjectCallHandler;
	}
	
	public void DestroyObjectCallHandler()
	{
		try
		{
			removeBulletHole(bulletHoleID);
		}
		catch (System.Exception e)
		{}
	}
}
