/*
 * FadeObject stores the current alpha, the target and the durations, then resets the clock. Update
 * advances the clock each frame and writes GetFadeOpacity's value until the whole span has passed.
 * GetFadeOpacity splits the elapsed time into in, stay and out segments and lerps across the first
 * and last. SetOpacity writes the same alpha to every tk2dBaseSprite and SpriteText under the
 * object and keeps their colors.
 */
using UnityEngine;

/// <summary>
/// Fades the sprites and texts of an object and its children to an opacity. The four-value form
/// fades in, stays, then fades back to the opacity it began with. A disabled script holds the fade
/// where it is.
/// </summary>
public class FadeScript : MonoBehaviour
{
	private float startOpacity = 1f;
	private float targetOpacity = 1f;
	private float inDuration = 0f;
	private float stayDuration = 0f;
	private float outDuration = 0f;
	private bool fadesBack = false;
	private bool isFading = false;
	private float elapsed = 0f;

	public void FadeObject(float iOpacity, float iDuration)
	{
		BeginFade(iOpacity, iDuration, 0f, 0f, false);
	}

	public void FadeObject(float iOpacity, float iInDuration, float iStayDuration, float iOutDuration)
	{
		BeginFade(iOpacity, iInDuration, iStayDuration, iOutDuration, true);
	}

	private void BeginFade(float iOpacity, float iInDuration, float iStayDuration, float iOutDuration, bool iFadesBack)
	{
		// Starting from the present alpha means a fade begun mid-fade continues from where the old
		// one stood instead of jumping.
		startOpacity = GetOpacity();
		targetOpacity = iOpacity;
		inDuration = iInDuration;
		stayDuration = iStayDuration;
		outDuration = iOutDuration;
		fadesBack = iFadesBack;
		elapsed = 0f;
		isFading = true;
		// Applied at once; with an in-duration of 0 the lerp branch is skipped, so the target
		// shows on this frame with no division by zero.
		SetOpacity(GetFadeOpacity());
	}

	void Update()
	{
		if (!isFading)
		{
			return;
		}
		elapsed += Time.deltaTime;
		SetOpacity(GetFadeOpacity());
		// The two-value form ends after the in segment and then holds the target.
		float total = fadesBack ? inDuration + stayDuration + outDuration : inDuration;
		if (elapsed >= total)
		{
			isFading = false;
		}
	}

	private float GetFadeOpacity()
	{
		if (elapsed < inDuration)
		{
			// Start 1, target 0, inDuration 2 and elapsed 0.5 give Lerp(1, 0, 0.25) = 0.75.
			return Mathf.Lerp(startOpacity, targetOpacity, elapsed / inDuration);
		}
		if (!fadesBack || elapsed < inDuration + stayDuration)
		{
			return targetOpacity;
		}
		if (elapsed < inDuration + stayDuration + outDuration)
		{
			return Mathf.Lerp(targetOpacity, startOpacity, (elapsed - inDuration - stayDuration) / outDuration);
		}
		return startOpacity;
	}

	private float GetOpacity()
	{
		// Only the first sprite found sets the start; text is the fallback, then fully opaque 1.
		tk2dBaseSprite sprite = GetComponentInChildren<tk2dBaseSprite>();
		if (sprite != null)
		{
			return sprite.color.a;
		}
		SpriteText text = GetComponentInChildren<SpriteText>();
		if (text != null)
		{
			return text.Color.a;
		}
		return 1f;
	}

	private void SetOpacity(float iOpacity)
	{
		foreach (tk2dBaseSprite sprite in GetComponentsInChildren<tk2dBaseSprite>())
		{
			Color color = sprite.color;
			color.a = iOpacity;
			sprite.color = color;
		}
		foreach (SpriteText text in GetComponentsInChildren<SpriteText>())
		{
			Color color = text.Color;
			color.a = iOpacity;
			text.Color = color;
		}
	}
}
