// Stand-in for the Unity 4 engine API (UnityEngine): AndroidJavaObject / AndroidJavaClass, handed to EngineHost.AndroidPlugin when the host sets one.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal string mClassName;

		public AndroidJavaObject(string iClassName, params object[] iArgs)
		{
			mClassName = iClassName;
		}

		/// <summary>
		/// Calls go to EngineHost.AndroidPlugin keyed by class and method name, or are logged and
		/// give null; Unity calls Java through JNI.
		/// </summary>
		object Invoke(string iMethodName, object[] iArgs)
		{
			string key = mClassName + "." + iMethodName;
			if (EngineHost.AndroidPlugin != null)
			{
				return EngineHost.AndroidPlugin(key, iArgs);
			}
			EngineHost.Log("AndroidJavaObject: " + key + " (no plugin)");
			return null;
		}

		T Result<T>(object iValue)
		{
			if (iValue is T)
			{
				return (T)iValue;
			}
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(mClassName);
			}
			return default(T);
		}

		public void Call(string iMethodName, params object[] iArgs) { Invoke(iMethodName, iArgs); }
		public T Call<T>(string iMethodName, params object[] iArgs) { return Result<T>(Invoke(iMethodName, iArgs)); }
		public void CallStatic(string iMethodName, params object[] iArgs) { Invoke(iMethodName, iArgs); }
		public T CallStatic<T>(string iMethodName, params object[] iArgs) { return Result<T>(Invoke(iMethodName, iArgs)); }

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string iClassName) : base(iClassName)
		{
		}
	}
}
