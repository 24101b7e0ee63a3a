using UnityEngine;

/// <summary>
/// Plays a sound again and again, every repeateGap seconds, between StartLoop and StopLoop. Without
/// a repeatSound it plays the clip of the object's AudioSource. With playOnStart set the loop runs
/// from the start, until StopLoop. A disabled script plays nothing.
/// </summary>
public class AudioRepeatScript : MonoBehaviour
{
	public AudioClip repeatSound;
	public float repeateGap = 1f;
	public bool playOnStart = false;

	private bool isPlaying = false;
	private float timeToNextPlay = 0f;

	void Start()
	{
		if (playOnStart)
		{
			StartLoop();
		}
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		timeToNextPlay -= Time.deltaTime;
		if (timeToNextPlay <= 0f)
		{
			PlayOnce();
		}
	}

	/// <summary>
	/// The first sound plays at once; a call while looping does nothing.
	/// </summary>
	public void StartLoop()
	{
		if (isPlaying)
		{
			return;
		}
		isPlaying = true;
		PlayOnce();
	}

	public void StopLoop()
	{
		isPlaying = false;
	}

	public bool IsPlaying()
	{
		return isPlaying;
	}

	private void PlayOnce()
	{
		timeToNextPlay = repeateGap;
		AudioClip clip = repeatSound;
		if (clip == null && audio != null)
		{
			clip = audio.clip;
		}
		GHTool.PlaySound(clip, transform.position);
	}
}
