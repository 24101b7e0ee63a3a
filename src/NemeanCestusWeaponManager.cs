/*
 * Tracks which side each normal fist punch landed on and turns a matching recent pattern into a
 * special punch. NemeanCestusWeaponScript calls ReportHit after a normal hit, pushing its side
 * onto comboTracker newest first, and LaunchWeapon checks the pattern before every punch. The
 * tracker empties once comboResetTime passes without a new hit, when a combo fires, or when the
 * boss is dead.
 */
using UnityEngine;
using System.Collections;

public class NemeanCestusWeaponManager : WeaponManager {
	private ArrayList comboTracker;
	public float comboResetTime = 1.5f;
	private float comboResetTimer;
	/// <summary>
	/// Patterns are compared from the newest hit backwards, with true meaning the right side. Level
	/// 0 patterns alternate sides, and level 1 patterns are two hits on one side followed by two on
	/// the other.
	/// </summary>
	private bool[] level0Combo0  = {true, false, true, false};
	private bool[] level0Combo1  = {false, true, false, true};
	private bool[] level1Combo0  = {true, true, false, false};
	private bool[] level1Combo1  = {false, false, true, true};
	/// <summary>
	/// Eight hits all on the right, or, for level2Combo1 (all false by default), all on the left;
	/// both are checked only above weapon level 0.
	/// </summary>
	private bool[] level2Combo0  = {true, true, true, true, true, true, true, true};
	private bool[] level2Combo1  = new bool[8];

	// Use this for initialization
	protected override void Start () {
		base.Start ();
		comboTracker = new ArrayList();
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update ();
		comboResetTimer -= Time.deltaTime;
		// Clears on every frame after the timer runs out, until ReportHit restarts it.
		if (comboResetTimer <= 0) {
			comboTracker.Clear();
		}
	}
	
	protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim) {
		if (checkForCombo()) {
			((iWeaponScript as NemeanCestusWeaponScript)).doPunch(this, true);
			comboTracker.Clear();
			// A combo doubles the current cooldown, giving a longer wait after the special punch.
			coolDownTimer*=2;
		} else {
			((iWeaponScript as NemeanCestusWeaponScript)).doPunch(this, false);
		}
	}
	
	public void ReportHit(bool isOnRight) {
		comboTracker.Insert(0, isOnRight);
		comboResetTimer = comboResetTime;
	}
	
	private bool checkForCombo () {
		// Fewer than four hits can match nothing, since the shortest pattern is four long.
		if (comboTracker.Count < 4) {
			return false;
		}
		if (PlayScene.instance.GetCurrentBoss().IsBossDead()) {
			comboTracker.Clear();
			return false;
		}
		bool level0Combo0Works = comboTracker.Count >= level0Combo0.Length;
		bool level0Combo1Works = comboTracker.Count >= level0Combo1.Length;
		bool level1Combo0Works = comboTracker.Count >= level1Combo0.Length;
		bool level1Combo1Works = comboTracker.Count >= level1Combo1.Length;
		bool level2Combo0Works = comboTracker.Count >= level2Combo0.Length && GetWeaponLevel() > 0;
		bool level2Combo1Works = comboTracker.Count >= level2Combo1.Length && GetWeaponLevel() > 0;
		
		if (level0Combo0Works) {
			// Only as many newest entries as the pattern's length are compared, so older hits
			// don't matter; for example, the tracker [R, L, R, L, R] matches level0Combo0.
			for (int i = 0; i < level0Combo0.Length && level0Combo0Works; i++) {
				if ((bool)comboTracker[i] != level0Combo0[i]) {
					level0Combo0Works = false;
				}
			}
		}
		if (level0Combo1Works) {
			for (int i = 0; i < level0Combo1.Length && level0Combo1Works; i++) {
				if ((bool)comboTracker[i] != level0Combo1[i]) {
					level0Combo1Works = false;
				}
			}
		}
		if (level1Combo0Works) {
			for (int i = 0; i < level1Combo0.Length && level1Combo0Works; i++) {
				if ((bool)comboTracker[i] != level1Combo0[i]) {
					level1Combo0Works = false;
				}
			}
		}
		if (level1Combo1Works) {
			for (int i = 0; i < level1Combo1.Length && level1Combo1Works; i++) {
				if ((bool)comboTracker[i] != level1Combo1[i]) {
					level1Combo1Works = false;
				}
			}
		}
		if (level2Combo0Works) {
			for (int i = 0; i < level2Combo0.Length && level2Combo0Works; i++) {
				if ((bool)comboTracker[i] != level2Combo0[i]) {
					level2Combo0Works = false;
				}
			}
		}
		if (level2Combo1Works) {
			for (int i = 0; i < level2Combo1.Length && level2Combo1Works; i++) {
				if ((bool)comboTracker[i] != level2Combo1[i]) {
					level2Combo1Works = false;
				}
			}
		}
		
		return level0Combo0Works || level0Combo1Works || level1Combo0Works || level1Combo1Works || level2Combo0Works || level2Combo1Works;
	}
}
