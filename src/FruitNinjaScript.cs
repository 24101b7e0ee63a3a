/*
 * Drives a sword that follows the player's drag and draws a two-layer trail with an outer and an
 * inner line renderer. DoSlash moves the blade. Update records the blade's positions into the
 * trail and turns the blade along its motion. OnTriggerEnter uses the two newest trail points as
 * the hit direction, darkens the trail's green channel and advances a combo count that decides
 * which pickups drop.
 */
using UnityEngine;

public class FruitNinjaScript : SlashWeaponScript
{
    public GameObject hitPS;
	public GameObject bloodPS;

	protected BossScript boss;

	/// <summary>
	/// Static, so every instance shares one combo count; Start sets it back to zero.
	/// </summary>
	protected static int hitCount;
	
	protected ParticleSystem slashPS;
	protected ComboScript comboText;
	
	protected LineRenderer lr, lrInner;
	protected Vector3[] lrLocations, lrInnerLocations;
	
	// Swing Sounds
	public AudioClip[] swingSounds;
	public AudioClip[] hitSounds;
	
	private float LEVEL_ONE = 100;
	private float LEVEL_TWO = 110;
	private float LEVEL_THREE = 120;
	private float LEVEL_FOUR = 130;
	
	public int lengthOfLR = 5;
	public float hitForce = 100.0f;
	protected bool playSwingSound = true;
	
	// Color
	public Color startColor = Color.white;
	public Color endColor = Color.white;
	private Color currentStartColor;
	private Color currentEndColor;
	
	// GameObject
	public GameObject outterBase;
	public GameObject innerBase;
	
    protected override void Start()
    {
        base.Start();

		hitCount = 0;

		slashingPS.enableEmission = false;
		
		outterBase.GetComponent<tk2dSprite>().color = startColor;
		innerBase.GetComponent<tk2dSprite>().color = Color.white;
		
		boss = PlayScene.instance.GetBoss();
		
		// Update reads indices 0 and 1, so lengthOfLR must be at least 2.
		lrLocations = new Vector3[lengthOfLR];
		lrInnerLocations = new Vector3[lengthOfLR];
		lr = gameObject.GetComponent<LineRenderer>();
		lr.SetVertexCount(lengthOfLR);
		// Takes the second LineRenderer found on this object and its children as the inner trail;
		// the search also returns this object's own renderer.
		lrInner = gameObject.GetComponentsInChildren<LineRenderer>()[1];
		lrInner.SetVertexCount(lengthOfLR);
		
		//set line renderer color
		currentStartColor = startColor;
		currentEndColor = endColor;
		lr.SetColors(currentStartColor, currentStartColor);
		lrInner.SetColors(Color.white, currentStartColor);
		
		Vector3 myPos = Vector3.zero;
		// Every trail point starts at the world origin, so the first frames draw a line from there
		// to the blade.
		for (int i = 0; i < lengthOfLR; i++)
		{
			lrLocations[i] = myPos;
			lrInnerLocations[i] = myPos;
			lr.SetPosition(i, lrLocations[i]);
			lrInner.SetPosition(i, lrInnerLocations[i]);
		}

    }
    
    protected override void Update()
    {
        base.Update();
	
		Vector3 currentPos = gameObject.transform.position;
		
		// Shifts every stored point one slot toward the tail and drops the oldest, so slot 0 can
		// take the current position.
		for (int i = lengthOfLR - 1; i > 0; i--)
		{
			lr.SetPosition(i, lrLocations[i - 1]);
			lrInner.SetPosition(i, lrInnerLocations[i - 1]);
			lrLocations[i] = lrLocations[i - 1];
			lrInnerLocations[i] = lrInnerLocations[i - 1];
		}
		
		lr.SetPosition(0, currentPos);
		Vector3 innerCurrentPos = currentPos;
		// The inner line sits 0.01 lower on z than the outer, so the two never share the same
		// depth.
		innerCurrentPos.z = innerCurrentPos.z - 0.01f;
		lrInner.SetPosition(0, innerCurrentPos);
		
		lrLocations[0] = currentPos;
		lrInnerLocations[0] = innerCurrentPos;
		
		// LookRotation needs a nonzero direction, so the blade keeps its old facing on frames
		// where it has not moved.
		if (lrLocations[0] - lrLocations[1] != Vector3.zero)
		{
			Quaternion newRotation = Quaternion.LookRotation(lrLocations[0] - lrLocations[1], new Vector3(0, 0, -1));
			// Keeping only the z and w parts of the rotation turns the blade about the z axis
			// alone.
			newRotation.x = 0.0f;
			newRotation.y = 0.0f; 
			transform.localRotation = newRotation;
		}

		// Swing sounds use two thresholds: a step under 0.02 re-arms the sound and a later step
		// over 0.05 plays it once, so a steady fast drag plays one swing rather than one per
		// frame.
		if (Vector3.Distance(lrLocations[0], lrLocations[1]) < 0.02f)
		{
			playSwingSound = true;
		}
		else if (playSwingSound && Vector3.Distance(lrLocations[0], lrLocations[1]) > 0.05f)
		{
			playSwingSound = false;
			GHTool.PlaySound(swingSounds, gameObject.transform.position);
		}
    }
		
	protected override void OnTriggerEnter(Collider iCollider)
	{
		GHTool.PlaySound(hitSounds, transform.position);
		
		//Instantiate prefab on our hit location
		PlayScene.instance.GetBoss().PlayFruitNinjaAction();
		PlayScene.instance.InstantiateManagedGO(hitPS, transform.position, Quaternion.identity);
		
		Quaternion newRotation = Quaternion.LookRotation(lrLocations[0] - lrLocations[1], new Vector3(0, 0, -1));
		newRotation.x = 0.0f;
		newRotation.y = 0.0f; 
		
		PlayScene.instance.InstantiateManagedGO(bloodPS, transform.position, newRotation);

		PlayScene.instance.mainCameraScript.shakeCamera(0.05f, 0.1f);
		
		// Each hit takes 0.02 from green; with a white start, 50 hits bring green from 1 to 0.
		currentStartColor.g = currentStartColor.g - 0.02f;
		currentEndColor.g = currentEndColor.g - 0.02f;
		outterBase.GetComponent<tk2dSprite>().color = currentStartColor;
		lr.SetColors(currentStartColor, currentEndColor);
		lrInner.SetColors(Color.white, currentStartColor);
		
		
		if(iCollider.gameObject.rigidbody)
		{
			// The push follows the last frame's step; a 0.1 step with hitForce 100 gives a force
			// of 10.
			iCollider.gameObject.rigidbody.AddForce((lrLocations[0] - lrLocations[1]) * hitForce);
		}
		
		hitCount++;
		PlayScene.instance.comboController.DisplayCombo(hitCount);
		// Tiers by combo count: below 110, a coin on odd hits; 110 to 119, XP on even hits; 120 to
		// 129, a heart at 120 and 125; after that, diamonds at 130, 135 and 140 only.
		if(hitCount < LEVEL_TWO)
		{
			if(hitCount % 2 != 0)
			{
				PlayScene.instance.DropCoinsOnGround(1);
			}
		}
		else if(hitCount < LEVEL_THREE)
		{
			if(hitCount % 2 == 0)
			{
				PlayScene.instance.DropXPOnGround(1);
			}
		}
		else if(hitCount < LEVEL_FOUR)
		{
			if(hitCount % 5 == 0)
			{
				PlayScene.instance.DropHeartsOnGround(1);
			}
		}
		else
		{
			if(hitCount % 5 == 0 && hitCount < 145)
			{
				PlayScene.instance.DropDiamondsOnGround(1);
			}
		}
	}
	
	public override void DoSlash(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos)
	{
		Vector3 newPos = iEndedPos;
		Vector3 newPos2 = newPos;
		newPos2.x = newPos2.x + dragOffset.x;
		newPos2.y = newPos2.y + dragOffset.y;
		// Depth depends on weaponInFrontOfBoss: -0.54 when true, -0.48 when false.
		newPos2.z = weaponInFrontOfBoss ? -0.54f: -0.48f;
		// Moving halfway to the target on each call makes the blade trail the finger and settle
		// over several calls.
		gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, newPos2, 0.5f);
	}
	
}
