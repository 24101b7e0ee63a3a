// Stand-in for the Unity 4 engine API (UnityEngine): Time, advanced by EngineHost.Step.
namespace UnityEngine
{
	public static class Time
	{
		internal static double sTime;
		internal static double sFixedTime;
		internal static double sRealtime;
		internal static float sDeltaTime;
		internal static int sFrameCount;
		static float sFixedDeltaTime = 0.02f;
		static float sTimeScale = 1f;

		/// <summary>
		/// These read stored values that the host advances; realtimeSinceStartup reads no real
		/// clock, unlike in Unity.
		/// </summary>
		public static float time { get { return (float)sTime; } }
		public static float deltaTime { get { return sDeltaTime; } }
		public static float fixedTime { get { return (float)sFixedTime; } }
		public static float fixedDeltaTime { get { return sFixedDeltaTime; } set { sFixedDeltaTime = value; } }
		public static float timeScale { get { return sTimeScale; } set { sTimeScale = value; } }
		public static float realtimeSinceStartup { get { return (float)sRealtime; } }

		internal static void Reset()
		{
			sTime = 0;
			sFixedTime = 0;
			sRealtime = 0;
			sDeltaTime = 0f;
			sFrameCount = 0;
			sFixedDeltaTime = 0.02f;
			sTimeScale = 1f;
		}
	}
}
