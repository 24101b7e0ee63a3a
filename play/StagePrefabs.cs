using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The stage placeholders ("Stages/Stage" + StageID): on the blank stage that Placeholders makes
/// from the stage script's fields, the stage objects that the stage's code reads, each carrying
/// its script, a collider where a touch or a coin reaches it, and the parts its fields name.
/// </summary>
public static class StagePrefabs
{
	// A stage object's box: some 30 pixels on the main camera's 320.
	public static Vector3 OBJECT_SIZE = new Vector3(0.18f, 0.18f, 0.2f);

	// Stage objects that no field of the stage script names (the scene places them): by stage,
	// the child's name and the class it carries.
	private static Dictionary<string, string[][]> STAGE_OBJECTS = new Dictionary<string, string[][]>
	{
		{ "HighSchool", new string[][] { new string[] { "Alarm", "HighSchoolAlarmScript" }, new string[] { "ChalkStick", "HighSchoolChalkStickScript" } } },
		{ "Playground", new string[][] { new string[] { "Swing", null }, new string[] { "Swing/SwingTire", "PlaygroundSwingTireScript" } } },
		{ "Hallway", new string[][] { new string[] { "LockerMarker", "HallwayGenerateLockerScript" } } },
		{ "Arcade", new string[][] { new string[] { "MoleMachine", "ArcadeMoleInsertCoinScript" } } },
		{ "Spaceship", new string[][] { new string[] { "Hatch", "SpaceshipHatchScript" } } },
	};

	// Fields of stage scripts whose names do not name the class their object carries.
	private static Dictionary<string, string> FIELD_CLASSES = new Dictionary<string, string>
	{
		{ "standingCoffin", "VerticalCoffinScript" },
	};

	// Where each stage object stands on the stage, apart from the boss (who stands in the
	// middle, nearer the camera) and from each other.
	private static Dictionary<string, Vector3> POSITIONS = new Dictionary<string, Vector3>
	{
		{ "Alarm", new Vector3(-1.1f, 0.6f, 0f) },
		{ "ChalkStick", new Vector3(0.6f, 0.1f, 0f) },
		{ "Swing", new Vector3(1.0f, 0.6f, 0f) },
		{ "SwingTire", new Vector3(0f, -0.35f, 0f) },
		{ "LockerMarker", new Vector3(-1.0f, -0.4f, 0f) },
		{ "LiftScript", new Vector3(-1.2f, 0.4f, 0f) },
		{ "MoleMachine", new Vector3(-1.0f, 0.1f, 0f) },
		{ "Hatch", new Vector3(0f, -0.8f, -0.5f) },
		{ "StandingCoffin", new Vector3(1.1f, -0.4f, 0f) },
	};

	// The whack-a-mole machine's holes (local to the machine), a little nearer the camera than
	// the machine, so that a tap on a mole picks the mole.
	private static Vector3[] MOLE_HOLES = { new Vector3(-0.12f, 0.1f, -0.1f), new Vector3(0.12f, 0.1f, -0.1f), new Vector3(0f, -0.12f, -0.1f) };

	// Called by Placeholders.Load with the blank stage it made for the path.
	public static GameObject Dress(GameObject iStage)
	{
		StageScript stageScript = iStage.GetComponent<StageScript>();
		if (stageScript == null)
		{
			return iStage;
		}
		string stageName = stageScript.GetType().Name.Replace("StageScript", string.Empty);
		List<Component> added = new List<Component>();
		foreach (FieldInfo field in stageScript.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			string className;
			GameObject fieldObject = ObjectOf(field.GetValue(stageScript));
			if (fieldObject != null && FIELD_CLASSES.TryGetValue(field.Name, out className) && fieldObject.GetComponent(className) == null)
			{
				added.Add(Carry(fieldObject, Placeholders.FindGameType(className)));
			}
		}
		string[][] objects;
		if (STAGE_OBJECTS.TryGetValue(stageName, out objects))
		{
			foreach (string[] stageObject in objects)
			{
				GameObject go = MakeChild(iStage, stageObject[0]);
				if (stageObject[1] != null)
				{
					added.Add(Carry(go, Placeholders.FindGameType(stageObject[1])));
				}
			}
		}
		// Every object that a touch or a coin reaches gets a box that the touch picks.
		foreach (Transform t in iStage.GetComponentsInChildren<Transform>(true))
		{
			Vector3 position;
			if (t != iStage.transform && POSITIONS.TryGetValue(t.name, out position))
			{
				t.localPosition = position;
			}
			if (t.collider == null && (t.GetComponent<StageObjectScript>() != null || t.GetComponent<InsertCoinScript>() != null))
			{
				t.gameObject.AddComponent<BoxCollider>().size = OBJECT_SIZE;
			}
		}
		// The parts that the names do not say first, then the rest as the fields' names say.
		FitParts(iStage, stageScript);
		foreach (Component component in added)
		{
			Placeholders.FillFields(component);
		}
		FitFilledParts(iStage);
		return iStage;
	}

	private static GameObject ObjectOf(object iValue)
	{
		if (iValue is GameObject)
		{
			return (GameObject)iValue;
		}
		return iValue is Component ? ((Component)iValue).gameObject : null;
	}

	// A child of the stage (a path of names: "Swing/SwingTire"), made where missing.
	private static GameObject MakeChild(GameObject iStage, string iPath)
	{
		Transform parent = iStage.transform;
		foreach (string name in iPath.Split('/'))
		{
			Transform child = parent.Find(name);
			if (child == null)
			{
				GameObject go = EngineHost.CreateAsset(name);
				go.layer = iStage.layer;
				go.transform.parent = parent;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent<tk2dSprite>();
				if (go.renderer == null)
				{
					go.AddComponent<Renderer>();
				}
				child = go.transform;
			}
			parent = child;
		}
		return parent.gameObject;
	}

	// The class on the object, with what its code asks of its own GameObject.
	private static Component Carry(GameObject iGameObject, System.Type iClass)
	{
		if (iClass == null)
		{
			return null;
		}
		foreach (System.Type type in Asked.ComponentsOf(iClass))
		{
			if (iGameObject.GetComponent(type) != null || !typeof(Component).IsAssignableFrom(type))
			{
				continue;
			}
			if (type == typeof(Collider))
			{
				iGameObject.AddComponent<BoxCollider>().size = OBJECT_SIZE;
			}
			else if (!type.IsAbstract)
			{
				Placeholders.FillFields(iGameObject.AddComponent(type));
			}
		}
		return iGameObject.AddComponent(iClass);
	}

	// What the stage objects' code takes from the scene and that their fields' names do not say.
	private static void FitParts(GameObject iStage, StageScript iStageScript)
	{
		HighSchoolAlarmScript alarm = iStage.GetComponentInChildren<HighSchoolAlarmScript>();
		HighSchoolChalkStickScript chalkStick = iStage.GetComponentInChildren<HighSchoolChalkStickScript>();
		if (alarm != null && chalkStick != null)
		{
			// The alarm's water washes the stage's chalk stick's dust away.
			alarm.ChalkStickPrefab = chalkStick.gameObject;
		}

		PlaygroundSwingTireScript tire = iStage.GetComponentInChildren<PlaygroundSwingTireScript>();
		if (tire != null)
		{
			// The tire hangs from the swing's hinge: a body that a push moves and gravity does not
			// pull down.
			GameObject swing = tire.transform.parent.gameObject;
			if (swing.GetComponent<HingeJoint>() == null)
			{
				swing.AddComponent<HingeJoint>();
			}
			swing.rigidbody.isKinematic = true;
			tire.rigidbody.useGravity = false;
			tire.rigidbody.drag = 1f;
		}

		HallwayGenerateLockerScript marker = iStage.GetComponentInChildren<HallwayGenerateLockerScript>();
		if (marker != null)
		{
			// The marker hands its locker to the stage.
			marker.stage = iStage;
			marker.lockerToGenerate = ((Component)Placeholders.Load("StageObjects/LockerPrefab", typeof(HallwayLockerScript))).gameObject;
			// A locker's box, as Unlock sets it for the closed locker.
			BoxCollider box = marker.lockerToGenerate.GetComponent<BoxCollider>();
			if (box == null)
			{
				box = marker.lockerToGenerate.AddComponent<BoxCollider>();
			}
			box.size = new Vector3(0.2f, 0.82f, 3.42f);
		}

		ArcadeMoleInsertCoinScript moleMachine = iStage.GetComponentInChildren<ArcadeMoleInsertCoinScript>();
		if (moleMachine != null)
		{
			GameObject mole = ((Component)Placeholders.Load("StageObjects/MolePrefab", typeof(ArcadeMoleStageObjectScript))).gameObject;
			if (mole.collider == null)
			{
				mole.AddComponent<BoxCollider>().size = OBJECT_SIZE * 0.6f;
			}
			// A tap on a mole drops the machine's hammer, which knows the moles by their name.
			ArcadeMoleStageObjectScript moleScript = mole.GetComponent<ArcadeMoleStageObjectScript>();
			if (moleScript.hammerPrefab == null || moleScript.hammerPrefab.GetComponent<ArcadeMoleHammerScript>() == null)
			{
				ArcadeMoleHammerScript hammer = (ArcadeMoleHammerScript)Placeholders.Load("StageObjects/MoleHammerPrefab", typeof(ArcadeMoleHammerScript));
				hammer.mole = mole;
				if (hammer.collider == null)
				{
					hammer.gameObject.AddComponent<BoxCollider>().size = OBJECT_SIZE;
				}
				hammer.collider.isTrigger = true;
				moleScript.hammerPrefab = hammer.gameObject;
			}
			moleMachine.mole = mole;
			moleMachine.holes = new Transform[MOLE_HOLES.Length];
			for (int i = 0; i < MOLE_HOLES.Length; i++)
			{
				GameObject hole = MakeChild(moleMachine.gameObject, "Hole" + i);
				hole.transform.localPosition = MOLE_HOLES[i];
				moleMachine.holes[i] = hole.transform;
			}
		}

		SpaceshipHatchScript hatch = iStage.GetComponentInChildren<SpaceshipHatchScript>();
		if (hatch != null)
		{
			// The hatch opens the floor and closes the sides of its shaft below the floor: the floor
			// is the stage's bottom wall, the sides are triggers until the hatch opens; the hatch
			// itself is a trigger that the boss's head is pulled into.
			hatch.bottomWall = iStageScript.bottomWall.collider;
			hatch.leftWall = HatchSide(hatch.gameObject, "HatchLeftWall", -0.35f);
			hatch.rightWall = HatchSide(hatch.gameObject, "HatchRightWall", 0.35f);
			hatch.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.84f, 10f);
			hatch.collider.isTrigger = true;
			hatch.gameObject.layer = GHConst.LAYER_NON_TOUCHABLE;
		}
	}

	private static void FitFilledParts(GameObject iStage)
	{
		PlaygroundSwingTireScript tire = iStage.GetComponentInChildren<PlaygroundSwingTireScript>();
		if (tire != null && tire.swingBossJoint != null)
		{
			// The tire's joint to the boss is made when the boss is caught, not by the scene.
			Object.DestroyImmediate(tire.swingBossJoint.gameObject);
			tire.swingBossJoint = null;
		}

		// The particle prefabs that the objects turn on and off.
		HighSchoolAlarmScript alarm = iStage.GetComponentInChildren<HighSchoolAlarmScript>();
		if (alarm != null)
		{
			AddParticles(alarm.alarmWaterPrefab);
		}
		HighSchoolChalkStickScript chalkStick = iStage.GetComponentInChildren<HighSchoolChalkStickScript>();
		if (chalkStick != null)
		{
			AddParticles(chalkStick.ChalkPSPrefab);
		}
	}

	private static void AddParticles(GameObject iPrefab)
	{
		if (iPrefab != null && iPrefab.GetComponent<ParticleSystem>() == null)
		{
			iPrefab.AddComponent<ParticleSystem>();
		}
	}

	private static Collider HatchSide(GameObject iHatch, string iName, float iX)
	{
		GameObject side = MakeChild(iHatch, iName);
		side.transform.localPosition = new Vector3(iX, -0.5f, 0f);
		side.layer = GHConst.LAYER_WALL;
		side.tag = GHConst.TAG_WALL;
		BoxCollider box = side.AddComponent<BoxCollider>();
		box.size = new Vector3(0.1f, 0.6f, 10f);
		box.isTrigger = true;
		return box;
	}
}
