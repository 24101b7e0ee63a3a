// Stand-in for the EZ GUI asset: EZAnimation (one tween of a GameObject on game time, run by EZAnimator).
using UnityEngine;

public abstract class EZAnimation
{
	public enum ANIM_MODE
	{
		To,
		By,
		FromTo
	}

	/// <summary>
	/// EZ GUI's EASING_TYPE also has easings such as QuadraticOut and CubicInOut, but this stub
	/// keeps only these nine.
	/// </summary>
	public enum EASING_TYPE
	{
		Linear,
		QuadraticIn,
		CubicIn,
		CubicOut,
		SinusoidalOut,
		ExponentialIn,
		BounceIn,
		BounceOut,
		Spring
	}

	public delegate void CompletionDelegate(EZAnimation anim);

	public delegate float Interpolator(float iTime, float iStart, float iDelta, float iDuration);

	protected GameObject subject;
	protected ANIM_MODE mode;
	protected Vector3 start;
	protected Vector3 end;
	protected Vector3 amount;
	protected Interpolator interpolator;
	protected float duration;
	protected float delay;
	protected CompletionDelegate startDelegate;
	protected CompletionDelegate completedDelegate;
	protected float elapsed;
	protected bool started;

	public GameObject Subject
	{
		get { return subject; }
	}

	protected abstract Vector3 GetValue();

	protected abstract void SetValue(Vector3 iValue);

	protected void Init(GameObject iSubject, ANIM_MODE iMode, Vector3 iStart, Vector3 iAmount, Interpolator iInterpolator, float iDuration, float iDelay, CompletionDelegate iStartDel, CompletionDelegate iEndDel)
	{
		subject = iSubject;
		mode = iMode;
		start = iStart;
		amount = iAmount;
		interpolator = iInterpolator != null ? iInterpolator : GetInterpolator(EASING_TYPE.Linear);
		duration = iDuration;
		delay = iDelay;
		startDelegate = iStartDel;
		completedDelegate = iEndDel;
		EZAnimator.instance.Add(this);
	}

	// The start value of To and By is read when the delay is over.
	protected virtual void Begin()
	{
		if (mode == ANIM_MODE.FromTo)
		{
			end = amount;
			SetValue(start);
		}
		else
		{
			start = GetValue();
			end = mode == ANIM_MODE.To ? amount : start + amount;
		}
	}

	protected virtual Vector3 Evaluate(float iTime)
	{
		return new Vector3(
			interpolator(iTime, start.x, end.x - start.x, duration),
			interpolator(iTime, start.y, end.y - start.y, duration),
			interpolator(iTime, start.z, end.z - start.z, duration));
	}

	// Returns false once the animation is over.
	public bool Step(float iDeltaTime)
	{
		if (subject == null)
		{
			return false;
		}
		elapsed += iDeltaTime;
		if (elapsed < delay)
		{
			return true;
		}
		if (!started)
		{
			started = true;
			Begin();
			if (startDelegate != null)
			{
				startDelegate(this);
			}
		}
		float time = elapsed - delay;
		if (time >= duration)
		{
			End();
			return false;
		}
		SetValue(Evaluate(time));
		return true;
	}

	public void End()
	{
		if (subject == null)
		{
			return;
		}
		if (!started)
		{
			started = true;
			Begin();
		}
		SetValue(end);
		if (completedDelegate != null)
		{
			completedDelegate(this);
		}
	}

	public static Interpolator GetInterpolator(EASING_TYPE iType)
	{
		switch (iType)
		{
			case EASING_TYPE.QuadraticIn: return QuadraticIn;
			case EASING_TYPE.CubicIn: return CubicIn;
			case EASING_TYPE.CubicOut: return CubicOut;
			case EASING_TYPE.SinusoidalOut: return SinusoidalOut;
			case EASING_TYPE.ExponentialIn: return ExponentialIn;
			case EASING_TYPE.BounceIn: return BounceIn;
			case EASING_TYPE.BounceOut: return BounceOut;
			case EASING_TYPE.Spring: return Spring;
			default: return Linear;
		}
	}

	private static float Linear(float t, float b, float c, float d)
	{
		return b + c * t / d;
	}

	private static float QuadraticIn(float t, float b, float c, float d)
	{
		float p = t / d;
		return b + c * p * p;
	}

	private static float CubicIn(float t, float b, float c, float d)
	{
		float p = t / d;
		return b + c * p * p * p;
	}

	private static float CubicOut(float t, float b, float c, float d)
	{
		float p = t / d - 1f;
		return b + c * (p * p * p + 1f);
	}

	private static float SinusoidalOut(float t, float b, float c, float d)
	{
		return b + c * Mathf.Sin(t / d * Mathf.PI * 0.5f);
	}

	private static float ExponentialIn(float t, float b, float c, float d)
	{
		return t <= 0f ? b : b + c * Mathf.Pow(2f, 10f * (t / d - 1f));
	}

	private static float BounceOut(float t, float b, float c, float d)
	{
		float p = t / d;
		float f;
		if (p < 1f / 2.75f)
		{
			f = 7.5625f * p * p;
		}
		else if (p < 2f / 2.75f)
		{
			p -= 1.5f / 2.75f;
			f = 7.5625f * p * p + 0.75f;
		}
		else if (p < 2.5f / 2.75f)
		{
			p -= 2.25f / 2.75f;
			f = 7.5625f * p * p + 0.9375f;
		}
		else
		{
			p -= 2.625f / 2.75f;
			f = 7.5625f * p * p + 0.984375f;
		}
		return b + c * f;
	}

	private static float BounceIn(float t, float b, float c, float d)
	{
		return b + c - BounceOut(d - t, 0f, c, d);
	}

	// Overshoots and settles on the end value with a damped swing.
	private static float Spring(float t, float b, float c, float d)
	{
		float p = t / d;
		return b + c * (1f - Mathf.Cos(p * Mathf.PI * 2.5f) * (1f - p) * (1f - p));
	}
}
