using UnityEngine;
using System.Collections;

/// <summary>
/// Lets a finger drag the object: while dragged, its rigidbody is pulled towards the finger (keeping
/// the point where it was grabbed) and keeps its speed when let go, so it can be flung. A boss limb
/// drags the whole boss by its body, which the other limbs hang from, and tells the boss.
/// </summary>
public class DraggableObject : MonoBehaviour
{
	public delegate void DraggingObjectDelegate(bool iIsDragging);
	public DraggingObjectDelegate draggingObjectDelegate;

	public bool isDraggable = true;

	/// <summary>
	/// How hard the object is pulled towards the finger: the share of the gap closed per second.
	/// </summary>
	public float dragStrength = 15f;

	public bool isBeingDragged { get; private set; }

	private Vector3 dragTarget;
	private Vector3 grabOffset;
	private BodyPart bodyPart;

	private void Awake()
	{
		bodyPart = GetComponent<BodyPart>();
	}

	// The object the finger moves: the boss's body for a boss limb, else this object.
	private GameObject GetDraggedGO()
	{
		if (bodyPart != null && bodyPart.bossScript != null && bodyPart.bossScript.body != null)
		{
			return bodyPart.bossScript.body.gameObject;
		}
		return gameObject;
	}

	public void touchBegan(Vector3 iPosition)
	{
		if (!isDraggable)
		{
			return;
		}
		grabOffset = GetDraggedGO().transform.position - iPosition;
		grabOffset.z = 0;
		dragTarget = iPosition;
		SetBeingDragged(true);
	}

	public void touchMoved(Vector3 iPosition)
	{
		dragTarget = iPosition;
	}

	public void touchEnded(Vector3 iPosition)
	{
		if (!isBeingDragged)
		{
			return;
		}
		SetBeingDragged(false);
	}

	private void SetBeingDragged(bool iIsBeingDragged)
	{
		isBeingDragged = iIsBeingDragged;

		if (bodyPart != null && bodyPart.bossScript != null)
		{
			bodyPart.bossScript.SetBeingDragged(iIsBeingDragged);
		}

		if (draggingObjectDelegate != null)
		{
			draggingObjectDelegate(iIsBeingDragged);
		}
	}

	private void FixedUpdate()
	{
		if (!isBeingDragged)
		{
			return;
		}
		// An object made undraggable while held is let go.
		if (!isDraggable)
		{
			SetBeingDragged(false);
			return;
		}

		GameObject draggedGO = GetDraggedGO();
		Vector3 target = dragTarget + grabOffset;
		target.z = draggedGO.transform.position.z;
		if (draggedGO.rigidbody != null && !draggedGO.rigidbody.isKinematic)
		{
			draggedGO.rigidbody.velocity = (target - draggedGO.transform.position) * dragStrength;
		}
		else
		{
			draggedGO.transform.position = target;
		}
	}
}
