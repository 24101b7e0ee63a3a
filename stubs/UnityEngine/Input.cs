// Stand-in for the Unity 4 engine API (UnityEngine): Input (touches and mouse fed by EngineHost).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		internal int mFingerId;
		internal Vector2 mPosition;
		internal TouchPhase mPhase;

		public int fingerId { get { return mFingerId; } }
		public Vector2 position { get { return mPosition; } }
		public TouchPhase phase { get { return mPhase; } }
	}

	public static class Input
	{
		static List<Touch> sTouches = new List<Touch>();
		static Vector3 sMousePosition;
		static bool sMouseDown;
		static bool sMouseWasDown;

		public static Touch[] touches { get { return sTouches.ToArray(); } }
		public static int touchCount { get { return sTouches.Count; } }

		public static Vector3 mousePosition { get { return sMousePosition; } }
		/// <summary>
		/// Only button 0 is tracked, so GetMouseButton, GetMouseButtonDown and GetMouseButtonUp
		/// always give false for buttons 1 and 2, unlike Unity, where those read the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButton(int iButton) { return iButton == 0 && sMouseDown; }
		public static bool GetMouseButtonDown(int iButton) { return iButton == 0 && sMouseDown && !sMouseWasDown; }
		public static bool GetMouseButtonUp(int iButton) { return iButton == 0 && !sMouseDown && sMouseWasDown; }

		internal static void SetTouch(int iFingerId, Vector2 iScreenPos, TouchPhase iPhase)
		{
			Touch t = new Touch();
			t.mFingerId = iFingerId;
			t.mPosition = iScreenPos;
			t.mPhase = iPhase;
			for (int i = 0; i < sTouches.Count; i++)
			{
				if (sTouches[i].mFingerId == iFingerId)
				{
					sTouches[i] = t;
					return;
				}
			}
			sTouches.Add(t);
		}

		internal static void ClearTouches()
		{
			sTouches.Clear();
		}

		internal static void SetMouse(Vector2 iScreenPos, bool iButtonDown)
		{
			sMousePosition = new Vector3(iScreenPos.x, iScreenPos.y, 0f);
			sMouseDown = iButtonDown;
		}

		internal static void EndFrame()
		{
			for (int i = sTouches.Count - 1; i >= 0; i--)
			{
				Touch t = sTouches[i];
				if (t.mPhase == TouchPhase.Ended || t.mPhase == TouchPhase.Canceled)
				{
					sTouches.RemoveAt(i);
					continue;
				}
				t.mPhase = TouchPhase.Stationary;
				sTouches[i] = t;
			}
			sMouseWasDown = sMouseDown;
		}

		internal static void Reset()
		{
			sTouches.Clear();
			sMousePosition = Vector3.zero;
			sMouseDown = false;
			sMouseWasDown = false;
		}
	}
}
