/*
 * Spray weapon that follows the finger at a fixed depth. A touch start tilts it -30 degrees, eases
 * it upright over 0.3 seconds, then turns on the nitrogen particles parented to the muzzle;
 * lifting the finger parks it off screen and stops them. Shots go through CreateWeapon from the
 * muzzle and are gated by coolDownTimer: holding auto-fires once initialAutoFireTimer drops below
 * zero, and releasing fires a click shot.
 */
using UnityEngine;
using System.Collections;

public class LiquidNitrogenWeaponManager : WeaponManager
{
	public GameObject LiquidNitrogenPS;
	public Transform muzzle;
	private GameObject LiquidNitrogenPSGO;
	private ParticleSystem LNPS = null;
	
	protected float initialAngle = -30f;
	
	protected override void Start()
	{
		base.Start();
		
		if (LiquidNitrogenPS != null)
		{
			LiquidNitrogenPSGO = Instantiate(LiquidNitrogenPS, theTransform.position, Quaternion.identity) as GameObject;
		}
		if (LiquidNitrogenPSGO != null && muzzle != null)
		{
			LiquidNitrogenPSGO.transform.parent = muzzle.transform;
			LiquidNitrogenPSGO.transform.localPosition = Vector3.zero;
			
			LNPS = LiquidNitrogenPSGO.GetComponent<ParticleSystem>();
		}	
	}
	
	protected IEnumerator startAnimation()
	{
		theTransform.Rotate(0,0,initialAngle);
		GHTool.StopAnimation(gameObject);
		GHTool.RotateTo(gameObject, Vector3.zero, 0.3f);
		// MIN_SWIPE_SPEED serves here as the delay in seconds before emission starts.
		yield return new WaitForSeconds(MIN_SWIPE_SPEED);

		if (LNPS != null && !LNPS.enableEmission)
		{
			LNPS.enableEmission = true;
		}
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		iEndedPos.z = -0.54f;
		theTransform.position = iEndedPos;
		
		if (iTouchType == TouchType.OnBegan)
		{
			StartCoroutine(startAnimation());
		}
		else if (iTouchType == TouchType.OnEnded)
		{
			theTransform.position = GHConst.POS_OFF_SCREEN;
			if (LNPS != null && LNPS.enableEmission)
			{
				LNPS.enableEmission = false;
			}
		}
		
		Vector3 distVector = iEndedPos - iBeganPos;
		float sqrMagnitude = distVector.sqrMagnitude;
				
		// A touch start never fires; it only restarts the auto-fire delay, clears isAutoFiring and
		// sets swipeTimer to 1.
		if (iTouchType == TouchType.OnBegan)
		{
			initialAutoFireTimer = coolDownInitialAutoFire;
			isAutoFiring = false;
			swipeTimer = 1f;
		}
		else
		{
			if ( coolDownTimer > 0 )
			{
				return;
			}
			
			bool isSuccessful = false;
			
			if (iTouchType == TouchType.OnMoved)
			{
				if (initialAutoFireTimer < 0 && canAutoFire == true)
				{
					isSuccessful = true;
					isAutoFiring = true;
					coolDownTimer = coolDownAutoFire[GetWeaponLevel()];
				}
			}
			else if (iTouchType == TouchType.OnEnded)
			{
				if (swipeTimer > 0)
				{
					if (sqrMagnitude > MIN_DISTANCE_TO_AIM_SQUARED)
					{
						isSuccessful = true;
						coolDownTimer = coolDownClick[GetWeaponLevel()];
					}
					else if (coolDownTimer <= 0 && !isAutoFiring)
					{
						isSuccessful = true;
						coolDownTimer = coolDownClick[GetWeaponLevel()];
					}
				}
			}
			
			if (isSuccessful)
			{
				// Shots start at the muzzle, so muzzle must be set before any shot.
				CreateWeapon( iTouchedGO, iBeganPos, muzzle.position, 0f, iTouchType);
			}
		}
	}
}
