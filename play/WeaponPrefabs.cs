using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The inspector values that a weapon's prefab carries and a blank placeholder lacks, set on the
/// manager asset that Placeholders made: an entry for each weapon level and sounds for each sound
/// array, a gun's clip and auto-fire, an explosive's push and the plain grenade's fuse, a melee
/// weapon that the finger drags by itself, a slash weapon's trigger, the boxing gloves' springs,
/// the children and components that a weapon's code finds, the particle systems of the prefabs it
/// makes, the paths it flies along, the fireball's charging cluster, and the weapon's ID on the
/// parts it makes. The weapons that fly, that the code moves or that meet the boss through a
/// trigger get the bodies, inspector values and prefabs that their own prefabs hold.
/// </summary>
public static class WeaponPrefabs
{
	// A gun's clip, and the wait between shots while the finger is held.
	public static int[] GUN_AMMO_COUNT = { 30, 40 };
	public static float[] GUN_COOL_DOWN_AUTO_FIRE = { 0.1f, 0.08f };
	public static float[] GUN_RELOAD_TIME = { 1f, 0.8f };

	// An explosive's push, which its blast needs to hurt what it reaches.
	public static float EXPLOSION_FORCE = 100f;

	// The plain grenade's fuse: no class of its own sets it off.
	public static float FUSE_TIME = 1.5f;

	// Prefabs in a weapon's fields that its code asks, once made, for a component that the
	// placeholder lacks: the field ("Class.field" before a bare field name) and the component. A prefab whose field names a particle
	// system ("PS") carries one of each kind.
	private static Dictionary<string, System.Type[]> PREFAB_COMPONENTS = new Dictionary<string, System.Type[]>
	{
		{ "bloodPrefab", new System.Type[] { typeof(AutoDestroyObject) } },
		{ "liquid", new System.Type[] { typeof(ParticleEmitter) } },
		{ "flesh", new System.Type[] { typeof(Rigidbody) } },
		{ "BladeOfChaosWeaponScript.dragger", new System.Type[] { typeof(Rigidbody) } },
		{ "ChainsawGrenadeLauncherWeaponScript.prefabToShoot", new System.Type[] { typeof(Rigidbody), typeof(SphereCollider), typeof(GrenadeWeaponScript) } },
	};
	private static System.Type[] PARTICLE_COMPONENTS = { typeof(ParticleSystem), typeof(ParticleEmitter) };

	// Arrays that the code reads at more indices than the weapon's two levels: their length.
	private static Dictionary<string, int> ARRAY_LENGTHS = new Dictionary<string, int>
	{
		{ "Gloves", 6 },
	};

	// Components that a weapon's code asks of the weapon itself: the weapon's class and the
	// component.
	private static string[][] COMPONENTS =
	{
		new string[] { "BoomerangWeaponScript", "AutoRotateScript" },
	};

	// Weapons' parts that are children of the weapon and point back at it: the weapon's class, the
	// part's field and the part's field for the weapon.
	private static string[][] PARTS =
	{
		new string[] { "GrappleChainsawWeaponScript", "sawPiece", "mainWeapon" },
	};

	// Weapons that a weapon's code makes from its field ("Class.field"): prefabs of their own, not
	// children that live in the scene with the weapon.
	private static List<string> OWN_PREFABS = new List<string> { "DragonScript.dragonBullet", "DreddWeaponScript.splitGO" };

	// A weapon that the code makes from its own field, once the placeholders stop nesting, is made
	// from itself ("Class.field"): a split bullet splits into bullets of its kind.
	private static List<string> SELF_REFERENCES = new List<string> { "DreddWeaponScript.splitGO" };

	// The named iTween paths that weapons fly along, as the scene holds them: the name and the
	// number of nodes, spread in an arc across the play field.
	private static Dictionary<string, int> PATHS = new Dictionary<string, int>
	{
		{ "BoomerangPath_1", 8 },
		{ "BladePathR_1", 4 },
		{ "BladePathL_1", 4 },
		{ "BladePathR_2", 4 },
		{ "BladePathL_2", 4 },
		{ "BladePathR_3", 4 },
		{ "BladePathL_3", 4 },
		{ "BladePathR_4", 4 },
		{ "BladePathL_4", 4 },
		{ "BladePathR_5", 4 },
		{ "BladePathL_5", 4 },
		{ "dualBladePathR_1", 4 },
		{ "dualBladePathL_1", 4 },
		{ "DragonFlyPathRight", 12 },
		{ "DragonFlyPathLeft", 12 },
		{ "attackPathRight", 10 },
		{ "attackPathLeft", 10 },
	};
	public static float PATH_WIDTH = 4f;
	public static float PATH_HEIGHT = 1f;

	// Managers whose weaponPrefab is a cluster that makes the weapon's script: the cluster's class
	// and its field for the weapon.
	private static Dictionary<string, string[]> CLUSTERS = new Dictionary<string, string[]>
	{
		{ "Fireball", new string[] { "FireballCluster", "fireballPrefab" } },
	};

	// Children that a weapon's code finds under it, by name or as a second component of a kind:
	// the weapon's class, the child's path and the component it carries (none: a blank child).
	private static string[][] CHILDREN =
	{
		new string[] { "FruitNinjaScript", "InnerTrail", "LineRenderer" },
		new string[] { "CannonWeaponScript", "RotationPoint/GunBase/Barrel/Fuse", "ParticleEmitter" },
		new string[] { "CannonWeaponScript", "RotationPoint/GunBase/Barrel/Muzzle", null },
		new string[] { "CannonWeaponScript", "TankBody/TurretPosition", null },
		new string[] { "TankWeaponScript", "RotationPoint/GunBase/Barrel/Muzzle", null },
		new string[] { "TankWeaponScript", "TankBody/TurretPosition", null },
		new string[] { "TankWeaponScript", "TankBody/Treads", "tk2dSprite,SpriteAnimationScript" },
		new string[] { "ChainsawWeaponScript", "Blades", "AutoRotateScript" },
		new string[] { "GrappleChainsawWeaponScript", "Blades", "AutoRotateScript" },
		new string[] { "ChainsawGrenadeLauncherWeaponScript", "Blades", "tk2dSprite,SpriteAnimationScript" },
		new string[] { "SpinningTurretWeaponScript", "SpinningTurretSpinner", "Rigidbody" },
	};

	// The bodies of weapons that the code moves or that fly, and of those that meet the boss in
	// OnTriggerEnter or OnTriggerStay: the class and its body ("Kinematic": the code moves it;
	// "Trigger": its colliders are triggers; "Floating": no gravity; "Flat": it keeps its depth,
	// where the boss is, whatever its aim; "SolidAndTrigger": a trigger beside its solid collider,
	// which meets the floor; "Heavy": the mass that its throw's forces are made for).
	private static string[][] BODIES =
	{
		new string[] { "CupidWeaponScript", "Kinematic" },
		new string[] { "CupidArrowWeaponScript", "Trigger" },
		new string[] { "UFOWeaponScript", "Kinematic,Trigger" },
		new string[] { "BeeWeaponScript", "Floating" },
		new string[] { "DragonScript", "Kinematic,Trigger" },
		new string[] { "DragonBulletScript", "Flat" },
		new string[] { "GiantBuddhaPassthroughDamageScript", "Trigger" },
		new string[] { "BatsWeaponScript", "Trigger,Floating" },
		new string[] { "BadgerLegWeaponScript", "Trigger" },
		new string[] { "SantaSleighWeaponScript", "Trigger,Floating" },
		new string[] { "NemeanCestusWeaponScript", "Kinematic,Trigger" },
		new string[] { "ThorsHammerWeaponScript", "SolidAndTrigger" },
		new string[] { "BladeOfChaosWeaponScript", "Kinematic,Trigger" },
		new string[] { "BagOfBallsWeaponScript", "Heavy" },
	};

	// A heavy body's mass.
	public static float HEAVY_MASS = 6f;

	// The inspector's values of those weapons where the class's own would never hurt the boss
	// ("Class.field"): a force or a rate left at zero, the auto-fire of a held finger, the bees'
	// push out of the hive, bats that fly in through the walls, and the bag that throws from below
	// the play field.
	private static Dictionary<string, object> VALUES = new Dictionary<string, object>
	{
		{ "CupidWeaponScript.arrowForce", 200f },
		{ "DragonScript.bulletVelocity", 300f },
		{ "DragonScript.bulletRate", 0.25f },
		{ "BatsWeaponScript.willAttachToWall", false },
		{ "BatsWeaponScript.destroyAfterExplosion", false },
		{ "SpeakersWeaponScript.explosionForce", EXPLOSION_FORCE },
		{ "BeeWeaponManager.canAutoFire", true },
		{ "BeeWeaponManager.coolDownAutoFire", GUN_COOL_DOWN_AUTO_FIRE },
		{ "BeeWeaponManager.launchForce", 1f },
		{ "BlizzardWeaponManager.canAutoFire", true },
		{ "BlizzardWeaponManager.coolDownAutoFire", new float[] { 0.5f, 0.4f } },
		{ "BagOfBallsWeaponManager.initialPosition", new Vector3(0f, -0.5f, 0f) },
	};

	// Fields of those weapons that hold prefabs, not children ("Class.field"): the child made for
	// one becomes a prefab of its own, and an array holds the weapon's own prefab (the balls that
	// are thrown, the objects that a blizzard blows).
	private static List<string> PREFAB_FIELDS = new List<string> { "CupidWeaponScript.arrowGO", "SportBallsWeaponManager.sportBalls", "BagOfBallsWeaponManager.sportBalls", "BlizzardWeaponManager.FlyingObjectPrefabs" };

	// Paths that are not an arc from left to right over the play field: their width (negative:
	// from right to left), height (negative: dipping into the play field) and depth, as the dragon
	// flies low enough to breathe at the boss and the blades sweep through it, in front of it.
	private static Dictionary<string, Vector3> PATH_SHAPES = new Dictionary<string, Vector3>
	{
		{ "DragonFlyPathRight", new Vector3(4f, -0.8f, 0f) },
		{ "DragonFlyPathLeft", new Vector3(-4f, -0.8f, 0f) },
		{ "BladePathR_1", new Vector3(4f, -0.5f, -0.54f) },
		{ "BladePathL_1", new Vector3(4f, -0.5f, -0.54f) },
		{ "BladePathR_2", new Vector3(4f, 1f, -0.54f) },
		{ "BladePathL_2", new Vector3(4f, 1f, -0.54f) },
		{ "BladePathR_3", new Vector3(4f, 1f, -0.54f) },
		{ "BladePathL_3", new Vector3(4f, 1f, -0.54f) },
		{ "BladePathR_4", new Vector3(4f, 1f, -0.54f) },
		{ "BladePathL_4", new Vector3(4f, 1f, -0.54f) },
		{ "BladePathR_5", new Vector3(4f, 0.5f, -0.54f) },
		{ "BladePathL_5", new Vector3(4f, 0.5f, -0.54f) },
		{ "dualBladePathR_1", new Vector3(4f, 1f, -0.54f) },
		{ "dualBladePathL_1", new Vector3(4f, 1f, -0.54f) },
	};

	// A boxing glove's spring: its bones, named with five letters, their number and P, between the
	// handle and the glove; the glove punches with a trigger of this radius.
	public static int SPRING_BONES = 20;
	public static float GLOVE_RADIUS = 0.1f;

	// Arrays that the code reads by weapon level although their classes leave them empty; not
	// those whose length says how many there are.
	private static List<string> NOT_LEVEL_ARRAYS = new List<string> { "alternateImagePercentage", "alternateImageCriticalMultiplier", "remainPrefabs", "weaponPrefabs", "knockOutOfBoss" };

	public static void Dress(string iWeaponName, GameObject iManager)
	{
		WeaponManager manager = iManager.GetComponent<WeaponManager>();
		if (manager == null || manager.weaponPrefab == null)
		{
			return;
		}
		FillLevelsAndSounds(manager);
		foreach (WeaponScript script in manager.weaponPrefab.GetComponentsInChildren<WeaponScript>(true))
		{
			FillLevelsAndSounds(script);
		}
		foreach (string[] asked in COMPONENTS)
		{
			System.Type owner = Placeholders.FindGameType(asked[0]);
			if (owner != null && manager.weaponPrefab.GetComponent(owner) != null && manager.weaponPrefab.GetComponent(Placeholders.FindGameType(asked[1])) == null)
			{
				manager.weaponPrefab.AddComponent(Placeholders.FindGameType(asked[1]));
			}
		}
		if (manager is GunWeaponManager)
		{
			DressGun((GunWeaponManager)manager);
		}
		if (manager.weaponPrefab.GetComponent<MeleeWeaponScript>() != null)
		{
			DressMelee(manager.weaponPrefab);
		}
		SlashWeaponScript slash = manager.weaponPrefab.GetComponent<SlashWeaponScript>();
		if (slash != null)
		{
			DressSlash(slash);
		}
		BGEWeaponScript spring = manager.weaponPrefab.GetComponent<BGEWeaponScript>();
		if (spring != null)
		{
			DressSpring(spring);
		}
		PumpkinBGEWeaponScript bags = manager.weaponPrefab.GetComponent<PumpkinBGEWeaponScript>();
		if (bags != null)
		{
			DressBags(bags);
		}
		foreach (string[] child in CHILDREN)
		{
			System.Type owner = Placeholders.FindGameType(child[0]);
			if (owner != null && manager.weaponPrefab.GetComponent(owner) != null)
			{
				MakeChild(manager.weaponPrefab.transform, child[1].Split('/'), 0, child[2]);
			}
		}
		foreach (string[] part in PARTS)
		{
			System.Type owner = Placeholders.FindGameType(part[0]);
			if (owner != null && manager.weaponPrefab.GetComponent(owner) != null)
			{
				MakePart(manager.weaponPrefab.GetComponent(owner), part[1], part[2]);
			}
		}
		DressBodies(iManager, manager.weaponPrefab, new HashSet<GameObject>());
		foreach (KeyValuePair<string, int> path in PATHS)
		{
			if (!iTweenPath.paths.ContainsKey(path.Key.ToLower()))
			{
				iTweenPath.paths[path.Key.ToLower()] = new iTween.Path(PathNodes(path.Key, path.Value));
			}
		}
		string[] cluster;
		if (CLUSTERS.TryGetValue(iWeaponName, out cluster))
		{
			MakeCluster(manager, Placeholders.FindGameType(cluster[0]), cluster[1]);
		}
		if (System.Enum.IsDefined(typeof(WeaponID), iWeaponName))
		{
			MarkWeaponParts(manager, (WeaponID)System.Enum.Parse(typeof(WeaponID), iWeaponName), new HashSet<GameObject>(), 0);
		}
	}

	// The weapons that a weapon's prefabs make (a bore's sideways bore, a cluster's fireballs) hit
	// the boss as that weapon, and carry their levels and sounds.
	private static void MarkWeaponParts(Component iComponent, WeaponID iWeaponID, HashSet<GameObject> iSeen, int iDepth)
	{
		if (iDepth > Placeholders.MAX_DEPTH)
		{
			return;
		}
		foreach (FieldInfo field in iComponent.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			GameObject[] prefabs = field.FieldType == typeof(GameObject[]) ? field.GetValue(iComponent) as GameObject[] : new GameObject[] { field.GetValue(iComponent) as GameObject };
			if (prefabs == null || (field.FieldType != typeof(GameObject) && field.FieldType != typeof(GameObject[])))
			{
				continue;
			}
			foreach (GameObject prefab in prefabs)
			{
				if (prefab == null || !iSeen.Add(prefab))
				{
					continue;
				}
				if (prefab.transform.parent != null && OWN_PREFABS.Contains(iComponent.GetType().Name + "." + field.Name))
				{
					prefab.transform.parent = null;
				}
				foreach (WeaponScript script in prefab.GetComponentsInChildren<WeaponScript>(true))
				{
					FillLevelsAndSounds(script);
					foreach (string self in SELF_REFERENCES)
					{
						FieldInfo selfField = script.GetType().GetField(self.Substring(self.IndexOf('.') + 1));
						if (script.GetType().Name == self.Substring(0, self.IndexOf('.')) && selfField.GetValue(script) as GameObject == null)
						{
							selfField.SetValue(script, script.gameObject);
						}
					}
					if (script.weaponID == WeaponID.None)
					{
						script.weaponID = iWeaponID;
					}
					MarkWeaponParts(script, iWeaponID, iSeen, iDepth + 1);
				}
			}
		}
	}

	// Each weapon level has its entry (a prefab, a name, or a child carrying the component), and a
	// sound array its sounds; a prefab that the code makes and asks for a component carries it.
	public static void FillLevelsAndSounds(Component iComponent)
	{
		foreach (FieldInfo field in iComponent.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			System.Array array = field.GetValue(iComponent) as System.Array;
			if (array == null || NOT_LEVEL_ARRAYS.Contains(field.Name))
			{
				continue;
			}
			System.Type element = field.FieldType.GetElementType();
			int length;
			if (!ARRAY_LENGTHS.TryGetValue(field.Name, out length))
			{
				length = 2;
			}
			if (array.Length == 0 && (element == typeof(float) || element == typeof(int)))
			{
				field.SetValue(iComponent, System.Array.CreateInstance(element, length));
				continue;
			}
			bool particles = field.Name.Contains("PS") || field.Name.Contains("Particle");
			if (array.Length > 0 && !(element == typeof(GameObject) && particles && System.Array.IndexOf(array, null) >= 0))
			{
				continue;
			}
			if (array.Length == 0)
			{
				array = System.Array.CreateInstance(element, length);
			}
			for (int i = 0; i < array.Length; i++)
			{
				if (element == typeof(AudioClip))
				{
					AudioClip clip = new AudioClip();
					clip.name = field.Name + i;
					array.SetValue(clip, i);
				}
				else if (element == typeof(string))
				{
					array.SetValue(field.Name + i, i);
				}
				else if (element == typeof(GameObject) && particles)
				{
					array.SetValue(EngineHost.CreateAsset(field.Name + i), i);
				}
				else if (typeof(Component).IsAssignableFrom(element) && !element.IsAbstract)
				{
					Transform child = EngineHost.CreateAsset(field.Name + i).transform;
					child.parent = iComponent.transform;
					child.localPosition = Vector3.zero;
					array.SetValue(element == typeof(Transform) ? child : child.gameObject.AddComponent(element), i);
				}
			}
			field.SetValue(iComponent, array);
		}
		foreach (FieldInfo field in iComponent.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			GameObject[] prefabs = field.FieldType == typeof(GameObject[]) ? field.GetValue(iComponent) as GameObject[] : new GameObject[] { field.GetValue(iComponent) as GameObject };
			if (prefabs == null || (field.FieldType != typeof(GameObject) && field.FieldType != typeof(GameObject[])))
			{
				continue;
			}
			System.Type[] asked;
			if (!PREFAB_COMPONENTS.TryGetValue(iComponent.GetType().Name + "." + field.Name, out asked) && !PREFAB_COMPONENTS.TryGetValue(field.Name, out asked))
			{
				asked = new System.Type[0];
			}
			foreach (GameObject prefab in prefabs)
			{
				if (prefab == null)
				{
					continue;
				}
				foreach (System.Type component in asked)
				{
					if (prefab.GetComponent(component) == null)
					{
						prefab.AddComponent(component);
					}
				}
				foreach (System.Type particles in PARTICLE_COMPONENTS)
				{
					if ((field.Name.Contains("PS") || field.Name.Contains("Particle")) && prefab.GetComponent(particles) == null)
					{
						prefab.AddComponent(particles);
					}
				}
			}
		}
		GrenadeWeaponScript explosive = iComponent as GrenadeWeaponScript;
		if (explosive != null && explosive.explosionForce <= 1f)
		{
			explosive.explosionForce = EXPLOSION_FORCE;
		}
		if (explosive != null && explosive.GetType() == typeof(GrenadeWeaponScript) && explosive.explosionTime <= 0f)
		{
			explosive.explosionTime = FUSE_TIME;
		}
	}

	// The part becomes a child of the weapon, and points back at it.
	private static void MakePart(Component iWeapon, string iField, string iBackField)
	{
		GameObject part = iWeapon.GetType().GetField(iField).GetValue(iWeapon) as GameObject;
		if (part == null)
		{
			return;
		}
		part.transform.parent = iWeapon.transform;
		part.transform.localPosition = Vector3.zero;
		foreach (Component component in part.GetComponents<MonoBehaviour>())
		{
			FieldInfo back = component.GetType().GetField(iBackField);
			GameObject placeholder = back != null ? back.GetValue(component) as GameObject : null;
			if (placeholder != null && placeholder != iWeapon.gameObject)
			{
				Object.DestroyImmediate(placeholder);
			}
			if (back != null)
			{
				back.SetValue(component, iWeapon.gameObject);
			}
		}
	}

	// A path's nodes, from left to right in an arc over the play field, or as its shape says.
	private static Vector3[] PathNodes(string iName, int iCount)
	{
		Vector3 shape;
		if (!PATH_SHAPES.TryGetValue(iName, out shape))
		{
			shape = new Vector3(PATH_WIDTH, PATH_HEIGHT, 0f);
		}
		Vector3[] nodes = new Vector3[iCount];
		for (int i = 0; i < iCount; i++)
		{
			float t = (float)i / (iCount - 1);
			nodes[i] = new Vector3((t - 0.5f) * shape.x, Mathf.Sin(t * Mathf.PI) * shape.y, shape.z);
		}
		return nodes;
	}

	// The bodies, values and prefab fields of a prefab's classes, then of the prefabs they make.
	private static void DressBodies(GameObject iPrefab, GameObject iWeaponPrefab, HashSet<GameObject> iSeen)
	{
		if (iPrefab == null || !iSeen.Add(iPrefab))
		{
			return;
		}
		foreach (MonoBehaviour behaviour in iPrefab.GetComponentsInChildren<MonoBehaviour>(true))
		{
			// A placeholder that an array's prefab replaced is gone.
			if (behaviour == null)
			{
				continue;
			}
			foreach (string[] body in BODIES)
			{
				if (behaviour.GetType().Name == body[0])
				{
					DressBody(behaviour.gameObject, body[1]);
				}
			}
			foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				string name = behaviour.GetType().Name + "." + field.Name;
				object value;
				if (VALUES.TryGetValue(name, out value))
				{
					field.SetValue(behaviour, value is System.Array ? ((System.Array)value).Clone() : value);
				}
				GameObject prefab = field.GetValue(behaviour) as GameObject;
				GameObject[] prefabs = field.GetValue(behaviour) as GameObject[];
				if (PREFAB_FIELDS.Contains(name) && prefab != null)
				{
					prefab.transform.parent = null;
				}
				else if (PREFAB_FIELDS.Contains(name) && prefabs != null)
				{
					for (int i = 0; i < prefabs.Length; i++)
					{
						if (prefabs[i] != null && prefabs[i] != iWeaponPrefab)
						{
							Object.DestroyImmediate(prefabs[i]);
						}
						prefabs[i] = iWeaponPrefab;
					}
				}
				DressBodies(prefab, iWeaponPrefab, iSeen);
				for (int i = 0; prefabs != null && i < prefabs.Length; i++)
				{
					DressBodies(prefabs[i], iWeaponPrefab, iSeen);
				}
			}
		}
	}

	private static void DressBody(GameObject iBody, string iKinds)
	{
		foreach (string kind in iKinds.Split(','))
		{
			if (kind == "Kinematic" && iBody.rigidbody != null)
			{
				iBody.rigidbody.isKinematic = true;
			}
			else if (kind == "Floating" && iBody.rigidbody != null)
			{
				iBody.rigidbody.useGravity = false;
			}
			else if (kind == "Heavy" && iBody.rigidbody != null)
			{
				iBody.rigidbody.mass = HEAVY_MASS;
			}
			else if (kind == "Flat" && iBody.rigidbody != null)
			{
				iBody.rigidbody.constraints |= RigidbodyConstraints.FreezePositionZ;
			}
			else if (kind == "Trigger")
			{
				foreach (Collider collider in iBody.GetComponents<Collider>())
				{
					collider.isTrigger = true;
				}
			}
			else if (kind == "SolidAndTrigger")
			{
				SphereCollider trigger = iBody.AddComponent<SphereCollider>();
				trigger.radius = iBody.GetComponent<SphereCollider>().radius;
				trigger.isTrigger = true;
			}
		}
	}

	// A slash weapon hits in OnTriggerEnter, through a trigger, unless its class meets the boss
	// in its own OnCollisionEnter.
	private static void DressSlash(SlashWeaponScript iSlash)
	{
		MethodInfo onCollision = iSlash.GetType().GetMethod("OnCollisionEnter", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		if (iSlash.collider != null && !onCollision.DeclaringType.IsSubclassOf(typeof(SlashWeaponScript)))
		{
			iSlash.collider.isTrigger = true;
		}
	}

	// The glove and the handle are the objects that GloveGO and HandleGO scale; no slashing effect
	// joins the spring, whose every other child is a bone.
	private static void DressSpring(BGEWeaponScript iSpring)
	{
		if (iSpring.slashingEffect != null)
		{
			Object.DestroyImmediate(iSpring.slashingEffect);
			iSpring.slashingEffect = null;
		}
		if (iSpring.GloveGO != null && iSpring.GloveGO != iSpring.Glove.gameObject)
		{
			Object.DestroyImmediate(iSpring.GloveGO);
		}
		iSpring.GloveGO = iSpring.Glove.gameObject;
		if (iSpring.HandleGO != null && iSpring.HandleGO != iSpring.Handle.gameObject)
		{
			Object.DestroyImmediate(iSpring.HandleGO);
		}
		iSpring.HandleGO = iSpring.Handle.gameObject;
		for (int i = 1; i <= SPRING_BONES; i++)
		{
			Transform bone = EngineHost.CreateAsset("Bone_" + i + "P").transform;
			bone.parent = iSpring.transform;
			bone.localPosition = Vector3.zero;
		}
		CapsuleCollider trigger = iSpring.GetComponent<CapsuleCollider>();
		if (trigger == null)
		{
			trigger = iSpring.gameObject.AddComponent<CapsuleCollider>();
		}
		trigger.isTrigger = true;
		trigger.radius = GLOVE_RADIUS;
	}

	// The pumpkin bags' spring: the six gloves are the objects that GloveGO shows, the handle the
	// one HandleGO is; every other child is a bone, so the prefabs it makes are not its children.
	private static void DressBags(PumpkinBGEWeaponScript iBags)
	{
		iBags.pumpkinRemains = new GameObject[] { EngineHost.CreateAsset("PumpkinRemains") };
		iBags.knockOutOfBoss = new GameObject[] { EngineHost.CreateAsset("KnockOutOfBoss") };
		foreach (GameObject glove in iBags.GloveGO)
		{
			if (glove != null && glove.transform.parent != iBags.transform)
			{
				Object.DestroyImmediate(glove);
			}
		}
		iBags.GloveGO = new GameObject[iBags.Gloves.Length];
		for (int i = 0; i < iBags.Gloves.Length; i++)
		{
			iBags.GloveGO[i] = iBags.Gloves[i].gameObject;
		}
		if (iBags.HandleGO != null && iBags.HandleGO != iBags.Handle.gameObject)
		{
			Object.DestroyImmediate(iBags.HandleGO);
		}
		iBags.HandleGO = iBags.Handle.gameObject;
		List<Transform> keep = new List<Transform>(iBags.Gloves);
		keep.Add(iBags.Trigger);
		keep.Add(iBags.Tip);
		keep.Add(iBags.Handle);
		List<Transform> others = new List<Transform>();
		foreach (Transform child in iBags.transform)
		{
			if (!keep.Contains(child))
			{
				others.Add(child);
			}
		}
		foreach (Transform child in others)
		{
			child.parent = null;
		}
		foreach (Transform kept in keep)
		{
			while (kept.childCount > 0)
			{
				kept.GetChild(0).parent = null;
			}
		}
		for (int i = 1; i <= SPRING_BONES; i++)
		{
			Transform bone = EngineHost.CreateAsset("Bone_" + i + "P").transform;
			bone.parent = iBags.transform;
			bone.localPosition = Vector3.zero;
		}
		CapsuleCollider trigger = iBags.GetComponent<CapsuleCollider>();
		if (trigger == null)
		{
			trigger = iBags.gameObject.AddComponent<CapsuleCollider>();
		}
		trigger.isTrigger = true;
		trigger.radius = GLOVE_RADIUS;
	}

	// The child at the end of the path, made where missing; it carries iComponent.
	private static void MakeChild(Transform iParent, string[] iPath, int iIndex, string iComponent)
	{
		Transform child = iParent.FindChild(iPath[iIndex]);
		if (child == null)
		{
			child = EngineHost.CreateAsset(iPath[iIndex]).transform;
			child.parent = iParent;
			child.localPosition = Vector3.zero;
		}
		if (iIndex < iPath.Length - 1)
		{
			MakeChild(child, iPath, iIndex + 1, iComponent);
		}
		else if (iComponent != null)
		{
			foreach (string name in iComponent.Split(','))
			{
				System.Type type = Placeholders.FindGameType(name);
				if (type == null)
				{
					type = typeof(tk2dSprite).Assembly.GetType(name);
				}
				child.gameObject.AddComponent(type != null ? type : typeof(LineRenderer).Assembly.GetType("UnityEngine." + name));
			}
		}
	}

	// A gun fires while the finger is held and moved, from a clip that reloads.
	private static void DressGun(GunWeaponManager iManager)
	{
		iManager.canAutoFire = true;
		if (iManager.ammoCount[0] <= 0 && iManager.ammoCount[1] <= 0)
		{
			iManager.ammoCount = (int[])GUN_AMMO_COUNT.Clone();
			iManager.reloadTime = (float[])GUN_RELOAD_TIME.Clone();
		}
		if (iManager.coolDownAutoFire[0] <= 0f && iManager.coolDownAutoFire[1] <= 0f)
		{
			iManager.coolDownAutoFire = (float[])GUN_COOL_DOWN_AUTO_FIRE.Clone();
		}
	}

	// A melee weapon is its own dragger: the finger that touches it drags it into the boss.
	private static void DressMelee(GameObject iWeapon)
	{
		MeleeWeaponScript melee = iWeapon.GetComponent<MeleeWeaponScript>();
		if (melee.dragger != null && melee.dragger != iWeapon)
		{
			Object.DestroyImmediate(melee.dragger);
		}
		melee.dragger = iWeapon;
		if (iWeapon.GetComponent<DraggableObject>() == null)
		{
			iWeapon.AddComponent<DraggableObject>();
		}
	}

	// The cluster becomes the manager's weapon and the weapon's placeholder the one it makes; that
	// one gets its rigidbody only when it is fired.
	private static void MakeCluster(WeaponManager iManager, System.Type iClusterType, string iField)
	{
		GameObject weapon = iManager.weaponPrefab;
		GameObject cluster = EngineHost.CreateAsset(weapon.name.Replace("Prefab", string.Empty) + "ClusterPrefab");
		WeaponScript clusterScript = (WeaponScript)cluster.AddComponent(iClusterType);
		clusterScript.weaponID = weapon.GetComponent<WeaponScript>().weaponID;
		iClusterType.GetField(iField).SetValue(clusterScript, weapon);
		if (weapon.rigidbody != null)
		{
			Object.DestroyImmediate(weapon.rigidbody);
		}
		iManager.weaponPrefab = cluster;
	}
}
