/*
 * Spinning cluster that spawns fireball children one at a time in a ring while charging. Once
 * charging stops and its firing timer runs out, it fires them one by one and then destroys itself.
 * FiringTimer grows at twice real time while charging and drains at real time otherwise, so
 * holding for 1 s delays the first launch by about 2 s after release. setCharge is the only switch
 * between the phases. A new fireball is added only after timeBetweenFireballs has passed, and
 * launches are spaced by the same interval through timerShoot.
 */
using UnityEngine;

public class FireballCluster : WeaponScript {

	//------------------------------------------------------------
	// inspector variables
	//------------------------------------------------------------
	public int[] numOfFireballs = {3, 6};
	public float timeBetweenFireballs = 1.0f;
	public GameObject fireballPrefab;
	
	
	//------------------------------------------------------------
	// protected variables
	//------------------------------------------------------------
	protected bool charging = false;
	protected int currentNumOfFireballs = 0;
	protected float timerFireball = 0;
	protected float FiringTimer = 0;
	protected GameObject[] fireballs;
	protected float timerShoot;
	
	public void setCharge(bool mode) { charging = mode; }
	
	
	//------------------------------------------------------------
	// MonoBehaviour Functions
	//------------------------------------------------------------
	protected override void Start() {
		base.Start();
		
		this.timerFireball = timeBetweenFireballs;
		// The array is sized once, from the level at Start; level 1 gives 6 slots.
		// currentNumOfFireballs is the index of the next free slot.
		fireballs = new GameObject[numOfFireballs[weaponLevelInInt]];
	}
	
	protected override void Update() {
		base.Update();
		
		float dt = Time.deltaTime;
		
		if (timerFireball > 0) {
			timerFireball -= dt;
		}
		if(timerShoot > 0) {
			timerShoot -= dt;
		}
		
		if(charging == true) {
			FiringTimer += dt*2;
		} else {
			FiringTimer -= dt;
		}
		
		if (this.FiringTimer <= 0 && currentNumOfFireballs == 0) {
			DestroyWeapon();
		}
		
		// add more fireballs;
		if (currentNumOfFireballs < numOfFireballs[weaponLevelInInt] && charging == true && timerFireball <= 0 && (fireballPrefab != null) ) {
			fireballs[currentNumOfFireballs] = Instantiate(fireballPrefab, GHConst.POS_OFF_SCREEN, Quaternion.identity) as GameObject;
			Transform T = this.fireballs[currentNumOfFireballs].transform;
			WeaponScript WS = T.gameObject.GetComponent<WeaponScript>();
			
			WS.InitWeaponScript(this.transform.position, weaponLevelInInt);
			T.parent = this.transform;
			T.localPosition = new Vector3(0, 0.3f, 0);
			// Each new fireball sits 0.3 above the centre and is swung around it by its share of a
			// full turn; with 6 fireballs, index 2 goes to 120 degrees.
			T.RotateAround(this.transform.position, new Vector3(0, 0, 1), 360 * ((float)currentNumOfFireballs)/(float)numOfFireballs[weaponLevelInInt]);
			
			currentNumOfFireballs++;
			timerFireball = this.timeBetweenFireballs;
		}
		
		// launch fireballs;
		if (this.FiringTimer <= 0 && currentNumOfFireballs > 0 && this.timerShoot <= 0) {
			
			// Fireballs leave from the highest index down and are unparented first, so they stop
			// turning with the cluster. A missing entry fires nothing but is still counted off.
			if(fireballs != null && fireballs[currentNumOfFireballs-1] != null) {
				fireballs[currentNumOfFireballs-1].transform.parent = null;
				fireballs[currentNumOfFireballs-1].GetComponent<FireballWeaponScript>().fire();
				
				this.timerShoot = this.timeBetweenFireballs;
			}
			currentNumOfFireballs--;
		}
		
		// Spins 720 degrees per second about z, carrying the attached fireballs around the ring.
		transform.Rotate(new Vector3(0, 0, 2*360) * Time.deltaTime);
	}
	

}
