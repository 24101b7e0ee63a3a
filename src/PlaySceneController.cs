using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The touch loop of the play field: each finger picks the object under it when it goes down and
/// keeps it until it is lifted. The touch goes to the drop items, the draggable object, the stage
/// object and the weapons, in that order.
/// </summary>
public class PlaySceneController : MonoBehaviour
{
	private class TouchRecord
	{
		public GameObject touchedGO;
		public Vector3 beganPos;
		public Vector3 currentPos;
		public DraggableObject draggedObject;
		// A finger that went down on a HUD button is followed only for the dragging dots.
		public bool isOnHUD;
	}

	private static PlaySceneController instance;
	private static bool isTouchEnabled = true;

	// The mouse stands in for finger 0 when there are no touches.
	private const int MOUSE_FINGER_ID = 0;

	private Dictionary<int, TouchRecord> touchRecords = new Dictionary<int, TouchRecord>();
	private Vector3 lastMousePos;

	private void Awake()
	{
		instance = this;
		isTouchEnabled = true;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Turning touch off (while a stage loads) lifts every finger that is down.
	/// </summary>
	public static void SetTouchEnabled(bool iIsEnabled)
	{
		isTouchEnabled = iIsEnabled;
		if (!iIsEnabled && instance != null)
		{
			instance.EndAllTouches();
		}
	}

	public static void SetGravity(float iGravity)
	{
		Physics.gravity = new Vector3(0, -iGravity, 0);
	}

	private void Update()
	{
		if (!isTouchEnabled)
		{
			return;
		}

		if (Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				HandleTouch(touch.fingerId, touch.position, touch.phase);
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			HandleTouch(MOUSE_FINGER_ID, Input.mousePosition, TouchPhase.Began);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			HandleTouch(MOUSE_FINGER_ID, Input.mousePosition, TouchPhase.Ended);
		}
		else if (Input.GetMouseButton(0))
		{
			HandleTouch(MOUSE_FINGER_ID, Input.mousePosition, Input.mousePosition != lastMousePos ? TouchPhase.Moved : TouchPhase.Stationary);
		}
		lastMousePos = Input.mousePosition;
	}

	private void HandleTouch(int iFingerId, Vector3 iScreenPos, TouchPhase iPhase)
	{
		Vector3 worldPos = GHTool.GetWorldPos(iScreenPos);

		if (iPhase == TouchPhase.Began)
		{
			TouchBegan(iFingerId, iScreenPos, worldPos);
		}
		else if (iPhase == TouchPhase.Moved || iPhase == TouchPhase.Stationary)
		{
			TouchMoved(iFingerId, worldPos, iPhase == TouchPhase.Moved ? TouchType.OnMoved : TouchType.OnStationary);
		}
		else
		{
			TouchRecord record;
			if (touchRecords.TryGetValue(iFingerId, out record))
			{
				TouchEnded(iFingerId, record.beganPos, worldPos);
			}
		}
	}

	private void TouchBegan(int iFingerId, Vector3 iScreenPos, Vector3 iWorldPos)
	{
		PlayScene playScene = PlayScene.instance;

		// A finger that goes down on an open menu or a covered field is the menu's, not the field's.
		if (HUD.IsMenuOpen() || playScene.isPlaySceneBlocked)
		{
			return;
		}

		// A finger id seen going down again lifts its old touch first.
		if (touchRecords.ContainsKey(iFingerId))
		{
			TouchEnded(iFingerId, touchRecords[iFingerId].beganPos, iWorldPos);
		}

		TouchRecord record = new TouchRecord();
		record.beganPos = iWorldPos;
		record.currentPos = iWorldPos;
		record.isOnHUD = IsOnHUD(iScreenPos);
		touchRecords[iFingerId] = record;
		if (record.isOnHUD)
		{
			return;
		}
		record.touchedGO = playScene.PickGameObject(iScreenPos);

		playScene.TouchDropItems(iWorldPos);

		if (record.touchedGO != null)
		{
			DraggableObject draggableObject = record.touchedGO.GetComponent<DraggableObject>();
			if (draggableObject != null && draggableObject.isDraggable && !playScene.IsPlaySceneDraggingDisabled())
			{
				draggableObject.touchBegan(iWorldPos);
				record.draggedObject = draggableObject;
			}
		}

		SendTouch(iFingerId, record, TouchType.OnBegan, record.touchedGO);
	}

	private bool IsOnHUD(Vector3 iScreenPos)
	{
		Camera hudCamera = PlayScene.instance.HUDCamera;
		if (hudCamera == null)
		{
			return false;
		}
		RaycastHit hit;
		return Physics.Raycast(hudCamera.ScreenPointToRay(iScreenPos), out hit, Mathf.Infinity, 1 << GHConst.LAYER_HUD);
	}

	private void TouchMoved(int iFingerId, Vector3 iWorldPos, TouchType iTouchType)
	{
		TouchRecord record;
		if (!touchRecords.TryGetValue(iFingerId, out record))
		{
			return;
		}
		record.currentPos = iWorldPos;

		if (record.isOnHUD)
		{
			return;
		}
		if (record.draggedObject != null)
		{
			record.draggedObject.touchMoved(iWorldPos);
		}

		SendTouch(iFingerId, record, iTouchType, record.touchedGO);
	}

	/// <summary>
	/// Lifts one finger; a finger that is not down is left alone.
	/// </summary>
	public void TouchEnded(int iFingerId, Vector3 iBeganPos, Vector3 iEndedPos)
	{
		TouchRecord record;
		if (!touchRecords.TryGetValue(iFingerId, out record))
		{
			return;
		}
		touchRecords.Remove(iFingerId);
		record.beganPos = iBeganPos;
		record.currentPos = iEndedPos;

		if (record.draggedObject != null)
		{
			record.draggedObject.touchEnded(iEndedPos);
		}
		GameObject releasedOnGO = PlayScene.instance.PickGameObject(PlayScene.instance.mainCamera.WorldToScreenPoint(iEndedPos));
		if (!record.isOnHUD)
		{
			SendTouch(iFingerId, record, TouchType.OnEnded, releasedOnGO);
		}

		PlayScene.instance.DraggingTouchEnded(releasedOnGO);
	}

	private void EndAllTouches()
	{
		foreach (int fingerId in new List<int>(touchRecords.Keys))
		{
			TouchEnded(fingerId, touchRecords[fingerId].beganPos, touchRecords[fingerId].currentPos);
		}
	}

	// The stage object that the finger went down on hears of the object it is over now: the one it
	// is lifted over is where a dragged key or bell is applied.
	private void SendTouch(int iFingerId, TouchRecord iRecord, TouchType iTouchType, GameObject iOverGO)
	{
		GameObject touchedGO = iRecord.touchedGO;
		if (touchedGO != null)
		{
			StageObjectScript stageObjectScript = touchedGO.GetComponent<StageObjectScript>();
			if (stageObjectScript != null)
			{
				stageObjectScript.TouchAction(iOverGO, iRecord.beganPos, iRecord.currentPos, iTouchType);
			}

			CustomBossButtonScript customBossButtonScript = touchedGO.GetComponent<CustomBossButtonScript>();
			if (customBossButtonScript != null)
			{
				customBossButtonScript.TouchAction(touchedGO, iFingerId, iRecord.beganPos, iRecord.currentPos, iTouchType);
			}
		}
		else
		{
			// The object may have been destroyed since the finger went down.
			touchedGO = null;
		}

		PlayScene.instance.WeaponAction(touchedGO, iRecord.beganPos, iRecord.currentPos, iTouchType);
	}

	public void SwapDraggableObject(DraggableObject iOldObject, DraggableObject iNewObject)
	{
		foreach (TouchRecord record in touchRecords.Values)
		{
			if (record.draggedObject == iOldObject)
			{
				record.draggedObject = iNewObject;
			}
		}
	}

	/// <summary>
	/// Where the first finger that is down is, in the world.
	/// </summary>
	public bool GetFirstTouchPos(out Vector3 oPos)
	{
		foreach (TouchRecord record in touchRecords.Values)
		{
			oPos = record.currentPos;
			return true;
		}
		oPos = Vector3.zero;
		return false;
	}
}
