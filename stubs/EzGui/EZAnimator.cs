// Stand-in for the EZ GUI asset: EZAnimator (steps every EZAnimation each frame on game time).
using System.Collections.Generic;
using UnityEngine;

public class EZAnimator : MonoBehaviour
{
	private static EZAnimator s_Instance;

	private List<EZAnimation> animations = new List<EZAnimation>();

	public static EZAnimator instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new GameObject("EZAnimator").AddComponent<EZAnimator>();
			}
			return s_Instance;
		}
	}

	// A new animation of the same kind on the same object takes the place of the running one.
	public void Add(EZAnimation iAnimation)
	{
		animations.RemoveAll(a => a.Subject == iAnimation.Subject && a.GetType() == iAnimation.GetType());
		animations.Add(iAnimation);
	}

	public void Stop(GameObject iSubject, bool iEnd)
	{
		List<EZAnimation> stopped = animations.FindAll(a => a.Subject == iSubject);
		animations.RemoveAll(a => a.Subject == iSubject);
		if (iEnd)
		{
			foreach (EZAnimation animation in stopped)
			{
				animation.End();
			}
		}
	}

	void Update()
	{
		float deltaTime = Time.deltaTime;
		foreach (EZAnimation animation in animations.ToArray())
		{
			if (animations.Contains(animation) && !animation.Step(deltaTime))
			{
				animations.Remove(animation);
			}
		}
	}
}
