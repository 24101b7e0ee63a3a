using UnityEngine;

/// <summary>
/// Keeps the object at the same offset from another transform (an effect on the boss's head, say)
/// while that transform lives.
/// </summary>
public class FollowTransformScript : MonoBehaviour
{
	private Transform followTransform;
	private Vector3 offset;

	public void SetFollowTransform(Transform iTransform)
	{
		followTransform = iTransform;
		if (followTransform != null)
		{
			offset = transform.position - followTransform.position;
		}
	}

	void LateUpdate()
	{
		if (followTransform != null)
		{
			transform.position = followTransform.position + offset;
		}
	}
}
