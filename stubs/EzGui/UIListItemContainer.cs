// Stand-in for the EZ GUI asset: UIListItemContainer (a list item holding other objects).
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	GameObject IUIObject.gameObject
	{
		get { return gameObject; }
	}
}
