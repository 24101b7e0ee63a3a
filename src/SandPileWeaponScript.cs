/*
 * Reacts only through its trigger, and only once: touching an object named head plays that boss's
 * sand-in-eyes action, and a swiped pile also completes Objective20 while it is showing.
 */
using UnityEngine;

public class SandPileWeaponScript : WeaponScript
{
	public bool cameFromSwipe = false;
	
	protected override void OnCollisionEnter (Collision iCollision)
	{
		
	}
	
	void OnTriggerEnter(Collider iCollider) {
		
		if (!hasCollided && iCollider.gameObject.name == "head") {
			hasCollided = true;
			
			BodyPart bodyPart = iCollider.GetComponent<BodyPart>();
			if (bodyPart != null) {
				bodyPart.bossScript.PlaySandInEyesAction();
			}
			
			if (cameFromSwipe && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective20).objectiveState == ObjectiveState.Showing) {
				GameModel.instance.CompleteObjective(ObjectiveID.Objective20);
			}
		}
	}
}
