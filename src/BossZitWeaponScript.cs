/*
 * Tracks a boss zit that grows through numbered sprites and pops once. Popping spawns a particle
 * effect told which side it is on and makes the boss look surprised. GrowZit pops it on reaching
 * size 3. Detonation, dragging or touching pop it earlier, from size 2. When AutoDestroyObject
 * destroys it, removeZit passes its zitID back to the owner.
 */
using UnityEngine;

public class BossZitWeaponScript : MonoBehaviour 
{
	public int zitID = 0;
	public delegate void RemoveZit(int zitId);
	public RemoveZit removeZit = null;
	
	public bool isLeft = false;
	private bool zitHasPopped = false;
	public GameObject zitPS;
	/// <summary>
	/// Starts at 1, so the first GrowZit shows "Zit2".
	/// </summary>
	private int growthSize = 1;
	
	public BossScript boss;
	
	// Use this for initialization
	void Start ()
	{
		AutoDestroyObject autoDestroyComponent = GetComponent<AutoDestroyObject>();
		autoDestroyComponent.destroyObjectCall += this.DestroyObjectCallHandler;
		gameObject.GetComponent<DetonatableObjectScript>().detonateCall += this.DetonateCallHandler;
		gameObject.GetComponent<DraggableObject>().draggingObjectDelegate += this.DraggingObjectHandler;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
		
	public void GrowZit()
	{
		try
		{
			growthSize++;
			GHTool.ChangeSprite(gameObject, "Zit" + growthSize);
		
			// zitHasPopped ensures the pop effect and surprise play only once.
			if (growthSize >= 3 && zitHasPopped == false)
			{
				GameObject temp = (GameObject) GameObject.Instantiate(zitPS);
				temp.transform.position = gameObject.transform.position;
				temp.transform.parent = gameObject.transform;
				temp.GetComponent<PotatoChipsBossZitWeaponScript>().switchDirection(isLeft);
				boss.PlaySurpriseAction();
				zitHasPopped = true;
			}
		}
		catch (System.Exception e)
		{}
	}
	
	//this is called when charged with a weapon at close range
	public void DetonateCallHandler()
	{
		if (growthSize >= 2 && zitHasPopped == false)
		{
			// Shows the next sprite without raising growthSize; at size 2 it shows "Zit3".
			GHTool.ChangeSprite(gameObject, "Zit" + (growthSize+1));
			
			//pop pimple
				GameObject temp = (GameObject) GameObject.Instantiate(zitPS);
				temp.transform.position = gameObject.transform.position;
				temp.transform.parent = gameObject.transform;
				temp.GetComponent<PotatoChipsBossZitWeaponScript>().switchDirection(isLeft);
				boss.PlaySurpriseAction();
				zitHasPopped = true;
		}
	}
	
	public void DraggingObjectHandler(bool dragflag)
	{
		if (dragflag == true)
		{
			DetonateCallHandler();
		}
	}
	
	public void DestroyObjectCallHandler()
	{
		try
		{
			removeZit(zitID);
		}
		catch (System.Exception e)
		{}
		
	}
	
	public virtual void touchBegan(Vector3 iPosition)
	{
		DetonateCallHandler();
	}
}
