/*
 * A cone that turns touches into thrown weapons through a BananaWeaponManager, but only after
 * Animate has run. Animate pulses the cone, plays a sound, creates the manager from a prefab or
 * reselects the existing one, and resets the count. TouchAction passes each touch to the manager,
 * hides the cone while a touch is held, counts finished touches, and deselects the manager once
 * maxIceCreamAmount is reached. Start is left empty, so the base Start never runs.
 */
using UnityEngine;
using System.Collections;

public class PlaygroundIceCreamConeScript : StageObjectScript 
{
	public AudioClip creationSound;
	public int maxIceCreamAmount;
	
	private static float SCALE_BIG_DURATION = 0.2f;
	private static float SCALE_SMALL_DURATION = 0.2f;
	private static Vector3 SCALE_BIG = new Vector3(1.1f, 1.1f, 1);
	private static Vector3 SCALE_SMALL = new Vector3(0.95f, 0.95f, 1);
	public int SCALE_REPEAT = 3;
	
	protected int currentIceCreamAmount;
	
	public GameObject iceCreamWeaponManagerPrefab;
	protected BananaWeaponManager iceCreamWeaponManager;
	
	protected bool isIceCreamWeaponManagerDeselected = false;
	
	private static Vector3 POS_ICE_CREAM_CONE = new Vector3(0.13f, -0.04f, -0.06f);

	// Use this for initialization
	protected override void Start () 
	{
		// don't call base class because there's nothing to interfere with
	}
	
	public override void TouchAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iCurrentPos, TouchType iTouchType)
	{
        // Until Animate creates the manager, touches are ignored, including the base handling.
        if (iceCreamWeaponManager == null)
            return;

		base.TouchAction(iTouchedGO, iBeganPos, iCurrentPos, iTouchType);
		
		// manage the weapon's lifetime
		iceCreamWeaponManager.WeaponManagerAction(null, iBeganPos, iCurrentPos, iTouchType);	

		print ("currentIceCreamAmount: " + currentIceCreamAmount);

		// Check if the banana count has reached its max before manually disabling
		if (currentIceCreamAmount >= maxIceCreamAmount)
		{
			// This check uses the count from before this touch is counted, and it deselects the
			// manager again on every later touch without moving the cone.
			iceCreamWeaponManager.DeselectWeaponManager();
		}
		
		// update the uis - send image off screen or bring it back
		if (iTouchType == TouchType.OnBegan)
		{
			gameObject.transform.localPosition = GHConst.POS_OFF_SCREEN;
		}
		else if (iTouchType == TouchType.OnEnded)
		{
			// only increment current banana count when touch ended
			currentIceCreamAmount++;
			
			// For example, with maxIceCreamAmount 3 the third ended touch raises the count to 3
			// and puts the cone back here, and the check below then sends it off screen.
			gameObject.transform.localPosition = POS_ICE_CREAM_CONE;
		}
		
		print ("currentIceCreamAmount: " + currentIceCreamAmount);
		
		// The flag makes the off-screen move and the deselect happen once per Animate cycle.
		if (currentIceCreamAmount >= maxIceCreamAmount && !isIceCreamWeaponManagerDeselected)
		{
			gameObject.transform.localPosition = GHConst.POS_OFF_SCREEN;
			iceCreamWeaponManager.DeselectWeaponManager();
			isIceCreamWeaponManagerDeselected = true;
		}
	}
	
	public void Animate()
	{
		StartCoroutine(DoScaleBigAndSmall(SCALE_REPEAT));	
		GHTool.PlaySound(creationSound, gameObject.transform.position);
		
		if (iceCreamWeaponManager == null)
		{
			GameObject aBananaWeaponManager = Instantiate (iceCreamWeaponManagerPrefab) as GameObject;
			iceCreamWeaponManager = aBananaWeaponManager.GetComponent<BananaWeaponManager>();
		}
		else
		{
			iceCreamWeaponManager.ReselectWeaponManager();
		}
		
		currentIceCreamAmount = 0;
		isIceCreamWeaponManagerDeselected = false;	
	}
	
	/// <summary>
	/// With SCALE_REPEAT 3 and 0.2 seconds per step, the pulse runs about 1.2 seconds and ends at
	/// scale 0.95, not 1.
	/// </summary>
	protected IEnumerator DoScaleBigAndSmall(float iRepeat)
	{
		for (var i = 0; i < iRepeat; i++)
		{
			GHTool.ScaleTo(gameObject, SCALE_BIG, SCALE_BIG_DURATION);
			yield return new WaitForSeconds(SCALE_BIG_DURATION);
			
			GHTool.ScaleTo(gameObject, SCALE_SMALL, SCALE_SMALL_DURATION);
			yield return new WaitForSeconds(SCALE_SMALL_DURATION);
		}
	}
}
