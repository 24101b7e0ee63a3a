// Stand-in for the EZ GUI asset: UIScrollList (its items kept in order under its child "Mover", each at the list's place, no scrolling view).
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public bool touchScroll = true;

	protected List<IUIListObject> items = new List<IUIListObject>();

	public void AddItem(GameObject iItem)
	{
		IUIListObject item = GetListObject(iItem);
		if (item == null)
		{
			Debug.LogWarning("UIScrollList: " + iItem.name + " has no list item component");
			return;
		}
		InsertItem(item, items.Count);
	}

	public IUIListObject CreateItem(GameObject iPrefab, int iPosition)
	{
		GameObject go = (GameObject)Object.Instantiate(iPrefab);
		IUIListObject item = GetListObject(go);
		if (item == null)
		{
			Debug.LogWarning("UIScrollList: " + iPrefab.name + " has no list item component");
			Object.Destroy(go);
			return null;
		}
		InsertItem(item, iPosition);
		return item;
	}

	public void InsertItem(IUIListObject iItem, int iPosition)
	{
		items.Remove(iItem);
		items.Insert(Mathf.Clamp(iPosition, 0, items.Count), iItem);
		// As in EZ GUI, the items sit under the list's "Mover" (the narrator finds them there).
		Transform mover = transform.FindChild("Mover");
		if (mover == null)
		{
			GameObject go = new GameObject("Mover");
			go.layer = gameObject.layer;
			mover = go.transform;
			mover.parent = transform;
			mover.localPosition = Vector3.zero;
		}
		iItem.gameObject.transform.parent = mover;
		iItem.gameObject.transform.localPosition = Vector3.zero;
	}

	public void RemoveItem(IUIListObject iItem, bool iDestroy, bool iDoEasing)
	{
		items.Remove(iItem);
		if (iDestroy)
		{
			Object.Destroy(iItem.gameObject);
		}
	}

	// There is no view to scroll.
	public void ScrollToItem(IUIListObject iItem, float iScrollTime)
	{
	}

	public void ScrollToItem(int iIndex, float iScrollTime)
	{
	}

	private static IUIListObject GetListObject(GameObject iItem)
	{
		foreach (MonoBehaviour behaviour in iItem.GetComponents<MonoBehaviour>())
		{
			if (behaviour is IUIListObject)
			{
				return (IUIListObject)behaviour;
			}
		}
		return null;
	}
}
