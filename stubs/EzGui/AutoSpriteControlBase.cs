// Stand-in for the EZ GUI asset: AutoSpriteControlBase (the input delegates of a control).
using UnityEngine;

public class AutoSpriteControlBase : MonoBehaviour
{
	protected EZInputDelegate inputDelegate;

	public void AddInputDelegate(EZInputDelegate iDelegate)
	{
		inputDelegate += iDelegate;
	}

	// The host's tap: the input delegates get a pointer whose event is TAP. An inactive control takes no input.
	public void SimulateTap()
	{
		if (!gameObject.activeInHierarchy || inputDelegate == null)
		{
			return;
		}
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		inputDelegate(ref ptr);
	}
}
