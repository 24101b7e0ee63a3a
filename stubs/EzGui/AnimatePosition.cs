// Stand-in for the EZ GUI asset: AnimatePosition (tweens the local position).
using UnityEngine;

/// <summary>
/// Tweens the local position; both Do overloads make a fresh animation, the one lacking iStart
/// passing Vector3.zero.
/// </summary>
public class AnimatePosition : EZAnimation
{
	protected override Vector3 GetValue()
	{
		return subject.transform.localPosition;
	}

	protected override void SetValue(Vector3 iValue)
	{
		subject.transform.localPosition = iValue;
	}

	public static AnimatePosition Do(GameObject iSubject, ANIM_MODE iMode, Vector3 iDest, Interpolator iInterpolator, float iDuration, float iDelay, CompletionDelegate iStartDel, CompletionDelegate iEndDel)
	{
		AnimatePosition animation = new AnimatePosition();
		animation.Init(iSubject, iMode, Vector3.zero, iDest, iInterpolator, iDuration, iDelay, iStartDel, iEndDel);
		return animation;
	}

	public static AnimatePosition Do(GameObject iSubject, ANIM_MODE iMode, Vector3 iStart, Vector3 iDest, Interpolator iInterpolator, float iDuration, float iDelay, CompletionDelegate iStartDel, CompletionDelegate iEndDel)
	{
		AnimatePosition animation = new AnimatePosition();
		animation.Init(iSubject, iMode, iStart, iDest, iInterpolator, iDuration, iDelay, iStartDel, iEndDel);
		return animation;
	}
}
