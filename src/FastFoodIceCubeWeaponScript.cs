using UnityEngine;

/// <summary>
/// An ice cube that falls on the boss. It hurts the boss only while it falls; once it has landed
/// on the floor it does no more damage and melts away over meltTime.
/// </summary>
public class FastFoodIceCubeWeaponScript : WeaponScript
{
	public float meltTime = 3.0f;

	protected bool hasHitFloor = false;
	private bool isMelting = false;

	protected override void OnCollisionEnter(Collision iCollision)
	{
		// The floor is the stage's bottom wall.
		if (iCollision.gameObject.name == "BottomWall")
		{
			hasHitFloor = true;
		}
		if (!hasHitFloor)
		{
			base.OnCollisionEnter(iCollision);
			return;
		}
		if (!isMelting)
		{
			isMelting = true;
			GHTool.PlaySound(collideWallSounds, theTransform.position);
			GHTool.ScaleTo(gameObject, Vector3.zero, meltTime);
			ResetDestroyTimer(meltTime);
		}
	}
}
