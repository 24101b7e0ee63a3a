using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

/// <summary>
/// Blank stand-ins (no art) for what the scene and the Resources folder would hold: each carries
/// the project's own component that the field's type or the path's name asks for.
/// </summary>
public static class Placeholders
{
	// Placeholders made for the fields of placeholders stop at this depth.
	public static int MAX_DEPTH = 3;

	// A button's collider: some 32 pixels on the HUD camera's 320.
	public static Vector3 BUTTON_SIZE = new Vector3(0.2f, 0.2f, 0.2f);

	// Weapons that no file names get their family's classes, as WeaponManagerHandler's hints group
	// them (manager, script; null: the class that the weapon's name finds).
	private static Dictionary<string, string[]> WEAPON_FAMILIES = new Dictionary<string, string[]>
	{
		{ "Pen", new string[] { null, "DartWeaponScript" } },
		{ "AK47", new string[] { "GunWeaponManager", "GunWeaponScript" } },
		{ "Aug", new string[] { "GunWeaponManager", "GunWeaponScript" } },
		{ "Bazooka", new string[] { "GunWeaponManager", "GunWeaponScript" } },
		{ "BB", new string[] { "GunWeaponManager", "BBGunWeaponScript" } },
		{ "Famas", new string[] { "GunWeaponManager", "GunWeaponScript" } },
		{ "M4", new string[] { "GunWeaponManager", "GunWeaponScript" } },
		{ "Magnum", new string[] { "GunWeaponManager", "GunWeaponScript" } },
		{ "MP5", new string[] { "GunWeaponManager", "GunWeaponScript" } },
		{ "P90", new string[] { "GunWeaponManager", "GunWeaponScript" } },
		{ "Uzi", new string[] { "GunWeaponManager", "GunWeaponScript" } },
		{ "PaintballGun", new string[] { "FPSWeaponManager", null } },
		{ "PepperSpray", new string[] { "SlashWeaponManager", null } },
		{ "SmashHammer", new string[] { "SlashWeaponManager", null } },
		{ "FruitNinja", new string[] { "SlashWeaponManager", null } },
		{ "Mortar", new string[] { "CannonWeaponManager", null } },
		{ "BladesOfChaos", new string[] { null, "BladeOfChaosWeaponScript" } },
		{ "Spikie", new string[] { null, "MeleeWeaponScript" } },
		{ "GrappleRoundsaw", new string[] { null, "GrappleChainsawWeaponScript" } },
		{ "Shuriken", new string[] { null, "ShurikenSlashWeaponScript" } },
	};

	// Weapon IDs that no weapon has: Resources holds no manager for them.
	private static List<string> NO_MANAGERS = new List<string> { "Undefined", "None" };

	// Weapon IDs that name no weapon: a manager with no weapon script.
	private static List<string> NOT_WEAPONS = new List<string> { "Hand" };

	// Fields whose names do not name what they carry: the classes their placeholders carry (a
	// "Class.field" key before a bare field name, for that class and its subclasses).
	private static Dictionary<string, string[]> FIELD_CLASSES = new Dictionary<string, string[]>
	{
		{ "gameDropItemPrefab", new string[] { "StageDropItemWeaponPartScript", "AutoDestroyObject" } },
		{ "bubblePrefab", new string[] { "BubbleScript", "BoxCollider" } },
		{ "bossBulletHolePrefab", new string[] { "BulletHoleWeaponScript" } },
		{ "iceBlockPrefab", new string[] { } },
		{ "prefabWorkshopPanel", new string[] { "WorkshopHandler" } },
		{ "prefabLevelUpPanel", new string[] { "LevelUpPanelScript", "PanelScript" } },
		{ "loadingWindow", new string[] { "LoadingScreenScript" } },
		{ "constructionPanel", new string[] { "MapStagePanelScript" } },
		{ "constructingPrefab", new string[] { "ConstructionIconScript" } },
		{ "CupidWeaponScript.arrowGO", new string[] { "CupidArrowWeaponScript" } },
		{ "MultiRocketWeaponScript.MissilePrefab", new string[] { "MultiRocketBulletScript" } },
		{ "TubeManWeaponScript.leftArm", new string[] { "TubeManArmWeaponScript" } },
		{ "TubeManWeaponScript.rightArm", new string[] { "TubeManArmWeaponScript" } },
		{ "UFOWeaponScript.beamPrefab", new string[] { "UFOBeamWeaponScript" } },
		{ "UFOWeaponScript.blackHolePrefab", new string[] { "UFOBlackHolePSScript" } },
		{ "CerebralBoreFPSWeaponScript.sideCerebralBore", new string[] { "CerebralBoreSidewaysScript" } },
		{ "LightBulbsWeaponScript.brokenLights", new string[] { "BrokenLightBulbWeaponScript" } },
		{ "SpinningTurretWeaponScript.prefabToShoot", new string[] { "SpinningTurretBulletWeaponScript" } },
		{ "SharkWeaponScript.sharkPrefab", new string[] { "SharkAttackWeaponScript" } },
		{ "MortarWeaponScript.prefabToShoot", new string[] { "MortarBallWeaponScript" } },
		{ "MortarBallWeaponScript.mortarBreaksIntoPrefab", new string[] { "MortarBallJuniorWeaponScript" } },
		{ "ShurikenWeaponManagerScript.prefabToSpawn", new string[] { "ShurikenWeaponScript" } },
		{ "AutoTurretWeaponScript.prefabToShoot", new string[] { "WeaponScript" } },
		{ "CannonWeaponScript.prefabToShoot", new string[] { "WeaponScript" } },
		{ "TankWeaponScript.prefabToShoot", new string[] { "WeaponScript" } },
		{ "BlunderbussWeaponScript.BlunderMissile", new string[] { "WeaponScript" } },
	};

	// Fields that the prefab leaves empty ("Class.field"): BGE's and the pumpkin bags' Start take
	// every child for a bone, so they have no slashing effect to parent under them; the
	// blunderbuss's manager holds the blunderbuss it makes, the spinning turret the manager that
	// makes it, its bullets the turret that fires them, a water shot the manager that loads it hot.
	private static List<string> EMPTY_FIELDS = new List<string> { "BGEWeaponScript.slashingEffect", "PumpkinBGEWeaponScript.slashingEffect", "BlunderBussWeaponManagerScript.Blunderbuss", "SpinningTurretWeaponScript.manager", "SpinningTurretBulletWeaponScript.parentScript", "WaterGunWeaponScript.WaterGunManager" };

	// Fields whose object the game finds by a scene name that the field's name does not give.
	private static Dictionary<string, string> SCENE_NAMES = new Dictionary<string, string>
	{
		{ "buildNowButton", "Build Now Button" },
	};

	// Fields that hold a prefab although their names do not say so.
	private static List<string> PREFAB_FIELDS = new List<string> { "constructionPanel", "loadingWindow" };

	// Prefabs whose class sits so many levels below the root (it destroys its
	// transform.parent.parent.parent).
	private static Dictionary<string, int> NESTING = new Dictionary<string, int>
	{
		{ "unavailablePanelPrefab", 3 },
	};

	// Classes that find their parts among their children, one a value of an enum: the class, the
	// enum, the children's name before the value and the class each child carries (a button, in a
	// row in front of the owner, pointing back at it).
	private static string[][] PARTS_BY_ENUM =
	{
		new string[] { "MapPanel", "StageID", "Stage", "MapStageScript" },
		new string[] { "CustomBossImageCropperScript", "CustomBossButtonScript+ButtonType", "", "CustomBossButtonScript" },
	};

	// Arrays that the inspector leaves empty unless named here: the length the scene gives them.
	private static Dictionary<string, int> ARRAY_LENGTHS = new Dictionary<string, int>
	{
		{ "fnKillCounters", 8 },
		{ "hitCounters", 3 },
		{ "rewardLabel", 2 },
		{ "rewardIcon", 2 },
		{ "colours", 1 },
	};

	// Classes that only the scene or the game's own code makes: a field of one is bound to that
	// object or left empty, never given a placeholder.
	public static List<string> NEVER_PLACEHOLDERS = new List<string> { "GameModel", "PlayScene", "HUD", "BossScript" };

	private static string WORD_BOUNDARY = "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])";

	private static Assembly gameAssembly;
	private static List<System.Type> gameComponentTypes;
	private static Dictionary<GameObject, int> depthOf = new Dictionary<GameObject, int>();
	private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
	private static List<GameObject> sceneRoots = new List<GameObject>();
	private static Dictionary<System.Type, List<FieldInfo>> fieldsOf = new Dictionary<System.Type, List<FieldInfo>>();
	private static HashSet<GameObject> assets = new HashSet<GameObject>();

	public static void Init()
	{
		gameAssembly = typeof(GHConst).Assembly;
		gameComponentTypes = new List<System.Type>();
		foreach (System.Type type in gameAssembly.GetTypes())
		{
			if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericTypeDefinition)
			{
				gameComponentTypes.Add(type);
			}
		}
		// Shortest names first, so that every search below picks the plainest class.
		gameComponentTypes.Sort((a, b) => a.Name.Length != b.Name.Length ? a.Name.Length - b.Name.Length : string.CompareOrdinal(a.Name, b.Name));
		depthOf.Clear();
		loaded.Clear();
		sceneRoots.Clear();
		assets.Clear();
	}

	public static void AddSceneRoot(GameObject iGameObject)
	{
		sceneRoots.Add(iGameObject);
	}

	public static System.Type FindGameType(string iName)
	{
		foreach (System.Type type in gameComponentTypes)
		{
			if (type.Name == iName)
			{
				return type;
			}
		}
		return gameAssembly.GetType(iName);
	}

	private static System.Type FindAnyType(string iName)
	{
		System.Type type = FindGameType(iName);
		if (type == null)
		{
			type = typeof(GameObject).Assembly.GetType(iName);
		}
		return type != null ? type : typeof(GameObject).Assembly.GetType("UnityEngine." + iName);
	}

	// Resources.Load: one placeholder a path, made on first request.
	public static Object Load(string iPath, System.Type iType)
	{
		string key = iPath + "|" + (iType == null ? string.Empty : iType.Name);
		Object asset;
		if (loaded.TryGetValue(key, out asset) && asset != null)
		{
			return asset;
		}
		string name = iPath.Substring(iPath.LastIndexOf('/') + 1);
		if (iType != null && iType != typeof(Object) && iType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(iType))
		{
			asset = MakePlainAsset(iType, name);
		}
		else if (iPath.StartsWith("Audio/"))
		{
			asset = MakePlainAsset(typeof(AudioClip), name);
		}
		else if (iPath.StartsWith("Weapons/") && name.EndsWith("WeaponManagerPrefab"))
		{
			string weaponName = name.Substring(0, name.Length - "WeaponManagerPrefab".Length);
			asset = NO_MANAGERS.Contains(weaponName) ? null : MakeWeaponManagerAsset(weaponName);
		}
		else if (iPath.StartsWith("Stages/Stage"))
		{
			System.Type stageType = FindGameType(name.Substring("Stage".Length) + "StageScript");
			asset = StagePrefabs.Dress(MakePrefab(name, stageType != null ? stageType : FindGameType("StageScript"), 0));
		}
		else if (iType != null && typeof(Component).IsAssignableFrom(iType))
		{
			System.Type componentType = FindComponentType(name, iType, true);
			asset = MakePrefab(name, componentType != null || iType.IsAbstract ? componentType : iType, 0).GetComponent(iType);
		}
		else
		{
			// What the HUD folder holds is on the HUD's layer, its parts too, drawn by the HUD camera.
			GameObject prefab = CreateAsset(name, 0);
			prefab.layer = iPath.StartsWith("HUD/") ? GHConst.LAYER_HUD : 0;
			Dress(prefab, FindComponentType(name, typeof(MonoBehaviour), true), name);
			asset = prefab;
		}
		loaded[key] = asset;
		return asset;
	}

	// The weapon's manager and, as its weaponPrefab, an asset carrying the weapon's script.
	private static GameObject MakeWeaponManagerAsset(string iWeaponName)
	{
		System.Type weaponManager = FindGameType("WeaponManager");
		string[] family;
		WEAPON_FAMILIES.TryGetValue(iWeaponName, out family);
		System.Type managerType = family != null && family[0] != null ? FindGameType(family[0]) : FindWeaponType(iWeaponName, weaponManager, "weaponmanager");
		System.Type scriptType = family != null && family[1] != null ? FindGameType(family[1]) : null;
		if (managerType == null)
		{
			managerType = weaponManager;
		}
		bool noWeapon = NOT_WEAPONS.Contains(iWeaponName);
		if (scriptType == null && !noWeapon)
		{
			scriptType = FindWeaponType(iWeaponName, FindGameType("WeaponScript"), "weaponscript");
		}
		// Else the script of the manager's family: GunWeaponManager's is GunWeaponScript, and
		// WeaponManager's WeaponScript.
		for (System.Type type = managerType; scriptType == null && !noWeapon && type != null && type != typeof(MonoBehaviour); type = type.BaseType)
		{
			scriptType = FindGameType(type.Name.Replace("WeaponManager", "WeaponScript"));
		}
		// The weapon's script carries its WeaponID; the weapon is a small body with a collider even
		// with no script.
		GameObject weaponPrefab = MakePrefab(iWeaponName + "Prefab", scriptType, 1);
		if (scriptType != null && System.Enum.IsDefined(typeof(WeaponID), iWeaponName))
		{
			SetField(weaponPrefab.GetComponent(scriptType), "weaponID", System.Enum.Parse(typeof(WeaponID), iWeaponName));
		}
		if (weaponPrefab.rigidbody == null)
		{
			weaponPrefab.AddComponent<Rigidbody>();
		}
		if (weaponPrefab.collider == null)
		{
			weaponPrefab.AddComponent<SphereCollider>().radius = 0.05f;
		}
		GameObject manager = CreateAsset(iWeaponName + "WeaponManagerPrefab", 0);
		AddAsked(manager, managerType, 0);
		Component managerComponent = manager.AddComponent(managerType);
		SetField(managerComponent, "weaponPrefab", weaponPrefab);
		SetField(managerComponent, "weaponPrefabs", new GameObject[] { weaponPrefab });
		FillFields(managerComponent);
		WeaponPrefabs.Dress(iWeaponName, manager);
		return manager;
	}

	// A weapon's class: its name is the weapon's name (a trailing number or plural dropped) and the
	// family word, else begins with the weapon's name and holds that word, else begins with the
	// weapon's name; never a class that a longer weapon's name begins.
	private static System.Type FindWeaponType(string iWeaponName, System.Type iBase, string iWord)
	{
		if (iBase == null)
		{
			return null;
		}
		string weaponName = iWeaponName.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9').ToLowerInvariant();
		string[] names = { iWeaponName.ToLowerInvariant(), weaponName, weaponName.TrimEnd('s'), Regex.Replace(weaponName, "ves$", "fe") };
		List<System.Type> candidates = gameComponentTypes.FindAll(t => iBase.IsAssignableFrom(t) && !IsOtherWeapons(t, iWeaponName));
		foreach (string name in names)
		{
			System.Type found = candidates.Find(t => t.Name.ToLowerInvariant() == name + iWord || t.Name.ToLowerInvariant() == name + iWord + "script" || t.Name.ToLowerInvariant() == name + iWord + "prefab");
			if (found != null)
			{
				return found;
			}
		}
		if (weaponName.Length < 3)
		{
			return null;
		}
		foreach (string name in names)
		{
			System.Type found = candidates.Find(t => t.Name.ToLowerInvariant().StartsWith(name) && t.Name.ToLowerInvariant().Substring(name.Length).Contains(iWord));
			if (found != null)
			{
				return found;
			}
		}
		return candidates.Find(t => t.Name.ToLowerInvariant().StartsWith(weaponName));
	}

	private static bool IsOtherWeapons(System.Type iType, string iWeaponName)
	{
		foreach (string name in System.Enum.GetNames(typeof(WeaponID)))
		{
			if (name.Length > iWeaponName.Length && name.StartsWith(iWeaponName) && iType.Name.StartsWith(name, System.StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
		}
		return false;
	}

	// The project's component whose name the path or field names: exactly (with or without
	// "Script"), then, if iLoose, one that begins with the name, one that shares its first and
	// last word, or one that ends with its last words.
	public static System.Type FindComponentType(string iName, System.Type iBase, bool iLoose)
	{
		string name = Regex.Replace(iName.Replace("(Clone)", string.Empty), "[Pp]refab", string.Empty);
		name = Regex.Replace(name, "[0-9]+$", string.Empty).Trim();
		if (name.Length == 0)
		{
			return null;
		}
		name = char.ToUpperInvariant(name[0]) + name.Substring(1);
		List<System.Type> candidates = gameComponentTypes.FindAll(t => iBase.IsAssignableFrom(t));
		System.Type found = candidates.Find(t => string.Equals(t.Name, name, System.StringComparison.OrdinalIgnoreCase) || string.Equals(t.Name, name + "Script", System.StringComparison.OrdinalIgnoreCase));
		if (found != null || !iLoose)
		{
			return found;
		}
		// A guess never gives a class that the scene or a path places: a handler, a manager or
		// a stage.
		candidates.RemoveAll(t => NEVER_PLACEHOLDERS.Contains(t.Name) || t.Name.EndsWith("Handler") || t.Name.Contains("Manager") || IsA(t, "StageScript"));
		found = candidates.Find(t => t.Name.StartsWith(name, System.StringComparison.OrdinalIgnoreCase));
		if (found != null)
		{
			return found;
		}
		string[] words = Regex.Split(name, WORD_BOUNDARY);
		if (words.Length > 1)
		{
			found = candidates.Find(t => t.Name.StartsWith(words[0]) && StripScript(t.Name).EndsWith(words[words.Length - 1]));
			if (found != null)
			{
				return found;
			}
		}
		// A suffix of one word names a class only by itself (Panel: PanelScript), unless the name
		// is that one word (Locker: HallwayLockerScript).
		for (int i = 0; i < words.Length; i++)
		{
			string suffix = string.Join(string.Empty, words, i, words.Length - i);
			found = candidates.Find(t => StripScript(t.Name) == suffix);
			if (found == null && (i < words.Length - 1 || words.Length == 1))
			{
				found = candidates.Find(t => StripScript(t.Name).EndsWith(suffix));
			}
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	private static bool IsA(System.Type iType, string iBase)
	{
		for (System.Type type = iType; type != null; type = type.BaseType)
		{
			if (type.Name == iBase)
			{
				return true;
			}
		}
		return false;
	}

	private static string StripScript(string iName)
	{
		return iName.EndsWith("Script") ? iName.Substring(0, iName.Length - "Script".Length) : iName;
	}

	// A prefab (not in the scene) carrying iType, its fields filled.
	private static GameObject MakePrefab(string iName, System.Type iType, int iDepth)
	{
		GameObject asset = CreateAsset(iName, iDepth);
		Dress(asset, iType, iName);
		return asset;
	}

	private static GameObject CreateAsset(string iName, int iDepth)
	{
		GameObject asset = EngineHost.CreateAsset(iName);
		assets.Add(asset);
		depthOf[asset] = iDepth;
		return asset;
	}

	private static Object MakePlainAsset(System.Type iType, string iName)
	{
		if (iType.IsAbstract || iType.GetConstructor(System.Type.EmptyTypes) == null)
		{
			return null;
		}
		Object asset = (Object)System.Activator.CreateInstance(iType);
		asset.name = iName;
		return asset;
	}

	// EngineHost.BeforeAwake: fill the inspector references that no asset filled.
	public static void BeforeAwake(MonoBehaviour iBehaviour)
	{
		FillFields(iBehaviour);
		HudPrefabs.Dress(iBehaviour);
		WorkshopPrefabs.Dress(iBehaviour);
		BossPrefabs.Dress(iBehaviour);
	}

	public static void FillFields(Component iComponent)
	{
		if (iComponent == null || iComponent.GetType().Assembly != gameAssembly)
		{
			return;
		}
		GameObject owner = iComponent.gameObject;
		int depth = DepthOf(owner);
		bool canMake = depth < MAX_DEPTH;
		foreach (FieldInfo field in InspectorFields(iComponent.GetType()))
		{
			if (IsEmptyField(iComponent.GetType(), field.Name))
			{
				continue;
			}
			object value = field.GetValue(iComponent);
			System.Type elementType = field.FieldType.IsArray ? field.FieldType.GetElementType() : null;
			if (elementType != null && typeof(Object).IsAssignableFrom(elementType))
			{
				System.Array array = (System.Array)value;
				if (array == null)
				{
					int length;
					ARRAY_LENGTHS.TryGetValue(field.Name, out length);
					array = System.Array.CreateInstance(elementType, length);
					field.SetValue(iComponent, array);
				}
				for (int i = 0; i < array.Length; i++)
				{
					if (canMake && (array.GetValue(i) as Object) == null)
					{
						array.SetValue(MakeFor(owner, iComponent.GetType(), field.Name, field.Name + i, elementType, depth, i), i);
					}
				}
			}
			else if (typeof(Object).IsAssignableFrom(field.FieldType))
			{
				if (canMake && (value as Object) == null)
				{
					Object made = MakeFor(owner, iComponent.GetType(), field.Name, field.Name, field.FieldType, depth, -1);
					if (made != null)
					{
						field.SetValue(iComponent, made);
					}
				}
			}
			else if (value == null)
			{
				// As the engine's serializer leaves them: an empty string, array or list.
				if (field.FieldType == typeof(string))
				{
					field.SetValue(iComponent, string.Empty);
				}
				else if (elementType != null)
				{
					int length;
					ARRAY_LENGTHS.TryGetValue(field.Name, out length);
					field.SetValue(iComponent, System.Array.CreateInstance(elementType, length));
				}
				else
				{
					field.SetValue(iComponent, System.Activator.CreateInstance(field.FieldType));
				}
			}
		}
	}

	private static bool IsEmptyField(System.Type iClass, string iField)
	{
		for (System.Type type = iClass; type != null; type = type.BaseType)
		{
			if (EMPTY_FIELDS.Contains(type.Name + "." + iField))
			{
				return true;
			}
		}
		return false;
	}

	// The fields of the project's classes that hold engine objects and that the inspector sets.
	private static List<FieldInfo> InspectorFields(System.Type iType)
	{
		List<FieldInfo> fields;
		if (fieldsOf.TryGetValue(iType, out fields))
		{
			return fields;
		}
		fields = new List<FieldInfo>();
		for (System.Type type = iType; type != null && type.Assembly == gameAssembly; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				System.Type valueType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
				bool isList = field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>);
				if (IsInspectorField(field) && (typeof(Object).IsAssignableFrom(valueType) || field.FieldType == typeof(string) || field.FieldType.IsArray || isList))
				{
					fields.Add(field);
				}
			}
		}
		fieldsOf[iType] = fields;
		return fields;
	}

	private static bool IsInspectorField(FieldInfo iField)
	{
		if (iField.IsStatic || iField.IsInitOnly || iField.IsLiteral || iField.IsDefined(typeof(System.NonSerializedAttribute), false))
		{
			return false;
		}
		return iField.IsPublic || iField.IsDefined(typeof(SerializeField), false);
	}

	private static int DepthOf(GameObject iGameObject)
	{
		int depth;
		for (Transform t = iGameObject.transform; t != null; t = t.parent)
		{
			if (depthOf.TryGetValue(t.gameObject, out depth))
			{
				return depth;
			}
		}
		return 0;
	}

	// The value for one field: a scene object of that name, an asset for a prefab, a child of the
	// owner named after the field (carrying what the owner's code asks of it), or a plain
	// instance.
	private static Object MakeFor(GameObject iOwner, System.Type iOwnerClass, string iFieldName, string iName, System.Type iType, int iDepth, int iIndex)
	{
		bool isPrefab = iFieldName.ToLowerInvariant().Contains("prefab") || PREFAB_FIELDS.Contains(iFieldName);
		string childName;
		if (!SCENE_NAMES.TryGetValue(iName, out childName))
		{
			childName = char.ToUpperInvariant(iName[0]) + iName.Substring(1);
		}
		if (iType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(iType))
		{
			return MakePlainAsset(iType, childName);
		}
		if (!isPrefab)
		{
			Object inScene = FindInScene(childName, iType);
			// A part of a panel points back at the panel that holds it.
			for (Transform up = iOwner.transform.parent; inScene == null && up != null && iType.Assembly == gameAssembly; up = up.parent)
			{
				inScene = up.GetComponent(iType);
			}
			if (inScene == null && iType.Assembly == gameAssembly)
			{
				inScene = FindOnlyOne(iType);
			}
			if (inScene != null)
			{
				return inScene;
			}
		}
		System.Type componentType = iType;
		string[] classes = null;
		for (System.Type type = iOwnerClass; type != null && classes == null; type = type.BaseType)
		{
			FIELD_CLASSES.TryGetValue(type.Name + "." + iFieldName, out classes);
		}
		if (classes != null || FIELD_CLASSES.TryGetValue(iFieldName, out classes))
		{
			componentType = classes.Length > 0 ? FindAnyType(classes[0]) : null;
		}
		else if (iType == typeof(GameObject) || iType == typeof(Transform))
		{
			componentType = FindComponentType(iFieldName, typeof(MonoBehaviour), isPrefab);
		}
		else if (componentType.IsAbstract)
		{
			componentType = FindConcrete(iFieldName, iType);
			if (componentType == null)
			{
				return null;
			}
		}
		if (!isPrefab && componentType != null && NEVER_PLACEHOLDERS.Contains(componentType.Name))
		{
			return null;
		}
		GameObject placeholder;
		if (isPrefab || IsAsset(iOwner))
		{
			placeholder = CreateAsset(isPrefab ? Regex.Replace(childName, "^Prefab|Prefab$", string.Empty) + "Prefab" : childName, iDepth + 1);
		}
		else
		{
			placeholder = new GameObject(childName);
			depthOf[placeholder] = iDepth + 1;
		}
		// What the HUD makes from its prefabs is drawn by the HUD camera, as is the chest game that
		// PlayScene puts on the HUD.
		if (isPrefab && (iOwner.layer == GHConst.LAYER_HUD || iFieldName == "chestGamePrefab"))
		{
			placeholder.layer = GHConst.LAYER_HUD;
		}
		if (!isPrefab)
		{
			placeholder.layer = iOwner.layer;
			placeholder.transform.parent = iOwner.transform;
			// On the HUD, only what the HUD's code moves in is on the screen; a prefab's parts sit
			// on the prefab.
			placeholder.transform.localPosition = placeholder.layer == GHConst.LAYER_HUD && !IsAsset(placeholder) ? GHConst.POS_OFF_SCREEN : Vector3.zero;
		}
		GameObject carrier = placeholder;
		int nesting;
		NESTING.TryGetValue(iFieldName, out nesting);
		for (int i = 0; i < nesting; i++)
		{
			GameObject inner = CreateAsset(childName + "Level" + (i + 1), iDepth + 1);
			inner.transform.parent = carrier.transform;
			carrier = inner;
		}
		Component component = Dress(carrier, componentType, iFieldName);
		for (int i = 1; classes != null && i < classes.Length; i++)
		{
			carrier.AddComponent(FindAnyType(classes[i]));
		}
		// What the owner's code asks of the object in this field.
		AddAsked(carrier, Asked.ComponentsOf(iOwnerClass, iFieldName), 0);
		if (iIndex >= 0)
		{
			NameByIndex(carrier, iFieldName, iIndex);
		}
		if (iType == typeof(GameObject))
		{
			return placeholder;
		}
		if (iType == typeof(Transform))
		{
			return placeholder.transform;
		}
		return component;
	}

	// A blank object is a sprite with no art, drawn by a renderer (a button one with a collider, a
	// menu item one that a scroll list takes, a wall or a box a collider), then what its class asks
	// of it and the class, its fields filled if it is an asset.
	private static Component Dress(GameObject iPlaceholder, System.Type iClass, string iName)
	{
		if (iClass == null || !typeof(tk2dBaseSprite).IsAssignableFrom(iClass))
		{
			iPlaceholder.AddComponent<tk2dSprite>();
		}
		if (iPlaceholder.renderer == null)
		{
			iPlaceholder.AddComponent<Renderer>();
		}
		if (iClass != null && (iClass == typeof(tk2dButton) || typeof(AutoSpriteControlBase).IsAssignableFrom(iClass) || (iClass.Assembly == gameAssembly && iClass.Name.EndsWith("Button"))))
		{
			iPlaceholder.AddComponent<BoxCollider>().size = BUTTON_SIZE;
		}
		if (iClass != null && iClass.Name.Contains("MenuItem"))
		{
			iPlaceholder.AddComponent<UIListItemContainer>();
		}
		// An effect shown on a wall is no wall.
		if (iName.Contains("Wall") && !iName.Contains("OnWall"))
		{
			MakeWall(iPlaceholder, iName);
		}
		// A weapon is thrown, dragged and hits the boss: a small body with a collider.
		if (iClass != null && IsA(iClass, "WeaponScript") && iPlaceholder.collider == null)
		{
			iPlaceholder.AddComponent<Rigidbody>();
			iPlaceholder.AddComponent<SphereCollider>().radius = 0.05f;
		}
		else if (iName.EndsWith("Box") && iPlaceholder.collider == null)
		{
			iPlaceholder.AddComponent<BoxCollider>();
		}
		if (iClass == null)
		{
			return null;
		}
		AddAsked(iPlaceholder, iClass, 0);
		Component component = iPlaceholder.AddComponent(iClass);
		if (IsAsset(iPlaceholder))
		{
			FillFields(component);
		}
		foreach (string[] parts in PARTS_BY_ENUM)
		{
			if (iClass.Name == parts[0])
			{
				MakeParts(iPlaceholder, FindGameType(parts[1]), parts[2], FindAnyType(parts[3]));
			}
		}
		return component;
	}

	// What the class asks of its own GameObject, as its prefab would carry it (a collider: a box of
	// a button's size).
	private static void AddAsked(GameObject iPlaceholder, System.Type iClass, int iDepth)
	{
		AddAsked(iPlaceholder, Asked.ComponentsOf(iClass), iDepth);
	}

	private static void AddAsked(GameObject iPlaceholder, List<System.Type> iTypes, int iDepth)
	{
		foreach (System.Type type in iTypes)
		{
			if (iPlaceholder.GetComponent(type) != null || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
			{
				continue;
			}
			if (type == typeof(Collider))
			{
				iPlaceholder.AddComponent<BoxCollider>().size = BUTTON_SIZE;
				continue;
			}
			if (type.IsAbstract || NEVER_PLACEHOLDERS.Contains(type.Name) || type.Name.EndsWith("Handler") || IsA(type, "WeaponManager") || IsA(type, "StageScript"))
			{
				continue;
			}
			if (type.Assembly == gameAssembly && iDepth < MAX_DEPTH)
			{
				AddAsked(iPlaceholder, type, iDepth + 1);
			}
			Component component = iPlaceholder.AddComponent(type);
			if (IsAsset(iPlaceholder))
			{
				FillFields(component);
			}
		}
	}

	// A child for each value of the enum but None, named after it, carrying iClass (with that
	// value) and a button.
	private static void MakeParts(GameObject iOwner, System.Type iEnum, string iPrefix, System.Type iClass)
	{
		foreach (object value in System.Enum.GetValues(iEnum))
		{
			if (value.ToString() == "None")
			{
				continue;
			}
			GameObject part = IsAsset(iOwner) ? CreateAsset(iPrefix + value, DepthOf(iOwner) + 1) : new GameObject(iPrefix + value);
			depthOf[part] = DepthOf(iOwner) + 1;
			part.layer = iOwner.layer;
			part.transform.parent = iOwner.transform;
			part.transform.localPosition = Vector3.zero;
			// A part is a button: a tk2d one unless its class is the button itself.
			part.AddComponent<BoxCollider>().size = BUTTON_SIZE;
			if (!iClass.Name.Contains("Button"))
			{
				part.AddComponent<tk2dButton>();
			}
			Component component = Dress(part, iClass, part.name);
			foreach (FieldInfo field in iClass.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (field.FieldType == iEnum)
				{
					field.SetValue(component, value);
				}
				else if (typeof(Component).IsAssignableFrom(field.FieldType) && iOwner.GetComponent(field.FieldType) != null)
				{
					field.SetValue(component, iOwner.GetComponent(field.FieldType));
				}
			}
			part.transform.localPosition = new Vector3(-1.2f + 0.4f * System.Convert.ToInt32(value), -0.8f, -3f);
		}
	}

	// Element i of an array named after an enum (weaponCategoryButton) stands for that enum's
	// value i: the fields of that enum type on its classes say so.
	private static void NameByIndex(GameObject iPlaceholder, string iFieldName, int iIndex)
	{
		foreach (Component component in iPlaceholder.GetComponents<Component>())
		{
			if (component.GetType().Assembly != gameAssembly)
			{
				continue;
			}
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (field.FieldType.IsEnum && iFieldName.IndexOf(field.FieldType.Name, System.StringComparison.OrdinalIgnoreCase) >= 0)
				{
					field.SetValue(component, System.Enum.ToObject(field.FieldType, iIndex));
				}
			}
		}
	}

	// A wall: a box collider tagged and layered as the code compares them; a bottom, top, left or
	// right wall frames the main camera's view (orthographic size 1, 3:2), the floor a fifth above
	// the bottom edge and deep enough that a boss buried in it (ZombieHandScript.PullBossToGround)
	// is pushed back up out of it; the top and side walls carry HitBossBox.
	private static void MakeWall(GameObject iWall, string iName)
	{
		BoxCollider box = iWall.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = iWall.AddComponent<BoxCollider>();
		}
		iWall.tag = GHConst.TAG_WALL;
		iWall.layer = iName.Contains("BackWall") || iName.StartsWith("backWall") ? (int)Layer.BackWall : GHConst.LAYER_WALL;
		string name = iName.ToLowerInvariant();
		if (name.StartsWith("bottom") || name.StartsWith("top"))
		{
			box.size = new Vector3(6f, name.StartsWith("top") ? 0.5f : 2f, 10f);
			iWall.transform.localPosition = new Vector3(0f, name.StartsWith("top") ? 1.25f : -1.8f, 0f);
		}
		else if (name.StartsWith("left") || name.StartsWith("right"))
		{
			box.size = new Vector3(0.5f, 4f, 10f);
			iWall.transform.localPosition = new Vector3(name.StartsWith("left") ? -1.75f : 1.75f, 0f, 0f);
		}
		// The boss flung against the top and side walls is hurt by them.
		if ((name.StartsWith("top") || name.StartsWith("left") || name.StartsWith("right")) && iWall.GetComponent<HitBossBox>() == null)
		{
			iWall.AddComponent<HitBossBox>();
		}
	}

	private static System.Type FindConcrete(string iFieldName, System.Type iType)
	{
		System.Type byName = FindComponentType(iFieldName, iType, true);
		if (byName != null)
		{
			return byName;
		}
		List<System.Type> types = new List<System.Type>(iType.Assembly.GetTypes());
		types.Sort((a, b) => a.Name.Length != b.Name.Length ? a.Name.Length - b.Name.Length : string.CompareOrdinal(a.Name, b.Name));
		return types.Find(t => iType.IsAssignableFrom(t) && !t.IsAbstract);
	}

	// A scene root made by the start: by name, else the only root carrying that component.
	private static Object FindInScene(string iName, System.Type iType)
	{
		Object single = null;
		int count = 0;
		foreach (GameObject root in sceneRoots)
		{
			if (root == null)
			{
				continue;
			}
			Object match = iType == typeof(GameObject) ? (Object)root : (iType == typeof(Transform) ? (Object)root.transform : root.GetComponent(iType));
			if (match == null)
			{
				continue;
			}
			if (string.Equals(root.name, iName, System.StringComparison.OrdinalIgnoreCase))
			{
				return match;
			}
			if (iType != typeof(GameObject) && iType != typeof(Transform))
			{
				single = match;
				count++;
			}
		}
		return count == 1 ? single : null;
	}

	// The one object that the game's own code put in the scene carrying that class (the boss for a
	// BossScript field), if there is just one.
	private static Object FindOnlyOne(System.Type iType)
	{
		Component found = null;
		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			Component component = go.GetComponent(iType);
			if (component == null || depthOf.ContainsKey(go))
			{
				continue;
			}
			if (found != null)
			{
				return null;
			}
			found = component;
		}
		return found;
	}

	private static bool IsAsset(GameObject iGameObject)
	{
		for (Transform t = iGameObject.transform; t != null; t = t.parent)
		{
			if (assets.Contains(t.gameObject))
			{
				return true;
			}
		}
		return false;
	}

	private static void SetField(Component iComponent, string iName, object iValue)
	{
		FieldInfo field = iComponent.GetType().GetField(iName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (field != null && field.FieldType.IsAssignableFrom(iValue.GetType()))
		{
			field.SetValue(iComponent, iValue);
		}
	}
}
