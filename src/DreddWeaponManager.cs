using UnityEngine;

public class DreddWeaponManager : GunWeaponManager {
	private float zDraw;
	private float zHide = 0.5f;
	
	public float pumpDrawTime = 0.5f;
	
	/// <summary>
	/// Six pumps light up one by one as the reload advances.
	/// </summary>
	public GameObject[] pumps = new GameObject[6];
	
	private bool oldWeaponActive = false;
	
	protected override void Awake () {
		base.Awake ();
		
		// Start with all pumps inactive.
		foreach (GameObject pump in this.pumps) {
			pump.active = false;
		}
		
		zDraw = theTransform.position.z;
		
		// The pump model is kept at zHide depth, out of view.
		if (this.pump != null) {
			pumpT.position = new Vector3(pumpT.position.x, pumpT.position.y, zHide);
		}
	}
	
	protected override void DoPump(float ipumpDelay) {}
	
	/** If we are reloading, just spin up the pumps upon reload.
	 * If we have just drawn the gun (or used it), wait before lighting up the pumps. */
	protected override void WaitAndPump() {
		// When the gun is put away, every pump is switched off.
		if (!this.weaponActive && this.oldWeaponActive) {
			foreach (GameObject pump in this.pumps) {
				pump.active = false;
			}
		} else {
			if ((this.weaponActive && !this.oldWeaponActive) || this.justReloaded) {
				// Pumping starts after 30% of the reload time and fills the remaining 70%.
				pumpStart = Time.time + reloadTime[GetWeaponLevel()]*.3f; // 70 percent of reload time left for pumping
				foreach (GameObject pump in this.pumps) {
					pump.active = false;
				}
			}
			
			if (this.pumpStart >= 0 && Time.time >= this.pumpStart) {
				float pumpEnd = this.pumpStart + reloadTime[GetWeaponLevel()]*.7f;
				
				if (Time.time <= pumpEnd) {
					// Lit count grows with progress, e.g. 40% through lights ceil(2.4) = 3 pumps.
					for (int i = 0; i < (int) Mathf.Ceil (((Time.time-this.pumpStart)/(pumpEnd-this.pumpStart))*6); i++) {
						this.pumps[i].active = true;
					}
				}
				
				if (Time.time > pumpEnd) {
					foreach (GameObject pump in this.pumps) {
						pump.active = false;
					}
					// -1 means no pump cycle is running until the next draw or reload.
					pumpStart = -1;
				}
			}
		}
		
		this.oldWeaponActive = this.weaponActive;
	}
}
