// Stand-in for the EZ GUI asset: ShakeRotation (swings the local rotation about where it was, then returns there).
using UnityEngine;

/// <summary>
/// Offsets the rotation held at Begin by amount times a sine completing oscillations cycles over
/// duration.
/// </summary>
public class ShakeRotation : EZAnimation
{
	protected float oscillations;

	protected override Vector3 GetValue()
	{
		return subject.transform.localRotation.eulerAngles;
	}

	protected override void SetValue(Vector3 iValue)
	{
		subject.transform.localRotation = Quaternion.Euler(iValue);
	}

	protected override void Begin()
	{
		start = GetValue();
		end = start;
	}

	protected override Vector3 Evaluate(float iTime)
	{
		return start + amount * Mathf.Sin(iTime / duration * oscillations * Mathf.PI * 2f);
	}

	public static ShakeRotation Do(GameObject iSubject, Vector3 iMagnitude, float iOscillations, float iDuration, float iDelay, CompletionDelegate iStartDel, CompletionDelegate iEndDel)
	{
		ShakeRotation animation = new ShakeRotation();
		animation.oscillations = iOscillations;
		animation.Init(iSubject, ANIM_MODE.By, Vector3.zero, iMagnitude, null, iDuration, iDelay, iStartDel, iEndDel);
		return animation;
	}
}
