// Stand-in for the EZ GUI asset: AnimateScale (tweens the local scale).
using UnityEngine;

/// <summary>
/// Tweens local scale; each Do builds a new animation, the startless overload giving Init
/// Vector3.zero.
/// </summary>
public class AnimateScale : EZAnimation
{
	protected override Vector3 GetValue()
	{
		return subject.transform.localScale;
	}

	protected override void SetValue(Vector3 iValue)
	{
		subject.transform.localScale = iValue;
	}

	public static AnimateScale Do(GameObject iSubject, ANIM_MODE iMode, Vector3 iDest, Interpolator iInterpolator, float iDuration, float iDelay, CompletionDelegate iStartDel, CompletionDelegate iEndDel)
	{
		AnimateScale animation = new AnimateScale();
		animation.Init(iSubject, iMode, Vector3.zero, iDest, iInterpolator, iDuration, iDelay, iStartDel, iEndDel);
		return animation;
	}

	public static AnimateScale Do(GameObject iSubject, ANIM_MODE iMode, Vector3 iStart, Vector3 iDest, Interpolator iInterpolator, float iDuration, float iDelay, CompletionDelegate iStartDel, CompletionDelegate iEndDel)
	{
		AnimateScale animation = new AnimateScale();
		animation.Init(iSubject, iMode, iStart, iDest, iInterpolator, iDuration, iDelay, iStartDel, iEndDel);
		return animation;
	}
}
