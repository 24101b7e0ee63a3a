/*
 * Launches a boss that has been ejected through the hatch back and forth across the stage until it
 * leaves the play area or its throws run out. Start picks a random starting side, moves both rows
 * of launch points by the current stage's position, then runs two coroutines side by side.
 * startAnimation finds six named child parts. It then repeatedly sets all the parts on a start
 * point with MoveBossTo and flings the body toward the matching point on the other side.
 * destroyIfOutOfBounds removes the object once the body drifts too far from the origin.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a bouncing & spinning animation on each body part of a boss.
/// Assumes that the script is attached onto the the boss's body.
/// </summary>
public class SpaceshipEjectBossScript : MonoBehaviour
{
    protected bool          isOnLeftSide              = false;
    protected bool          alreadyRemovedDelegate    = false;

    protected Transform     head                      = null;
    protected Transform     body                      = null;
    protected Transform     leftFoot                  = null;
    protected Transform     rightFoot                 = null;
    protected Transform     leftHand                  = null;
    protected Transform     rightHand                 = null;

    /// <summary>
    /// Launch points on the left edge, used in pairs with rightPositions by the same index. They
    /// are stage-local until Start adds the stage position once per instance.
    /// </summary>
    protected Vector3[]     leftPositions             = new Vector3[]  { new Vector3(-1.25f,   1.146f,    3.0f),
                                                                         new Vector3(-1.25f,   0.281f,    3.0f),
                                                                         new Vector3(-1.25f,  -0.478f,    3.0f)};
    protected Vector3[]     rightPositions            = new Vector3[]  { new Vector3( 1.588f, -0.337f,    3.0f),
                                                                         new Vector3( 1.588f,  0.478f,    3.0f),
                                                                         new Vector3( 1.588f,  1.23f,     3.0f)};

    // Use this for initialization
    protected void Start()
    {
        // Random.Range with ints excludes the upper bound, so this yields 0 or 1: even odds of
        // starting on the left.
        if (Random.Range(0, 2) == 1)
            isOnLeftSide = true;

        Vector3 stageOffset = PlayScene.instance.GetCurrentStage().transform.position;
        for (int i = 0; i < 3; i++)
        {
            rightPositions[i] += stageOffset;
            leftPositions[i] += stageOffset;
        }

        StartCoroutine(startAnimation());
        StartCoroutine(destroyIfOutOfBounds());
    }

    IEnumerator  startAnimation()
    {
        head = gameObject.transform.Find("head");
        body = gameObject.transform.Find("body");
        leftFoot = gameObject.transform.Find("leftFoot");
        rightFoot = gameObject.transform.Find("rightFoot");
        leftHand = gameObject.transform.Find("leftHand");
        rightHand = gameObject.transform.Find("rightHand");

        // If any part is missing, the coroutine ends without destroying the object, and the bounds
        // check skips while body is null.
        if (head == null || body == null || leftFoot == null || rightFoot == null || leftHand == null || rightHand == null)
            yield break;


        // The bound is drawn again before every pass, so the throw count isn't fixed up front. The
        // first pass always runs because the smallest draw is 1.
        for  (int secondsCount = 0;  secondsCount < Random.Range(1, 4);  secondsCount++)
        {
            Vector3 startPos;
            Vector3 endPos;

            // The same index is used on both sides. Because the right rows are listed in reverse
            // height order, index 0 crosses from upper left (y 1.146) to lower right (y -0.337).
            int randomIndex = Random.Range(0, 3);

            if (isOnLeftSide)
            {
                startPos  = leftPositions[randomIndex];
                endPos    = rightPositions[randomIndex];
                isOnLeftSide = false;
            }
            else
            {
                startPos  = rightPositions[randomIndex];
                endPos    = leftPositions[randomIndex];
                isOnLeftSide = true;
            }

            MoveBossTo(startPos);
            // The body is held kinematic during the one-second rest so physics can't move it off
            // the start point before the throw.
            body.rigidbody.isKinematic = true;
            yield return new WaitForSeconds(1.0f);
            body.rigidbody.isKinematic = false;

            // The velocity is a quarter of the displacement, and the stage offset cancels out. For
            // index 1, (1.588-(-1.25), 0.478-0.281) is (2.838, 0.197), times 0.25, which gives
            // (0.7095, 0.04925, 0).
            Vector3 forceDirection = (endPos - startPos) * 0.25f;
            body.rigidbody.velocity = forceDirection;
            body.rigidbody.angularVelocity = Vector3.forward * Random.Range(-100.0f, 100.0f);

            yield return new WaitForSeconds(Random.Range(40.0f, 60.0f));
        }

        Destroy(gameObject);
        
        yield return null;
    }


    /// <summary>
    /// Every part is put at the same x and y as pos but keeps its own z gap from the body. The body
    /// is moved last so each gap is measured against its old z. For example, a head at z 2.9 with
    /// the body at 3.0 ends at pos.z - 0.1.
    /// </summary>
    protected void MoveBossTo(Vector3 pos)
    {
        Vector3 curPos = pos;
        curPos.z += head.transform.position.z - body.transform.position.z;
        head.transform.position = curPos;

        curPos = pos;
        curPos.z += leftFoot.transform.position.z - body.transform.position.z;
        leftFoot.transform.position = curPos;

        curPos = pos;
        curPos.z += rightFoot.transform.position.z - body.transform.position.z;
        rightFoot.transform.position = curPos;

        curPos = pos;
        curPos.z += leftHand.transform.position.z - body.transform.position.z;
        leftHand.transform.position = curPos;

        curPos = pos;
        curPos.z += rightHand.transform.position.z - body.transform.position.z;
        rightHand.transform.position = curPos;

        body.transform.position = pos;
    }

    IEnumerator destroyIfOutOfBounds()
    {
        // The test runs every 2 seconds against world x and y beyond 5, with no stage offset
        // applied.
        while  (gameObject.activeSelf)
        {
            if  (body != null  &&
                       (Mathf.Abs(body.position.x) > 5.0f  ||
                        Mathf.Abs(body.position.y) > 5.0f))
            {
                Destroy(gameObject);
            }

            yield return new WaitForSeconds(2.0f);
        }
    }
}
