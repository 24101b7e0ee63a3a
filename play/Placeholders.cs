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
		{ "BB", new string[] { "GunWeaponManager", null } },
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
	};

	// Weapon IDs that name no weapon: a manager with no weapon script.
	private static List<string> NOT_WEAPONS = new List<string> { "Undefined", "None", "Hand" };

	// Fields whose names do not name what they carry: the classes their placeholders carry.
	private static Dictionary<string, string[]> FIELD_CLASSES = new Dictionary<string, string[]>
	{
		{ "gameDropItemPrefab", new string[] { "StageDropItemWeaponPartScript", "AutoDestroyObject" } },
		{ "bubblePrefab", new string[] { "BubbleScript", "BoxCollider" } },
		{ "bossBulletHolePrefab", new string[] { "BulletHoleWeaponScript" } },
		{ "iceBlockPrefab", new string[] { } },
		{ "prefabWorkshopPanel", new string[] { "WorkshopHandler" } },
		{ "hitCounters", new string[] { "SpriteText" } },
		{ "weaponCategoryButton", new string[] { "tk2dButton", "EnumWeaponCategory" } },
	};

	// Arrays that the inspector leaves empty unless named here: the length the scene gives them.
	private static Dictionary<string, int> ARRAY_LENGTHS = new Dictionary<string, int>
	{
		{ "fnKillCounters", 8 },
		{ "hitCounters", 2 },
		{ "rewardLabel", 4 },
		{ "rewardIcon", 4 },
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
			asset = MakeWeaponManagerAsset(name.Substring(0, name.Length - "WeaponManagerPrefab".Length));
		}
		else if (iPath.StartsWith("Stages/Stage"))
		{
			System.Type stageType = FindGameType(name.Substring("Stage".Length) + "StageScript");
			asset = MakePrefab(name, stageType != null ? stageType : FindGameType("StageScript"), 0);
		}
		else if (iType != null && typeof(Component).IsAssignableFrom(iType))
		{
			System.Type componentType = FindComponentType(name, iType, true);
			asset = MakePrefab(name, componentType != null || iType.IsAbstract ? componentType : iType, 0).GetComponent(iType);
		}
		else
		{
			asset = MakePrefab(name, FindComponentType(name, typeof(MonoBehaviour), true), 0);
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
		// A weapon is thrown, dragged and hits the boss: a small body with a collider.
		GameObject weaponPrefab = MakePrefab(iWeaponName + "Prefab", scriptType, 1);
		if (weaponPrefab.rigidbody == null)
		{
			weaponPrefab.AddComponent<Rigidbody>();
		}
		if (weaponPrefab.collider == null)
		{
			weaponPrefab.AddComponent<SphereCollider>().radius = 0.05f;
		}
		GameObject manager = CreateAsset(iWeaponName + "WeaponManagerPrefab", 0);
		Component managerComponent = manager.AddComponent(managerType);
		SetField(managerComponent, "weaponPrefab", weaponPrefab);
		SetField(managerComponent, "weaponPrefabs", new GameObject[] { weaponPrefab });
		FillFields(managerComponent);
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
						array.SetValue(MakeFor(owner, field.Name, field.Name + i, elementType, depth, i), i);
					}
				}
			}
			else if (typeof(Object).IsAssignableFrom(field.FieldType))
			{
				if (canMake && (value as Object) == null)
				{
					Object made = MakeFor(owner, field.Name, field.Name, field.FieldType, depth, -1);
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
	// owner named after the field, or a plain instance.
	private static Object MakeFor(GameObject iOwner, string iFieldName, string iName, System.Type iType, int iDepth, int iIndex)
	{
		bool isPrefab = iFieldName.ToLowerInvariant().Contains("prefab");
		string childName = char.ToUpperInvariant(iName[0]) + iName.Substring(1);
		if (iType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(iType))
		{
			return MakePlainAsset(iType, childName);
		}
		if (!isPrefab)
		{
			Object inScene = FindInScene(childName, iType);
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
		string[] classes;
		if (FIELD_CLASSES.TryGetValue(iFieldName, out classes))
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
			placeholder = CreateAsset(isPrefab ? Regex.Replace(childName, "^Prefab", string.Empty) + "Prefab" : childName, iDepth + 1);
		}
		else
		{
			placeholder = new GameObject(childName);
			depthOf[placeholder] = iDepth + 1;
		}
		if (!isPrefab)
		{
			placeholder.layer = iOwner.layer;
			placeholder.transform.parent = iOwner.transform;
			// On the HUD, only what the HUD's code moves in is on the screen.
			placeholder.transform.localPosition = placeholder.layer == GHConst.LAYER_HUD ? GHConst.POS_OFF_SCREEN : Vector3.zero;
		}
		Component component = Dress(placeholder, componentType, iFieldName);
		for (int i = 1; classes != null && i < classes.Length; i++)
		{
			placeholder.AddComponent(FindAnyType(classes[i]));
		}
		if (iIndex >= 0)
		{
			NameByIndex(placeholder, iFieldName, iIndex);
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

	// A blank object is a sprite with no art (a tk2d button one with a collider, a menu item one that
	// a scroll list takes, a wall or a box a collider), then the class it carries, its fields filled if it is
	// an asset.
	private static Component Dress(GameObject iPlaceholder, System.Type iClass, string iName)
	{
		if (iClass == null || !typeof(tk2dBaseSprite).IsAssignableFrom(iClass))
		{
			iPlaceholder.AddComponent<tk2dSprite>();
		}
		if (iClass == typeof(tk2dButton))
		{
			iPlaceholder.AddComponent<BoxCollider>().size = BUTTON_SIZE;
		}
		if (iClass != null && iClass.Name.Contains("MenuItem"))
		{
			iPlaceholder.AddComponent<UIListItemContainer>();
		}
		if (iName.Contains("Wall"))
		{
			MakeWall(iPlaceholder, iName);
		}
		else if (iName.EndsWith("Box") && iPlaceholder.collider == null)
		{
			iPlaceholder.AddComponent<BoxCollider>();
		}
		if (iClass == null)
		{
			return null;
		}
		Component component = iPlaceholder.AddComponent(iClass);
		if (IsAsset(iPlaceholder))
		{
			FillFields(component);
		}
		return component;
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
	// the bottom edge.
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
			box.size = new Vector3(6f, 0.5f, 10f);
			iWall.transform.localPosition = new Vector3(0f, name.StartsWith("top") ? 1.25f : -1.05f, 0f);
		}
		else if (name.StartsWith("left") || name.StartsWith("right"))
		{
			box.size = new Vector3(0.5f, 4f, 10f);
			iWall.transform.localPosition = new Vector3(name.StartsWith("left") ? -1.75f : 1.75f, 0f, 0f);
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
