// Stand-in for the EZ GUI asset: AnimateRotation (tweens the local rotation, as Euler angles).
using UnityEngine;

/// <summary>
/// Tweens local rotation as Euler angles; read back from the quaternion, they fall in 0 to 360.
/// </summary>
public class AnimateRotation : EZAnimation
{
	protected override Vector3 GetValue()
	{
		return subject.transform.localRotation.eulerAngles;
	}

	protected override void SetValue(Vector3 iValue)
	{
		subject.transform.localRotation = Quaternion.Euler(iValue);
	}

	public static AnimateRotation Do(GameObject iSubject, ANIM_MODE iMode, Vector3 iDest, Interpolator iInterpolator, float iDuration, float iDelay, CompletionDelegate iStartDel, CompletionDelegate iEndDel)
	{
		AnimateRotation animation = new AnimateRotation();
		animation.Init(iSubject, iMode, Vector3.zero, iDest, iInterpolator, iDuration, iDelay, iStartDel, iEndDel);
		return animation;
	}

	public static AnimateRotation Do(GameObject iSubject, ANIM_MODE iMode, Vector3 iStart, Vector3 iDest, Interpolator iInterpolator, float iDuration, float iDelay, CompletionDelegate iStartDel, CompletionDelegate iEndDel)
	{
		AnimateRotation animation = new AnimateRotation();
		animation.Init(iSubject, iMode, iStart, iDest, iInterpolator, iDuration, iDelay, iStartDel, iEndDel);
		return animation;
	}
}
