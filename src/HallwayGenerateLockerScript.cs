/*
 * Spawns one locker at this marker's position when the scene starts, using the assigned prefab or
 * the Resources prefab named Locker, and passes the key, bell and nerd flags on to its
 * HallwayLockerScript.
 */
using UnityEngine;

public class HallwayGenerateLockerScript : StageObjectScript
{
	public GameObject stage;

    public GameObject lockerToGenerate;
    public bool       generateNerd;
    public bool       potentialKeyLocker;
    public bool       potentialBellLocker;

    public bool       generate = true;

    protected override void Start()
	{
        base.Start();

		// The marker itself takes no clicks.
		canClick = false;

        if(generate)
        {
            GameObject locker;

            if (lockerToGenerate != null)
            {
                locker = (GameObject)Instantiate(lockerToGenerate);
            }
            else
            {
                locker = (GameObject)Instantiate(Resources.Load("Locker"));
            }

            // The prefab's own position is kept as an offset from the marker.
            locker.transform.position = theTransform.position + locker.transform.localPosition;

            if(stage)
            {
                locker.transform.parent = stage.transform;
            }

            HallwayLockerScript lockerScript = locker.GetComponent<HallwayLockerScript>();

            if ( lockerScript != null )
            {
                lockerScript.potentialKeyLocker  = potentialKeyLocker;
                lockerScript.potentialBellLocker = potentialBellLocker;

                if(generateNerd)
                {
                    // Sets nerdLocker before the new locker's Start runs, and that Start then
                    // registers it as theNerdLocker.
                    lockerScript.SetInitialNerdLocker();
                }
            }
        }
    }
}
