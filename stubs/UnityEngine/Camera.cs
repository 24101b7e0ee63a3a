// Stand-in for the Unity 4 engine API (UnityEngine): Camera (screen <-> world mapping, no rendering).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Maps points between screen, viewport and world through the transform and a vertical field of
	/// view or orthographicSize, with rect scaled by Screen's size; nothing renders.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		float mAspect = -1f;

		public float aspect
		{
			get { return mAspect > 0f ? mAspect : pixelWidth / Mathf.Max(1f, pixelHeight); }
			set { mAspect = value; }
		}
		public float pixelWidth { get { return rect.width * Screen.width; } }
		public float pixelHeight { get { return rect.height * Screen.height; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in EngineHost.AllGameObjects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy)
					{
						list.Add(c);
					}
				}
				list.Sort((a, b) => a.depth.CompareTo(b.depth));
				return list.ToArray();
			}
		}

		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
				{
					if (c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		Vector2 HalfSize(float iDistance)
		{
			float halfH = orthographic ? orthographicSize : iDistance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(halfH * aspect, halfH);
		}

		public Vector3 ViewportToWorldPoint(Vector3 iPosition)
		{
			Vector2 half = HalfSize(iPosition.z);
			Vector3 local = new Vector3((iPosition.x * 2f - 1f) * half.x, (iPosition.y * 2f - 1f) * half.y, iPosition.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 iPosition)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (iPosition - transform.position);
			Vector2 half = HalfSize(local.z);
			float hx = half.x == 0f ? 1f : half.x;
			float hy = half.y == 0f ? 1f : half.y;
			return new Vector3((local.x / hx + 1f) * 0.5f, (local.y / hy + 1f) * 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 iPosition)
		{
			Rect r = pixelRect;
			return new Vector3((iPosition.x - r.x) / r.width, (iPosition.y - r.y) / r.height, iPosition.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 iPosition)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + iPosition.x * r.width, r.y + iPosition.y * r.height, iPosition.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 iPosition) { return ViewportToWorldPoint(ScreenToViewportPoint(iPosition)); }
		public Vector3 WorldToScreenPoint(Vector3 iPosition) { return ViewportToScreenPoint(WorldToViewportPoint(iPosition)); }

		public Ray ScreenPointToRay(Vector3 iPosition)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(iPosition.x, iPosition.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, dir);
		}
	}
}
