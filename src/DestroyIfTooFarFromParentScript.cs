using UnityEngine;

/// <summary>
/// Watches an object that belongs to another one (its parent collider): once the object is more
/// than maxDistance outside the parent collider's bounds, the handler is told and, if asked, the
/// object is destroyed.
/// </summary>
public class DestroyIfTooFarFromParentScript : MonoBehaviour
{
	public delegate void DestroyIfTooFarDelegate(GameObject iGameObject);

	public float maxDistance = 1f;

	private Collider parentCollider;
	private DestroyIfTooFarDelegate destroyIfTooFarDelegate;
	private bool destroyAutomatically;
	private bool isTooFar = false;

	public void InitScript(Collider iParentCollider, DestroyIfTooFarDelegate iDestroyIfTooFarDelegate, bool iDestroyAutomatically)
	{
		parentCollider = iParentCollider;
		destroyIfTooFarDelegate = iDestroyIfTooFarDelegate;
		destroyAutomatically = iDestroyAutomatically;
	}

	void Update()
	{
		if (isTooFar || parentCollider == null)
		{
			return;
		}
		Bounds bounds = parentCollider.bounds;
		bounds.size += Vector3.one * (maxDistance * 2f);
		if (!bounds.Contains(transform.position))
		{
			// Reported once only.
			isTooFar = true;
			if (destroyIfTooFarDelegate != null)
			{
				destroyIfTooFarDelegate(gameObject);
			}
			if (destroyAutomatically)
			{
				Destroy(gameObject);
			}
		}
	}
}
