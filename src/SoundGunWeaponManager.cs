/*
 * Drives a continuous beam weapon. While a touch is held, each frame casts a ray from the muzzle
 * toward the aim point, draws a ten-point line to whatever it hits, and strings ring effects along
 * that line. A timed auto-fire step in WeaponManagerAction then turns the last hit into damage,
 * coins and physics pushes. Update and WeaponManagerAction share weaponActive, canFire,
 * lastHitCollider and contactedPoint, so each damage tick uses the collider and point from the
 * most recent successful raycast. UpdatePSEffects swaps the visual prefabs and line renderer per
 * weapon level; Start registers it for level changes and OnDestroy unregisters it.
 */
using UnityEngine;
using System.Collections;

public class SoundGunWeaponManager : GunWeaponManager
{
	/// <summary>
	/// One line renderer per weapon level; UpdatePSEffects disables all of them and keeps the one
	/// for the current level as beamLR.
	/// </summary>
	public LineRenderer[] iceBeamLineRenderer;
	public Transform aimTransform;

	/// <summary>
	/// This and the other per-level arrays are indexed by GetWeaponLevel(), so each needs an entry
	/// for every level the weapon can reach.
	/// </summary>
	public Color[] colorBG = {Color.blue, Color.blue};

	public LayerMask mask;

	public float[] damage = {1, 1};
	public float[] coinsPerHit = {1, 1.5f};
	public float explosionForce = 1000f;

	public AudioSource iceGunAS;
	public AudioClip iceGunReloadSound;

	public GameObject BG;
	public GameObject[] linePS;
	public GameObject[] beamHitPS;

	public WoundID woundID;

	/// <summary>
	/// Set by the raycast in Update and read by WeaponManagerAction on each damage tick; a missed
	/// raycast leaves it at its previous value.
	/// </summary>
	protected Collider lastHitCollider;

	/// <summary>
	/// False from a reload until coolDownTimer runs out; the beam is only drawn and damage only
	/// ticks while it is true.
	/// </summary>
	protected bool canFire = true;

	/// <summary>
	/// Chooses between an animated retract (reloadAnimation plus per-frame line updates in Update)
	/// and an immediate hide when a reload is seen.
	/// </summary>
	protected bool canRetract = false;

	private LineRenderer beamLR;
	private Vector3 contactedPoint = Vector3.zero;

	/// <summary>
	/// Point 0 is the muzzle and point 9 the beam end, with points 1 to 8 spaced evenly between
	/// them; lineRingGOs uses the same slots 1 to 8.
	/// </summary>
	private Vector3[] linePos  = new Vector3[10];
	private GameObject beamHitGO;

	public int maxEmits = 50;
	public int minEmits = 50;
	public ParticleEmitter beamCreatePS;

	private GameObject[] lineRingGOs = new GameObject[10];

	#region implement GunWeaponManager.cs
	
	protected override void Start()
	{
		base.Start();
		
		WeaponInfo info = GameModel.instance.GetWeaponInfo(weaponID);
		// Registering first and then calling directly builds the current level's hit object and
		// picks beamLR before Update needs them, and keeps both in step with later level changes.
		info.updatedWeaponLevelDelegate += UpdatePSEffects;	// register a delegate
				
		UpdatePSEffects(info.weaponLevel);

		if(beamCreatePS != null)
		{
			// Emission stays at zero until a touch begins.
			beamCreatePS.maxEmission = 0;
			beamCreatePS.minEmission = 0;
		}
	}
	
	#endregion
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		WeaponInfo info = GameModel.instance.GetWeaponInfo(weaponID);
		// Mirrors the registration in Start, so the weapon info no longer calls into this
		// destroyed object.
		info.updatedWeaponLevelDelegate -= UpdatePSEffects;	// unregister the delegate
	}
	
	protected void UpdatePSEffects(WeaponLevel iWeaponLevel)
	{
		if(beamHitPS != null)
		{
			// The old hit object is destroyed before the new level's prefab is created, so only
			// one exists; it waits off screen, parented to the weapon, until the beam hits
			// something.
			if(beamHitGO != null) {Destroy(beamHitGO);}
			beamHitGO = Instantiate(beamHitPS[GetWeaponLevel()], GHConst.POS_OFF_SCREEN, Quaternion.identity) as GameObject;
			if (beamHitGO != null) {beamHitGO.transform.parent = theTransform;}
		}
		
		if(iceBeamLineRenderer != null)
		{
			// All renderers start disabled; Update enables beamLR only while the weapon is held
			// and can fire.
			foreach (LineRenderer lr in iceBeamLineRenderer)
			{
				lr.enabled = false;
			}
			beamLR = iceBeamLineRenderer[GetWeaponLevel()];
		}
		if(BG!=null && colorBG!=null)
		{
			BG.GetComponent<tk2dSprite>().color = colorBG[GetWeaponLevel()];
		}
	}
	
	#region implement GunWeaponScript.cs
	
	protected override void Update()
	{
		base.Update();
	
		// Acts when a reload is reported; setting canFire false keeps this from repeating, and
		// WeaponManagerAction clears justReloaded on its next call.
		if(canFire && justReloaded)
		{
			canFire = false;
			if (canRetract)
			{
				StartCoroutine(reloadAnimation());
			}
			else
			{
				beamLR.enabled = false;
				if (beamHitGO!=null)
				{
					beamHitGO.transform.position = GHConst.POS_OFF_SCREEN;
				}
				if(iceGunAS!=null)
				{
					iceGunAS.Stop();
				}
				if (iceGunReloadSound!=null)
				{
					GHTool.PlaySound(iceGunReloadSound);
				}
			}
		}
		else if(!canFire && coolDownTimer <= 0)
		{
			// Firing resumes once the cooldown has elapsed.
			canFire = true;
		}
		else if (!canFire && canRetract)
		{
			// Retract the beam
			linePos[0] = muzzleTransform.position;
			// While retracting, the end point follows beamHitGO as reloadAnimation moves it back,
			// and the inner points are re-spaced every frame.
			beamLR.SetPosition(0, muzzleTransform.position);
			linePos[9] = beamHitGO.transform.position;
			beamLR.SetPosition(9, beamHitGO.transform.position);
			// Length of each line segment
			Vector3 direction = linePos[9] - linePos[0];
			// Dividing by 9 gives one step per gap between the ten points; with the muzzle at x 0
			// and the end at x 9, points 1 to 8 land at x 1 to 8.
			direction.x /= 9;
			direction.y /= 9;
			direction.z /= 9;
			for (int i = 1; i < 9; i++)
			{
				// Calculate the position to be placed and set it
				Vector3 newPos = linePos[i-1];
				newPos += direction;
				linePos[i] = newPos;
				beamLR.SetPosition(i, newPos);
			}
		}
		
		// if being held down
		if(weaponActive && canFire && beamLR!=null)
		{
			// The renderer is enabled even if the ray misses, and then keeps the positions from
			// the last hit.
			beamLR.enabled = true;
		
			RaycastHit hit;
			Vector3 direction = aimTransform.position - muzzleTransform.position;
			// The ray reaches 10 units and only hits layers in mask.
			if(Physics.Raycast(muzzleTransform.position, direction, out hit, 10, mask))
			{
				// When the beam hits something, set the last hit collider
				lastHitCollider = hit.collider;
				contactedPoint = hit.point;
				// Flattening the hit point to the weapon's depth keeps the beam end, the hit
				// effect and the push origin in the weapon's plane.
				contactedPoint.z = theTransform.position.z;
				// Set the endpoints of the beam
				linePos[0] = muzzleTransform.position;
				linePos[9] = contactedPoint;
				beamLR.SetPosition(0, muzzleTransform.position);
				beamLR.SetPosition(9, contactedPoint);
				// Length of each line segment
				Vector3 lineDirection = linePos[9] - linePos[0];
				lineDirection.x /= 9;
				lineDirection.y /= 9;
				lineDirection.z /= 9;
				for (int i = 1; i < 9; i++)
				{
					// Calculate the position to be placed and set it
					Vector3 newPos = linePos[i-1];
					newPos += lineDirection;
					linePos[i] = newPos;
					beamLR.SetPosition(i, newPos);
					// Each ring slot is filled once and then moved every frame; at level 1 new
					// rings are tinted red.
					if (lineRingGOs[i] == null)
					{
						lineRingGOs[i] = Instantiate(linePS[GetWeaponLevel()], newPos, transform.rotation) as GameObject;
						if (GetWeaponLevel() == 1)
							lineRingGOs[i].GetComponent<tk2dSprite>().color = Color.red;
					}
					else
					{
						lineRingGOs[i].transform.position = newPos;
						lineRingGOs[i].transform.rotation = transform.rotation;
					}
				}
				if (beamHitGO!=null)
				{
					beamHitGO.transform.position = contactedPoint;
				}
				// The loop sound starts only when game volume is exactly 1 and it is not already
				// playing.
				if(iceGunAS!=null && !iceGunAS.isPlaying && GameModel.gameVolume==1f)
				{
					iceGunAS.Play();
				}
			}
		}
		else if(canFire && beamLR!=null)
		{
			// When the touch is released, the beam and hit effect are hidden and the loop sound is
			// stopped.
			beamLR.enabled = false;
			if (beamHitGO!=null)
			{
				beamHitGO.transform.position = GHConst.POS_OFF_SCREEN;
			}
			if(iceGunAS!=null)
			{
				iceGunAS.Stop();
			}
		}
	}
	
	protected IEnumerator reloadAnimation()
	{
		// Smoke is switched off and the hit object is moved to the muzzle's local position over
		// 0.25 seconds while Update re-spaces the line toward it; afterward, beam and hit object
		// are hidden and smoke is re-enabled for the next beam.
		if (beamHitGO!=null)
		{
			beamHitGO.transform.parent = theTransform;
			beamHitGO.transform.Find("IceGunSmokePS").particleSystem.enableEmission = false;
			GHTool.MoveTo (beamHitGO, muzzleTransform.localPosition, 0.25f);
			yield return new WaitForSeconds(0.25f);
			beamLR.enabled = false;
			beamHitGO.transform.position = GHConst.POS_OFF_SCREEN;
			beamHitGO.transform.Find("IceGunSmokePS").particleSystem.enableEmission = true;
		}
	}
	
	public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		float clickCoolDown = coolDownClick[GetWeaponLevel()];
		float autoFireCoolDown = coolDownAutoFire[GetWeaponLevel()];
		bool canStartParticle = false;
		
		// Cleared on every touch event; Update only reacts to justReloaded while it is still set.
		justReloaded = false;
		
		// Unity's object-to-bool cast is false for a missing or destroyed boss, so the boss is
		// fetched again in that case.
		if(!(bool)boss)
		{
			boss = PlayScene.instance.GetCurrentBoss();
		}
		
		switch (iTouchType)
		{
			case TouchType.OnBegan:
				// Touch down start
				weaponActive = true;
				// Touch down deals no damage; it only places and orients the weapon and starts the
				// initial auto-fire delay.
				kickStart = -1;
			
				Vector3 dirToBoss = Vector3.zero;
				if (boss != null)
				{
					dirToBoss = (boss.head.transform.position - iBeganPos).normalized;
				}
				
				// The weapon sits 0.3 units from the touch toward the boss head, and its depth
				// decides whether it draws in front of or behind the boss.
				Vector3 finPos = iBeganPos + (dirToBoss*0.3f);
				if(isGunInFrontOfBoss) { finPos.z = -0.54f; }
				else						{ finPos.z = -0.48f; }
				theTransform.position = finPos;
		
				// Rotate launcher if boss is active
				if(boss != null)
				{
					RotateLauncher(theTransform.localPosition-boss.head.transform.position);
				
					// Scale weapon temp for lowbandwidth
					flipScale = 1.0f;
					// flipScale mirrors the weapon when the boss head is left of it, and is reused
					// below to twist the trigger the matching way.
					if(boss.head.transform.position.x < theTransform.position.x)
					{
						flipScale = -1.0f;
					}
					Vector3 scale = theTransform.localScale;
					theTransform.localScale = new Vector3(flipScale*Mathf.Abs(scale.x), scale.y, scale.z);
				}
		
				initialAutoFireTimer = coolDownInitialAutoFire;
			
				if(beamCreatePS!=null)
				{
					beamCreatePS.maxEmission = (float)maxEmits;
					beamCreatePS.minEmission = (float)minEmits;
					
					if(GetWeaponLevel()==1)
					{
						// Level 1 doubles emission, turning the default 50 into 100, and turns on
						// colour animation.
						beamCreatePS.maxEmission*=2f;
						beamCreatePS.minEmission*=2f;
						
						beamCreatePS.gameObject.GetComponent<ParticleAnimator>().doesAnimateColor = true;
					}
				}
			
				break;
			case TouchType.OnMoved:
				// Touching move-around
				// Rotate towards the touched position
				Vector3 aimPosition = iEndedPos-theTransform.position;
				RotateLauncher(aimPosition);
				
				// A damage tick happens only once both the initial delay and the auto-fire
				// cooldown have run out; each tick restarts the cooldown.
				if(initialAutoFireTimer <= 0 && coolDownTimer <= 0)
				{
					if(beamCreatePS!=null)
					{
						beamCreatePS.maxEmission = (float)maxEmits;
						beamCreatePS.minEmission = (float)minEmits;
					}
					canStartParticle = true;
					coolDownTimer = autoFireCoolDown;
				}
				break;
		}
		
		// if need to reload
		if(ammoRemain <= 0)
		{
			// Rings live only in slots 1 to 8, matching the beam's inner points.
			for (int i = 1; i < 9; i++)
			{
				if (lineRingGOs[i] != null)
					DestroyObject(lineRingGOs[i]);
			}
			
			if(beamCreatePS!=null)
			{
				beamCreatePS.maxEmission = 0;
				beamCreatePS.minEmission = 0;
			}
			
			ReloadGun();
			
			canStartParticle = false;
			
			if(WeaponTrigger != null)
			{
				if(TriggerRotated)
				{
					WeaponTrigger.transform.Rotate(0,0, flipScale*Mathf.Abs(TriggerRotation));
					TriggerRotated = false;
				}
			}
		}

		// Start creating particles
		if(canStartParticle)
		{
			// Each tick uses one ammo, even if the beam has not hit anything yet.
			ammoRemain --;
		
			if(lastHitCollider)
			{
				BodyPart iBodyPart = lastHitCollider.gameObject.GetComponent<BodyPart>();
				
				if (iBodyPart != null)
				{
					if(boss == null)
					{
						boss = PlayScene.instance.GetCurrentBoss();
					}
					
					boss.PlaySoundAttackAction();

					// With rated-R content, level 1 or higher, and a tick that would empty the
					// boss's HP, the head blows up before damage is applied; for example, the
					// default level-1 damage of 1 against a boss at 1 HP.
					if (GameModel.IsRatedR() && GetWeaponLevel() >= 1 && boss.currentHP <= damage[GetWeaponLevel()])
					{
						boss.HeadExplode();
					}

					iBodyPart.bossScript.AttackBoss(damage[GetWeaponLevel()], coinsPerHit[GetWeaponLevel()], woundID, weaponID, iBodyPart, false);
				
					if(iBodyPart.rigidbody != null)
					{
						iBodyPart.rigidbody.AddExplosionForce(explosionForce, contactedPoint, 1f);
					}
				}
				// Every rigidbody within 0.3 units of the hit point is pushed with an upward
				// modifier, whether or not a body part was hit.
				Collider[] colliders = Physics.OverlapSphere (contactedPoint, 0.3f);
				foreach(Collider nearby in colliders)
				{
					if(nearby == null)
					{
						continue;
					}
					if(nearby.rigidbody != null)
					{
						nearby.rigidbody.AddExplosionForce(explosionForce, contactedPoint, 0.3f, 0.5f);
					}
				}
			}
		
			if(WeaponTrigger != null)
			{
				if(!TriggerRotated)
				{
					WeaponTrigger.transform.Rotate(0,0, -flipScale*Mathf.Abs(TriggerRotation));
					TriggerRotated = true;
				}
			}
		
			// pump on shot
			if(pumpDelay.Length>0)
			{
				// Pump and kick are optional effects; an empty array turns each one off.
				DoPump(pumpDelay[GetWeaponLevel()]);
			}
		
			if(kickDist.Length>0 && kickTime.Length>0)
			{
				DoKick(iEndedPos-theTransform.position);
			}
		
			if(bulletShellPrefab!=null && bulletShellPopTransform!=null)
			{
				PopBulletShell(bulletShellPopTransform.position);
			}
		}
		
		// If touch up or user drag away from the lock
		if(iTouchType == TouchType.OnEnded )
		{
			// Touch up stops emission, removes all rings, parks the weapon off screen and undoes a
			// pending trigger twist.
			if(beamCreatePS!=null)
			{
				beamCreatePS.maxEmission = 0;
				beamCreatePS.minEmission = 0;
			}
			for (int i = 1; i < 9; i++)
			{
				if (lineRingGOs[i] != null)
					DestroyObject(lineRingGOs[i]);
			}
			
			// Off screen position.
			theTransform.position = GHConst.POS_OFF_SCREEN;
			
			// Untwist trigger
			if(WeaponTrigger != null)
			{
				if(TriggerRotated)
				{
					WeaponTrigger.transform.Rotate(0,0, flipScale*Mathf.Abs(TriggerRotation));
					TriggerRotated = false;
				}
			}
		
			// Set inactive
			weaponActive = false;
		}
	}
	
	#endregion
}
