/*
 * Flies the poop maker on a timer. runPoopMachine waits a randomized cooldown, tells
 * PlaygroundPoopMakerScript to fly for flytime, and flickers two propeller images during the
 * flight. Start places the machine and the maker, then starts the loop, which repeats while the
 * object is active.
 */
using UnityEngine;
using System.Collections;

public class PlaygroundPoopMachineScript : MonoBehaviour 
{
    public GameObject poopMaker;
    public PlaygroundPoopMakerScript poopMakerScript;
    public Transform positionLeft;
    public Transform positionRight;
    public float cooldown = 60;
    public float cooldownVariance = 15;
    public float flytime = 5;

    public GameObject propeller;

    protected bool isAtLeft;

    protected virtual void Start()
    {
        this.transform.position = new Vector3(0, 0, -0.5f);
        if (poopMaker != null)
        {
            poopMaker.transform.position = positionRight.position;
        }
        StartCoroutine(runPoopMachine());
    }

    IEnumerator runPoopMachine()
    {
        while(this.gameObject.active==true)
        {
            // With the defaults the wait is 60 ± 15, so between 45 and 75 seconds.
            yield return new WaitForSeconds(cooldown + UnityEngine.Random.Range(-cooldownVariance, cooldownVariance));
            poopMakerScript.DoFlyAction(flytime);
            // Started by name so it can be stopped by name once the flight time has passed.
            StartCoroutine("rotatePropeller");
            yield return new WaitForSeconds(flytime);
            StopCoroutine("rotatePropeller");
            yield return null;
        }
    }

    IEnumerator rotatePropeller()
    {
        GameObject image1 = null;
        GameObject image2 = null;
        if (propeller != null)
        {
            image1 = propeller.transform.Find("image1").gameObject;
            image2 = propeller.transform.Find("image2").gameObject;
        }
        // The flicker needs both child images and ends at once without them.
        if (image1 == null || image2 == null)
            yield break;
        while (true)
        {
            // Alternates every 0.05 seconds: the shown image sits at its local origin, and the
            // hidden one is moved to the off-screen world position.
            image1.transform.localPosition = Vector3.zero;
            image2.transform.position = GHConst.POS_OFF_SCREEN;
            yield return new WaitForSeconds(0.05f);
            image1.transform.position = GHConst.POS_OFF_SCREEN;
            image2.transform.localPosition = Vector3.zero;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
