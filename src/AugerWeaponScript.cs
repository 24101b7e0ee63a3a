using UnityEngine;
using System.Collections;

/// <example>
/// Example setup for Auger
/// In the Inspector, set:
/// 	Weapon Type = DRAG
/// </example>
public class AugerWeaponScript : PointTowardsBossActionMeleeWeapon
{
	public GameObject drillBitPrefab;
	public GameObject drillBitRotatedPrefab;
	public float drillBitRotateDelay = 0.2f;

	private bool bitRotated;
    private bool doRotate;
    private float rotateDelay;

    // Use this for initialization
	protected override void Start ()
	{
		base.Start();
		// The drill starts inert; it becomes able to hit only while a drag is in progress.
		hasCollidedBoss = true;
	} // end Start()
	
    // Update is called once per frame
    protected override void Update ()
    {
		base.Update();
		
        if (rotateDelay > 0)
        {
        	rotateDelay -= Time.deltaTime;
        }

        // This part is a little roundabout but it works
        // checking for if they're done rotating then, set the bools appropriately and then dice up the alpha values	
        // they toggle every time they fully rotate
        if (doRotate && !bitRotated)
        {
        	// Cross-fades the two bit sprites over each rotate period: with a delay of 0.2 and
        	// 0.05 left, this sprite is at alpha 0.75 and the other at 0.25.
        	drillBitPrefab.GetComponent<tk2dSprite>().color = new Color(1,1,1,1 - (rotateDelay/drillBitRotateDelay));
        	drillBitRotatedPrefab.GetComponent<tk2dSprite>().color = new Color(1,1,1,1*(rotateDelay/drillBitRotateDelay));
        }
        else if (doRotate)
        {
        	drillBitPrefab.GetComponent<tk2dSprite>().color = new Color(1,1,1,1*(rotateDelay/drillBitRotateDelay));
        	drillBitRotatedPrefab.GetComponent<tk2dSprite>().color = new Color(1,1,1,1 - (rotateDelay/drillBitRotateDelay));
        }

        // Each completed period swaps which sprite fades in next, so the bit appears to spin.
        if (doRotate && rotateDelay <= 0)
        {
        	doRotate = false;
        	bitRotated = !bitRotated;
        }
    } // end Update()


    protected virtual void OnCollisionStay(Collision iCollision)
    {
    	// Treats continued contact as a fresh hit, so holding the drill on the boss keeps dealing
    	// damage.
    	OnCollisionEnter(iCollision);
    }

    protected override void OnDragBegin()
    {
    	base.OnDragBegin();
    	hasCollidedBoss = false;
    	// Started by name so it can be stopped by name; it restarts a fade every period until the
    	// drag ends.
    	StartCoroutine("RotateDrillBit");
    } // end OnDragBegin()

    protected override void OnDragEnd()
    {
    	base.OnDragEnd();
    	// Stops any pending hit cooldown and disables hits again once the drag is released.
    	StopCoroutine("RunHitCoolDownTimer");
    	hasCollidedBoss = true;
    } // end OnDragEnd()

    // like suggested on this site: http://www.unifycommunity.com/wiki/index.php?title=Coroutine
    private IEnumerator RotateDrillBit()
    {
        while (IsBeingDragged)
        {
	    	doRotate = true;
	    	rotateDelay = drillBitRotateDelay;

            yield return new WaitForSeconds(drillBitRotateDelay);
        }
    } // end RotateDrillBit()


} // end of AugerWeaponScript
