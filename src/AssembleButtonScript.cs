using UnityEngine;
using System.Collections;

/// <summary>
/// Draws the eye to a workshop item's assemble button: once the workshop has scrolled to the item,
/// the button pulses a few times.
/// </summary>
public class AssembleButtonScript : MonoBehaviour
{
	public void startAnimation(float iDelay)
	{
		StopCoroutine("PulsateButton");
		StartCoroutine("PulsateButton", iDelay);
	}

	IEnumerator PulsateButton(float iDelay)
	{
		const float DUR_UP = 0.25f;
		const float DUR_DOWN = 0.15f;
		const int OSCIL = 3;

		Vector3 SCALE_UP = new Vector3(1.2f, 1.2f, 1f);
		Vector3 SCALE_ORIGINAL = new Vector3(1f, 1f, 1f);

		yield return new WaitForSeconds(iDelay);
		for (int i = 0; i < OSCIL; ++i)
		{
			GHTool.ScaleTo(gameObject, SCALE_UP, DUR_UP);
			yield return new WaitForSeconds(DUR_UP);
			GHTool.ScaleTo(gameObject, SCALE_ORIGINAL, DUR_DOWN);
			yield return new WaitForSeconds(DUR_DOWN);
		}
	}
}
