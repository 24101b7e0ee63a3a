using UnityEngine;
using System.Collections;

/// <summary>
/// Makes thisManyTimes copies of a prefab at its position, spread evenly over overThisTime seconds,
/// from when it starts.
/// </summary>
public class PrefabGenerator2 : MonoBehaviour
{
	public GameObject createThis;
	public int thisManyTimes = 3;
	public float overThisTime = 1f;

	void Start()
	{
		StartCoroutine(Generate());
	}

	IEnumerator Generate()
	{
		for (int i = 0; i < thisManyTimes; i++)
		{
			if (createThis != null)
			{
				Instantiate(createThis, transform.position, transform.rotation);
			}
			// Read each time, as the owner may set overThisTime after this has started.
			yield return new WaitForSeconds(overThisTime / thisManyTimes);
		}
	}
}
