// Stand-in for the Unity 4 engine API (UnityEngine): MonoBehaviour, coroutines, yield instructions, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;

		public WaitForSeconds(float iSeconds) { mSeconds = iSeconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// isDone is always true and progress is always 1 in this stub, unlike Unity, where both
		/// follow the real loading operation.
		/// </summary>
		public virtual bool isDone { get { return true; } }
		public virtual float progress { get { return 1f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal string mName;
		internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal object mWait;
		internal int mWaitFrame;
		internal float mWaitUntil;
		internal bool mDone;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool mAwoken;
		[NonSerialized] internal bool mStarted;

		public static void print(object iMessage)
		{
			Debug.Log(iMessage);
		}

		public Coroutine StartCoroutine(IEnumerator iRoutine)
		{
			return EngineHost.StartCoroutine(this, iRoutine, null);
		}

		public Coroutine StartCoroutine(string iMethodName) { return StartCoroutine(iMethodName, null); }
		public Coroutine StartCoroutine(string iMethodName, object iValue)
		{
			MethodInfo m = Messages.Find(GetType(), iMethodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + iMethodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { iValue };
			IEnumerator routine = m.Invoke(this, args) as IEnumerator;
			if (routine == null)
			{
				return null;
			}
			return EngineHost.StartCoroutine(this, routine, iMethodName);
		}

		public void StopCoroutine(string iMethodName) { EngineHost.StopCoroutines(this, iMethodName); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, null); }

		public void Invoke(string iMethodName, float iTime) { EngineHost.AddInvoke(this, iMethodName, iTime, -1f); }
		public void InvokeRepeating(string iMethodName, float iTime, float iRepeatRate) { EngineHost.AddInvoke(this, iMethodName, iTime, iRepeatRate); }
		public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
		public void CancelInvoke(string iMethodName) { EngineHost.CancelInvoke(this, iMethodName); }
	}
}
