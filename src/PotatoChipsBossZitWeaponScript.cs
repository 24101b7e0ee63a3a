using UnityEngine;

/// <summary>
/// The spray of a popped zit. It sprays to the right unless the zit sits on the boss's left, then
/// it is turned round to spray to the left.
/// </summary>
public class PotatoChipsBossZitWeaponScript : MonoBehaviour
{
	public void switchDirection(bool iIsLeft)
	{
		transform.localRotation = iIsLeft ? Quaternion.Euler(0f, 180f, 0f) : Quaternion.identity;
	}
}
