using UnityEngine;
using System.Collections;

/// <summary>
/// Destroys its object destroyTime seconds after it starts (counted while enabled), fading it out
/// over the last fadeOutTime seconds if fadeOut is set. After effectsTime seconds it can first make
/// the object jump off the screen.
/// </summary>
public class AutoDestroyObject : MonoBehaviour
{
	public delegate void DestroyObjectCall();
	public DestroyObjectCall destroyObjectCall;

	public float destroyTime = 5f;

	public bool fadeOut = false;
	public float fadeOutTime = 1f;
	/// <summary>
	/// Fade the object out but leave it in place.
	/// </summary>
	public bool fadeOutOnly = false;

	public int effectsTime = 0;
	public bool jumpOffScreen = false;
	public bool jumpDirectionLeft = false;
	public bool jumpDirectionRight = false;
	public float jumpUpwardForce = 0f;
	public float jumpDirectionForce = 0f;

	private float timer = 0f;
	private bool hasJumped = false;
	private bool isDestroying = false;

	public void ResetDestroyTimer()
	{
		timer = 0f;
	}

	private void Update()
	{
		if (isDestroying)
		{
			return;
		}
		timer += Time.deltaTime;

		if (jumpOffScreen && !hasJumped && timer >= effectsTime)
		{
			hasJumped = true;
			JumpOffScreen();
		}

		float destroyStartTime = fadeOut ? destroyTime - fadeOutTime : destroyTime;
		if (timer >= destroyStartTime)
		{
			StartCoroutine(doDestroyObject());
		}
	}

	/// <summary>
	/// The object no longer collides and is thrown up and to one side (either, if both are set).
	/// </summary>
	private void JumpOffScreen()
	{
		if (collider != null)
		{
			collider.enabled = false;
		}
		if (rigidbody == null)
		{
			return;
		}
		float side = 0f;
		if (jumpDirectionLeft && jumpDirectionRight)
		{
			side = Random.value < 0.5f ? -1f : 1f;
		}
		else if (jumpDirectionLeft)
		{
			side = -1f;
		}
		else if (jumpDirectionRight)
		{
			side = 1f;
		}
		rigidbody.isKinematic = false;
		rigidbody.AddForce(new Vector3(side * jumpDirectionForce, jumpUpwardForce, 0), ForceMode.Impulse);
	}

	public IEnumerator doDestroyObject()
	{
		if (isDestroying)
		{
			yield break;
		}
		isDestroying = true;

		if (fadeOut)
		{
			GHTool.FadeTo(gameObject, 0f, fadeOutTime);
			yield return new WaitForSeconds(fadeOutTime);
		}
		if (fadeOutOnly)
		{
			yield break;
		}
		if (destroyObjectCall != null)
		{
			destroyObjectCall();
		}
		Destroy(gameObject);
	}
}
