using UnityEngine;

/// <summary>
/// A button in the play field, seen through the play camera: a touch that begins on its collider
/// fires ButtonPressedEvent.
/// </summary>
public class NaughtyNiceButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(NaughtyNiceButton iSource);
	public event ButtonHandlerDelegate ButtonPressedEvent;

	public Camera viewCamera;

	void Update()
	{
		if (viewCamera == null || collider == null || !collider.enabled)
		{
			return;
		}
		if (Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began && IsHit(touch.position))
				{
					Press();
					return;
				}
			}
		}
		else if (Input.GetMouseButtonDown(0) && IsHit(Input.mousePosition))
		{
			Press();
		}
	}

	private bool IsHit(Vector3 iScreenPos)
	{
		RaycastHit hit;
		Ray ray = viewCamera.ScreenPointToRay(iScreenPos);
		return Physics.Raycast(ray, out hit) && hit.collider == collider;
	}

	private void Press()
	{
		if (ButtonPressedEvent != null)
		{
			ButtonPressedEvent(this);
		}
	}
}
