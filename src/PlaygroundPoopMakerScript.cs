/*
 * A clickable flying character that drops poop prefabs from a muzzle point. ClickAction spawns one
 * poop and blocks further clicks for half a second. DoFlyAction, called by the machine, flies
 * between the left and right points and mirrors the sprite to face the way it is moving.
 * DoAttackedAction, called by the gun interceptor, bounces the character up, sprays poop, snaps it
 * back to its current side and may complete Objective67. Both clicks and hits briefly show the
 * face through doExpression.
 */
using UnityEngine;
using System.Collections;

public class PlaygroundPoopMakerScript : StageObjectScript 
{
    public GameObject poop;
    public GameObject face;
    public Transform poopMuzzle;
    public AudioClip poopSound;
    
    public Transform positionLeft;
    public Transform positionRight;

    public AudioClip ouchSound;
    
    protected bool isAtLeft;
	protected bool canPoop = true;
	
    protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
    {
		base.ClickAction(iBeganPos, iCurrentPos);
        if (canPoop && poop != null && poopMuzzle != null)
		{
			StartCoroutine(doExpression());
			// z is fixed at -0.6 whatever the muzzle depth.
			Instantiate(poop, new Vector3(poopMuzzle.position.x, poopMuzzle.position.y, -0.6f), Quaternion.identity);
			// Cleared here and set again by doCooldown after 0.5 seconds, which limits clicks to
			// one poop per half second.
			canPoop = false;
			if(poopSound != null)
			{
				GHTool.PlaySound(poopSound,transform.position);
			}
			StartCoroutine(doCooldown());
		}
    }
	
	IEnumerator doCooldown()
	{
		yield return new WaitForSeconds(0.5f);
		canPoop = true;
	}
    
	IEnumerator doExpression()
	{
		if (face != null && face.GetComponent<tk2dSprite>() != null)
        {
            // The face is shown fully opaque for 0.5 seconds and then made fully transparent.
            face.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
			yield return new WaitForSeconds(0.5f);
	        face.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
        }
        yield return null;
	}
	
    public void DoFlyAction(float flytime)
    {
        // isAtLeft starts false, so the first flight goes left. If isAtLeft is set but
        // positionRight is missing, the else branch flies left again.
        if (isAtLeft && positionRight != null)
        {
            this.transform.localScale = new Vector3(-1, 1, 1);
            GHTool.MoveTo(gameObject, positionRight.localPosition, flytime);
            isAtLeft = false;
        }
        else if (positionLeft != null)
        {
            this.transform.localScale = new Vector3(1, 1, 1);
            GHTool.MoveTo(gameObject, positionLeft.localPosition, flytime);
            isAtLeft = true;
        }
    }

    public void DoAttackedAction()
    {
        GHTool.PlaySound(ouchSound, transform.position);
        StartCoroutine(doExpression());
        // Rises one unit over 0.5 seconds; attackedActionHelper then puts it back on its side
        // point.
        GHTool.MoveBy(gameObject, Vector3.up, 0.5f);
        StartCoroutine(attackedActionHelper(0.5f));
        if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective67).objectiveState == ObjectiveState.Showing)
        {
            GameModel.instance.CompleteObjective(ObjectiveID.Objective67);
        }
    }

    IEnumerator attackedActionHelper(float time)
    {
        // Runs five steps of time / 5 (0.1 seconds for 0.5). The first four steps each spawn three
        // poops, 12 in all, and the last step only waits.
        for (int i = 0; i < 5; i++)
        {
            if (i < 4)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Each spray poop lands within ±0.2 of the muzzle x, 0.1 below it, and gets a
                    // sideways push of up to ±125.
                    GameObject thePoop = Instantiate(poop, new Vector3(poopMuzzle.position.x + 0.4f * (UnityEngine.Random.value - 0.5f), 
                        poopMuzzle.position.y - 0.1f, -0.6f), Quaternion.identity) as GameObject;
                    thePoop.rigidbody.AddForce(Vector3.right * 250 * (UnityEngine.Random.value - 0.5f), ForceMode.Acceleration);
                    // Spray poops don't laugh when they hit the boss.
                    thePoop.GetComponent<PlaygroundPoopScript>().playLaughSound = false;
                }
            }
            yield return new WaitForSeconds(time / 5);
        }
        if (isAtLeft)
        {
            this.transform.localPosition = positionLeft.localPosition;
        }
        else
        {
            this.transform.localPosition = positionRight.localPosition;
        }
    }
}
