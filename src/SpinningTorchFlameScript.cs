using UnityEngine;

/// <summary>
/// Forwards trigger entries from a flame child to whoever registered on flameTriggerDelegate.
/// </summary>
public class SpinningTorchFlameScript : MonoBehaviour
{
	public delegate void FlameTriggerDelegate(Collider iCollider);
	public FlameTriggerDelegate flameTriggerDelegate = null;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
	
	protected void OnTriggerEnter(Collider iCollider)
	{
		// Without a registered handler, flame triggers are ignored.
		if(flameTriggerDelegate != null)
			flameTriggerDelegate(iCollider);
	}
}
