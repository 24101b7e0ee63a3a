/*
 * Tracks the player's selected weapon and routes touch input to it, and keeps three fixed-size
 * static ring buffers of spawned weapon objects. SelectWeapon deselects the old manager and plays
 * a narrator intro chosen by weapon group. It then reuses a cached WeaponManager from
 * allWeaponManagers or builds one from a Resources prefab named after the enum. WeaponAction lets
 * a touched WeaponScript react first, then decides whether the current manager also gets the
 * touch. An idle timer advanced in Update turns input into OnEnded after a long gap without
 * touches. The static InstantiateWeapon overloads spawn objects and file them into the misc,
 * permanent or temporary buffer, and each buffer destroys the entry it overwrites once it wraps
 * around.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponManagerHandler : MonoBehaviour
{
	/// <summary>
	/// Weapon chosen last; holds the enum's default value until SelectWeapon first runs.
	/// </summary>
	WeaponID currentWeaponID;
	/// <summary>
	/// Set to the outgoing weapon only when a real switch happens, so SwapPreviousWeapon can go
	/// back to it.
	/// </summary>
	WeaponID previousWeaponID;
	/// <summary>
	/// Manager that receives touch input; while null, WeaponAction only reaches WeaponScripts and
	/// IsPlaySceneDraggingDisabled returns false.
	/// </summary>
	WeaponManager currentSceneWeaponManager;
	/// <summary>
	/// Seconds since the last began or ended touch; advanced in Update and zeroed in WeaponAction.
	/// </summary>
	protected float resetTouchTimer = 0f;

	/// <summary>
	/// One manager per weapon, so selecting a weapon again reuses its existing instance instead of
	/// loading the prefab again.
	/// </summary>
	private Dictionary<WeaponID, WeaponManager> allWeaponManagers = new Dictionary<WeaponID, WeaponManager>();
	
	/// <summary>
	/// Idle limit checked against resetTouchTimer; once reached, WeaponAction stops normal routing
	/// and sends OnEnded to the manager.
	/// </summary>
	protected float resetTouchTime = 300f; //Changed to 5 minutes (300 seconds)

	/// <summary>
	/// Adds real frame time whether or not there is input, so a touch that never ends can be
	/// detected.
	/// </summary>
	protected void Update()
	{
		resetTouchTimer += Time.deltaTime;
	}
	
	public WeaponID GetCurrentWeaponID()
	{
		return currentWeaponID;
	}

	/// <summary>
	/// The manager swap happens only when the ID differs from the current one and isn't None;
	/// otherwise only the ID assignment and the objective checks below run.
	/// </summary>
	public void SelectWeapon(WeaponID iWeaponID)
	{
		
		if(currentWeaponID != iWeaponID)
		{
			if(iWeaponID != WeaponID.None)
			{

				GameModel.instance.statsHandler.LogFlurryWeaponSelected(iWeaponID);


				// Must run before currentSceneWeaponManager is replaced below, since
				// DeselectWeapon acts on whichever manager is still current.
				DeselectWeapon(currentWeaponID);
				// Recorded only on a real switch, which is what SwapPreviousWeapon reads.
				previousWeaponID = currentWeaponID;

				// Picks a narrator intro by weapon group; IDs not listed, such as Hand or
				// Undefined, play no message.
				switch(iWeaponID)
				{
				case WeaponID.Crayon:
				case WeaponID.Dart:
				case WeaponID.ThrowingKnives:
				case WeaponID.Thumbtack:
				case WeaponID.Pen:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroAimWeapon);
					break;

				case WeaponID.AK47:
				case WeaponID.Aug:
				case WeaponID.Bazooka:
				case WeaponID.BB:
				case WeaponID.ChainGun:
                case WeaponID.Dredd:
				case WeaponID.Famas:
				case WeaponID.M4:
				case WeaponID.Magnum:
				case WeaponID.MP5:
				case WeaponID.P90:
				case WeaponID.RPG:
				case WeaponID.Shotgun1:
				case WeaponID.Shotgun2:
				case WeaponID.Spinfuser:
				case WeaponID.Uzi:
                case WeaponID.WaterGun:
                case WeaponID.NerfGun:
                case WeaponID.MirroredGun:
                    case WeaponID.BloodGun:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroGuns);
					break;

				case WeaponID.Molotov:
				case WeaponID.Plates:
				case WeaponID.PopBottles:
				case WeaponID.LiquorBottles:
				case WeaponID.LightBulbs:
				case WeaponID.MingVase:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroPlates);
					break;

                case WeaponID.Claw:
				case WeaponID.ExactoKnife:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroExactoKnife);
					break;

				case WeaponID.Banana:
				case WeaponID.Grenade:
				case WeaponID.Landmine:
				case WeaponID.StickyBomb:
				case WeaponID.Caltrops:
				case WeaponID.TeethToy:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroGrenade);
					break;

				case WeaponID.Pipe:
            	case WeaponID.Plank:
						case WeaponID.Machete:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroSilverBlade);
					break;

				case WeaponID.Egg:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroEggs);
					break;

				case WeaponID.BladesOfChaos:
				case WeaponID.CerebralBore:
				case WeaponID.ChalkBrush:
				case WeaponID.PaintballGun:
				case WeaponID.StakeLauncher:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroFPSWeapon);
					break;

				case WeaponID.PepperSpray:
				case WeaponID.SmashHammer:
				case WeaponID.FoamFinger:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroSlashWeapon);
					break;

				case WeaponID.HeroSword:
				case WeaponID.HandAxe:
                case WeaponID.Taser:
				case WeaponID.Speakers:
				case WeaponID.ChainsawGrenadeLauncher:
				case WeaponID.Chainsaw:
				case WeaponID.ThorsHammer:
				case WeaponID.Crowbar:
                case WeaponID.GrappleRoundsaw:
                case WeaponID.ArabianKnife:
                case WeaponID.Spikie:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroMeleeWeapon);
					break;

				case WeaponID.HomingMissile:
				case WeaponID.EarthSpell:
				case WeaponID.Shark:
				case WeaponID.Boomerang:
				case WeaponID.IceSpell:
				case WeaponID.GiantBuddha:
				case WeaponID.AutoTurret:
				case WeaponID.Bee:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroTapToCreate);
					break;

				case WeaponID.HammerOfDawn:
				case WeaponID.Nuclear:
				case WeaponID.Fireball:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroTapAndHold);
					break;

				case WeaponID.FireHydrant:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroFireHydrant);
					break;

				case WeaponID.SpinningTurret:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroSpinningTurret);
					break;

                case WeaponID.LaserGrid:
                    GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroLaserGrid);
                    break;

				case WeaponID.SpinningTorch:
                case WeaponID.BearTrap:
					GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroTapAndDragInto);
					break;

                case WeaponID.Cannon:
                case WeaponID.Mortar:
                case WeaponID.MultiRocket:
                    GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroCannon);
                    break;

                case WeaponID.Blunderbuss:
                    GameModel.instance.narrator.PlayMessage(NarratorMessageID.IntroBlunderbuss);
                    break;
				}

				// Unity's overloaded != treats a destroyed manager as null, so a cached but
				// destroyed manager falls through to the branches below instead of being
				// reselected.
				if(allWeaponManagers.ContainsKey(iWeaponID) && allWeaponManagers[iWeaponID] != null)
				{
					currentSceneWeaponManager = allWeaponManagers[iWeaponID];
					PlayScene.instance.FPSCamera.enabled = false;
					currentSceneWeaponManager.ReselectWeaponManager();
				}
				else if(iWeaponID == WeaponID.Undefined)
				{
					// No weapon has this ID: as before any weapon is chosen, touches drag the boss.
					currentSceneWeaponManager = null;
				}
				else
				{
					// Runs on the first selection of a weapon: the manager is spawned from
					// Resources and initialized once. Later selections take the cached branch
					// above and get ReselectWeaponManager instead.
					currentSceneWeaponManager = ((GameObject)Instantiate(GetWeaponManagerPrefab(iWeaponID))).GetComponent<WeaponManager>();

					currentSceneWeaponManager.InitWeaponManager(iWeaponID);
				}

				// Stores even the null manager for Undefined, so a later Undefined selection finds
				// the key, fails the null check and lands in the Undefined branch again.
				allWeaponManagers[iWeaponID] = currentSceneWeaponManager;
			}
		}

		// Assigned on every call, including calls with the same ID or None.
		currentWeaponID = iWeaponID;
		print("Selecting weapon:" + iWeaponID);
		
		//Check if we need to unlock the weapon w/ The Objective UI popup
		if(iWeaponID == WeaponID.FireHydrant && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective59).objectiveState == ObjectiveState.Locked)
		{
			// At most one objective unlocks per call, and only while it is still Locked, so
			// selecting the same weapon again later changes nothing here.
			GameModel.instance.UnlockObjective(ObjectiveID.Objective59);
		}
		else if(iWeaponID == WeaponID.Spikie && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective72).objectiveState == ObjectiveState.Locked)
		{
            GameModel.instance.UnlockObjective(ObjectiveID.Objective72);
		}
		else if(iWeaponID == WeaponID.IceSpell && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective64).objectiveState == ObjectiveState.Locked)
		{
			GameModel.instance.UnlockObjective(ObjectiveID.Objective64);
		}
		else if(iWeaponID == WeaponID.Spinfuser && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective60).objectiveState == ObjectiveState.Locked)
		{
			GameModel.instance.UnlockObjective(ObjectiveID.Objective60);
		}
		else if(iWeaponID == WeaponID.BladesOfChaos && GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective63).objectiveState == ObjectiveState.Locked)
		{
			GameModel.instance.UnlockObjective(ObjectiveID.Objective63);
		}
	}

	/// <summary>
	/// The manager that gets DeselectWeaponManager is whichever one is current; iWeaponID only goes
	/// to the stats log. currentSceneWeaponManager keeps pointing at it afterward.
	/// </summary>
	public void DeselectWeapon(WeaponID iWeaponID)
	{
		
		GameModel.instance.statsHandler.LogFlurryWeaponDeselected(iWeaponID);
		
		//To unselect a WeaponManager, call its DeselectWeaponManager()
		if(currentSceneWeaponManager != null)
		{
			currentSceneWeaponManager.DeselectWeaponManager();
		}
		
		// Turned off even when no manager exists, so the FPS camera is off after every weapon
		// change until a manager turns it on again.
		PlayScene.instance.FPSCamera.enabled = false;		
	}

	/// <summary>
	/// Routes one touch phase: a WeaponScript on the touched object gets it first. The manager then
	/// gets it if the touch hit nothing, hit a stage object that can't be clicked, swiped or
	/// applied, the manager disables scene dragging, or the phase is OnEnded.
	/// </summary>
	public void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{ 
		if(iTouchType == TouchType.OnBegan || iTouchType == TouchType.OnEnded)
		{
			// Only began and ended phases count as activity; a touch reporting only other phases
			// keeps the timer running.
			resetTouchTimer = 0f; //Reset the Reset Timer
		}
		
		//Check the reset timer
		if(resetTouchTimer < resetTouchTime)
		{
			if(iTouchedGO != null)
			{
				//First, check if they touched a weapon's Gameobject; if so, handle that
				WeaponScript ws = iTouchedGO.GetComponent<WeaponScript>();
				
				if(ws != null)
				{
					ws.WeaponAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
				}
			}

			//After we've handled the Weapon action manually via the Weapon, call the WeaponManager to handle the action
			if(currentSceneWeaponManager != null)
			{
				 bool shouldWeaponManagerRun = false;
                if (iTouchedGO != null)
                {
                    //Might have a StageObjectScript; if it's a non-interactable StageObject, then still run the WeaponManager
                    StageObjectScript so = iTouchedGO.GetComponent<StageObjectScript>();
                    // A stage object with all three interactions off is treated like empty space
                    // for routing.
                    if (so != null && !so.canClick && !so.canSwipe && !so.canApplyStageObject)
                    {
                        shouldWeaponManagerRun = true;
                    }
                }

				// Touching an object while scene dragging is enabled keeps began and moved phases
				// from the manager, but the OnEnded phase always reaches it.
				if(iTouchedGO == null || (iTouchedGO != null && IsPlaySceneDraggingDisabled()) || iTouchType == TouchType.OnEnded)
				{
                    shouldWeaponManagerRun = true;
				}
                
				if(shouldWeaponManagerRun)
				{
					currentSceneWeaponManager.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
				}
			}
		}
		else
		{
			// Forces the phase to OnEnded whatever was reported, and skips the WeaponScript step.
			currentSceneWeaponManager.WeaponManagerAction(iTouchedGO, iBeganPos, iEndedPos, TouchType.OnEnded);
		}
	}

	/// <summary>
	/// False while no manager is active; otherwise the manager's own disablePlaySceneDragging flag.
	/// </summary>
	public bool IsPlaySceneDraggingDisabled()
	{
		if(currentSceneWeaponManager == null)
		{
			return false;
		}

		return currentSceneWeaponManager.disablePlaySceneDragging;
	}
	
	/// <summary>
	/// Empties all three static buffers: objects with a WeaponScript go through DestroyWeapon, the
	/// rest through Destroy.
	/// </summary>
	public void ResetWeapons()
	{
		//Destroy all registered GameObjects
		DestroyAllWeaponsInArray(allPermanentWeapons);
		DestroyAllWeaponsInArray(allTemporaryWeapons);
		DestroyAllWeaponsInArray(allMiscGOs);
	}
	
	/// <summary>
	/// Null slots, including objects Unity has already destroyed, are skipped.
	/// </summary>
	private void DestroyAllWeaponsInArray(GameObject[] iArray)
	{	
		for(int i = 0; i < iArray.Length; i++)
		{
			if(iArray[i] != null)
			{
				WeaponScript ws = iArray[i].GetComponent<WeaponScript>();
				
				if(ws != null)
				{
					ws.DestroyWeapon();
				}
				else
				{
					Destroy(iArray[i].gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Hand and None are never restored. Because SelectWeapon stores the outgoing weapon, calling
	/// this twice toggles between the same two weapons.
	/// </summary>
	public void SwapPreviousWeapon()
	{
		if(previousWeaponID != WeaponID.None && previousWeaponID != WeaponID.Hand)
		{
			SelectWeapon(previousWeaponID);
		}
	}

    //This is needed to fetch WeaponManagerPrefab by WeaponManager ID.
    public static GameObject GetWeaponManagerPrefab(WeaponID iWeapon)
    {
        //Get the associated WeaponManager Prefab to the WeaponID
		string weaponName = Enum.GetName(typeof(WeaponID), iWeapon);

        GameObject wmGo = null;
        // E.g. WeaponID.Uzi gives "Weapons/UziWeaponManagerPrefab"; Enum.GetName returns null for
        // a value with no name, which leaves "Weapons/WeaponManagerPrefab".
        string resourcePath = "Weapons/" + weaponName + "WeaponManagerPrefab";

        // Resources.Load yields null when nothing is at that path, and the as cast also gives null
        // when the asset isn't a GameObject.
        wmGo = Resources.Load(resourcePath) as GameObject;

        return wmGo;
    }	
	
	//instantiate a weapon on initialization of play (e.g. Playscene initialization) 
	//NOTE: Weapons instantiated through this method do not have a default GameObject in the inspector
	//		If you have a default weapon to be in the scene like Chainsaw, use this method; otherwise don't use.
	public static GameObject InstantiateWeapon(GameObject iPrefab, bool isPermanent)
	{
		// Here the caller decides permanence. A non-permanent object with a WeaponScript goes to
		// the temporary buffer whatever its destroyTime.
		GameObject instantiatedGO = Instantiate(iPrefab) as GameObject;
		
		if(instantiatedGO == null)
		{
			Debug.LogError("Can't instantiate prefab:" + iPrefab);
		}
		else if(isPermanent == true)
		{
			RegisterPermanentWeaponGO(instantiatedGO);
		}
		else
		{
			WeaponScript weaponScript = instantiatedGO.GetComponent<WeaponScript>();
			
			if(weaponScript == null)
			{
				RegisterMiscGO(instantiatedGO);
			}
			else
			{
				RegisterTemporaryWeaponGO(instantiatedGO);
			}
		}
		
		return instantiatedGO;
	}
	
	//instantiate a weapon lazily (e.g. events that happens during play time like update(), fixedupdate(), or any methods that are sub to update's delegate (such as OnTouchDown)
	public static GameObject InstantiateWeapon(GameObject iPrefab)
	{
		if(iPrefab == null)
		{
			Debug.LogError("InstantiateWeapon: iPrefab is NULL!");
			
			return null;
		}
		
		GameObject instantiatedGO = Instantiate(iPrefab) as GameObject;
		
		if(instantiatedGO == null)
		{
			Debug.LogError("Can't instantiate prefab:" + iPrefab);
		}
		else
		{
			WeaponScript weaponScript = instantiatedGO.GetComponent<WeaponScript>();
			
			if(weaponScript == null)
			{
				RegisterMiscGO(instantiatedGO);
			}
			else
			{
				// destroyTime of zero or below files the weapon in the 15-slot permanent buffer;
				// any positive value files it in the 100-slot temporary one.
				if(weaponScript.destroyTime <= 0)
				{
					RegisterPermanentWeaponGO(instantiatedGO);
				}
				else
				{
					RegisterTemporaryWeaponGO(instantiatedGO);
				}
			}
		}
		
		return instantiatedGO;
	}
	
	public static GameObject InstantiateWeapon(GameObject iPrefab, Vector3 iPosition)
	{
		if(iPrefab == null)
		{
			Debug.LogError("InstantiateWeapon: iPrefab is NULL!");
			
			return null;
		}
		
		// Filed by the same rules as the overload above, spawned at iPosition with no rotation.
		GameObject instantiatedGO = Instantiate(iPrefab, iPosition, Quaternion.identity) as GameObject;
		
		if(instantiatedGO == null)
		{
			Debug.LogError("Can't instantiate prefab:" + iPrefab);
		}
		else
		{
			WeaponScript weaponScript = instantiatedGO.GetComponent<WeaponScript>();
			
			if(weaponScript == null)
			{
				RegisterMiscGO(instantiatedGO);
			}
			else
			{
				if(weaponScript.destroyTime <= 0)
				{
					RegisterPermanentWeaponGO(instantiatedGO);
				}
				else
				{
					RegisterTemporaryWeaponGO(instantiatedGO);
				}
			}
		}
		
		return instantiatedGO;
	}

	/// <summary>
	/// Ring buffer of 50 slots: an occupied slot at the write index is destroyed, then overwritten.
	/// E.g. the 51st registration lands in slot 0 and destroys the first object if it still exists.
	/// </summary>
	private static void RegisterMiscGO(GameObject iGO)
	{
		if(allMiscGOs[currentMiscGOIndex] != null)
		{
			Destroy(allMiscGOs[currentMiscGOIndex]);
		}
		
		allMiscGOs[currentMiscGOIndex] = iGO;
		currentMiscGOIndex++;
		currentMiscGOIndex %= MAX_MISC_GO_COUNT;
	}
	
	/// <summary>
	/// Same ring scheme with 15 slots, except an evicted object that has a WeaponScript is removed
	/// through DestroyWeapon.
	/// </summary>
	private static void RegisterPermanentWeaponGO(GameObject iGO)
	{
		if(allPermanentWeapons[currentPermanentGOIndex] != null)
		{
			WeaponScript weaponScript = allPermanentWeapons[currentPermanentGOIndex].GetComponent<WeaponScript>();
			
			if(weaponScript != null)
			{
				weaponScript.DestroyWeapon();
			}
			else
			{
				Destroy(allPermanentWeapons[currentPermanentGOIndex]);
			}
		}
		
		allPermanentWeapons[currentPermanentGOIndex] = iGO;
		currentPermanentGOIndex++;
		currentPermanentGOIndex %= MAX_PERMANENT_GO_COUNT;
	}
	
	/// <summary>
	/// Same ring scheme as the permanent buffer, with 100 slots.
	/// </summary>
	private static void RegisterTemporaryWeaponGO(GameObject iGO)
	{
		if(allTemporaryWeapons[currentTemporaryGOIndex] != null)
		{
			WeaponScript weaponScript = allTemporaryWeapons[currentTemporaryGOIndex].GetComponent<WeaponScript>();
			
			if(weaponScript != null)
			{
				weaponScript.DestroyWeapon();
			}
			else
			{
				Destroy(allTemporaryWeapons[currentTemporaryGOIndex]);
			}
		}
		
		allTemporaryWeapons[currentTemporaryGOIndex] = iGO;
		currentTemporaryGOIndex++;
		currentTemporaryGOIndex %= MAX_TEMPORARY_GO_COUNT;		
	}

	/// <summary>
	/// iDestroyTime picks the buffer just as InstantiateWeapon does: permanent for values of zero
	/// or below, temporary otherwise. The scan starts at the write index, which is the oldest slot
	/// once the buffer is full, and wraps. E.g. 15 slots with the index at 13 checks 13, 14, 0 …
	/// 12. Only the first match is destroyed, cleared and returned; null means no match.
	/// </summary>
	public static GameObject RemoveWeaponGO(WeaponID iWeaponID, float iDestroyTime)
	{
		GameObject go = null;
		
		GameObject[] array = null;
		int goCount = 0;
		int currentGOIndex = 0;
		
		if(iDestroyTime <= 0)
		{
			array = allPermanentWeapons;
			goCount = MAX_PERMANENT_GO_COUNT;
			currentGOIndex = currentPermanentGOIndex;
		}
		else
		{
			array = allTemporaryWeapons;
			goCount = MAX_TEMPORARY_GO_COUNT;
			currentGOIndex = currentTemporaryGOIndex;
		}
		
		for(int i = 0; i < goCount; i++)
		{
			int checkIndex = (currentGOIndex + i) % goCount;
			
			if(array[checkIndex] != null)
			{
				WeaponScript weaponScript = array[checkIndex].GetComponent<WeaponScript>();
				
				if(weaponScript != null)
				{
					if(weaponScript.weaponID == iWeaponID)
					{
						go = array[checkIndex];
						weaponScript.DestroyWeapon();
						array[checkIndex] = null;
						
						break;
					}
				}
			}
		}
			
		return go;
	}
	
	/// <summary>
	/// Scans every permanent slot and calls DestroyWeapon on each match, not just the first.
	/// </summary>
	public void RemovePermanentWeapon(WeaponID iWeaponID)
	{	
		for(int i = 0; i < allPermanentWeapons.Length; i++)
		{
			if(allPermanentWeapons[i] != null)
			{	
				WeaponScript weaponScript = allPermanentWeapons[i].GetComponent<WeaponScript>();
				
				if(weaponScript != null)
				{
					if(weaponScript.weaponID == iWeaponID)
					{
						weaponScript.DestroyWeapon();
					}
				}
			}
		}
	}

	/// <summary>
	/// Each count sets both its array length and the wrap modulus. Static fields initialize in
	/// textual order, so each count is set before its array is created.
	/// </summary>
	private static int MAX_MISC_GO_COUNT = 50;
	/// <summary>
	/// Next slot to write; once the buffer has wrapped, it also points at the oldest entry.
	/// </summary>
	private static int currentMiscGOIndex = 0;
	private static GameObject[] allMiscGOs = new GameObject[MAX_MISC_GO_COUNT];
	
	private static int MAX_PERMANENT_GO_COUNT = 15;
	private static int currentPermanentGOIndex = 0;
	private static GameObject[] allPermanentWeapons = new GameObject[MAX_PERMANENT_GO_COUNT];
	
	private static int MAX_TEMPORARY_GO_COUNT = 100;
	private static int currentTemporaryGOIndex = 0;
	private static GameObject[] allTemporaryWeapons = new GameObject[MAX_TEMPORARY_GO_COUNT];
}
