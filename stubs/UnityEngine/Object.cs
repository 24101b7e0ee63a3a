// Stand-in for the Unity 4 engine API (UnityEngine): Object (identity, Unity's null rules, Destroy, Instantiate, attributes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int sNextID;
		[NonSerialized] internal bool mDestroyed;
		[NonSerialized] internal int mID = ++sNextID;
		[NonSerialized] string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }

		internal static bool IsNull(Object o) { return (object)o == null || o.mDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o)
		{
			if (o != null && !(o is Object))
			{
				return false;
			}
			return this == (Object)o;
		}
		public override int GetHashCode() { return mID; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object iObj) { Destroy(iObj, 0f); }
		public static void Destroy(Object iObj, float iDelay)
		{
			if (!IsNull(iObj))
			{
				EngineHost.QueueDestroy(iObj, iDelay);
			}
		}
		public static void DestroyObject(Object iObj) { Destroy(iObj, 0f); }
		public static void DestroyObject(Object iObj, float iDelay) { Destroy(iObj, iDelay); }
		public static void DestroyImmediate(Object iObj)
		{
			if (!IsNull(iObj))
			{
				EngineHost.DestroyNow(iObj);
			}
		}

		public static Object Instantiate(Object iOriginal)
		{
			return Cloner.Instantiate(iOriginal, false, Vector3.zero, Quaternion.identity);
		}
		public static Object Instantiate(Object iOriginal, Vector3 iPosition, Quaternion iRotation)
		{
			return Cloner.Instantiate(iOriginal, true, iPosition, iRotation);
		}

		public static Object FindObjectOfType(Type iType)
		{
			Object[] all = FindObjectsOfType(iType);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type iType)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.AllGameObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (iType.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.mComponents)
				{
					if (iType.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.mID = ++sNextID;
			copy.mDestroyed = false;
			return copy;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
