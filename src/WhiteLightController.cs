using UnityEngine;
using System.Collections;

/// <summary>
/// A full-screen light in front of the main camera that weapons flash or darken the play field
/// with. It sits either just in front of the stage background (behind the boss) or in front of
/// everything.
/// </summary>
public class WhiteLightController : MonoBehaviour
{
	private tk2dSprite lightSprite;
	private Color startColor;
	private Color targetColor;
	private float fadeTime = 0f;
	private float fadeDuration = 0f;
	private float lightZ = GHConst.DARK_BACKGROUND_Z;

	private void Awake()
	{
		lightSprite = GetComponent<tk2dSprite>();
		if (lightSprite == null)
		{
			lightSprite = gameObject.AddComponent<tk2dSprite>();
		}
		Color clear = Color.white;
		clear.a = 0f;
		lightSprite.color = clear;
		targetColor = clear;
	}

	/// <summary>
	/// Fades the light to iColor at opacity iAlpha over iDuration seconds.
	/// </summary>
	public void SetAlpha(float iAlpha, float iDuration, Color iColor)
	{
		startColor = lightSprite.color;
		targetColor = iColor;
		targetColor.a = iAlpha;
		fadeDuration = iDuration;
		fadeTime = 0f;
		if (iDuration <= 0f)
		{
			lightSprite.color = targetColor;
		}
	}

	public void SetAlpha(float iAlpha, float iDuration)
	{
		SetAlpha(iAlpha, iDuration, Color.white);
	}

	public void SetPositionBack()
	{
		lightZ = GHConst.DARK_BACKGROUND_Z;
		FollowCamera();
	}

	public void SetPositionFront()
	{
		lightZ = GHConst.BRIGHT_FOREGROUND_Z;
		FollowCamera();
	}

	private void Update()
	{
		if (fadeTime < fadeDuration)
		{
			fadeTime += Time.deltaTime;
			lightSprite.color = Color.Lerp(startColor, targetColor, Mathf.Clamp01(fadeTime / fadeDuration));
		}
	}

	private void LateUpdate()
	{
		FollowCamera();
	}

	private void FollowCamera()
	{
		Camera mainCamera = PlayScene.instance.mainCamera;
		if (mainCamera != null)
		{
			Vector3 cameraPos = mainCamera.transform.position;
			transform.position = new Vector3(cameraPos.x, cameraPos.y, lightZ);
		}
	}
}
