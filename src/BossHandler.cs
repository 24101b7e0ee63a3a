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
		BossScript prefabBoss = bossPrefab.GetComponent<BossScript>();
		if (prefabBoss.allBodyPartJoints == null || prefabBoss.allBodyPartJoints.Length == 0)
		{
			BuildBossLimbs(prefabBoss);
		}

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

	#region limbs

	/// <summary>
	/// Gives a boss prefab that came without a body its limbs: a body with a joint point for each
	/// limb (a FixedJoint to the body), and the head, hands and feet each hung on their point by a
	/// ConfigurableJoint. Limbs the prefab already names are reused.
	/// </summary>
	private void BuildBossLimbs(BossScript iBoss)
	{
		Transform root = iBoss.transform;
		// Local places and capsule sizes (radius, height) as the boss stands.
		iBoss.body = MakeLimb<BodyPart>(iBoss.body, root, "body", BodyPartType.Body, new Vector3(0f, 0f, 0f), 0.12f, 0.3f, 2f);
		iBoss.head = MakeLimb<BodyPartHead>(iBoss.head, root, "head", BodyPartType.Head, new Vector3(0f, 0.3242876f, GHConst.BOSS_HEAD_Z - GHConst.BOSS_Z), 0.15f, 0.3f, 1f);
		iBoss.leftHand = MakeLimb<BodyPart>(iBoss.leftHand, root, "leftHand", BodyPartType.LeftHand, new Vector3(-0.177f, 0.101f, GHConst.BOSS_LIMBS_Z - GHConst.BOSS_Z), 0.05f, 0.15f, 1f);
		iBoss.rightHand = MakeLimb<BodyPart>(iBoss.rightHand, root, "rightHand", BodyPartType.RightHand, new Vector3(0.177f, 0.101f, GHConst.BOSS_LIMBS_Z - GHConst.BOSS_Z), 0.05f, 0.15f, 1f);
		iBoss.leftFoot = MakeLimb<BodyPart>(iBoss.leftFoot, root, "leftFoot", BodyPartType.LeftFoot, new Vector3(-0.075f, -0.13f, GHConst.BOSS_LIMBS_Z - GHConst.BOSS_Z), 0.05f, 0.15f, 4f);
		iBoss.rightFoot = MakeLimb<BodyPart>(iBoss.rightFoot, root, "rightFoot", BodyPartType.RightFoot, new Vector3(0.075f, -0.13f, GHConst.BOSS_LIMBS_Z - GHConst.BOSS_Z), 0.05f, 0.15f, 4f);

		// The same order as BossScript's joint array: head, left hand, right hand, left foot, right foot.
		BodyPart[] limbs = { iBoss.head, iBoss.leftHand, iBoss.rightHand, iBoss.leftFoot, iBoss.rightFoot };
		string[] jointNames = { "headJoint", "leftHandJoint", "rightHandJoint", "leftFootJoint", "rightFootJoint" };
		iBoss.allBodyPartJoints = new GameObject[limbs.Length];
		for (int i = 0; i < limbs.Length; i++)
		{
			GameObject jointGO = new GameObject(jointNames[i]);
			jointGO.transform.parent = iBoss.body.transform;
			jointGO.transform.localPosition = limbs[i].transform.localPosition;
			jointGO.AddComponent<Rigidbody>().useGravity = false;
			jointGO.AddComponent<FixedJoint>().connectedBody = iBoss.body.rigidbody;
			iBoss.allBodyPartJoints[i] = jointGO;

			ConfigurableJoint limbJoint = limbs[i].gameObject.AddComponent<ConfigurableJoint>();
			limbJoint.xMotion = ConfigurableJointMotion.Locked;
			limbJoint.yMotion = ConfigurableJointMotion.Locked;
			limbJoint.zMotion = ConfigurableJointMotion.Locked;
			limbJoint.angularZMotion = ConfigurableJointMotion.Limited;
			limbJoint.connectedBody = jointGO.rigidbody;
		}

		BodyPartHead head = iBoss.head;
		head.hairGO = MakeHeadSprite(head.hairGO, head.transform, "hair", GHConst.BOSS_HAIR_Z - GHConst.BOSS_HEAD_Z);
		head.faceAccessoryGO = MakeHeadSprite(head.faceAccessoryGO, head.transform, "faceAccessory", GHConst.BOSS_HEAD_EXPRESSION - GHConst.BOSS_HEAD_Z);
		GameObject expressionGO = MakeHeadSprite(head.expressionSprite != null ? head.expressionSprite.gameObject : null, head.transform, "expression", GHConst.BOSS_HEAD_EXPRESSION - GHConst.BOSS_HEAD_Z);
		head.expressionSprite = expressionGO.GetComponent<tk2dSprite>();
	}

	private T MakeLimb<T>(BodyPart iLimb, Transform iRoot, string iName, BodyPartType iBodyPartType, Vector3 iLocalPosition, float iRadius, float iHeight, float iMass) where T : BodyPart
	{
		GameObject limbGO = iLimb != null ? iLimb.gameObject : new GameObject(iName);
		limbGO.name = iName;
		limbGO.tag = GHConst.TAG_BODY_PART;
		limbGO.layer = GHConst.LAYER_BODY_PART;
		limbGO.transform.parent = iRoot;
		limbGO.transform.localPosition = iLocalPosition;
		limbGO.transform.localRotation = Quaternion.identity;

		T limb = limbGO.GetComponent<T>();
		if (limb == null)
		{
			limb = limbGO.AddComponent<T>();
		}
		limb.bodyPartType = iBodyPartType;
		if (limbGO.GetComponent<tk2dSprite>() == null)
		{
			limbGO.AddComponent<tk2dSprite>();
		}
		if (limbGO.renderer == null)
		{
			limbGO.AddComponent<Renderer>();
		}
		if (limbGO.GetComponent<CapsuleCollider>() == null)
		{
			CapsuleCollider capsule = limbGO.AddComponent<CapsuleCollider>();
			capsule.radius = iRadius;
			capsule.height = iHeight;
		}
		if (limbGO.rigidbody == null)
		{
			limbGO.AddComponent<Rigidbody>().mass = iMass;
		}
		if (limbGO.GetComponent<DraggableObject>() == null)
		{
			limbGO.AddComponent<DraggableObject>();
		}
		return limb;
	}

	private GameObject MakeHeadSprite(GameObject iSpriteGO, Transform iHead, string iName, float iLocalZ)
	{
		GameObject spriteGO = iSpriteGO != null ? iSpriteGO : new GameObject(iName);
		spriteGO.transform.parent = iHead;
		spriteGO.transform.localPosition = new Vector3(0f, 0f, iLocalZ);
		if (spriteGO.GetComponent<tk2dSprite>() == null)
		{
			spriteGO.AddComponent<tk2dSprite>();
		}
		return spriteGO;
	}

	#endregion
}
