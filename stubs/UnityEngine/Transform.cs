// Stand-in for the Unity 4 engine API (UnityEngine): Transform (hierarchy, local and world space).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 mLocalPosition = Vector3.zero;
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = Vector3.one;
		[NonSerialized] internal Transform mParent;
		[NonSerialized] internal List<Transform> mChildren = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}
		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value.Normalized(); }
		}
		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 position
		{
			get { return (object)mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = (object)mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)mParent == null ? mLocalRotation : (mParent.rotation * mLocalRotation).Normalized(); }
			set { mLocalRotation = ((object)mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value).Normalized(); }
		}
		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		/// <summary>
		/// Multiplies the scales axis by axis and ignores rotations, so under a rotated parent it
		/// can differ from Unity, which skews the scale in that case.
		/// </summary>
		public Vector3 lossyScale
		{
			get { return (object)mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 iPoint)
		{
			Vector3 p = mLocalRotation * Vector3.Scale(mLocalScale, iPoint) + mLocalPosition;
			return (object)mParent == null ? p : mParent.TransformPoint(p);
		}
		public Vector3 TransformPoint(float iX, float iY, float iZ) { return TransformPoint(new Vector3(iX, iY, iZ)); }

		public Vector3 InverseTransformPoint(Vector3 iPoint)
		{
			Vector3 p = (object)mParent == null ? iPoint : mParent.InverseTransformPoint(iPoint);
			p = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
			return new Vector3(Div(p.x, mLocalScale.x), Div(p.y, mLocalScale.y), Div(p.z, mLocalScale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 TransformDirection(Vector3 iDirection) { return rotation * iDirection; }

		public Transform parent
		{
			get { return mParent; }
			set { Reparent(value); }
		}

		// Unity 4: the world position, rotation and scale stay.
		void Reparent(Transform iParent)
		{
			if (iParent == mParent)
			{
				return;
			}
			for (Transform t = iParent; (object)t != null; t = t.mParent)
			{
				if (t == this)
				{
					Debug.LogError("Cannot make a transform a child of itself");
					return;
				}
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			EngineHost.ChangeActivation(mGameObject, () =>
			{
				if ((object)mParent != null)
				{
					mParent.mChildren.RemoveAll(c => ReferenceEquals(c, this));
				}
				mParent = Object.IsNull(iParent) ? null : iParent;
				if ((object)mParent != null)
				{
					mParent.mChildren.Add(this);
				}
			});
			position = pos;
			rotation = rot;
			Vector3 ps = (object)mParent == null ? Vector3.one : mParent.lossyScale;
			mLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			if ((object)mParent != null && mParent.mGameObject.mIsAsset && !mGameObject.mIsAsset)
			{
				EngineHost.MakeAsset(mGameObject);
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.mParent != null)
				{
					t = t.mParent;
				}
				return t;
			}
		}

		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int iIndex) { return mChildren[iIndex]; }
		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

		public Transform Find(string iName)
		{
			Transform t = this;
			foreach (string part in iName.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t.mChildren)
				{
					if (child.mGameObject.name == part)
					{
						found = child;
						break;
					}
				}
				if (found == null)
				{
					return null;
				}
				t = found;
			}
			return t;
		}
		public Transform FindChild(string iName) { return Find(iName); }

		public void Rotate(Vector3 iEulerAngles) { localRotation = mLocalRotation * Quaternion.Euler(iEulerAngles); }
		public void Rotate(float iX, float iY, float iZ) { Rotate(new Vector3(iX, iY, iZ)); }
		public void Rotate(Vector3 iAxis, float iAngle) { localRotation = mLocalRotation * Quaternion.AngleAxis(iAngle, iAxis); }

		public void RotateAround(Vector3 iPoint, Vector3 iAxis, float iAngle)
		{
			Quaternion q = Quaternion.AngleAxis(iAngle, iAxis);
			position = iPoint + q * (position - iPoint);
			rotation = q * rotation;
		}
	}
}
