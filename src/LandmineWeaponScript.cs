/*
 * Grenade-style mine that arms on its first hit on a boss body part: it plays a beep, then
 * explodes with damage after explosionTime seconds, while other hits only play the wall sound.
 * Same-weaponID mines that land on top of each other are welded with a FixedJoint, and each joint
 * goes into the static theTower array that all mines share. Each recorded joint runs
 * checkTowerComplete, which can complete Objective55.
 */
using UnityEngine;
using System.Collections;

public class LandmineWeaponScript : GrenadeWeaponScript
{
	public AudioClip beepSound;
	public static FixedJoint[] theTower = new FixedJoint[7];
	protected bool hasTriggered = false;
	
	protected override void Start()
	{
		// Dragging is switched off at spawn, and WaitAndEnableDragging is given the script and
		// DRAG_WAIT_TIME; a mine without a DraggableObject skips both.
		DraggableObject theDraggableScript = gameObject.GetComponent<DraggableObject>();
		if (theDraggableScript != null)
		{
			theDraggableScript.isDraggable = false;
			StartCoroutine(WaitAndEnableDragging(DRAG_WAIT_TIME, theDraggableScript));
		}
	}

	protected override void OnCollisionEnter(Collision collision)
	{
		// hasTriggered latches on the first body-part hit, so later hits neither restart the fuse
		// nor play sounds.
		if (!hasTriggered)
		{
			if (collision.gameObject.tag == GHConst.TAG_BODY_PART)
			{
				hasTriggered = true;
				GHTool.PlaySound(beepSound, gameObject.transform.position, 0.5f);
				StartCoroutine(WaitAndExplode(explosionTime));
			}
			else
			{
				GHTool.PlaySound(collideWallSounds, transform.position, 1f);
			}			
		}
		
		if((bool)collision.contacts[0].otherCollider.GetComponent<WeaponScript>() && collision.contacts[0].otherCollider.GetComponent<WeaponScript>().weaponID == weaponID)
		{
			// Only the first contact is checked: it must lie above this mine and within 0.2 of
			// both mines' centres, as when one mine rests on another.
			if(collision.contacts[0].point.y > transform.position.y && Vector3.Distance(collision.contacts[0].point, transform.position) <.2 && Vector3.Distance(collision.contacts[0].point,collision.contacts[0].otherCollider.transform.position) <.2)
			{
				FixedJoint thisFixedJoint = gameObject.AddComponent<FixedJoint>();
				Vector3 thisPoint =  transform.position;
				thisPoint.y += .11f;
				thisFixedJoint.anchor = thisPoint;
				// With breakForce 20 a knock can break the weld; Unity then destroys the joint, so
				// its tower slot compares equal to null and can be filled again.
				thisFixedJoint.breakForce = 20f;
				thisFixedJoint.connectedBody = collision.contacts[0].otherCollider.rigidbody;
				addToTower(thisFixedJoint);
			}
			
			
		}
	}
	
	protected override IEnumerator WaitAndExplode(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		// The blast is centred where the mine is when the delay ends, not where it was triggered.
		DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, gameObject.transform.position);
	}
	
	protected void addToTower(FixedJoint iFixedJoint)
	{
		// The joint goes into the first empty slot of the seven; when all are full it is not
		// recorded and the tower is not checked.
		bool didFindEmpty = true;
		int loopCount = 0;
		while (didFindEmpty)
		{
			if (theTower[loopCount] == null)
			{
				theTower[loopCount] = iFixedJoint;
				didFindEmpty = false;
				checkTowerComplete();
			}
			if (loopCount < 6)
			{
				loopCount++;
			}
			else
			{
				didFindEmpty = false;
				return;
			}
		}
	}
	
	/// <summary>
	/// Passes only when all seven slots hold a joint and some mine stands at least 0.7 from the
	/// second slot's mine, so the welded tower is that tall.
	/// </summary>
	protected void checkTowerComplete()
	{
		bool didPass = true;
		foreach (FixedJoint thisJoint in theTower)
		{
			if (thisJoint == null)
			{
				didPass = false;
				print("Failed on a joint");
			}
		}
		
		if (didPass)
		{
			float longestDist = 0;
			for (int i = 0; i < theTower.Length-2; i++)
			{
				int nextI = i+1;
				// This inner loop shares i with the outer loop, so it measures every slot but the
				// last against the second slot (nextI stays 1), and the outer loop then finishes
				// after one pass.
				for ( ; i < theTower.Length - 1; i++)
				{
					float distance = Vector3.Distance(theTower[i].gameObject.transform.position, theTower[nextI].gameObject.transform.position);
					if (distance > longestDist)
						longestDist = distance;
				}
			}
			
			if (longestDist < .7)
			{
				didPass = false;
				print("Fail on teh distace");
			}
			
			if (didPass && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective55).objectiveState == ObjectiveState.Showing)
			{
				GameModel.instance.CompleteObjective(ObjectiveID.Objective55);
			}
		}
	}
}
