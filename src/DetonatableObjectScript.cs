using UnityEngine;

/// <summary>
/// An object that explosions set off. WeaponScript calls DetonateNow on whatever a blast reaches;
/// by default the object's own detonateCall handlers do the work, and subclasses react in their
/// own way.
/// </summary>
public class DetonatableObjectScript : MonoBehaviour
{
	public delegate void DetonateCallDelegate();
	public DetonateCallDelegate detonateCall;

	public virtual void DetonateNow()
	{
		if (detonateCall != null)
		{
			detonateCall();
		}
	}
}
