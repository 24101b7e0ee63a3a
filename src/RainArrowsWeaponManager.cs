/*
 * Turns touches into volleys of arrows. A touch start fires once the cooldown has run out, and a
 * drag fires only after both the initial auto-fire delay and the cooldown have run out. When the
 * current boss has HP above 0 and under 30, it fires the level's full maximum count, fanned out
 * sideways around the camera. Otherwise it fires a tenth of that count, all at the touch point.
 * Arrows are created one at a time with short random waits between them.
 */
using UnityEngine;
using System.Collections;

public class RainArrowsWeaponManager : WeaponManager {
	

	private GameObject touchedGO;
	private Vector3 touchedPosition;
	private TouchType touchtype;
	private bool canFire;
	
	//how many arrows raining
	private int numOfArrows = 1;
	

	protected override void Start() {
		base.Start();
		// The cooldown starts at zero, so the first touch can fire right away.
		coolDownTimer = 0.0f;
		initialAutoFireTimer = coolDownInitialAutoFire;
	}

	protected override void Update(){
		base.Update();
	}
		
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType){
		
		touchedGO = iTouchedGO;
		touchedPosition = iEndedPos;
		touchtype = iTouchType;
		canFire = false;
			
		
		
		if( iTouchType == TouchType.OnBegan && coolDownTimer <= 0.0f) {
			canFire = true;
			// A fresh touch start resets the auto-fire delay, so a drag that follows must wait it
			// out again.
			initialAutoFireTimer = coolDownInitialAutoFire;
			coolDownTimer = coolDownClick[GetWeaponLevel()];
			
			
		} else if((iTouchType == TouchType.OnMoved) && initialAutoFireTimer <= 0 && coolDownTimer <= 0.0f  ) {
			canFire = true;
			coolDownTimer = coolDownAutoFire[GetWeaponLevel()];
		}
		
		if (canFire) {	
					
			if (PlayScene.instance.GetCurrentBoss().currentHP < 30 && PlayScene.instance.GetCurrentBoss().currentHP > 0) {
				//for each weapon level
				numOfArrows = maximumCount[GetWeaponLevel()];
				StartCoroutine(ShootArrows(true));
			}
			else {
				numOfArrows = maximumCount[GetWeaponLevel()]/10;
				StartCoroutine(ShootArrows(false));
				
			}
			
		}
	}

	public override void InitWeaponManager(WeaponID iWeaponID){
		base.InitWeaponManager(iWeaponID);
	}

	public override void DeselectWeaponManager(){
		base.DeselectWeaponManager();
	}

	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType){
		// iEndedPos is passed for both positions, so each arrow's start equals its target point.
		WeaponScript delayedObject = base.CreateWeapon(iTouchedGO, iEndedPos, iEndedPos, iLaunchForce, iTouchType);
		return delayedObject;
	}
	
	
	
	//the arrow animation
	protected IEnumerator ShootArrows(bool center){
		
		
		float step = 0.05f;
		
		
		// Above 20 arrows the step shrinks so the widest offset stays at 1.5 units; at 20 or fewer
		// it is at most 1.0. For example, 40 arrows give a step of 0.0375.
		if (numOfArrows > 20)
			step = 1.5f/numOfArrows;
		
		
        // The loop runs numOfArrows + 1 times. A maximum of 25 in the off-center case gives 2 by
        // integer division, so 3 arrows fire.
        for(int i = 0; i <= numOfArrows; i++) {
						
			Vector3 centerPosition; 
			
			if (center) {
				centerPosition = PlayScene.instance.mainCamera.transform.position;
				centerPosition.z = touchedPosition.z;
				// Even indices go left and odd indices go right, with offsets widening. With a
				// step of 0.05: i=1 gives +0.05, i=2 gives -0.1 and i=3 gives +0.15.
				if (i%2==0)
					centerPosition.x += i*step*(-1);
				else
					centerPosition.x += i*step;
			}
			
			else
				centerPosition = touchedPosition;
			
			CreateWeapon(touchedGO, centerPosition, centerPosition,0, touchtype );

			yield return new WaitForSeconds(Random.Range( 0.05f, MIN_SWIPE_SPEED ));
		}		
	}
}
