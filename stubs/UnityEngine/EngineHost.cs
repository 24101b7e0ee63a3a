// Stand-in for the Unity 4 engine API (UnityEngine): the host side of the stand-in engine (scene, frame loop, lifecycle, coroutines, destroy queue).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FixedStep = 1f / 30f;
		public static Func<string, Type, Object> ResourceProvider;
		public static Action<MonoBehaviour> BeforeAwake;
		public static string DataFolder = Path.Combine(Directory.GetCurrentDirectory(), "data");
		public static Dictionary<string, string> HostRedirects = new Dictionary<string, string>();
		public static Action<string> Log = Console.WriteLine;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static Func<string, object[], object> AndroidPlugin;

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string name;
			public double time;
			public float repeat;
			public bool cancelled;
		}

		struct PendingDestroy
		{
			public Object obj;
			public double time;
		}

		static List<GameObject> sObjects = new List<GameObject>();
		static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static List<Coroutine> sCoroutines = new List<Coroutine>();
		static List<InvokeEntry> sInvokes = new List<InvokeEntry>();
		static List<PendingDestroy> sDestroyQueue = new List<PendingDestroy>();
		static Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

		public static void Reset()
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (!go.mDestroyed && (object)go.mTransform.mParent == null)
				{
					DestroyNow(go);
				}
			}
			foreach (GameObject go in sObjects.ToArray())
			{
				go.mDestroyed = true;
				foreach (Component c in go.mComponents)
				{
					c.mDestroyed = true;
				}
			}
			sObjects.Clear();
			sBehaviours.Clear();
			sCoroutines.Clear();
			sInvokes.Clear();
			sDestroyQueue.Clear();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
		}

		public static void RunFor(float iSeconds)
		{
			int steps = Mathf.Max(1, Mathf.RoundToInt(iSeconds / FixedStep));
			for (int i = 0; i < steps; i++)
			{
				Step(FixedStep);
			}
		}

		public static void Step(float iDeltaTime)
		{
			Time.sFrameCount++;
			Time.sRealtime += iDeltaTime;
			double scaled = iDeltaTime * Time.timeScale;
			RunStarts();
			int fixedSteps = 0;
			while (Time.sFixedTime + Time.fixedDeltaTime <= Time.sTime + scaled + 1E-06 && fixedSteps < 10)
			{
				fixedSteps++;
				Time.sFixedTime += Time.fixedDeltaTime;
				Time.sDeltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				try
				{
					Physics.Simulate(Time.fixedDeltaTime);
				}
				catch (Exception e)
				{
					Messages.LogException(e);
				}
			}
			// After ten fixed steps the fixed clock jumps to the frame time and the backlog is
			// dropped; Unity instead limits catch-up by Time.maximumDeltaTime.
			if (fixedSteps == 10)
			{
				Time.sFixedTime = Time.sTime + scaled;
			}
			Time.sTime += scaled;
			Time.sDeltaTime = (float)scaled;
			RunStarts();
			CallAll("Update");
			ResumeCoroutines();
			RunInvokes();
			CallAll("LateUpdate");
			ProcessDestroyQueue();
			Input.EndFrame();
		}

		public static GameObject CreateAsset(string iName)
		{
			return new GameObject(iName, true);
		}

		public static IEnumerable<GameObject> AllGameObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in sObjects)
			{
				if (!go.mDestroyed)
				{
					list.Add(go);
				}
			}
			return list;
		}

		public static void SetTouch(int iFingerId, Vector2 iScreenPos, TouchPhase iPhase) { Input.SetTouch(iFingerId, iScreenPos, iPhase); }
		public static void ClearTouches() { Input.ClearTouches(); }
		public static void SetMouse(Vector2 iScreenPos, bool iButtonDown) { Input.SetMouse(iScreenPos, iButtonDown); }

		// Scene bookkeeping.

		internal static void Register(GameObject iGo)
		{
			sObjects.Add(iGo);
		}

		internal static void MakeAsset(GameObject iGo)
		{
			iGo.mIsAsset = true;
			sObjects.Remove(iGo);
			foreach (Component c in iGo.mComponents)
			{
				if (c is MonoBehaviour)
				{
					sBehaviours.Remove((MonoBehaviour)c);
				}
			}
			foreach (Transform child in iGo.mTransform.mChildren)
			{
				MakeAsset(child.mGameObject);
			}
		}

		internal static void OnComponentAdded(Component iComponent)
		{
			MonoBehaviour mb = iComponent as MonoBehaviour;
			if (mb == null || iComponent.mGameObject.mIsAsset)
			{
				return;
			}
			sBehaviours.Add(mb);
			if (iComponent.mGameObject.activeInHierarchy)
			{
				Awaken(mb);
			}
		}

		internal static void AddClonedObject(GameObject iGo)
		{
			sObjects.Add(iGo);
			foreach (Component c in iGo.mComponents)
			{
				if (c is MonoBehaviour)
				{
					sBehaviours.Add((MonoBehaviour)c);
				}
			}
		}

		internal static void AwakenTree(GameObject iGo)
		{
			if (iGo.mDestroyed || !iGo.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in iGo.mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.mAwoken && !mb.mDestroyed)
				{
					Awaken(mb);
				}
			}
			foreach (Transform child in iGo.mTransform.mChildren.ToArray())
			{
				AwakenTree(child.mGameObject);
			}
		}

		static void Awaken(MonoBehaviour iBehaviour)
		{
			iBehaviour.mAwoken = true;
			if (BeforeAwake != null)
			{
				try
				{
					BeforeAwake(iBehaviour);
				}
				catch (Exception e)
				{
					Messages.LogException(e);
				}
			}
			Messages.Call(iBehaviour, "Awake", null);
			if (iBehaviour.mEnabled && !iBehaviour.mDestroyed && iBehaviour.mGameObject.activeInHierarchy)
			{
				Messages.Call(iBehaviour, "OnEnable", null);
			}
		}

		internal static void SetBehaviourEnabled(Behaviour iBehaviour, bool iValue)
		{
			iBehaviour.mEnabled = iValue;
			MonoBehaviour mb = iBehaviour as MonoBehaviour;
			if (mb == null || !mb.mAwoken || (object)mb.mGameObject == null || mb.mGameObject.mIsAsset || !mb.mGameObject.activeInHierarchy)
			{
				return;
			}
			Messages.Call(mb, iValue ? "OnEnable" : "OnDisable", null);
		}

		static void CollectTree(GameObject iGo, List<GameObject> oList)
		{
			oList.Add(iGo);
			foreach (Transform child in iGo.mTransform.mChildren)
			{
				CollectTree(child.mGameObject, oList);
			}
		}

		internal static void ChangeActivation(GameObject iRoot, Action iChange)
		{
			if (iRoot.mIsAsset || iRoot.mDestroyed)
			{
				iChange();
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			CollectTree(iRoot, tree);
			bool[] wasActive = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++)
			{
				wasActive[i] = tree[i].activeInHierarchy;
			}
			iChange();
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject go = tree[i];
				bool isActive = go.activeInHierarchy;
				if (wasActive[i] == isActive || go.mDestroyed)
				{
					continue;
				}
				foreach (Component c in go.mComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.mDestroyed)
					{
						continue;
					}
					if (isActive)
					{
						if (!mb.mAwoken)
						{
							Awaken(mb);
						}
						else if (mb.mEnabled)
						{
							Messages.Call(mb, "OnEnable", null);
						}
					}
					else
					{
						if (mb.mAwoken && mb.mEnabled)
						{
							Messages.Call(mb, "OnDisable", null);
						}
						StopCoroutines(mb, null);
					}
				}
			}
		}

		// Frame loop.

		static bool IsLive(MonoBehaviour iBehaviour)
		{
			return !iBehaviour.mDestroyed && iBehaviour.mEnabled && iBehaviour.mAwoken && iBehaviour.mGameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			bool again = true;
			while (again)
			{
				again = false;
				foreach (MonoBehaviour mb in sBehaviours.ToArray())
				{
					if (!mb.mStarted && IsLive(mb))
					{
						mb.mStarted = true;
						again = true;
						Messages.Call(mb, "Start", null);
					}
				}
			}
		}

		static void CallAll(string iMessage)
		{
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
			{
				if (mb.mStarted && IsLive(mb))
				{
					Messages.Call(mb, iMessage, null);
				}
			}
		}

		// Coroutines.

		internal static Coroutine StartCoroutine(MonoBehaviour iOwner, IEnumerator iRoutine, string iName)
		{
			if (iRoutine == null)
			{
				return null;
			}
			if (Object.IsNull(iOwner) || !iOwner.mGameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + (Object.IsNull(iOwner) ? "null" : iOwner.name) + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.mOwner = iOwner;
			co.mName = iName;
			co.mStack.Push(iRoutine);
			sCoroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine iCo)
		{
			while (!iCo.mDone)
			{
				if (iCo.mStack.Count == 0)
				{
					iCo.mDone = true;
					break;
				}
				IEnumerator top = iCo.mStack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Messages.LogException(e);
					iCo.mDone = true;
					break;
				}
				if (iCo.mDone)
				{
					break;
				}
				if (!moved)
				{
					iCo.mStack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					iCo.mStack.Push((IEnumerator)current);
					continue;
				}
				iCo.mWait = current;
				iCo.mWaitFrame = Time.sFrameCount;
				if (current is WaitForSeconds)
				{
					iCo.mWaitUntil = (float)(Time.sTime + ((WaitForSeconds)current).mSeconds);
				}
				break;
			}
		}

		static bool IsReady(Coroutine iCo)
		{
			object w = iCo.mWait;
			if (w is WaitForSeconds)
			{
				return Time.sTime >= iCo.mWaitUntil && Time.sFrameCount > iCo.mWaitFrame;
			}
			if (w is WWW)
			{
				((WWW)w).WaitUntilDone();
				return Time.sFrameCount > iCo.mWaitFrame;
			}
			if (w is AsyncOperation)
			{
				return ((AsyncOperation)w).isDone;
			}
			if (w is Coroutine)
			{
				return ((Coroutine)w).mDone;
			}
			return Time.sFrameCount > iCo.mWaitFrame;
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (co.mDone)
				{
					continue;
				}
				if (Object.IsNull(co.mOwner) || !co.mOwner.mGameObject.activeInHierarchy)
				{
					co.mDone = true;
					continue;
				}
				if (IsReady(co))
				{
					Advance(co);
				}
			}
			sCoroutines.RemoveAll(c => c.mDone);
		}

		internal static void StopCoroutines(MonoBehaviour iOwner, string iName)
		{
			foreach (Coroutine co in sCoroutines)
			{
				if (co.mOwner == (object)iOwner && (iName == null || co.mName == iName))
				{
					co.mDone = true;
				}
			}
		}

		// Invoke.

		internal static void AddInvoke(MonoBehaviour iOwner, string iName, float iTime, float iRepeat)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = iOwner;
			e.name = iName;
			e.time = Time.sTime + iTime;
			e.repeat = iRepeat;
			sInvokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour iOwner, string iName)
		{
			foreach (InvokeEntry e in sInvokes)
			{
				if (e.owner == (object)iOwner && (iName == null || e.name == iName))
				{
					e.cancelled = true;
				}
			}
			sInvokes.RemoveAll(e => e.cancelled);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in sInvokes.ToArray())
			{
				if (e.cancelled)
				{
					continue;
				}
				if (Object.IsNull(e.owner))
				{
					e.cancelled = true;
					continue;
				}
				if (!e.owner.mGameObject.activeInHierarchy || Time.sTime < e.time)
				{
					continue;
				}
				if (e.repeat < 0f)
				{
					e.cancelled = true;
				}
				else
				{
					e.time = Math.Max(e.time + Math.Max(e.repeat, 0.0001f), Time.sTime);
				}
				Messages.Call(e.owner, e.name, null);
			}
			sInvokes.RemoveAll(e => e.cancelled);
		}

		// Destroy.

		internal static void QueueDestroy(Object iObj, float iDelay)
		{
			PendingDestroy p;
			p.obj = iObj;
			p.time = Time.sTime + iDelay;
			sDestroyQueue.Add(p);
		}

		static void ProcessDestroyQueue()
		{
			if (sDestroyQueue.Count == 0)
			{
				return;
			}
			List<PendingDestroy> due = new List<PendingDestroy>();
			foreach (PendingDestroy p in sDestroyQueue)
			{
				if (p.time <= Time.sTime + 1E-06)
				{
					due.Add(p);
				}
			}
			sDestroyQueue.RemoveAll(p => p.time <= Time.sTime + 1E-06);
			foreach (PendingDestroy p in due)
			{
				if (!Object.IsNull(p.obj))
				{
					DestroyNow(p.obj);
				}
			}
			sObjects.RemoveAll(g => g.mDestroyed);
			sBehaviours.RemoveAll(b => b.mDestroyed);
		}

		internal static void DestroyNow(Object iObj)
		{
			if (iObj is GameObject)
			{
				GameObject go = (GameObject)iObj;
				Transform t = go.mTransform;
				DestroyTree(go, go.activeInHierarchy);
				if ((object)t.mParent != null)
				{
					t.mParent.mChildren.RemoveAll(c => ReferenceEquals(c, t));
					t.mParent = null;
				}
				sObjects.RemoveAll(g => ReferenceEquals(g, go));
			}
			else if (iObj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (iObj is Component)
			{
				Component c = (Component)iObj;
				if ((object)c.mGameObject != null)
				{
					SendDestroyMessages(c, c.mGameObject.activeInHierarchy);
					c.mGameObject.mComponents.Remove(c);
				}
				c.mDestroyed = true;
			}
			else
			{
				iObj.mDestroyed = true;
			}
		}

		static void DestroyTree(GameObject iGo, bool iActive)
		{
			if (iGo.mDestroyed)
			{
				return;
			}
			foreach (Component c in iGo.mComponents.ToArray())
			{
				SendDestroyMessages(c, iActive);
			}
			// Read the children after OnDestroy: a child it moved out of the tree lives on.
			foreach (Transform child in iGo.mTransform.mChildren.ToArray())
			{
				DestroyTree(child.mGameObject, iActive && child.mGameObject.mActiveSelf);
			}
			foreach (Component c in iGo.mComponents)
			{
				c.mDestroyed = true;
			}
			iGo.mDestroyed = true;
		}

		static void SendDestroyMessages(Component iComponent, bool iActive)
		{
			MonoBehaviour mb = iComponent as MonoBehaviour;
			if (mb != null && !mb.mDestroyed)
			{
				if (mb.mAwoken && !mb.mGameObject.mIsAsset)
				{
					if (iActive && mb.mEnabled)
					{
						Messages.Call(mb, "OnDisable", null);
					}
					Messages.Call(mb, "OnDestroy", null);
				}
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
			}
		}

		internal static Type FindType(string iName)
		{
			Type found;
			if (sTypes.TryGetValue(iName, out found))
			{
				return found;
			}
			found = typeof(EngineHost).Assembly.GetType("UnityEngine." + iName);
			if (found == null)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					found = a.GetType(iName);
					if (found != null)
					{
						break;
					}
				}
			}
			sTypes[iName] = found;
			return found;
		}
	}

	internal static class Messages
	{
		static Dictionary<Type, Dictionary<string, MethodInfo>> sCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo Find(Type iType, string iName)
		{
			Dictionary<string, MethodInfo> byName;
			if (!sCache.TryGetValue(iType, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				sCache[iType] = byName;
			}
			MethodInfo found;
			if (byName.TryGetValue(iName, out found))
			{
				return found;
			}
			for (Type t = iType; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == iName && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			byName[iName] = found;
			return found;
		}

		internal static bool Call(MonoBehaviour iTarget, string iName, object iArg)
		{
			MethodInfo m = Find(iTarget.GetType(), iName);
			if (m == null)
			{
				return false;
			}
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				object a = iArg;
				Type pt = ps[0].ParameterType;
				if (a == null && pt.IsValueType)
				{
					a = Activator.CreateInstance(pt);
				}
				else if (a != null && !pt.IsInstanceOfType(a) && a is IConvertible && typeof(IConvertible).IsAssignableFrom(pt))
				{
					a = Convert.ChangeType(a, pt);
				}
				args = new object[] { a };
			}
			try
			{
				m.Invoke(iTarget, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				LogException(e);
			}
			return true;
		}

		internal static bool SendToObject(GameObject iGo, string iName, object iArg, bool iIncludeDisabled)
		{
			bool received = false;
			foreach (Component c in iGo.mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.mDestroyed && (iIncludeDisabled || mb.mEnabled))
				{
					received |= Call(mb, iName, iArg);
				}
			}
			return received;
		}

		// Unity style: the exception and the game's frames, without the engine's own.
		internal static void LogException(Exception e)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(e.GetType().Name + ": " + e.Message);
			foreach (string frame in (e.StackTrace ?? "").Split('\n'))
			{
				if (frame.Contains("System.Reflection.") || frame.Contains("InvokeStub_") || frame.Contains(" UnityEngine.EngineHost.") || frame.Contains(" UnityEngine.Messages."))
				{
					break;
				}
				sb.Append('\n').Append(frame.TrimEnd());
			}
			Debug.LogError(sb.ToString());
		}
	}
}
