// Stand-in for the EZ GUI asset: AutoSpriteControlBase (the input delegates of a control).
using UnityEngine;

public class AutoSpriteControlBase : MonoBehaviour
{
	protected EZInputDelegate inputDelegate;

	public void AddInputDelegate(EZInputDelegate iDelegate)
	{
		inputDelegate += iDelegate;
	}

	// The host's tap: the input delegates get a pointer whose event is TAP. An inactive control, or one whose collider is off, takes no input (one with no collider gets one on from the kit).
	public void SimulateTap()
	{
		if (!gameObject.activeInHierarchy || (collider != null && !collider.enabled) || inputDelegate == null)
		{
			return;
		}
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		inputDelegate(ref ptr);
	}
}
