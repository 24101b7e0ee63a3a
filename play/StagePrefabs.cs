using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The stage placeholders ("Stages/Stage" + StageID): on the blank stage that Placeholders makes
/// from the stage script's fields, the stage objects that the stage's code and the objects' code
/// read, each carrying its script, a collider where a touch, a coin or a body reaches it, the
/// parts its fields name (bound to the stage's object of that name or class), the inspector
/// values its code expects, and a place in the main camera's view.
/// </summary>
public static class StagePrefabs
{
	// A stage object's box: some 30 pixels on the main camera's 320.
	public static Vector3 OBJECT_SIZE = new Vector3(0.18f, 0.18f, 0.2f);

	// The depth of the box of an object whose code meets bodies (OnCollision..., OnTrigger...): it
	// reaches from the stage to the boss and the weapons (z -0.5), and stays behind the boss's
	// front, so that a tap on the boss picks the boss.
	public static float CONTACT_DEPTH = 1f;

	// Stage objects that no field of the stage script names (the scene places them): by stage,
	// the child's path and the classes it carries.
	private static Dictionary<string, string[][]> STAGE_OBJECTS = new Dictionary<string, string[][]>
	{
		{ "HighSchool", new string[][] { new string[] { "Alarm", "HighSchoolAlarmScript" }, new string[] { "ChalkStick", "HighSchoolChalkStickScript" },
			new string[] { "Can", "HighSchoolCanScript" }, new string[] { "Can/LidOff", "HighSchoolCanLidScript" },
			new string[] { "RightDoor", "HighSchoolRightDoorScript" }, new string[] { "VP", "HighSchoolVPScript" }, new string[] { "ChalkBrush", "HighSchoolChalkBrushScript" } } },
		{ "Playground", new string[][] { new string[] { "Swing", null }, new string[] { "Swing/SwingTire", "PlaygroundSwingTireScript" },
			new string[] { "Bucket", "PlaygroundBucketScript" }, new string[] { "Pylon", "PlaygroundPylonScript" },
			new string[] { "TruckWaypoint0", null }, new string[] { "TruckWaypoint1", null },
			new string[] { "Truck", "PlaygroundTruckScript", "PlaygroundTruckInsertCoinScript" }, new string[] { "Truck/IceCreamSign", "PlaygroundIceCreamSignScript" },
			new string[] { "Truck/IceCreamCone", "PlaygroundIceCreamConeScript" }, new string[] { "Seesaw", "PlaygroundSeesawScript" },
			new string[] { "PoopMachine", "PlaygroundPoopMachineScript" }, new string[] { "PoopMachine/PositionLeft", null }, new string[] { "PoopMachine/PositionRight", null },
			new string[] { "PoopMachine/Propeller/image1", null }, new string[] { "PoopMachine/Propeller/image2", null },
			new string[] { "PoopMachine/PoopMaker", "PlaygroundPoopMakerScript" }, new string[] { "PoopMachine/PoopMaker/WeaponInterceptor", "PlaygroundPoopMakerWeaponInterceptorScript" } } },
		{ "Hallway", new string[][] { new string[] { "Door", "HallwayDoorScript" }, new string[] { "WaterFountain", "HallwayWaterFountainScript" },
			new string[] { "StageHighschoolBell", null }, new string[] { "StageHighschoolBell/StageHighschoolBellTop", "AutoShakeScript" },
			new string[] { "StageHighschoolBell/StageHighschoolBellHit", "AutoShakeScript" } } },
		{ "Arcade", new string[][] { new string[] { "MoleMachine", "ArcadeMoleInsertCoinScript" }, new string[] { "HadokenMachine", "ArcadeHadokenInsertCoinScript" },
			new string[] { "HadokenMachine/Buttons", "ArcadeHadokenStageObjectScript" }, new string[] { "LaserMachine", "ArcadeLaserGunInsertCoinScript" },
			new string[] { "LaserMachine/LaserGun", "ArcadeLaserGunStageObjectScript" }, new string[] { "Ball", "ArcadeBallStageObjectScript" },
			new string[] { "Hoop", "ArcadeHoopStageObjectScript" }, new string[] { "Hoop/HoopTop", null }, new string[] { "Hoop/HoopBottom", null } } },
		{ "HauntedHouse", new string[][] { new string[] { "ZombieHand", "ZombieHandScript" }, new string[] { "ZombieHand/ZombieHands", null },
			new string[] { "ZombieHand/ZombieHands/ZombieClaws", "ZombieHandWeaponScript" }, new string[] { "Witch", "WitchAttackScript" },
			new string[] { "Owl", "OwlAttackScript" }, new string[] { "Bat", "BatAttackScript" }, new string[] { "SkeletonHand", "SkeletonHandScript" } } },
		{ "Spaceship", new string[][] { new string[] { "Hatch", "SpaceshipHatchScript" }, new string[] { "Mech", "SpaceshipMechScript" },
			new string[] { "Mech/LeftGun/LeftGunImage1", null }, new string[] { "Mech/LeftGun/LeftGunImage2", null },
			new string[] { "Mech/RightGun/RightGunImage1", null }, new string[] { "Mech/RightGun/RightGunImage2", null } } },
	};

	// Fields of stage scripts whose names do not name the class their object carries.
	private static Dictionary<string, string> FIELD_CLASSES = new Dictionary<string, string>
	{
		{ "standingCoffin", "VerticalCoffinScript" },
		{ "rightDesk", "HighSchoolRightDeskScript" },
		{ "rightKey", "HighSchoolKeyScript" },
		{ "leftJar", "HighSchoolFrogJarScript" },
	};

	// Where each stage object stands (local to its parent), apart from the boss (who stands in the
	// middle of the floor, nearer the camera) and from each other, inside the main camera's view
	// (x -1.5 to 1.5, y -1 to 1; the floor at -0.8).
	private static Dictionary<string, Vector3> POSITIONS = new Dictionary<string, Vector3>
	{
		{ "Alarm", new Vector3(-0.45f, 0.8f, 0f) },
		// Where the alarm's water drops fall from, along the ceiling, in the weapons' plane.
		{ "WaterPos1", new Vector3(-0.3f, 0.1f, -0.48f) },
		{ "WaterPos2", new Vector3(0.45f, 0.1f, -0.48f) },
		{ "WaterPos3", new Vector3(1.2f, 0.1f, -0.48f) },
		{ "ChalkStick", new Vector3(0.6f, 0.1f, 0f) },
		// HighSchoolStageScript's own speaker positions.
		{ "RightSpeaker", new Vector3(0.9f, 0.627f, 0f) },
		{ "LeftSpeakerContainer", new Vector3(-1.102208f, 0.5376038f, 0f) },
		{ "RightDesk", new Vector3(1.3f, -0.72f, 0f) },
		{ "RightKey", new Vector3(1.2f, -0.55f, -0.05f) },
		{ "LeftDesk", new Vector3(-1.3f, -0.72f, 0f) },
		{ "LeftJar", new Vector3(-1.3f, -0.5f, -0.05f) },
		{ "FrogCreatePoint", new Vector3(0.1f, 0.15f, 0f) },
		{ "Can", new Vector3(-0.85f, -0.65f, 0f) },
		{ "LidOff", new Vector3(0.12f, 0.1f, -0.05f) },
		{ "RightDoor", new Vector3(1.3f, 0.05f, 0f) },
		// The VP waits behind the right edge and walks in by one unit when the door is open.
		{ "VP", new Vector3(1.9f, 0.05f, 0f) },
		{ "ChalkBrush", new Vector3(-0.7f, -0.3f, 0f) },
		{ "Swing", new Vector3(1.0f, 0.6f, 0f) },
		{ "SwingTire", new Vector3(0f, -0.35f, 0f) },
		{ "Pylon", new Vector3(-1.15f, -0.7f, 0f) },
		// The truck drives in from the right of the view.
		{ "TruckWaypoint0", new Vector3(2.2f, -0.6f, 0f) },
		{ "TruckWaypoint1", new Vector3(0.95f, -0.6f, 0f) },
		{ "Truck", new Vector3(2.2f, -0.6f, 0f) },
		{ "Seesaw", new Vector3(-0.6f, -0.5f, 0f) },
		{ "SeesawStandGO", new Vector3(-0.076f, -0.276f, 0f) },
		{ "PositionLeft", new Vector3(-1.1f, 0.8f, 0f) },
		{ "PositionRight", new Vector3(1.1f, 0.8f, 0f) },
		{ "PoopMuzzle", new Vector3(0f, -0.1f, 0f) },
		{ "Door", new Vector3(0.9f, 0.3f, 0f) },
		{ "WaterFountain", new Vector3(-1.25f, 0.5f, 0f) },
		{ "Muzzle", new Vector3(0f, 0.1f, 0f) },
		{ "StageHighschoolBell", new Vector3(0f, 0.8f, 0f) },
		{ "StageHighschoolBellTop", new Vector3(0f, 0.1559176f, -0.01f) },
		{ "StageHighschoolBellHit", new Vector3(0f, 0f, -0.01f) },
		// A locker's shelves, in front of the locker's box, where its contents, key, bell and nerd
		// show.
		{ "Top", new Vector3(0f, 0.28f, -1.8f) },
		{ "Mid", new Vector3(0f, 0f, -1.8f) },
		{ "BotBack", new Vector3(0f, -0.25f, -1.7f) },
		{ "BotFront", new Vector3(0f, -0.28f, -1.8f) },
		{ "StageHallwayNerdPrefab", new Vector3(0f, 0f, -1.8f) },
		{ "LiftScript", new Vector3(-1.2f, 0.4f, 0f) },
		// The laser machine hangs at the top left, whence its gun's aim down to the right at 45
		// degrees meets the boss; the mole machine stands below it, clear of the shots.
		{ "MoleMachine", new Vector3(-1.0f, -0.3f, 0f) },
		{ "HadokenMachine", new Vector3(1.0f, 0.1f, 0f) },
		{ "Buttons", new Vector3(0f, -0.15f, -0.05f) },
		{ "LaserMachine", new Vector3(-1.0f, 0.82f, 0f) },
		{ "LaserGun", new Vector3(0f, -0.12f, -0.05f) },
		{ "Ball", new Vector3(1.25f, -0.7f, 0f) },
		{ "Hoop", new Vector3(1.2f, 0.5f, 0f) },
		{ "HoopTop", new Vector3(0f, 0.06f, 0f) },
		{ "HoopBottom", new Vector3(0f, -0.06f, 0f) },
		{ "Hatch", new Vector3(0f, -0.8f, -0.5f) },
		{ "Mech", new Vector3(0f, 0.75f, 0f) },
		{ "LeftGun", new Vector3(-0.3f, 0f, 0f) },
		{ "RightGun", new Vector3(0.3f, 0f, 0f) },
		{ "StandingCoffin", new Vector3(1.1f, -0.4f, 0f) },
		{ "ZombieHand", new Vector3(-0.8f, -0.7f, 0f) },
		{ "ZombieHold", new Vector3(0.3f, 0f, 0f) },
		// The hands rest below the floor, as ZombieHandScript.ZombieHandAttack puts them back.
		{ "ZombieHands", new Vector3(0f, -0.8f, 0f) },
		// The claws are the hands' fingertips, above their pivot, where a lunge swings them onto
		// the boss.
		{ "ZombieClaws", new Vector3(0f, 0.45f, 0f) },
		// The witch's home, where WitchAttackScript.ResetWitch puts her back.
		{ "Witch", new Vector3(3.0f, 3.0f, 1.357913f) },
		{ "Owl", new Vector3(-1.25f, 0.75f, 0f) },
		{ "Bat", new Vector3(-0.8f, 0.85f, 0f) },
		// The skeleton hand hides below the floor and rises by its moveDistance; its fingers fly
		// apart.
		{ "SkeletonHand", new Vector3(0.6f, -1.05f, 0f) },
		{ "Finger0", new Vector3(-0.06f, 0.1f, 0f) },
		{ "Finger1", new Vector3(0.06f, 0.1f, 0f) },
	};

	// Boxes of other sizes than a stage object's.
	private static Dictionary<string, Vector3> SIZES = new Dictionary<string, Vector3>
	{
		// The car, from its bumper to its door.
		{ "CarPrefab", new Vector3(1.1f, 0.5f, 1f) },
		{ "HoopTop", new Vector3(0.12f, 0.04f, 0.2f) },
		{ "HoopBottom", new Vector3(0.12f, 0.04f, 0.2f) },
		{ "ZombieClaws", new Vector3(0.3f, 0.3f, CONTACT_DEPTH) },
	};

	// Inspector values that the objects' code expects ("Class.field").
	private static Dictionary<string, object> VALUES = new Dictionary<string, object>
	{
		// The code's own example of the mumble: every 3 to 7 s.
		{ "HighSchoolStageScript.minMumbleTime", 3f },
		{ "HighSchoolStageScript.maxMumbleTime", 7f },
		{ "HighSchoolFrogJarScript.canSwipe", true },
		// The door opens with the key; the code lets it be clicked once it has been unlocked.
		{ "HighSchoolRightDoorScript.canClick", false },
		{ "HighSchoolKeyScript.canApplyStageObject", true },
		{ "HighSchoolVPScript.vpHitImageName", new string[] { "StageHighSchoolVPHit" } },
		{ "HighSchoolVPScript.vpHitSound", new AudioClip[1] },
		{ "PlaygroundPylonScript.canSwipe", true },
		{ "PlaygroundPylonScript.pylonMoveDuration", 1f },
		{ "PlaygroundSandScript.canSwipe", true },
		{ "PlaygroundIceCreamConeScript.maxIceCreamAmount", 3 },
		{ "WaypointMovingScript.moveSpeed", 1f },
		{ "HallwayKeyScript.canApplyStageObject", true },
		{ "HallwayBellScript.canApplyStageObject", true },
		{ "ArcadeBallStageObjectScript.canSwipe", true },
		// The stage's ball stays (the code keeps a ball whose destroyTime is 0).
		{ "ArcadeBallStageObjectScript.destroyTime", 0f },
		// The zombie hand's claws stay with the hand.
		{ "ZombieHandWeaponScript.destroyTime", 0f },
	};

	// The hallway's lockers: each marker makes one, all may hold the key, all but the nerd's locker
	// the bell (HallwayLockerScript needs 14 and 13 of them, and a nerd locker).
	public static int LOCKER_COUNT = 14;
	public static float LOCKER_SPACING = 0.2f;
	// The lockers stand behind the boss, their boxes reaching into his plane.
	public static Vector3 FIRST_LOCKER = new Vector3(-1.3f, -0.39f, 1.2f);

	// Where a stage's findable weapon part hides.
	private static Dictionary<string, Vector3> PART_POSITIONS = new Dictionary<string, Vector3>
	{
		{ "HighSchool", new Vector3(1.0f, 0.9f, 0f) },
		{ "Hallway", new Vector3(0.6f, 0.8f, 0f) },
		{ "Garage", new Vector3(1.3f, 0.7f, 0f) },
		{ "Arcade", new Vector3(-0.5f, 0.85f, 0f) },
		{ "HauntedHouse", new Vector3(-0.3f, 0.85f, 0f) },
		{ "Spaceship", new Vector3(1.2f, 0.45f, 0f) },
	};

	// The paths the objects fly along (iTweenPath), across the top of the view.
	private static Dictionary<string, Vector3[]> PATHS = new Dictionary<string, Vector3[]>
	{
		{ "BatPath1", new Vector3[] { Vector3.zero, Vector3.zero, new Vector3(0.6f, 0.6f, -0.5f), new Vector3(1f, 0.2f, -0.5f), new Vector3(0.4f, -0.2f, -0.5f), Vector3.zero, new Vector3(-0.8f, 0.85f, 0f) } },
		{ "WitchFlyPath", new Vector3[] { new Vector3(1.8f, 0.9f, 0f), new Vector3(0.8f, 0.6f, 0f), new Vector3(-0.2f, 0.7f, 0f), new Vector3(-1.2f, 0.6f, 0f), new Vector3(-1.8f, 0.9f, 0f) } },
	};

	// The whack-a-mole machine's holes (local to the machine), a little nearer the camera than
	// the machine, so that a tap on a mole picks the mole.
	private static Vector3[] MOLE_HOLES = { new Vector3(-0.12f, 0.1f, -0.1f), new Vector3(0.12f, 0.1f, -0.1f), new Vector3(0f, -0.12f, -0.1f) };

	// Classes whose code joins a body to their object: the object is a kinematic body (else the
	// engine would give it a falling one with the joint).
	private static List<string> HOLDERS = new List<string> { "HighSchoolCanScript", "HighSchoolRightSpeakerScript", "ArcadeHoopStageObjectScript", "ArcadeHadokenScript" };

	private static string[] CONTACT_MESSAGES = { "OnCollisionEnter", "OnCollisionStay", "OnCollisionExit", "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" };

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
				for (int i = 1; i < stageObject.Length; i++)
				{
					if (stageObject[i] != null)
					{
						added.Add(Carry(go, Placeholders.FindGameType(stageObject[i])));
					}
				}
			}
		}
		added.AddRange(AddFindableParts(iStage, stageName));
		if (stageName == "Hallway")
		{
			added.AddRange(AddLockerMarkers(iStage));
		}
		foreach (KeyValuePair<string, Vector3[]> path in PATHS)
		{
			if (!iTweenPath.paths.ContainsKey(path.Key.ToLower()))
			{
				iTweenPath.paths[path.Key.ToLower()] = new iTween.Path(path.Value);
			}
		}
		Place(iStage);
		// The parts that the names do not say first, then the parts the stage holds by name or
		// class, then the rest as the fields' names say.
		FitParts(iStage, stageScript);
		foreach (Component component in added)
		{
			Bind(iStage, component);
		}
		foreach (Component component in added)
		{
			Placeholders.FillFields(component);
		}
		// Every object that a touch, a coin or a body reaches gets a box, and each its place and
		// its inspector values.
		foreach (GameObject go in Collect(iStage))
		{
			foreach (WeaponScript weapon in go.GetComponents<WeaponScript>())
			{
				WeaponPrefabs.FillLevelsAndSounds(weapon);
			}
			Vector3 position;
			if (go != iStage && go.transform.root.GetComponent<WeaponScript>() == null && POSITIONS.TryGetValue(go.name, out position))
			{
				go.transform.localPosition = position;
			}
			SetValues(go);
			if (go.collider == null && (go.GetComponent<StageObjectScript>() != null || go.GetComponent<InsertCoinScript>() != null || HandlesContacts(go) != null))
			{
				AddBox(go);
			}
			foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
			{
				if (behaviour != null && HOLDERS.Contains(behaviour.GetType().Name) && go.rigidbody == null)
				{
					go.AddComponent<Rigidbody>().isKinematic = true;
				}
			}
		}
		FitFilledParts(iStage);
		return iStage;
	}

	// The stage's objects in their places, as POSITIONS says.
	private static void Place(GameObject iStage)
	{
		foreach (Transform t in iStage.GetComponentsInChildren<Transform>(true))
		{
			Vector3 position;
			if (t != iStage.transform && POSITIONS.TryGetValue(t.name, out position))
			{
				t.localPosition = position;
			}
		}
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

	// The class on the object, with what its code asks of its own GameObject (a collider is left
	// to the box that Dress gives it).
	private static Component Carry(GameObject iGameObject, System.Type iClass)
	{
		if (iClass == null)
		{
			return null;
		}
		foreach (System.Type type in Asked.ComponentsOf(iClass))
		{
			if (iGameObject.GetComponent(type) != null || !typeof(Component).IsAssignableFrom(type) || type == typeof(Collider) || type == typeof(BoxCollider))
			{
				continue;
			}
			if (!type.IsAbstract)
			{
				Placeholders.FillFields(iGameObject.AddComponent(type));
			}
		}
		Component component = iGameObject.AddComponent(iClass);
		// A weapon that the stage holds (the zombie's claws) stays where it is put.
		if (component is WeaponScript && iGameObject.rigidbody != null)
		{
			iGameObject.rigidbody.isKinematic = true;
		}
		return component;
	}

	// The stage's findable weapon parts (StageInfo.findableWeaponParts), each hidden on the stage as
	// a WeaponPartStageObjectScript.
	private static List<Component> AddFindableParts(GameObject iStage, string iStageName)
	{
		List<Component> parts = new List<Component>();
		if (!System.Enum.IsDefined(typeof(StageID), iStageName))
		{
			return parts;
		}
		Vector3 position;
		PART_POSITIONS.TryGetValue(iStageName, out position);
		foreach (WeaponPartID partID in GameModel.instance.GetStageInfo((StageID)System.Enum.Parse(typeof(StageID), iStageName)).findableWeaponParts)
		{
			GameObject part = MakeChild(iStage, "WeaponPart" + partID);
			part.transform.localPosition = position;
			WeaponPartStageObjectScript script = (WeaponPartStageObjectScript)Carry(part, typeof(WeaponPartStageObjectScript));
			script.weaponPartID = partID;
			parts.Add(script);
		}
		return parts;
	}

	private static List<Component> AddLockerMarkers(GameObject iStage)
	{
		List<Component> markers = new List<Component>();
		for (int i = 0; i < LOCKER_COUNT; i++)
		{
			GameObject go = MakeChild(iStage, "LockerMarker" + i);
			go.transform.localPosition = FIRST_LOCKER + new Vector3(LOCKER_SPACING * i, 0f, 0f);
			HallwayGenerateLockerScript marker = (HallwayGenerateLockerScript)Carry(go, typeof(HallwayGenerateLockerScript));
			marker.potentialKeyLocker = true;
			// The last locker is the nerd's, so that the nerd locker is known when the key is hidden.
			marker.generateNerd = i == LOCKER_COUNT - 1;
			marker.potentialBellLocker = !marker.generateNerd;
			markers.Add(marker);
		}
		return markers;
	}

	// A field still empty is bound to the stage's object that it names (a child of the owner
	// first), or to the stage's one object of its class.
	private static void Bind(GameObject iStage, Component iComponent)
	{
		if (iComponent == null)
		{
			return;
		}
		foreach (FieldInfo field in iComponent.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (field.GetValue(iComponent) as Object != null || (field.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(field.FieldType)))
			{
				continue;
			}
			string name = char.ToUpperInvariant(field.Name[0]) + field.Name.Substring(1);
			Transform named = FindNamed(iComponent.transform, name);
			if (named == null)
			{
				named = FindNamed(iStage.transform, name);
			}
			Object found = null;
			if (named != null)
			{
				found = field.FieldType == typeof(GameObject) ? (Object)named.gameObject : (field.FieldType == typeof(Transform) ? (Object)named : named.GetComponent(field.FieldType));
			}
			else if (field.FieldType.Assembly == typeof(StageScript).Assembly)
			{
				Component[] ofClass = iStage.GetComponentsInChildren(field.FieldType, true);
				found = ofClass.Length == 1 && ofClass[0] != iComponent ? ofClass[0] : null;
			}
			if (found != null)
			{
				field.SetValue(iComponent, found);
			}
		}
	}

	private static Transform FindNamed(Transform iRoot, string iName)
	{
		foreach (Transform t in iRoot.GetComponentsInChildren<Transform>(true))
		{
			if (t != iRoot && t.name == iName)
			{
				return t;
			}
		}
		return null;
	}

	// The stage's objects, and the prefabs their fields hold (not a weapon's manager).
	private static List<GameObject> Collect(GameObject iStage)
	{
		List<GameObject> found = new List<GameObject>();
		Collect(iStage, found, 0);
		return found;
	}

	private static void Collect(GameObject iRoot, List<GameObject> oFound, int iDepth)
	{
		List<GameObject> tree = new List<GameObject>();
		foreach (Transform t in iRoot.GetComponentsInChildren<Transform>(true))
		{
			if (!oFound.Contains(t.gameObject))
			{
				tree.Add(t.gameObject);
				oFound.Add(t.gameObject);
			}
		}
		if (iDepth >= Placeholders.MAX_DEPTH)
		{
			return;
		}
		foreach (GameObject go in tree)
		{
			foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
			{
				if (behaviour == null || behaviour.GetType().Assembly != typeof(StageScript).Assembly)
				{
					continue;
				}
				foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					GameObject prefab = ObjectOf(field.GetValue(behaviour) as Object);
					if (prefab != null && prefab.transform.parent == null && !oFound.Contains(prefab) && prefab.GetComponent<WeaponManager>() == null)
					{
						Collect(prefab, oFound, iDepth + 1);
					}
				}
			}
		}
	}

	private static void SetValues(GameObject iGameObject)
	{
		foreach (MonoBehaviour behaviour in iGameObject.GetComponents<MonoBehaviour>())
		{
			for (System.Type type = behaviour == null ? null : behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (KeyValuePair<string, object> value in VALUES)
				{
					if (value.Key.StartsWith(type.Name + "."))
					{
						FieldInfo field = behaviour.GetType().GetField(value.Key.Substring(type.Name.Length + 1));
						field.SetValue(behaviour, value.Value is System.Array ? ((System.Array)value.Value).Clone() : value.Value);
					}
				}
			}
		}
	}

	// The class of the object whose code handles contacts with bodies, if any.
	private static System.Type HandlesContacts(GameObject iGameObject)
	{
		foreach (MonoBehaviour behaviour in iGameObject.GetComponents<MonoBehaviour>())
		{
			foreach (string message in CONTACT_MESSAGES)
			{
				if (behaviour != null && !(behaviour is WeaponScript) && behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
				{
					return behaviour.GetType();
				}
			}
		}
		return null;
	}

	// A stage object's box; one that meets bodies reaches their plane, and is a trigger where its
	// code handles only triggers.
	private static BoxCollider AddBox(GameObject iGameObject)
	{
		BoxCollider box = iGameObject.AddComponent<BoxCollider>();
		Vector3 size;
		if (!SIZES.TryGetValue(iGameObject.name, out size))
		{
			size = OBJECT_SIZE;
		}
		System.Type contact = HandlesContacts(iGameObject);
		if (contact != null)
		{
			size.z = Mathf.Max(size.z, CONTACT_DEPTH);
			box.isTrigger = contact.GetMethod("OnCollisionEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null;
		}
		box.size = size;
		return box;
	}

	// What the stage objects' code takes from the scene and that their fields' names do not say.
	private static void FitParts(GameObject iStage, StageScript iStageScript)
	{
		HighSchoolAlarmScript alarm = iStage.GetComponentInChildren<HighSchoolAlarmScript>();
		HighSchoolChalkStickScript chalkStick = iStage.GetComponentInChildren<HighSchoolChalkStickScript>();
		if (alarm != null && chalkStick != null)
		{
			// The alarm's water washes the stage's chalk stick's dust away, and falls in drops.
			alarm.ChalkStickPrefab = chalkStick.gameObject;
			alarm.WaterPrefab = ((Component)Placeholders.Load("StageObjects/HighSchoolWaterPrefab", typeof(HighSchoolWaterScript))).gameObject;
			// The finger draws the stick itself.
			chalkStick.gameObject.AddComponent<DraggableObject>();
			chalkStick.dragger = chalkStick.gameObject;
		}
		HighSchoolStageScript highSchool = iStageScript as HighSchoolStageScript;
		if (highSchool != null)
		{
			// The right speaker shocks the boss, the left one hangs from its hinge in its container.
			highSchool.rightSpeaker = (HighSchoolSpeakerScript)Replace(iStage, highSchool.rightSpeaker, typeof(HighSchoolRightSpeakerScript));
			highSchool.leftSpeaker = (HighSchoolSpeakerScript)Replace(iStage, highSchool.leftSpeaker, typeof(HighSchoolLeftSpeakerScript));
			highSchool.leftSpeaker.transform.parent = highSchool.leftSpeakerContainer.transform;
			highSchool.leftSpeaker.transform.localPosition = Vector3.zero;
			highSchool.leftSpeaker.rigidbody.isKinematic = true;
			// Its ball is a stage object's size, in the weapons' plane.
			SphereCollider leftSpeakerBall = highSchool.leftSpeaker.GetComponent<SphereCollider>();
			leftSpeakerBall.radius = OBJECT_SIZE.x / 2f;
			leftSpeakerBall.center = new Vector3(0f, 0f, -CONTACT_DEPTH / 2f);
			highSchool.rightKey.GetComponent<HighSchoolKeyScript>().rightDoorPrefab = iStage.transform.Find("RightDoor").gameObject;
		}

		PlaygroundSwingTireScript tire = iStage.GetComponentInChildren<PlaygroundSwingTireScript>();
		if (tire != null)
		{
			// The tire hangs from the swing's hinge, turning about the swing's top.
			GameObject swing = tire.transform.parent.gameObject;
			HingeJoint hinge = swing.GetComponent<HingeJoint>();
			if (hinge == null)
			{
				hinge = swing.AddComponent<HingeJoint>();
			}
			swing.rigidbody.isKinematic = true;
			hinge.axis = Vector3.forward;
			hinge.connectedBody = tire.rigidbody;
			tire.rigidbody.drag = 1f;
		}
		PlaygroundTruckScript truck = iStage.GetComponentInChildren<PlaygroundTruckScript>();
		if (truck != null)
		{
			truck.GetComponentInChildren<PlaygroundIceCreamConeScript>().iceCreamWeaponManagerPrefab = (GameObject)Placeholders.Load("Weapons/PlaygroundIceCreamWeaponManagerPrefab", null);
			WaypointMovingScript waypoints = truck.GetComponent<WaypointMovingScript>();
			waypoints.waypoints = new Transform[] { iStage.transform.Find("TruckWaypoint0"), iStage.transform.Find("TruckWaypoint1") };
			iStage.GetComponentInChildren<PlaygroundPylonScript>().truckScriptGO = truck.gameObject;
		}
		PlaygroundSeesawScript seesaw = iStage.GetComponentInChildren<PlaygroundSeesawScript>();
		WeaponPartStageObjectScript part = iStage.GetComponentInChildren<WeaponPartStageObjectScript>();
		if (seesaw != null && part != null)
		{
			// The playground's part hides behind the seesaw and comes in front of it while the seesaw
			// is up.
			seesaw.weaponPartUnderSeesaw = part.gameObject;
			part.transform.localPosition = seesaw.transform.localPosition + new Vector3(0f, 0f, 0.95f);
		}
		PlaygroundBucketScript bucket = iStage.GetComponentInChildren<PlaygroundBucketScript>();
		if (bucket != null)
		{
			bucket.sandPrefab = ((Component)Placeholders.Load("StageObjects/SandPrefab", typeof(PlaygroundSandScript))).gameObject;
		}
		PlaygroundPoopMakerScript poopMaker = iStage.GetComponentInChildren<PlaygroundPoopMakerScript>();
		if (poopMaker != null)
		{
			poopMaker.poop = ((Component)Placeholders.Load("StageObjects/PoopPrefab", typeof(PlaygroundPoopScript))).gameObject;
		}

		HallwayWaterFountainScript fountain = iStage.GetComponentInChildren<HallwayWaterFountainScript>();
		if (fountain != null)
		{
			// The fountain fires the water gun.
			fountain.waterGun = (GameObject)Placeholders.Load("Weapons/WaterGunWeaponManagerPrefab", null);
		}
		Transform bellTop = iStage.transform.Find("StageHighschoolBell/StageHighschoolBellTop");
		if (bellTop != null)
		{
			bellTop.gameObject.AddComponent<ParticleEmitter>();
		}
		foreach (HallwayGenerateLockerScript marker in iStage.GetComponentsInChildren<HallwayGenerateLockerScript>())
		{
			// The marker hands its locker to the stage.
			marker.stage = iStage;
			marker.lockerToGenerate = ((Component)Placeholders.Load("StageObjects/LockerPrefab", typeof(HallwayLockerScript))).gameObject;
			// A grenade thrown into the nerd's locker blows it up.
			marker.lockerToGenerate.GetComponent<HallwayLockerScript>().grenadeGO = WeaponPrefab("Grenade");
			// A locker's box, as Unlock sets it for the closed locker: a trigger that the boss's
			// parts swing the door with.
			BoxCollider box = marker.lockerToGenerate.GetComponent<BoxCollider>();
			box.size = new Vector3(0.2f, 0.82f, 3.42f);
			box.isTrigger = true;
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
				// Its box is its head, 0.3 below its pivot, where it lands on the mole; the code
				// moves it, on a kinematic body.
				((BoxCollider)hammer.collider).center = new Vector3(0f, -0.3f, 0f);
				hammer.gameObject.AddComponent<Rigidbody>().isKinematic = true;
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
		ArcadeBallStageObjectScript ball = iStage.GetComponentInChildren<ArcadeBallStageObjectScript>();
		if (ball != null)
		{
			// The ball is a body that bounces off the walls, and passes through the hoop's triggers.
			ball.ball = ball.gameObject;
			ball.gameObject.AddComponent<Rigidbody>();
			ball.gameObject.AddComponent<SphereCollider>().radius = 0.06f;
			foreach (string name in new string[] { "Hoop/HoopTop", "Hoop/HoopBottom" })
			{
				GameObject hoopPart = iStage.transform.Find(name).gameObject;
				hoopPart.AddComponent<BoxCollider>().size = SIZES[hoopPart.name];
				hoopPart.collider.isTrigger = true;
			}
		}
		ArcadeLaserGunStageObjectScript laserGun = iStage.GetComponentInChildren<ArcadeLaserGunStageObjectScript>();
		if (laserGun != null)
		{
			laserGun.laserCollidePrefab = ((Component)Placeholders.Load("StageObjects/LaserCollidePrefab", typeof(ArcadeLaserGunBeamColliderScript))).gameObject;
			// The beam's shots fly straight.
			laserGun.laserCollidePrefab.AddComponent<Rigidbody>().useGravity = false;
		}

		WitchAttackScript witch = iStage.GetComponentInChildren<WitchAttackScript>();
		if (witch != null)
		{
			// The witch throws and drops the haunted house's weapons.
			witch.throwables = new GameObject[] { WeaponPrefab("HalloweenSkull") };
			witch.droppables = new GameObject[] { WeaponPrefab("PumpkinGrenade") };
		}
		OwlAttackScript owl = iStage.GetComponentInChildren<OwlAttackScript>();
		if (owl != null)
		{
			owl.sonicBoom = ((Component)Placeholders.Load("StageObjects/SonicBoomPrefab", typeof(Rigidbody))).gameObject;
			owl.sonicBoom.rigidbody.useGravity = false;
			owl.sonicBoom.AddComponent<BoxCollider>().size = new Vector3(OBJECT_SIZE.x, OBJECT_SIZE.y, CONTACT_DEPTH);
		}
		SkeletonHandScript skeletonHand = iStage.GetComponentInChildren<SkeletonHandScript>();
		if (skeletonHand != null)
		{
			// Its fingers point up and to the left, at the boss, and fly off as arrows.
			skeletonHand.fingers = new GameObject[] { MakeChild(skeletonHand.gameObject, "Finger0"), MakeChild(skeletonHand.gameObject, "Finger1") };
			foreach (GameObject finger in skeletonHand.fingers)
			{
				finger.transform.localRotation = Quaternion.Euler(0f, 0f, 60f);
			}
			skeletonHand.fingerMissilePrefab = WeaponPrefab("Crossbow");
		}
		SpaceshipMechScript mech = iStage.GetComponentInChildren<SpaceshipMechScript>();
		if (mech != null)
		{
			mech.MissilePrefab = WeaponPrefab("RPG");
			// The guns show only while they fire.
			mech.transform.Find("LeftGun").gameObject.SetActive(false);
			mech.transform.Find("RightGun").gameObject.SetActive(false);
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

	// The object's class replaced by the subclass it carries, its parts kept.
	private static Component Replace(GameObject iStage, Component iComponent, System.Type iClass)
	{
		GameObject go = iComponent.gameObject;
		Object.DestroyImmediate(iComponent);
		Component component = Carry(go, iClass);
		Bind(iStage, component);
		Placeholders.FillFields(component);
		return component;
	}

	// The weapon that a weapon's manager throws, with its levels.
	private static GameObject WeaponPrefab(string iWeaponName)
	{
		return ((GameObject)Placeholders.Load("Weapons/" + iWeaponName + "WeaponManagerPrefab", null)).GetComponent<WeaponManager>().weaponPrefab;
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

		ZombieHandScript zombie = iStage.GetComponentInChildren<ZombieHandScript>();
		if (zombie != null)
		{
			// The claws pass through the boss.
			zombie.zombieClaws.AddComponent<BoxCollider>().size = SIZES[zombie.zombieClaws.name];
			zombie.zombieClaws.collider.isTrigger = true;
		}

		ArcadeLaserGunStageObjectScript laserGun = iStage.GetComponentInChildren<ArcadeLaserGunStageObjectScript>();
		if (laserGun != null)
		{
			// The laser's shots leave from the end of its barrel (along its x, which it turns to its
			// aim), clear of the gun's and the machine's boxes.
			laserGun.muzzle.localPosition = new Vector3(0.35f, 0f, 0f);
		}

		GarageStageScript garage = iStage.GetComponent<GarageStageScript>();
		if (garage != null)
		{
			// The car is hit by weapons and drops on the boss, and lets taps through to the weapons.
			((BoxCollider)garage.carPrefab.collider).center = new Vector3(0.15f, 0.05f, 0f);
			garage.carPrefab.layer = GHConst.LAYER_NON_TOUCHABLE;
			GarageCarScript car = garage.carPrefab.GetComponent<GarageCarScript>();
			// The headlights hang from their joints once broken.
			MakeChild(car.LeftHeadLight, "Joint").AddComponent<ConfigurableJoint>();
			MakeChild(car.RightHeadLight, "Joint").AddComponent<ConfigurableJoint>();
			// The parts sit on the car until the damage lets them go; the bumper hangs from the
			// hood's joint once loose.
			foreach (Rigidbody part in garage.carPrefab.GetComponentsInChildren<Rigidbody>(true))
			{
				part.isKinematic = true;
			}
			car.Bumper.GetComponent<FixedJoint>().connectedBody = car.HoodJoint.rigidbody;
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
