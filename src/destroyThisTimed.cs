using UnityEngine;

/// <summary>
/// Removes its object destroyTime seconds after it starts. Callers add it and then set the time.
/// </summary>
public class destroyThisTimed : MonoBehaviour
{
	public float destroyTime = 5f;

	void Start()
	{
		Destroy(gameObject, destroyTime);
	}
}
