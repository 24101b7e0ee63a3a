using UnityEngine;

/// <summary>
/// Turns the object about z at rotateSpeedZ degrees a second while RotateFlag is set.
/// </summary>
public class AutoRotateScript : MonoBehaviour
{
	public bool RotateFlag = true;
	public float rotateSpeedZ = 360f;

	void Update()
	{
		if (RotateFlag)
		{
			transform.Rotate(0f, 0f, rotateSpeedZ * Time.deltaTime);
		}
	}
}
