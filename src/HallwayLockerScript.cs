/*
 * Runs one hallway locker through locked, closed and open states, and shares static lists between
 * all lockers to hide a bell and a key. Start registers the locker; the locker that brings the
 * potential bell list to 13, or the key list to 14, picks one listed locker at random and parks
 * the item off screen, to be shown while that locker stands open. A click or the key unlocks a
 * locker into closed, and body parts hitting its trigger then open or close it by their direction
 * of travel. Opening fills slots once and may spawn a nerd, which a grenade can blow up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HallwayLockerScript : StageObjectScript
{
    /// <summary>
    /// Unlock only leaves LOCKED, Open only leaves CLOSED and Close only leaves OPEN, so a locker
    /// never returns to LOCKED.
    /// </summary>
    public enum LockerState
    {
        LOCKER_LOCKED = 0,
        LOCKER_CLOSED,
        LOCKER_OPEN
    };

	public GameObject grenadeGO;
	public GameObject boomSmoke;
	public AudioClip soundBoom;
	public GameObject collisionPS;

	// UNITY GameObjects
    public GameObject top;
    public GameObject mid;
    public GameObject botBack;
    public GameObject botFront;
	public GameObject lockerDoor;

    // UNITY Variables
    public bool potentialKeyLocker;
    public bool potentialBellLocker;
    public bool nerdLocker;

    // Animation variables
    protected bool animating;

    // Content Variables
    protected bool hasMidContent;
    protected bool openedBefore;
    /// <summary>
    /// Set on the locker whose Start completes a bell or key list; it keeps that locker's
    /// bottom-front slot empty.
    /// </summary>
    protected bool hasKey;
    protected GameObject aKey;
    protected GameObject aBell;
    /// <summary>
    /// Where the key and bell are shown while this locker is open; they are parked at
    /// GHConst.POS_OFF_SCREEN otherwise.
    /// </summary>
    protected Vector3 aKeyOriginalPos;
    protected Vector3 aBellOriginalPos;

    public GameObject stageHallwayBellPrefab;
    public GameObject stageHallwayKeyPrefab;
    public GameObject NerdIndicator;
    public GameObject stageHallwayNerdPrefab;
    public GameObject nerd{get; set;}

	
	// Will randomly choose one of these clips from the array
	public AudioClip[] soundNerdHello  = new AudioClip[3];
	public AudioClip[] soundNerdGoodbye = new AudioClip[3];
	public AudioClip[] soundHit = new AudioClip[3];
	public AudioClip[] soundUnlock = new AudioClip[3];
	
	// Will assign a random prefab to be considered one of these types of contents to fill the lockers with.
	public GameObject[] contentsTop = new GameObject[1];
	public GameObject[] contentsMid = new GameObject[1];
	public GameObject[] contentsBot = new GameObject[1];
	public GameObject[] contentsBotBck = new GameObject[1];
	
	// Chance of specific content to spawn in this locker
	public float topSpawnChance = 0.5f;
	public float midSpawnChance = 0.5f;
	public float botSpawnChance = 0.5f;
	public float botBckSpawnChance = 0.5f;

	/// <summary>
	/// Chance out of 1000, tested in Open, that an opened locker spawns a nerd once a nerd has been
	/// found.
	/// </summary>
	public int nerdSpawnChance = 500;

    public LockerState state { get; private set; }

    /// <summary>
    /// Door yaw in degrees, applied negated: closed at -28, open at -80.
    /// </summary>
    public static float closedRotation = 28;
    public static float openedRotation = 80;

    public static HallwayLockerScript theNerdLocker = null;

    /// <summary>
    /// Static, so shared by every locker; bellLockers and keyLockers collect potential lockers
    /// until they reach their totals and are then emptied.
    /// </summary>
    public static System.Collections.ArrayList lockers      = new System.Collections.ArrayList();
    public static System.Collections.ArrayList bellLockers  = new System.Collections.ArrayList();
    public static System.Collections.ArrayList keyLockers   = new System.Collections.ArrayList();

    public static int   totalBellPossibilities  = 13;
    public static int   totalKeyPossibilities   = 14;
    public static bool  nerdFound               = false;

    protected override void Start()
    {
        base.Start();

		state = LockerState.LOCKER_LOCKED;

        // Once more than 27 lockers are listed the list is emptied, so the locker being added
        // becomes its first entry.
        if ( lockers.Count > 27 )
        {
            lockers.RemoveRange(0, lockers.Count);
            lockers.TrimToSize();
        }

        lockers.Add(this);

        canClick = true;

        // Set the Nerd Locker to this.
        if(nerdLocker)
        {
			// The flag is cleared so that SetInitialNerdLocker, which acts only when it is false,
			// sets it again and adds the indicator.
			theNerdLocker = this;
			nerdLocker = false;
			SetInitialNerdLocker();
		}

        if(potentialBellLocker)
        {
            bellLockers.Add(this);

            if ( bellLockers.Count >= totalBellPossibilities )
            {
                print("----- Final Bell Locker -----");
                // Integer Random.Range excludes the maximum, so i is any index from 0 to Count -
                // 1.
                int i = Random.Range(0, bellLockers.Count);

                hasKey = true;

                // The bell is parented to the locker that completed the list but placed 0.08 above
                // and 0.1 in front of the chosen locker's bottom-front slot; that spot is stored
                // on the chosen locker.
                GameObject bell = Instantiate(stageHallwayBellPrefab) as GameObject;
                bell.transform.parent = transform;

                Transform bellTran = bell.transform;
                Vector3 bellPos    = ((HallwayLockerScript)bellLockers[i]).botFront.transform.position;
                bellPos.y         += 0.08f;
                bellPos.z         -= 0.1f;
                bellTran.position  = bellPos;

                ((HallwayLockerScript)bellLockers[i]).aBell = bell;
                ((HallwayLockerScript)bellLockers[i]).aBellOriginalPos = bellTran.position;
                bellTran.position = GHConst.POS_OFF_SCREEN;

                bellLockers.RemoveRange(0, bellLockers.Count);
                bellLockers.TrimToSize();
            }
        }

        if(potentialKeyLocker)
        {
            // Entries whose lockers were destroyed compare equal to null in Unity; walking
            // backwards lets RemoveAt drop them without skipping the next entry.
            for (int j = keyLockers.Count - 1; j >= 0; j--)
            {
                if ((HallwayLockerScript)keyLockers[j] == null)
                    keyLockers.RemoveAt(j);
            }
            keyLockers.Add(this);

            // The key is placed only when 14 lockers are listed, no nerd has been saved (the stage
            // var holds the count HallwayNerdScript writes) and a nerd locker exists.
            if ( keyLockers.Count >= totalKeyPossibilities 
                    && GameModel.instance.GetStageSavedVar(StageID.Hallway, StageSavedVar.PlaygroundTestPylonFlicked) == 0
                    && theNerdLocker != null)
            {
                int i = Random.Range(0, keyLockers.Count);

                // The key never goes into the nerd locker it opens: that pick steps back one index
                // and wraps, so index 0 becomes Count - 1, e.g. 13 of 14.
                if(theNerdLocker == (HallwayLockerScript)keyLockers[i])
                {
                    i--;
                    if(i < 0)
                        i = keyLockers.Count - 1;
                    print("Changed " + i);
                }

                hasKey = true;

                GameObject key = Instantiate(stageHallwayKeyPrefab) as GameObject;
                key.transform.parent = transform;

                Transform keyTran = key.transform;
                Vector3 keyPos    = ((HallwayLockerScript)keyLockers[i]).botFront.transform.position;
                keyPos.y         += 0.08f;
                keyPos.z         -= 0.1f;
                keyTran.position  = keyPos;

                HallwayKeyScript keyScript = key.GetComponent<HallwayKeyScript>();
                keyScript.dragToObject = theNerdLocker;

                ((HallwayLockerScript)keyLockers[i]).aKey = key;
                ((HallwayLockerScript)keyLockers[i]).aKeyOriginalPos = keyTran.position;
                keyTran.position = GHConst.POS_OFF_SCREEN;

                keyLockers.RemoveRange(0, keyLockers.Count);
                keyLockers.TrimToSize();
            }
        }
    }
    
	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos)
	{
		// A nerd locker ignores clicks until a nerd has been found or saved; every other locker
		// unlocks on click.
		if(nerdLocker == true && nerdFound == false 
		   && GameModel.instance.GetStageSavedVar(StageID.Hallway, StageSavedVar.PlaygroundTestPylonFlicked) == 0)
        {
			return;
        }

        Unlock();
        canClick = false;
	}
	
	// Get the appropriate content prefabs and spawn one randomly in each of the spots.
	private void PopulateLockerWithContents()
	{
		GameObject locker = null;

		// Each slot rolls on its own chance; the picked prefab's position acts as an offset from
		// the slot, and Random.Range over the array length can pick any element.
		if(Random.Range(0.0f, 1.0f) < topSpawnChance)
		{
			locker = (GameObject)Instantiate(contentsTop[Random.Range(0, contentsTop.Length)]);
			locker.transform.position += top.transform.position;
			locker.transform.parent = transform;
		}
		
		// A nerd locker keeps its middle slot free; filling the slot sets hasMidContent, which
		// later keeps a nerd from spawning here.
		if(Random.Range(0.0f, 1.0f) < midSpawnChance && nerdLocker == false)
		{
            hasMidContent = true;

			locker = (GameObject)Instantiate(contentsMid[Random.Range(0, contentsMid.Length)]);
			locker.transform.position += mid.transform.position;
			locker.transform.parent = transform;
		}
		
		if(Random.Range(0.0f, 1.0f) < botSpawnChance && hasKey == false)
		{
			locker = (GameObject)Instantiate(contentsBot[Random.Range(0, contentsBot.Length)]);
			locker.transform.position += botFront.transform.position;
			locker.transform.position += new Vector3(0, 0, -0.05f);
			locker.transform.parent = transform;
		}
		
		if(Random.Range(0.0f, 1.0f) < botBckSpawnChance)
		{
			locker = (GameObject)Instantiate(contentsBotBck[Random.Range(0, contentsBotBck.Length)]);
			locker.transform.position += botBack.transform.position;
			locker.transform.parent = transform;
		}
	}
	
	public void SetInitialNerdLocker()
    {
        // Acts once: the indicator is placed at the locker's position plus the prefab offset,
        // turned like the door, then reparented to the door so it swings with it.
        if(nerdLocker == false)
        {
			nerdLocker = true;

			GameObject nerdIndicator = Instantiate(NerdIndicator) as GameObject;
			nerdIndicator.transform.parent = transform;
			nerdIndicator.transform.position += theTransform.position;
			nerdIndicator.transform.rotation = lockerDoor.transform.rotation;
			nerdIndicator.transform.parent = lockerDoor.transform;
		}
	}

	protected override void Update()
	{
		base.Update();

	}

    /// <summary>
    /// Blocks Unlock, Open and Close for the door turn plus MAX_SWIPE_TIME.
    /// </summary>
    public IEnumerator SetAnimating( float timeToWait )
    {
        animating = true;

        yield return new WaitForSeconds(timeToWait + MAX_SWIPE_TIME);

        animating = false;
    }

    // Unlock the locker, if that's what you'd like to do.
    public bool Unlock()
    {
        float rotateTime = 0.7f;
        // Clicks stay off even when the call is refused.
        canClick = false;

        if ( state == LockerState.LOCKER_OPEN || state == LockerState.LOCKER_CLOSED || animating == true )
        {
            return false;
        }

        GHTool.PlaySound(soundUnlock[Random.Range(0, soundUnlock.Length)], theTransform.position);

        // Resize the box collider to be able to cover the locker when it's closed
        BoxCollider bCol = GetComponent<BoxCollider>();
        bCol.center = new Vector3(-0.06f, 0, 0);
        bCol.size   = new Vector3(0.2f, 0.82f, 3.42f);

        state = LockerState.LOCKER_CLOSED;
        // Turns the door to the closed angle over 0.7 seconds; the method returns true only when
        // the locker moved from LOCKED to CLOSED.
        GHTool.Rotate(lockerDoor, lockerDoor.transform.rotation.eulerAngles, new Vector3(0, -closedRotation, 0), rotateTime);

        StartCoroutine(SetAnimating(rotateTime));

        return true;
    }

    public bool Open(float speed)
    {
        if ( state == LockerState.LOCKER_OPEN || state == LockerState.LOCKER_LOCKED || animating == true )
        {
            return false;
        }

        // The key and bell sit at their stored spots while the locker is open; the bell does so
        // only while PlaygroundSeasawPartCollect is 0.
        if(aKey != null)
        {
            aKey.transform.position = aKeyOriginalPos;
        }

        if(aBell != null)
        {
            if(GameModel.instance.GetStageSavedVar(StageID.Hallway,
                StageSavedVar.PlaygroundSeasawPartCollect) == 0)
            {
                aBell.transform.position = aBellOriginalPos;
            }
        }

        // Contents are rolled on the first opening only, so closing and reopening shows the same
        // items.
        if(openedBefore == false)
        {
            PopulateLockerWithContents();
            openedBefore = true;
        }

        // A nerd appears in the nerd locker, or, once any nerd has been found, in a locker with an
        // empty middle slot on a roll below nerdSpawnChance out of 1000 (500 gives half). A locker
        // spawns no new nerd while nerd is set, and spawning one marks it a nerd locker.
        if ( nerdLocker == true || (nerdFound == true && hasMidContent == false 
                                && Random.Range(0, 1000) < nerdSpawnChance) )
        {
            if(nerd == null)
            {
                nerdFound = true;
                nerdLocker = true;

                nerd = Instantiate(stageHallwayNerdPrefab) as GameObject;
                nerd.transform.position += theTransform.position;
                nerd.transform.parent = transform;

                HallwayNerdScript nerdScript = nerd.GetComponent<HallwayNerdScript>();
                // The nerd links back so it can clear this locker's nerd and nerdLocker when
                // saved.
                nerdScript.parentLocker = this;
            }
        }

        if(nerdLocker == true)
            GHTool.PlaySound(soundNerdHello[Random.Range(0, soundNerdHello.Length)], theTransform.position);

        GHTool.PlaySound(soundHit[Random.Range(0, soundHit.Length)], theTransform.position);

        state = LockerState.LOCKER_OPEN;
        GHTool.Rotate(lockerDoor, lockerDoor.transform.rotation.eulerAngles, new Vector3(0, -openedRotation, 0), speed);

        StartCoroutine(SetAnimating(speed));

        return true;
    }

    public bool Close(float speed)
    {
        if ( state == LockerState.LOCKER_CLOSED || state == LockerState.LOCKER_LOCKED || animating == true )
        {
            return false;
        }

        // Hides the key and bell again under the same conditions Open uses to show them.
        if(aKey != null)
        {
            aKey.transform.position = GHConst.POS_OFF_SCREEN;
        }

        if(aBell != null)
        {
            if(GameModel.instance.GetStageSavedVar(StageID.Hallway,
                StageSavedVar.PlaygroundSeasawPartCollect) == 0)
            {
                aBell.transform.position = GHConst.POS_OFF_SCREEN;
            }
        }

        if ( nerdLocker == true )
        {
            GHTool.PlaySound(soundNerdGoodbye[Random.Range(0, soundNerdGoodbye.Length)], theTransform.position);
        }

        GHTool.PlaySound(soundHit[Random.Range(0, soundHit.Length)], theTransform.position);

        state = LockerState.LOCKER_CLOSED;
        GHTool.Rotate(lockerDoor, lockerDoor.transform.rotation.eulerAngles, new Vector3(0, -closedRotation, 0), speed);

        StartCoroutine(SetAnimating(speed));

        return true;
    }

    protected void OnTriggerEnter(Collider other)
	{
		Rigidbody rigidbody = other.gameObject.rigidbody;

		// Body parts faster than 4.5 swing the door, and faster hits give shorter turns: 4.5 gives
		// 0.4 s, 5.75 gives 0.5 × 0.34 + 0.06 = 0.23 s, and 7 or more gives 0.06 s.
		float minSpeed	= 4.5f;
		float maxSpeed	= 7f;
		float minTime	= 0.06f;
		float maxTime	= 0.4f;

		if(other.gameObject.tag == "BodyPart")
		{
			if(rigidbody.velocity.magnitude > minSpeed)
			{				
				float speedClamped   = Mathf.Clamp(rigidbody.velocity.magnitude, minSpeed, maxSpeed);
				float timeHit        = (1f - ((speedClamped - minSpeed) / (maxSpeed - minSpeed))) * (maxTime - minTime) + minTime;

				// Moving in negative x closes the door, otherwise it opens; the hit effect spawns
				// only when the state actually changed.
				if(rigidbody.velocity.x < 0)
				{
					if(Close(timeHit) == true)
                    {
						if(collisionPS != null)
						{
                            PlayScene.instance.InstantiateManagedGO(collisionPS, other.transform.position, other.transform.rotation);
						}
					}
				}
				else if(rigidbody.velocity.x >= 0 && Open (timeHit) == true)
                {
                    if(collisionPS != null)
                    {
                        PlayScene.instance.InstantiateManagedGO(collisionPS, other.transform.position, other.transform.rotation);
                    }
				}
			}
		}

		WeaponScript weapon = other.gameObject.GetComponent<WeaponScript>();
		
		// A weapon sharing the grenade prefab's weaponID that enters an open nerd locker is
		// destroyed; the door shuts in 0.1 s and the nerd blows up a second later.
		if(weapon != null && weapon.weaponID == grenadeGO.GetComponent<WeaponScript>().weaponID 
			&& nerdLocker && state == LockerState.LOCKER_OPEN)
		{
			weapon.DestroyWeapon();
			Close(0.1f);
			StartCoroutine(LockerBoom());
			if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective34).objectiveState == ObjectiveState.Showing)
			{
				GameModel.instance.CompleteObjective(  ObjectiveID.Objective34  );
			}
		}
	}

	/// <summary>
	/// Needs nerd still set once the second has passed; clearing nerdLocker stops the goodbye sound
	/// on later closings.
	/// </summary>
	IEnumerator LockerBoom()
	{
		yield return new WaitForSeconds (1.0f);
		GHTool.PlaySound(soundBoom, nerd.transform.position);
		PlayScene.instance.InstantiateManagedGO(boomSmoke, nerd.transform.position, Quaternion.identity);
		Destroy(nerd);
		nerd = null;
		nerdLocker = false;
	}
}
