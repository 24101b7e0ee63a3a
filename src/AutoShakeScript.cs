using UnityEngine;

/// <summary>
/// Jiggles the object around where it is, up to shakeAmount each way, while shakeFlag is set. The
/// object may move meanwhile; each frame only the last jiggle is taken back. Clearing shakeFlag
/// leaves the object where it is; stopShake also takes back the last jiggle.
/// </summary>
public class AutoShakeScript : MonoBehaviour
{
	public bool shakeFlag = false;
	public float shakeAmount = 0.01f;

	private Vector3 lastOffset = Vector3.zero;

	void Update()
	{
		if (shakeFlag)
		{
			Vector3 offset = new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
			transform.localPosition += offset - lastOffset;
			lastOffset = offset;
		}
		else
		{
			lastOffset = Vector3.zero;
		}
	}

	public void stopShake()
	{
		shakeFlag = false;
		transform.localPosition -= lastOffset;
		lastOffset = Vector3.zero;
	}
}
