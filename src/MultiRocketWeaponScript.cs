/*
 * Controls a rocket launcher vehicle that drives in from alternating screen sides and stays parked
 * for ActiveTime/4 seconds on each visit, while taps fire missile salvos. It destroys itself after
 * numOfSideChanges visits. moveIntoPosition runs the visits and clears needToSwitchSides only
 * while the vehicle is parked. WeaponAction fires only then, and only when canFire is set; it
 * clears canFire until fireSalvo and doCooldown finish. flipScale switches between 1 and -1 each
 * visit and mirrors the vehicle, the barrel angle, the movement and the missile rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiRocketWeaponScript : WeaponScript
{
	public int[] MissilesPerSalvo = new int[]{12, 24};
	public float[] timeBetweenMissiles = new float[]{0.2f, 0.1f};
	public float[] timeBetweenSalvos = new float[]{2.0f, 2.0f};
    public float[] timeBetweenSetsOfMissiles = new float[] { 0.5f, 0.25f };
	
	public float ActiveTime = 120f;
	
	public GameObject MissilePrefab;
	public GameObject MissileCreatePS;
	public GameObject WheelFront;
	public GameObject WheelBack;
	public GameObject MissileBarrel;

    protected int currNumOFSideChanges;
	
	public Transform[] Muzzles;
	
	protected bool canFire = true;
	
	protected float flipScale = 1f;
	
	protected float xOffset = 0.4f;
	
	protected float moveTime = 1f;

    protected bool needToSwitchSides = true;
	
	protected int numOfSideChanges = 4;
	
    private float CameraAspect;
    private float StageFloorY;
    private Vector3 StartingLeftPOS;
    private Vector3 StartingRightPOS;
	
    private Vector3 InitialCameraPOS;
    private Transform CameraT;
    protected override void Start ()
	{
		base.Start();
		
		StartCoroutine(moveIntoPosition());

        if (PlayScene.instance.GetCurrentStageID() == StageID.Hallway)
        {
            CameraT = PlayScene.instance.mainCamera.transform;
            transform.parent = CameraT;
            InitialCameraPOS = CameraT.position;
            StartCoroutine(followCamera());
        }
	}
	
	public override void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		if(canFire && !needToSwitchSides)
		{
			canFire = false;

			StartCoroutine(fireSalvo());
		}
	}
    protected override void OnCollisionEnter(Collision iCollision)
    {
        GameObject explosionPrefabToUse = null;
        
        // Only hits on body parts damage the boss and explode; other collisions are ignored, and
        // the base handling is not called.
        if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
        {
			explosionPrefabToUse = GetExplosionPrefabOnBoss();
			GHTool.PlaySound(collideBossSounds, iCollision.transform.position);
			
			SendBossDamage(iCollision);

            DoExplosion(explosionPrefabToUse, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
        }
    }
	
	private IEnumerator moveIntoPosition()
	{
		yield return new WaitForSeconds(1.0f);
		
        // The start points sit 0.2 beyond each screen edge, taking aspect times orthographic size
        // as half the view width. On Arcade the right one sits 0.2 inside the edge instead.
        CameraAspect = PlayScene.instance.mainCamera.aspect * PlayScene.instance.mainCamera.orthographicSize;
        StageFloorY = PlayScene.instance.getStageFloorY();
        StartingLeftPOS = new Vector3(-CameraAspect - 0.2f, StageFloorY + 0.2f, -0.54f);
        StartingRightPOS = new Vector3(CameraAspect + 0.2f, StageFloorY + 0.2f, -0.54f);
		
		if(PlayScene.instance.GetCurrentStageID() == StageID.Arcade)
		{
			StartingRightPOS = new Vector3(CameraAspect - 0.2f, StageFloorY + 0.2f, -0.54f);
		}
		
		while(currNumOFSideChanges < numOfSideChanges)
		{
			// Even visits start on the right with flipScale 1 and drive 0.4 left into view; odd
			// visits start on the left, mirrored with flipScale -1, and drive 0.4 right.
			if(currNumOFSideChanges % 2 == 0)
			{
				transform.localPosition = StartingRightPOS;
			}
			else
			{
				transform.localPosition = StartingLeftPOS;
			}
			
			transform.localScale = new Vector3(flipScale, 1f, 1f);
			MissileBarrel.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			GHTool.MoveBy(gameObject, new Vector3(xOffset * -flipScale, 0f, 0f), moveTime);
			StartCoroutine(turnWheels(moveTime, 180f * flipScale));
			
			yield return new WaitForSeconds(moveTime);
			
			if(MissileBarrel != null)
			{
				GHTool.RotateTo(MissileBarrel, new Vector3(0f, 0f, -20f * flipScale), 0.5f);
				yield return new WaitForSeconds(0.5f);
				// Stopping the tween and then setting the angle directly leaves the barrel at
				// exactly -20 * flipScale degrees.
				GHTool.StopAnimation(MissileBarrel);
				MissileBarrel.transform.localScale *= 1f;
				MissileBarrel.transform.rotation = Quaternion.Euler(0f, 0f, -20f * flipScale);
			}

            needToSwitchSides = false;
            
			yield return new WaitForSeconds(ActiveTime/4.0f);
			
            needToSwitchSides = true;
			
			// Leaving waits for any running salvo and its cooldown to end, so the vehicle does not
			// drive off in the middle of a salvo.
			while(!canFire)
			{
				yield return new WaitForSeconds(0.5f);
			}

			if(MissileBarrel != null)
			{
				GHTool.RotateBy(MissileBarrel, new Vector3(0f, 0f, 20f * flipScale), 0.5f);
				yield return new WaitForSeconds(0.5f);
			}
			
			// Driving 2 * xOffset the other way takes the vehicle back out past where it started;
			// on the right side, for example, it goes from edge - 0.2 to edge + 0.6.
			GHTool.MoveBy(gameObject, new Vector3(xOffset * 2f * flipScale, 0f, 0f), moveTime);
			StartCoroutine(turnWheels(moveTime, 180f * -flipScale));
			yield return new WaitForSeconds(moveTime);
			
			yield return new WaitForSeconds(1.0f);
			// Flipping here makes the next visit mirrored and start on the other side.
			flipScale *= -1f;
		
			currNumOFSideChanges++;
		}
		
		DestroyWeapon();
		
		yield return null;
	}
	
	private IEnumerator doCooldown()
	{
		yield return new WaitForSeconds(timeBetweenSalvos[weaponLevelInInt]);
		canFire = true;
	}
	
	private IEnumerator turnWheels(float time, float turnSpeed)
	{
		AutoRotateScript frontWheel = null;
		AutoRotateScript backWheel = null;
		
		if(WheelFront != null)
		{
			frontWheel = WheelFront.GetComponent<AutoRotateScript>();
		}
		
		if(WheelBack != null)
		{
			backWheel = WheelBack.GetComponent<AutoRotateScript>();
		}
		
		// Both wheels need an AutoRotateScript; otherwise nothing spins.
		if(frontWheel != null && backWheel != null)
		{
			frontWheel.rotateSpeedZ = turnSpeed;
			backWheel.rotateSpeedZ = turnSpeed;
			
			frontWheel.RotateFlag = true;
			backWheel.RotateFlag = true;
			
			yield return new WaitForSeconds(time);
			
			frontWheel.RotateFlag = false;
			backWheel.RotateFlag = false;
		}
		
		yield return null;
	}
	
	private IEnumerator fireSalvo()
	{
		if(Muzzles != null && Muzzles.Length > 0)
		{
            int missilesRemaining = MissilesPerSalvo[weaponLevelInInt];
            bool[] missileFired = new bool[Muzzles.Length];
            int currNum = Muzzles.Length;
            int toFire = 0;
            // missilesRemaining is checked only after a full set, so the total rounds up to a
            // multiple of the muzzle count: 12 missiles with 5 muzzles fires 15.
            while (missilesRemaining > 0)
            {
                currNum = Muzzles.Length; // number of slots to fill
                for (int i = 0; i < Muzzles.Length; ++i)
                {
                    missileFired[i] = false;
                }

                while (currNum > 0) // while slots are still unfilled
                {
                    // Random picks are retried until an unfired muzzle comes up, so each muzzle
                    // fires once per set in random order.
                    toFire = UnityEngine.Random.Range(0, Muzzles.Length); // get a random muzzle
                    if (!missileFired[toFire])
                    {
                        missileFired[toFire] = true;
                        fireMissile(toFire); // it wasn't fired, so fire it
                        missilesRemaining--;
                        currNum--;

                        yield return new WaitForSeconds(timeBetweenMissiles[weaponLevelInInt]);
                    }
                } // we are out of this while loop when all muzzles fired

                yield return new WaitForSeconds(timeBetweenSetsOfMissiles[weaponLevelInInt]);
            }
		}
		
		// The cooldown starts only after the whole salvo, or straight away when there are no
		// muzzles.
		StartCoroutine(doCooldown());
		
		yield return null;
       
	}
	
	private void fireMissile(int num)
	{
		if(MissilePrefab == null || Muzzles[num] == null)
		{
			return;
		}
		
		Quaternion newRot = Muzzles[num].rotation;
		// For a rotation about z alone, negating the z component turns an angle a into -a, which
		// mirrors the muzzle's aim when flipScale is -1.
		newRot.z *= flipScale;
		
		GameObject go = (GameObject)Instantiate(MissilePrefab, Muzzles[num].position, newRot);
		go.GetComponent<WeaponScript>().InitWeaponScript(go.transform.position, weaponLevelInInt);
		// Pushes the missile along its own local up axis, in acceleration mode so mass does not
		// matter.
		go.rigidbody.AddRelativeForce(Vector3.up * 400, ForceMode.Acceleration);
		
		if(MissileCreatePS != null)
		{
			PlayScene.instance.InstantiateManagedGO(MissileCreatePS, Muzzles[num].position + new Vector3(0f, 0f, .01f),
			                                        newRot);
		}
	}
    private IEnumerator followCamera()
    {
        while (gameObject.active)
        {
            yield return new WaitForSeconds(0.1f);
            // The wheels spin at -180 when the camera has moved to a larger x and at 180
            // otherwise, for one 0.1 second poll; the stored position is then updated.
            if(CameraT.position.x != InitialCameraPOS.x)
            {
                if (CameraT.position.x > InitialCameraPOS.x)
                {
                    StartCoroutine(turnWheels(0.1f, -180f));
                }
                else
                {
                    StartCoroutine(turnWheels(0.1f, 180));
                }
                InitialCameraPOS = CameraT.position;
            }
        }
    }
}
