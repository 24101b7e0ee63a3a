using UnityEngine;

/// <summary>
/// A background layer that follows the camera by part of each move, so it seems further away:
/// a factor of 0 stays put, 1 moves with the camera.
/// </summary>
public class ParallaxObjectScript : MonoBehaviour
{
	public float parallaxFactor = 0.5f;

	public void updateCameraMove(Vector3 iCameraDisplacement)
	{
		Vector3 move = iCameraDisplacement * parallaxFactor;
		move.z = 0f;
		transform.position += move;
	}
}
