// Stand-in for the 2D Toolkit asset: tk2dButton (fires its events when the host taps it).
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton source);

	public Camera viewCamera;

	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonPressedEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;

	// The host's tap: press and release over the button. An inactive or disabled button, or one whose collider is off, takes no input (one with no collider gets one on from the kit).
	public void SimulateTap()
	{
		if (!enabled || !gameObject.activeInHierarchy || (collider != null && !collider.enabled))
		{
			return;
		}
		if (ButtonDownEvent != null)
		{
			ButtonDownEvent(this);
		}
		if (ButtonPressedEvent != null)
		{
			ButtonPressedEvent(this);
		}
		if (ButtonUpEvent != null)
		{
			ButtonUpEvent(this);
		}
	}

	// The host's hold: the finger goes down on the button and stays (SimulateRelease lifts it).
	public void SimulateDown()
	{
		if (!enabled || !gameObject.activeInHierarchy || (collider != null && !collider.enabled))
		{
			return;
		}
		if (ButtonDownEvent != null)
		{
			ButtonDownEvent(this);
		}
	}

	// The finger that SimulateDown put down is lifted over the button.
	public void SimulateRelease()
	{
		if (!enabled || !gameObject.activeInHierarchy || (collider != null && !collider.enabled))
		{
			return;
		}
		if (ButtonPressedEvent != null)
		{
			ButtonPressedEvent(this);
		}
		if (ButtonUpEvent != null)
		{
			ButtonUpEvent(this);
		}
	}
}
