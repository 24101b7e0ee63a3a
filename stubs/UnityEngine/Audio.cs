// Stand-in for the Unity 4 engine API (UnityEngine): AudioClip and AudioSource state holders; nothing is played.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		[System.NonSerialized] bool mPlaying;
		[System.NonSerialized] float mStartTime;

		public bool isPlaying
		{
			get
			{
				if (!mPlaying)
				{
					return false;
				}
				if (!loop && (clip == null || Time.time - mStartTime >= clip.length))
				{
					mPlaying = false;
				}
				return mPlaying;
			}
		}

		public void Play()
		{
			mPlaying = true;
			mStartTime = Time.time;
		}
		public void Stop() { mPlaying = false; }

		/// <summary>
		/// Empty here; Unity plays the clip from a temporary object at the given point.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip iClip, Vector3 iPosition) { }
		public static void PlayClipAtPoint(AudioClip iClip, Vector3 iPosition, float iVolume) { }
	}
}
