using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spawns, switches and removes the bosses on the play field. Every boss is made from bossPrefab
/// and gets the effect prefabs that BossScript reads.
/// </summary>
public class BossHandler : MonoBehaviour
{
	public delegate void SpawnBossDelegate(BossID iBossID);
	public static SpawnBossDelegate spawnBossDelegate;

	public GameObject bossPrefab;

	public GameObject bubblePrefab;
	public GameObject psDizzyPrefab;
	public GameObject psPukePrefab;
	public GameObject psSpawnPrefab;
	public GameObject psFatFoodExplodePrefab;
	public GameObject psExplodePrefab;
	public GameObject bossGutsPrefab;
	public GameObject psTearsPrefab;
	public GameObject bossZitPrefab;
	public GameObject bossBulletHolePrefab;
	public GameObject bossElectrifiedHeadPrefab;
	public GameObject bossElectrifiedBodyPrefab;
	public GameObject bossElectrifiedRightHandPrefab;
	public GameObject bossElectrifiedRightFootPrefab;
	public GameObject limbSeveredPS;
	public GameObject limbSeveredPSSmall;
	public GameObject limbSeveredPSLimb;
	public GameObject iceBlockPrefab;

	public BossID lastBossID { get; private set; }

	private const float BOSS_START_HP = 200f;
	private const float DEFAULT_GRAVITY = 9.8f;

	private List<BossScript> allBosses = new List<BossScript>();
	private BossScript currentBoss;

	private void Awake()
	{
		lastBossID = BossID.BossJoeTeacher;
	}

	public BossScript GetCurrentBoss()
	{
		return currentBoss;
	}

	/// <summary>
	/// The new boss becomes the current one; bosses already on the field stay until removed.
	/// Spawning puts gravity and standing back to normal, which a stage may change again.
	/// </summary>
	public BossScript SpawnBoss(BossID iBossID, Vector3 iPosition)
	{
		GameObject bossGO = Instantiate(bossPrefab, iPosition, Quaternion.identity) as GameObject;
		bossGO.name = "Boss";
		BossScript boss = bossGO.GetComponent<BossScript>();
		boss.bossID = iBossID;
		SetBossPrefabs(boss);
		boss.InitScriptWithHP(BOSS_START_HP);

		allBosses.Add(boss);
		currentBoss = boss;
		lastBossID = iBossID;

		PlaySceneController.SetGravity(DEFAULT_GRAVITY);
		BossScript.SetBossStandable(true);

		if (spawnBossDelegate != null)
		{
			spawnBossDelegate(iBossID);
		}
		return boss;
	}

	public void SwitchBoss(BossID iBossID, Vector3 iPosition)
	{
		if (currentBoss != null)
		{
			RemoveBoss(currentBoss, true);
		}
		SpawnBoss(iBossID, iPosition);
	}

	/// <summary>
	/// Takes the boss off the field's list; the last boss still on it becomes the current one.
	/// </summary>
	public void RemoveBoss(BossScript iBossScript, bool iDestroy)
	{
		allBosses.Remove(iBossScript);
		allBosses.RemoveAll(boss => boss == null);
		if (currentBoss == iBossScript)
		{
			currentBoss = allBosses.Count > 0 ? allBosses[allBosses.Count - 1] : null;
		}
		if (iDestroy && iBossScript != null)
		{
			Destroy(iBossScript.gameObject);
		}
	}

	private void SetBossPrefabs(BossScript iBoss)
	{
		iBoss.bubblePrefab = bubblePrefab;
		iBoss.psDizzyPrefab = psDizzyPrefab;
		iBoss.psPukePrefab = psPukePrefab;
		iBoss.psSpawnPrefab = psSpawnPrefab;
		iBoss.psFatFoodExplodePrefab = psFatFoodExplodePrefab;
		iBoss.psExplodePrefab = psExplodePrefab;
		iBoss.bossGutsPrefab = bossGutsPrefab;
		iBoss.psTearsPrefab = psTearsPrefab;
		iBoss.bossZitPrefab = bossZitPrefab;
		iBoss.bossBulletHolePrefab = bossBulletHolePrefab;
		iBoss.bossElectrifiedHeadPrefab = bossElectrifiedHeadPrefab;
		iBoss.bossElectrifiedBodyPrefab = bossElectrifiedBodyPrefab;
		iBoss.bossElectrifiedRightHandPrefab = bossElectrifiedRightHandPrefab;
		iBoss.bossElectrifiedRightFootPrefab = bossElectrifiedRightFootPrefab;
		iBoss.limbSeveredPS = limbSeveredPS;
		iBoss.limbSeveredPSSmall = limbSeveredPSSmall;
		iBoss.limbSeveredPSLimb = limbSeveredPSLimb;
		iBoss.iceBlockPrefab = iceBlockPrefab;
	}
}
