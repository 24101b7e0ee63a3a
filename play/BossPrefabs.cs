using UnityEngine;

/// <summary>
/// The boss prefab's body (BossHandler.bossPrefab, which Placeholders makes carrying BossScript):
/// a body with a joint point for each limb (a FixedJoint to the body), the head, hands and feet
/// each hung on their point by a ConfigurableJoint, every limb a tagged, draggable capsule kept in
/// the play plane, and the head's hair, face accessory and expression sprites.
/// </summary>
public static class BossPrefabs
{
	// The limbs' masses (body, head, hand, foot): heavy enough that the game's own pushes, such as
	// a dramatic kill's blast (BossScript.DoDramaticKillEnum) or a BGE's punch, leave the boss
	// inside the walls.
	public static float BODY_MASS = 20f;
	public static float HEAD_MASS = 10f;
	public static float HAND_MASS = 10f;
	public static float FOOT_MASS = 40f;

	// As BossScript sets them back after an action: in the play plane, turning only about z.
	public static RigidbodyConstraints LIMB_CONSTRAINTS = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

	// Called for each behaviour once its fields are filled, before its Awake.
	public static void Dress(MonoBehaviour iBehaviour)
	{
		BossHandler handler = iBehaviour as BossHandler;
		if (handler != null && handler.bossPrefab != null && handler.bossPrefab.GetComponent<BossScript>() != null)
		{
			BuildBossLimbs(handler.bossPrefab.GetComponent<BossScript>());
		}
	}

	// The limbs that the prefab's fields already name are reused.
	private static void BuildBossLimbs(BossScript iBoss)
	{
		Transform root = iBoss.transform;
		// Local places and capsule sizes (radius, height) as the boss stands.
		iBoss.body = MakeLimb<BodyPart>(iBoss.body, root, "body", BodyPartType.Body, new Vector3(0f, 0f, 0f), 0.12f, 0.3f, BODY_MASS);
		iBoss.head = MakeLimb<BodyPartHead>(iBoss.head, root, "head", BodyPartType.Head, new Vector3(0f, 0.3242876f, GHConst.BOSS_HEAD_Z - GHConst.BOSS_Z), 0.15f, 0.3f, HEAD_MASS);
		iBoss.leftHand = MakeLimb<BodyPart>(iBoss.leftHand, root, "leftHand", BodyPartType.LeftHand, new Vector3(-0.177f, 0.101f, GHConst.BOSS_LIMBS_Z - GHConst.BOSS_Z), 0.05f, 0.15f, HAND_MASS);
		iBoss.rightHand = MakeLimb<BodyPart>(iBoss.rightHand, root, "rightHand", BodyPartType.RightHand, new Vector3(0.177f, 0.101f, GHConst.BOSS_LIMBS_Z - GHConst.BOSS_Z), 0.05f, 0.15f, HAND_MASS);
		iBoss.leftFoot = MakeLimb<BodyPart>(iBoss.leftFoot, root, "leftFoot", BodyPartType.LeftFoot, new Vector3(-0.075f, -0.13f, GHConst.BOSS_LIMBS_Z - GHConst.BOSS_Z), 0.05f, 0.15f, FOOT_MASS);
		iBoss.rightFoot = MakeLimb<BodyPart>(iBoss.rightFoot, root, "rightFoot", BodyPartType.RightFoot, new Vector3(0.075f, -0.13f, GHConst.BOSS_LIMBS_Z - GHConst.BOSS_Z), 0.05f, 0.15f, FOOT_MASS);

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

			// BossScript finds the limb's joint by GetComponent: the one a limb carries.
			ConfigurableJoint limbJoint = limbs[i].GetComponent<ConfigurableJoint>();
			if (limbJoint == null)
			{
				limbJoint = limbs[i].gameObject.AddComponent<ConfigurableJoint>();
			}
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

	private static T MakeLimb<T>(BodyPart iLimb, Transform iRoot, string iName, BodyPartType iBodyPartType, Vector3 iLocalPosition, float iRadius, float iHeight, float iMass) where T : BodyPart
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
		Rigidbody limbBody = limbGO.rigidbody;
		if (limbBody == null)
		{
			limbBody = limbGO.AddComponent<Rigidbody>();
		}
		limbBody.mass = iMass;
		limbBody.constraints = LIMB_CONSTRAINTS;
		if (limbGO.GetComponent<DraggableObject>() == null)
		{
			limbGO.AddComponent<DraggableObject>();
		}
		return limb;
	}

	private static GameObject MakeHeadSprite(GameObject iSpriteGO, Transform iHead, string iName, float iLocalZ)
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
}
