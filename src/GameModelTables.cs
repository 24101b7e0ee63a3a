/*
 * Builds GameModel's lookup tables, each an array with one slot per enum value, from fixed rules
 * plus the arrays of a SaveFile, and writes their changeable state back into a SaveFile.
 * BuildTables must run before any table is read. It fills the ID lists, then each Build method
 * makes a fresh array, leaves some placeholder IDs' slots null and takes a saved value only where
 * the save holds one, falling back to the new-game value. WriteTables writes each table under the
 * same index, so what it stores is what the next BuildTables reads instead of the default.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The model's tables: one entry for each weapon, part, stage, boss, objective, narrator message,
/// power-up and rank, built with the values the game starts from and then given the state kept in
/// the save file.
/// </summary>
public partial class GameModel
{
	// weapons that are owned from the first start; BGE is the weapon of the intro tutorial
	private static WeaponID[] STARTER_WEAPONS = { WeaponID.BGE, WeaponID.Thumbtack };

	// the weapon menu's categories follow the classes of each weapon's manager and script: a gun's
	// derives from GunWeaponManager or GunWeaponScript, then a melee weapon's from MeleeWeaponScript,
	// a slash weapon's from SlashWeaponManager or SlashWeaponScript, a grenade's from
	// GrenadeWeaponScript; every other weapon is in Office, and so is BGE, which the intro tutorial
	// looks for in the Office list's first row
	private static WeaponID[] GUN_WEAPONS = { WeaponID.AA12, WeaponID.AK47, WeaponID.Aug, WeaponID.Bazooka, WeaponID.BB, WeaponID.BloodGun,
		WeaponID.ChainGun, WeaponID.Crossbow, WeaponID.Dredd, WeaponID.Famas, WeaponID.Flakcannon, WeaponID.IceGun, WeaponID.M4,
		WeaponID.Magnum, WeaponID.MirroredGun, WeaponID.MP5, WeaponID.NerfGun, WeaponID.Nutcracker, WeaponID.P90, WeaponID.PumpkinSeedGun,
		WeaponID.RPG, WeaponID.Shotgun1, WeaponID.Shotgun2, WeaponID.SoundGun, WeaponID.Spinfuser, WeaponID.Uzi, WeaponID.VampireStake,
		WeaponID.WaterGun };
	/// <summary>
	/// Workshop weapons are placed by these lists like any other weapon: WaterGun is a gun,
	/// Blunderbuss is melee, and BladesOfChaos, which is in no list, falls to Office.
	/// </summary>
	private static WeaponID[] MELEE_WEAPONS = { WeaponID.ArabianKnife, WeaponID.Auger, WeaponID.Bens, WeaponID.BikePump, WeaponID.Blunderbuss,
		WeaponID.Chainsaw, WeaponID.ChainsawGrenadeLauncher, WeaponID.Crowbar, WeaponID.Cub, WeaponID.EnergySword, WeaponID.Flowers,
		WeaponID.GrappleRoundsaw, WeaponID.HalloweenSkull, WeaponID.HandAxe, WeaponID.HeroSword, WeaponID.Machete, WeaponID.Menorah,
		WeaponID.Pipe, WeaponID.Pitchfork, WeaponID.Plank, WeaponID.ScytheSword, WeaponID.Spikie, WeaponID.Taser, WeaponID.ThorsHammer,
		WeaponID.VikingSword };
	private static WeaponID[] SLASH_WEAPONS = { WeaponID.Claw, WeaponID.ExactoKnife, WeaponID.FoamFinger, WeaponID.FruitNinja,
		WeaponID.PepperSpray, WeaponID.PumpkinBGE, WeaponID.Shuriken, WeaponID.SmashHammer };
	private static WeaponID[] GRENADE_WEAPONS = { WeaponID.BombBomb, WeaponID.DarkMagic, WeaponID.Grenade, WeaponID.GrenadeLauncher,
		WeaponID.Landmine, WeaponID.Nuclear, WeaponID.PumpkinGrenade, WeaponID.RandomWeaponGrenade, WeaponID.Snowman, WeaponID.StickyBomb,
		WeaponID.VortexGrenade };

	// weapons that are assembled from three parts in the workshop, and their parts
	private static WeaponID[] PART_WEAPONS = { WeaponID.WaterGun, WeaponID.Blunderbuss, WeaponID.BladesOfChaos };
	/// <summary>
	/// Row n holds the three parts of PART_WEAPONS[n], so both arrays must keep the same order and
	/// length. Bombshell and Buzzsaw serve both Blunderbuss and BladesOfChaos.
	/// </summary>
	private static WeaponPartID[,] PART_WEAPON_PARTS = {
		{ WeaponPartID.JoeBadge, WeaponPartID.TheFinger, WeaponPartID.Truck },
		{ WeaponPartID.BlunderbussHammer, WeaponPartID.Bombshell, WeaponPartID.Buzzsaw },
		{ WeaponPartID.ChaosAlloy, WeaponPartID.Bombshell, WeaponPartID.Buzzsaw } };

	// the part hidden on each stage, by StageID (the treasure chests' own parts are found in none)
	private static WeaponPartID[][] STAGE_FINDABLE_PARTS = { new WeaponPartID[] { WeaponPartID.JoeBadge }, new WeaponPartID[] { WeaponPartID.Truck },
		new WeaponPartID[] { WeaponPartID.TheFinger }, new WeaponPartID[] { WeaponPartID.Buzzsaw }, new WeaponPartID[] { WeaponPartID.Bombshell },
		new WeaponPartID[] { WeaponPartID.TheFinger }, new WeaponPartID[] { WeaponPartID.Buzzsaw }, new WeaponPartID[0] };

	/// <summary>
	/// A part in PIRATE_ONLY_PARTS costs 20 diamonds, a part only in RARE_PARTS costs 10, and any
	/// other part costs 5. The pirate-only check wins if a part is in both lists.
	/// </summary>
	private static WeaponPartID[] RARE_PARTS = { WeaponPartID.Bombshell, WeaponPartID.Truck };
	private static WeaponPartID[] PIRATE_ONLY_PARTS = { WeaponPartID.BlunderbussHammer, WeaponPartID.ChaosAlloy };

	// objectives that wait for UnlockObjective (Hidden or Locked); every other one starts Unlocked
	private static ObjectiveID[] LOCKED_OBJECTIVES = { ObjectiveID.Objective9, ObjectiveID.Objective59, ObjectiveID.Objective60,
		ObjectiveID.Objective63, ObjectiveID.Objective64, ObjectiveID.Objective72 };
	/// <summary>
	/// Objective11 starts Hidden, as ObjectiveID.None does. A save that holds a state for either
	/// one keeps that state instead.
	/// </summary>
	private static ObjectiveID[] HIDDEN_OBJECTIVES = { ObjectiveID.Objective11 };
	// the panel offers first those that the boss, the HUD or the chest game completes on any stage with any weapon, then
	// the rest in ID order
	private static ObjectiveID[] FIRST_OBJECTIVES = { ObjectiveID.Objective25, ObjectiveID.Objective26, ObjectiveID.Objective27,
		ObjectiveID.Objective70, ObjectiveID.Objective71, ObjectiveID.Objective78 };

	/// <summary>
	/// Each table has exactly its ID count's length and is read as table[(int)id]. The weapon,
	/// part, stage and boss tables hold null for the None (and, for weapons, Undefined) slots they
	/// skip.
	/// </summary>
	private WeaponInfo[] weaponInfos;
	private WeaponPartInfo[] weaponPartInfos;
	private StageInfo[] stageInfos;
	private BossInfo[] bossInfos;
	private ObjectiveInfo[] objectiveInfos;
	private NarratorMessageInfo[] narratorMessageInfos;
	private PowerUpInfo[] powerUpInfos;
	private RankInfo[] rankInfos;

	/// <summary>
	/// These are every enum value in value order, so they include the IDs whose table slot is null.
	/// </summary>
	public WeaponID[] allWeaponIDs { get; private set; }
	public BossID[] allBossIDs { get; private set; }
	/// <summary>
	/// FIRST_OBJECTIVES come first, then the other IDs in value order, each once. None is included
	/// like any other value.
	/// </summary>
	public ObjectiveID[] allObjectiveIDs { get; private set; }

	/// <summary>
	/// One name per language; the tables carry no translated texts, so every language gets the
	/// same placeholder.
	/// </summary>
	private static string[] Names(string iName)
	{
		// There are LANGUAGE_COUNT entries, so any language index below that count finds the same
		// text.
		string[] names = new string[GHConst.LANGUAGE_COUNT];
		for(int i = 0; i < names.Length; i++)
		{
			names[i] = iName;
		}
		return names;
	}

	/// <summary>
	/// Returns iDefault when the save has no such array (a new game) or when the array is shorter
	/// than the table. For example, a weaponLevel array of 40 entries read at index 45 gives the
	/// default.
	/// </summary>
	private static int SavedInt(int[] iSaved, int iIndex, int iDefault)
	{
		return (iSaved != null && iIndex < iSaved.Length) ? iSaved[iIndex] : iDefault;
	}

	/// <summary>
	/// Times follow the same rule. DateTime.MinValue stands for "no saved time", and it is also
	/// what WriteTables leaves in slots whose table entry is null.
	/// </summary>
	private static System.DateTime SavedTime(System.DateTime[] iSaved, int iIndex)
	{
		return (iSaved != null && iIndex < iSaved.Length) ? iSaved[iIndex] : System.DateTime.MinValue;
	}

	private void BuildTables(SaveFile iSaveFile)
	{
		allWeaponIDs = (WeaponID[])System.Enum.GetValues(typeof(WeaponID));
		allBossIDs = (BossID[])System.Enum.GetValues(typeof(BossID));
		// Starts from FIRST_OBJECTIVES and appends only IDs not yet present, so the panel's
		// leading objectives come first and no ID appears twice.
		List<ObjectiveID> objectiveIDs = new List<ObjectiveID>(FIRST_OBJECTIVES);
		foreach(ObjectiveID id in System.Enum.GetValues(typeof(ObjectiveID)))
		{
			if(!objectiveIDs.Contains(id))
			{
				objectiveIDs.Add(id);
			}
		}
		allObjectiveIDs = objectiveIDs.ToArray();

		// Each Build method replaces its table with a new array. Calling BuildTables again with
		// another save therefore drops all state the old tables held.
		BuildWeaponPartTable(iSaveFile);
		BuildWeaponTable(iSaveFile);
		BuildStageTable(iSaveFile);
		BuildBossTable(iSaveFile);
		BuildObjectiveTable(iSaveFile);
		BuildNarratorMessageTable(iSaveFile);
		BuildPowerUpTable(iSaveFile);
		// Ranks depend on no saved state, so this table is always the same.
		BuildRankTable();
	}

	private void BuildWeaponPartTable(SaveFile iSaveFile)
	{
		weaponPartInfos = new WeaponPartInfo[GHConst.WEAPON_PART_ID_COUNT];
		for(int i = 0; i < weaponPartInfos.Length; i++)
		{
			WeaponPartID id = (WeaponPartID)i;
			// None keeps a null slot. WriteTables skips it and leaves count 0 and found false
			// there.
			if(id == WeaponPartID.None)
			{
				continue;
			}
			bool isRare = System.Array.IndexOf(RARE_PARTS, id) >= 0;
			bool isPirateOnly = System.Array.IndexOf(PIRATE_ONLY_PARTS, id) >= 0;
			// For example, Bombshell costs 10, BlunderbussHammer costs 20 and JoeBadge costs 5.
			float costDiamond = isPirateOnly ? 20 : (isRare ? 10 : 5);
			// A part counts as found only if the saved array exists, reaches index i and holds
			// true. The owned count defaults to 0.
			bool hasFound = iSaveFile.weaponPartFound != null && i < iSaveFile.weaponPartFound.Length && iSaveFile.weaponPartFound[i];
			weaponPartInfos[i] = new WeaponPartInfo(id, costDiamond, SavedInt(iSaveFile.weaponPartCount, i, 0), hasFound, isRare, isPirateOnly, Names(id.ToString()));
		}
	}

	private void BuildWeaponTable(SaveFile iSaveFile)
	{
		weaponInfos = new WeaponInfo[GHConst.WEAPON_ID_COUNT];
		for(int i = 0; i < weaponInfos.Length; i++)
		{
			WeaponID id = (WeaponID)i;
			// Undefined and None keep null slots, so code reading this table must expect null for
			// them.
			if(id == WeaponID.Undefined || id == WeaponID.None)
			{
				continue;
			}
			int partWeaponIndex = System.Array.IndexOf(PART_WEAPONS, id);
			bool isStarter = System.Array.IndexOf(STARTER_WEAPONS, id) >= 0;
			// Starters are free, workshop weapons cost 100, and any other weapon costs 100 plus 10
			// per enum index; index 12, for example, costs 220. Reordering the WeaponID values
			// therefore changes prices.
			float costCoin = isStarter ? 0 : (partWeaponIndex >= 0 ? 100 : 100 + 10 * i);
			// minutes; the first workshop weapon is quick, the others wait for a speed-up
			float assembleTime = partWeaponIndex == 0 ? 1 : 10;
			// A saved level wins. Without one, starters begin at WeaponLevel.None and every other
			// weapon at Locked. Weapons that are not in the workshop also get the 10-minute
			// assemble time.
			WeaponLevel level = (WeaponLevel)SavedInt(iSaveFile.weaponLevel, i, (int)(isStarter ? WeaponLevel.None : WeaponLevel.Locked));
			bool isNew = iSaveFile.weaponIsNew != null && i < iSaveFile.weaponIsNew.Length && iSaveFile.weaponIsNew[i];

			// Office is the fallback. The first list containing the ID decides, checked in the
			// order gun, melee, slash, grenade, so a weapon listed twice takes the earlier
			// category.
			WeaponCategory category = WeaponCategory.Office;
			if(System.Array.IndexOf(GUN_WEAPONS, id) >= 0)
			{
				category = WeaponCategory.Gun;
			}
			else if(System.Array.IndexOf(MELEE_WEAPONS, id) >= 0)
			{
				category = WeaponCategory.Melee;
			}
			else if(System.Array.IndexOf(SLASH_WEAPONS, id) >= 0)
			{
				category = WeaponCategory.Slash;
			}
			else if(System.Array.IndexOf(GRENADE_WEAPONS, id) >= 0)
			{
				category = WeaponCategory.Grenade;
			}

			// Workshop weapons are marked Unique, which PlayerInfo counts in its unique-weapon
			// statistics. The value after false is 100 plus twice the cost: 100 for a starter, 300
			// for a workshop weapon and 540 at index 12.
			weaponInfos[i] = new WeaponInfo(id, category, costCoin, false, 100 + 2 * costCoin, level, partWeaponIndex >= 0 ? WeaponUniqueness.Unique : WeaponUniqueness.None,
				assembleTime, Names(id.ToString()), SavedTime(iSaveFile.weaponAssembleStartTime, i), isNew);
			// Only workshop weapons get parts, taken from the PART_WEAPON_PARTS row that matches
			// their PART_WEAPONS position.
			if(partWeaponIndex >= 0)
			{
				weaponInfos[i].SetWeaponParts(PART_WEAPON_PARTS[partWeaponIndex, 0], PART_WEAPON_PARTS[partWeaponIndex, 1], PART_WEAPON_PARTS[partWeaponIndex, 2]);
			}
		}
	}

	private void BuildStageTable(SaveFile iSaveFile)
	{
		stageInfos = new StageInfo[GHConst.STAGE_ID_COUNT];
		// The list is rebuilt here so it holds exactly the stages whose state is Constructing
		// after the save is applied.
		constructingStages = new List<StageInfo>();
		for(int i = 0; i < stageInfos.Length; i++)
		{
			StageID id = (StageID)i;
			if(id == StageID.None)
			{
				continue;
			}
			// HighSchool is open, Playground waits to be built, every later stage waits for the one
			// before it
			StageState defaultState = (id == StageID.HighSchool) ? StageState.Unlocked : (id == StageID.Playground ? StageState.Locked : StageState.Unavailable);
			// A saved state replaces the default, so a stage saved as Constructing is added to
			// constructingStages below.
			StageState state = (StageState)SavedInt(iSaveFile.stageState, i, (int)defaultState);
			// "The one before" means the StageID whose value is one lower, so declaration order
			// sets the chain of required stages.
			StageID reqStage = (id == StageID.HighSchool) ? StageID.None : (StageID)(i - 1);
			// Stage i's variables sit in the flat saved array at i * MAX_STAGE_SAVE_VAR_COUNT + j.
			// With 4 per stage, stage 2's second variable is at index 9. Entries the save lacks
			// read as 0.
			int[] savedVars = new int[GHConst.MAX_STAGE_SAVE_VAR_COUNT];
			for(int j = 0; j < savedVars.Length; j++)
			{
				savedVars[j] = SavedInt(iSaveFile.stageSavedVars, i * GHConst.MAX_STAGE_SAVE_VAR_COUNT + j, 0);
			}

			// The other numbers grow with the index. For i = 3 they are 1500, 60 and 30, the level
			// is LEVEL_TO_UNLOCK_MAP + 4 and the time span is 6 minutes. STAGE_FINDABLE_PARTS
			// needs a row for every index built here, or the lookup throws
			// IndexOutOfRangeException.
			stageInfos[i] = new StageInfo(id, state, 500 * i, 20 * i, 10 * i, new List<WeaponID> { WeaponID.None },
				GHConst.LEVEL_TO_UNLOCK_MAP + 2 * (i - 1), reqStage, STAGE_FINDABLE_PARTS[i], SavedTime(iSaveFile.stageConstructionStartTime, i),
				System.TimeSpan.FromMinutes(2 * i), Names(id.ToString()), savedVars);
			if(state == StageState.Constructing)
			{
				constructingStages.Add(stageInfos[i]);
			}
		}
	}

	private void BuildBossTable(SaveFile iSaveFile)
	{
		bossInfos = new BossInfo[GHConst.BOSS_ID_COUNT];
		// bossDieCount is filled for every index, None included, before the None check skips the
		// BossInfo. WriteTables clones the whole array back.
		bossDieCount = new int[GHConst.BOSS_ID_COUNT];
		for(int i = 0; i < bossInfos.Length; i++)
		{
			BossID id = (BossID)i;
			bossDieCount[i] = SavedInt(iSaveFile.bossDieCount, i, 0);
			if(id == BossID.None)
			{
				continue;
			}
			float costCoin = 0;
			float costDiamond = 0;
			if(id == BossID.BossElla)
			{
				costCoin = 1000;
			}
			else if(id == BossID.BossMoHoodie)
			{
				costCoin = 2500;
			}
			else if(id == BossID.BossMoArcade)
			{
				costDiamond = 25;
			}
			// Bosses with a coin or diamond price start Locked and free ones start Unlocked, so
			// BossElla, BossMoHoodie and BossMoArcade begin locked unless the save says otherwise.
			BossPurchaseState defaultState = (costCoin > 0 || costDiamond > 0) ? BossPurchaseState.Locked : BossPurchaseState.Unlocked;
			BossPurchaseState state = (BossPurchaseState)SavedInt(iSaveFile.bossPurchaseState, i, (int)defaultState);
			// Only BossMoArcade requires a stage, namely Arcade.
			StageID reqStage = (id == BossID.BossMoArcade) ? StageID.Arcade : StageID.None;
			bossInfos[i] = new BossInfo(id, state, costCoin, costDiamond, reqStage, Names(id.ToString()));
		}
	}

	private void BuildObjectiveTable(SaveFile iSaveFile)
	{
		objectiveInfos = new ObjectiveInfo[GHConst.OBJECTIVE_ID_COUNT];
		// Unlike the other tables, every index is built here, None included (as Hidden), so
		// WriteTables needs no null check for objectives.
		for(int i = 0; i < objectiveInfos.Length; i++)
		{
			ObjectiveID id = (ObjectiveID)i;
			ObjectiveState defaultState = ObjectiveState.Unlocked;
			if(id == ObjectiveID.None || System.Array.IndexOf(HIDDEN_OBJECTIVES, id) >= 0)
			{
				defaultState = ObjectiveState.Hidden;
			}
			else if(System.Array.IndexOf(LOCKED_OBJECTIVES, id) >= 0)
			{
				defaultState = ObjectiveState.Locked;
			}
			ObjectiveState state = (ObjectiveState)SavedInt(iSaveFile.objectiveState, i, (int)defaultState);
			// every fifth objective pays diamonds instead of coins; all pay XP
			int rewardCoin = (i % 5 == 0) ? 0 : 100;
			int rewardDiamond = (i % 5 == 0) ? 2 : 0;
			// Index 10 pays 0 coins and 2 diamonds, while index 11 pays 100 coins. The same
			// placeholder names are passed for both name arguments.
			objectiveInfos[i] = new ObjectiveInfo(id, state, rewardCoin, rewardDiamond, 0, 50, BossID.None, Names(id.ToString()), Names(id.ToString()));
		}
	}

	private void BuildNarratorMessageTable(SaveFile iSaveFile)
	{
		narratorMessageInfos = new NarratorMessageInfo[GHConst.NARRATOR_MESSAGE_ID_COUNT];
		for(int i = 0; i < narratorMessageInfos.Length; i++)
		{
			NarratorMessageID id = (NarratorMessageID)i;
			// The enum name serves as both the placeholder text and the notification test below,
			// which is a prefix match. Renaming an ID can therefore change whether it behaves as a
			// Hint or a Tip.
			string name = id.ToString();
			// notifications come back every time and give way to the menu; tutorial tips show once
			bool isNotification = name.StartsWith("Notification") || id == NarratorMessageID.FreePlayMessage || id == NarratorMessageID.None;
			narratorMessageInfos[i] = new NarratorMessageInfo(Names(name), id, isNotification ? NarratorMessageType.Hint : NarratorMessageType.Tip,
				isNotification ? -1 : 1, SavedInt(iSaveFile.narratorMessageTimesShown, i, 0));
		}
	}

	private void BuildPowerUpTable(SaveFile iSaveFile)
	{
		powerUpInfos = new PowerUpInfo[GHConst.POWER_UP_ID_COUNT];
		for(int i = 0; i < powerUpInfos.Length; i++)
		{
			// Every power-up gets an entry. A missing saved start time reads as DateTime.MinValue.
			powerUpInfos[i] = new PowerUpInfo((PowerUpID)i, SavedTime(iSaveFile.powerUpStartTime, i));
		}
	}

	private void BuildRankTable()
	{
		// Index i holds level i + 1, so the table covers levels 1 to MAX_LEVEL_CAP.
		rankInfos = new RankInfo[GHConst.MAX_LEVEL_CAP];
		for(int i = 0; i < rankInfos.Length; i++)
		{
			int level = i + 1;
			// a new rank every five levels, with five diamonds on reaching it
			string rankTitle = "Rank " + (i / 5 + 1);
			// For example, i = 5 gives level 6 with the title "Rank 2, level 6", 5 diamonds and a
			// last value of 600. The i > 0 test keeps level 1 from paying, so the diamonds fall on
			// levels 6, 11, 16 and so on.
			rankInfos[i] = new RankInfo(level, Names(rankTitle + ", level " + level), Names(rankTitle), (i % 5 == 0 && i > 0) ? 5 : 0, 100 * level);
		}
	}

	/// <summary>
	/// Copies the state the tables hold into the save file.
	/// </summary>
	private void WriteTables(SaveFile iSaveFile)
	{
		// Fresh arrays sized to the tables replace whatever the save held. Slots of null entries
		// keep 0, false and DateTime.MinValue, which BuildTables never reads back because it skips
		// those IDs.
		iSaveFile.weaponLevel = new int[weaponInfos.Length];
		iSaveFile.weaponAssembleStartTime = new System.DateTime[weaponInfos.Length];
		iSaveFile.weaponIsNew = new bool[weaponInfos.Length];
		for(int i = 0; i < weaponInfos.Length; i++)
		{
			if(weaponInfos[i] != null)
			{
				iSaveFile.weaponLevel[i] = (int)weaponInfos[i].weaponLevel;
				iSaveFile.weaponAssembleStartTime[i] = weaponInfos[i].assembleStartTime;
				iSaveFile.weaponIsNew[i] = weaponInfos[i].isWeaponNew;
			}
		}

		iSaveFile.weaponPartCount = new int[weaponPartInfos.Length];
		iSaveFile.weaponPartFound = new bool[weaponPartInfos.Length];
		for(int i = 0; i < weaponPartInfos.Length; i++)
		{
			if(weaponPartInfos[i] != null)
			{
				iSaveFile.weaponPartCount[i] = weaponPartInfos[i].count;
				iSaveFile.weaponPartFound[i] = weaponPartInfos[i].hasFound;
			}
		}

		iSaveFile.stageState = new int[stageInfos.Length];
		iSaveFile.stageConstructionStartTime = new System.DateTime[stageInfos.Length];
		// This is the same flat layout BuildStageTable reads. CopyTo would throw if a stage's
		// array were longer than MAX_STAGE_SAVE_VAR_COUNT, which the arrays made by
		// BuildStageTable never are.
		iSaveFile.stageSavedVars = new int[stageInfos.Length * GHConst.MAX_STAGE_SAVE_VAR_COUNT];
		for(int i = 0; i < stageInfos.Length; i++)
		{
			if(stageInfos[i] != null)
			{
				iSaveFile.stageState[i] = (int)stageInfos[i].stageState;
				iSaveFile.stageConstructionStartTime[i] = stageInfos[i].constructionStartTime;
				stageInfos[i].stageSavedVars.CopyTo(iSaveFile.stageSavedVars, i * GHConst.MAX_STAGE_SAVE_VAR_COUNT);
			}
		}

		iSaveFile.bossPurchaseState = new int[bossInfos.Length];
		for(int i = 0; i < bossInfos.Length; i++)
		{
			if(bossInfos[i] != null)
			{
				iSaveFile.bossPurchaseState[i] = (int)bossInfos[i].bossPurchaseState;
			}
		}
		// Clone gives the save its own array, so later changes to bossDieCount do not reach a
		// SaveFile already filled here.
		iSaveFile.bossDieCount = (int[])bossDieCount.Clone();

		iSaveFile.objectiveState = new int[objectiveInfos.Length];
		for(int i = 0; i < objectiveInfos.Length; i++)
		{
			// No null check is needed here: every objective, narrator message and power-up slot is
			// built.
			iSaveFile.objectiveState[i] = (int)objectiveInfos[i].objectiveState;
		}

		iSaveFile.narratorMessageTimesShown = new int[narratorMessageInfos.Length];
		for(int i = 0; i < narratorMessageInfos.Length; i++)
		{
			iSaveFile.narratorMessageTimesShown[i] = narratorMessageInfos[i].timesHasShown;
		}

		iSaveFile.powerUpStartTime = new System.DateTime[powerUpInfos.Length];
		for(int i = 0; i < powerUpInfos.Length; i++)
		{
			iSaveFile.powerUpStartTime[i] = powerUpInfos[i].startTime;
		}
	}
}
