// Stand-in for the Unity 4 engine API (UnityEngine): GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> mComponents = new List<Component>();
		[NonSerialized] internal Transform mTransform;
		[NonSerialized] internal bool mActiveSelf = true;
		[NonSerialized] internal bool mIsAsset;
		string mTag = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object", false)
		{
		}

		public GameObject(string iName) : this(iName, false)
		{
		}

		public GameObject(string iName, params Type[] iComponents) : this(iName, false)
		{
			foreach (Type t in iComponents)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string iName, bool iIsAsset)
		{
			name = iName;
			mIsAsset = iIsAsset;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			if (!iIsAsset)
			{
				EngineHost.Register(this);
			}
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return mTransform; } }

		public string tag
		{
			get { return mTag; }
			// Any string is stored here; Unity throws when the tag is not defined in the tag
			// manager.
			set { mTag = value; }
		}

		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!mActiveSelf)
				{
					return false;
				}
				Transform p = mTransform.mParent;
				return (object)p == null || p.mGameObject.activeInHierarchy;
			}
		}
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool iValue)
		{
			if (mActiveSelf == iValue)
			{
				return;
			}
			EngineHost.ChangeActivation(this, () => mActiveSelf = iValue);
		}


		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string iClassName)
		{
			Type t = EngineHost.FindType(iClassName);
			if (t == null)
			{
				Debug.LogError("AddComponent: no component type named " + iClassName);
				return null;
			}
			return AddComponent(t);
		}

		public Component AddComponent(Type iType)
		{
			if (typeof(Joint).IsAssignableFrom(iType) && GetComponent<Rigidbody>() == null)
			{
				AddComponent(typeof(Rigidbody));
			}
			Component c = (Component)Activator.CreateInstance(iType, true);
			c.mGameObject = this;
			mComponents.Add(c);
			EngineHost.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in mComponents)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type iType)
		{
			foreach (Component c in mComponents)
			{
				if (iType.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string iType)
		{
			foreach (Component c in mComponents)
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == iType)
					{
						return c;
					}
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in mComponents)
			{
				if (c is T)
				{
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public Component[] GetComponents(Type iType)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in mComponents)
			{
				if (iType.IsInstanceOfType(c))
				{
					list.Add(c);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public Component GetComponentInChildren(Type iType)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, iType, false, list);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool iIncludeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, typeof(T), iIncludeInactive, list);
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				result[i] = (T)(object)list[i];
			}
			return result;
		}

		public Component[] GetComponentsInChildren(Type iType) { return GetComponentsInChildren(iType, false); }
		public Component[] GetComponentsInChildren(Type iType, bool iIncludeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, iType, iIncludeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren(GameObject iGo, Type iType, bool iIncludeInactive, List<Component> oList)
		{
			if (!iIncludeInactive && !iGo.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in iGo.mComponents)
			{
				if (iType.IsInstanceOfType(c))
				{
					oList.Add(c);
				}
			}
			foreach (Transform child in iGo.mTransform.mChildren.ToArray())
			{
				CollectInChildren(child.mGameObject, iType, iIncludeInactive, oList);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = mTransform; (object)t != null; t = t.mParent)
			{
				T c = t.mGameObject.GetComponent<T>();
				if (c != null && t.mGameObject.activeInHierarchy)
				{
					return c;
				}
			}
			return default(T);
		}

		public void SendMessage(string iMethodName) { SendMessage(iMethodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string iMethodName, object iValue) { SendMessage(iMethodName, iValue, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string iMethodName, SendMessageOptions iOptions) { SendMessage(iMethodName, null, iOptions); }
		public void SendMessage(string iMethodName, object iValue, SendMessageOptions iOptions)
		{
			bool received = Messages.SendToObject(this, iMethodName, iValue, true);
			if (!received && iOptions == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + iMethodName + " has no receiver!");
			}
		}

		public static GameObject Find(string iName)
		{
			if (iName == null)
			{
				return null;
			}
			bool fromRoot = iName.StartsWith("/");
			string[] parts = iName.Trim('/').Split('/');
			foreach (GameObject go in EngineHost.AllGameObjects())
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
				{
					continue;
				}
				Transform t = go.mTransform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.mParent;
					match = (object)t != null && t.mGameObject.name == parts[i];
				}
				if (match && (!fromRoot || (object)t.mParent == null))
				{
					return go;
				}
			}
			return null;
		}
	}
}
