// Stand-in for the Unity 4 engine API (UnityEngine): Debug, Random, Application, Screen, SystemInfo, Handheld, Resources, Caching, TextAsset.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object iMessage) { EngineHost.Log(iMessage == null ? "Null" : iMessage.ToString()); }
		public static void Log(object iMessage, Object iContext) { Log(iMessage); }
		public static void LogWarning(object iMessage) { EngineHost.Log("Warning: " + iMessage); }
		public static void LogWarning(object iMessage, Object iContext) { LogWarning(iMessage); }
		public static void LogError(object iMessage) { EngineHost.Log("Error: " + iMessage); }
		public static void LogError(object iMessage, Object iContext) { LogError(iMessage); }
	}

	public static class Random
	{
		static System.Random sRandom = new System.Random();
		static int sSeed;

		public static int seed
		{
			get { return sSeed; }
			set
			{
				sSeed = value;
				sRandom = new System.Random(value);
			}
		}

		public static float value { get { return (float)sRandom.NextDouble(); } }
		public static float Range(float iMin, float iMax) { return iMin + (float)sRandom.NextDouble() * (iMax - iMin); }
		public static int Range(int iMin, int iMax) { return iMin >= iMax ? iMin : sRandom.Next(iMin, iMax); }

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		/// <summary>
		/// Always false here; Unity returns true when running inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string dataPath { get { return Folder("Data"); } }

		static string Folder(string iName)
		{
			string path = Path.Combine(EngineHost.DataFolder, iName);
			Directory.CreateDirectory(path);
			return path;
		}

		public static void OpenURL(string iUrl) { EngineHost.Log("Application.OpenURL: " + iUrl); }
		public static void Quit() { EngineHost.Log("Application.Quit"); }
	}

	public static class Screen
	{
		/// <summary>
		/// Plain fields with fixed defaults in this stub; Unity's width and height are read-only
		/// and follow the real screen.
		/// </summary>
		public static int width = 480;
		public static int height = 320;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Here the id is a random value stored in a file in the data folder; Unity reads it from
		/// the device.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				Directory.CreateDirectory(EngineHost.DataFolder);
				string path = Path.Combine(EngineHost.DataFolder, "device-id.txt");
				if (!File.Exists(path))
				{
					File.WriteAllText(path, Guid.NewGuid().ToString("N"));
				}
				return File.ReadAllText(path).Trim();
			}
		}
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	public static class Resources
	{
		public static Object Load(string iPath) { return Load(iPath, typeof(Object)); }
		public static Object Load(string iPath, Type iType)
		{
			if (EngineHost.ResourceProvider != null)
			{
				Object asset = EngineHost.ResourceProvider(iPath, iType);
				if (!Object.IsNull(asset) && iType.IsInstanceOfType(asset))
				{
					return asset;
				}
			}
			return null;
		}
		public static T Load<T>(string iPath) where T : Object { return (T)Load(iPath, typeof(T)); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
		/// <summary>
		/// Always false here, so nothing is ever reported as cached.
		/// </summary>
		public static bool IsVersionCached(string iUrl, int iVersion) { return false; }
		public static bool CleanCache() { return true; }
	}

	public class TextAsset : Object
	{
		public string text = "";
	}
}
