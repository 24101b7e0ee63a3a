// Stand-in for the Unity 4 engine API (UnityEngine): Component and Behaviour.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Components reach their GameObject through mGameObject and forward tag, the shortcut
	/// properties and every GetComponent lookup to it; Behaviour.enabled goes through
	/// EngineHost.SetBehaviourEnabled only when the value changes.
	/// </summary>
	public class Component : Object
	{
		[NonSerialized] internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return (object)mGameObject != null ? mGameObject.mTransform : null; } }

		public override string name
		{
			get { return (object)mGameObject != null ? mGameObject.name : base.name; }
			set
			{
				if ((object)mGameObject != null)
				{
					mGameObject.name = value;
				}
				else
				{
					base.name = value;
				}
			}
		}

		public string tag
		{
			get { return mGameObject.tag; }
			set { mGameObject.tag = value; }
		}

		public Rigidbody rigidbody { get { return mGameObject.GetComponent<Rigidbody>(); } }
		public Collider collider { get { return mGameObject.GetComponent<Collider>(); } }
		public Renderer renderer { get { return mGameObject.GetComponent<Renderer>(); } }
		public AudioSource audio { get { return mGameObject.GetComponent<AudioSource>(); } }
		public Camera camera { get { return mGameObject.GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return mGameObject.GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(Type iType) { return mGameObject.GetComponent(iType); }
		public Component GetComponent(string iType) { return mGameObject.GetComponent(iType); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type iType) { return mGameObject.GetComponentInChildren(iType); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool iIncludeInactive) { return mGameObject.GetComponentsInChildren<T>(iIncludeInactive); }
		public Component[] GetComponentsInChildren(Type iType) { return mGameObject.GetComponentsInChildren(iType, false); }
		public Component[] GetComponentsInChildren(Type iType, bool iIncludeInactive) { return mGameObject.GetComponentsInChildren(iType, iIncludeInactive); }
		public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }

	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled != value)
				{
					EngineHost.SetBehaviourEnabled(this, value);
				}
			}
		}
	}
}
