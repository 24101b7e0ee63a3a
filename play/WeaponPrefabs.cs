using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The inspector values that a weapon's prefab carries and a blank placeholder lacks, set on the
/// manager asset that Placeholders made: an entry for each weapon level and sounds for each sound
/// array, a gun's clip and auto-fire, an explosive's push and a grenade's fuse, the values that
/// its class leaves unfit, a melee weapon that the finger drags by itself, a slash weapon's
/// trigger on a body that follows the finger, the boxing gloves' springs, button areas, the
/// children and components that a weapon's code finds, where they sit and what they hang on, the
/// bodies' masses, gravity and triggers, the particle systems of the prefabs it makes, the paths
/// it flies along, the fireball's charging cluster, and the weapon's ID on the parts it makes. The
/// weapons that fly, that the code moves or that meet the boss through a trigger get the bodies,
/// inspector values and prefabs that their own prefabs hold.
/// </summary>
public static class WeaponPrefabs
{
	// A gun's clip, and the wait between shots while the finger is held.
	public static int[] GUN_AMMO_COUNT = { 30, 40 };
	public static float[] GUN_COOL_DOWN_AUTO_FIRE = { 0.1f, 0.08f };
	public static float[] GUN_RELOAD_TIME = { 1f, 0.8f };

	// An explosive's or a rocket's push, which its blast needs to hurt what it reaches.
	public static float EXPLOSION_FORCE = 100f;

	// The fuse of the explosives that only their fuse sets off: the plain grenade and the classes
	// of its own that set off none (the sticky bomb's collision only sticks it).
	public static float FUSE_TIME = 1.5f;
	private static List<string> FUSED = new List<string> { "GrenadeWeaponScript", "BombBombWeaponScript", "GrenadeLauncherWeaponScript", "PumpkinGrenadeWeaponScript", "RandomWeaponGrenadeWeaponScript", "SnowmanWeaponScript", "StickyBombWeaponScript", "VortexGrenadeWeaponScript" };

	// The layers that the beam guns' rays stop at: the boss and the walls.
	public static int BEAM_LAYERS = (1 << GHConst.LAYER_BODY_PART) | (1 << GHConst.LAYER_WALL);

	// Values that a weapon's prefab sets where its class leaves none that works ("Class.field",
	// for that class and its subclasses, on the manager or the weapon): the shotguns' pellets a
	// shot; the clip of the guns that are no GunWeaponManager; the sticky bombs that may lie at
	// once (it throws up to three while fewer lie); where the tanks wait off the screen and where
	// they drive in to, on the floor at a side; the spinfuser's wait between discs, longer than
	// the 0.4 s that a disc spins before it flies; the liquid nitrogen's spray while the finger
	// moves (the nozzle is off the screen once the finger is up), a drop once the one before has
	// fallen clear of it; the auger that drills while held on the boss, however slowly; the
	// rocket truck that comes one at a time, and its missiles that home; the layers that the beam
	// guns' rays stop at; a force or a rate left at zero, the auto-fire of a held finger, the bees'
	// push out of the hive, bats that fly in through the walls, and the bag that throws from below
	// the play field.
	private static Dictionary<string, object> VALUES = new Dictionary<string, object>
	{
		{ "AA12WeaponManagerScript.bulletsPerShot", new int[] { 4, 6 } },
		{ "FlakcannonWeaponManagerScript.bulletsPerShot", new int[] { 4, 6 } },
		{ "MirroredGunWeaponManager.ammoCount", GUN_AMMO_COUNT },
		{ "MirroredGunWeaponManager.reloadTime", GUN_RELOAD_TIME },
		{ "HammerOfDawnWeaponManager.ammoCount", GUN_AMMO_COUNT },
		{ "HammerOfDawnWeaponManager.reloadTime", GUN_RELOAD_TIME },
		{ "StickyBombWeaponManager.maximumCount", new int[] { 6, 9 } },
		{ "CannonWeaponScript.initialPosition", new Vector3(-2f, -0.7f, 0f) },
		{ "CannonWeaponScript.driveToPositiionAndroid", new Vector3(-1.1f, -0.7f, 0f) },
		{ "TankWeaponScript.initialPosition", new Vector3(-2f, -0.7f, 0f) },
		{ "TankWeaponScript.driveToPosition", new Vector3(-1.1f, -0.7f, 0f) },
		{ "SpinfuserWeaponManagerScript.coolDownAutoFire", new float[] { 0.8f, 0.6f } },
		{ "LiquidNitrogenWeaponManager.canAutoFire", true },
		{ "LiquidNitrogenWeaponManager.coolDownInitialAutoFire", 0.2f },
		{ "LiquidNitrogenWeaponManager.coolDownAutoFire", new float[] { 0.25f, 0.2f } },
		{ "AugerWeaponScript.hitBossVelocitySquare", 0f },
		{ "MultiRocketWeaponManager.maximumCount", new int[] { 1, 1 } },
		{ "MultiRocketWeaponManager.maxCountPreventsCreation", true },
		{ "MultiRocketBulletScript.homingEnabled", true },
		{ "IceGunWeaponManager.mask", (LayerMask)BEAM_LAYERS },
		{ "SoundGunWeaponManager.mask", (LayerMask)BEAM_LAYERS },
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

	// The mass of the bodies that the code launches by an impulse or kicks back by a force, so
	// that they fly as fast as those launched by acceleration: the weapon's class, or
	// "Class.field" for the prefab in a weapon's field.
	private static Dictionary<string, float> MASSES = new Dictionary<string, float>
	{
		{ "StickyBombWeaponScript", 30f },
		{ "TankWeaponScript.prefabToShoot", 20f },
		{ "BlunderbussWeaponScript", 30f },
		{ "BlunderbussWeaponScript.BlunderMissile", 70f },
	};

	// Where the objects in the fields of a weapon or its manager sit on it ("Class.field"): the
	// blunderbuss's muzzle at the end of its barrel, past its body, along its up that it aims at
	// the boss; the point that the beam guns aim their rays through, along their barrels' up; the
	// rocket truck's muzzles at the end of its barrel, clear of the truck.
	private static Dictionary<string, Vector3> POSITIONS = new Dictionary<string, Vector3>
	{
		{ "BlunderbussWeaponScript.Muzzle", new Vector3(0f, 0.15f, 0f) },
		{ "IceGunWeaponManager.aimTransform", new Vector3(0f, 1f, 0f) },
		{ "SoundGunWeaponManager.aimTransform", new Vector3(0f, 1f, 0f) },
		{ "MultiRocketWeaponScript.Muzzles", new Vector3(0f, 0.2f, 0f) },
	};

	// How the objects in a weapon's fields are turned on it ("Class.field", Euler angles): the
	// rocket truck's muzzles away from the wall by which it stands, as its barrel tilts towards it.
	private static Dictionary<string, Vector3> ROTATIONS = new Dictionary<string, Vector3>
	{
		{ "MultiRocketWeaponScript.Muzzles", new Vector3(0f, 0f, 40f) },
	};

	// Fields of a weapon that hold the weapon itself ("Class.field"): the blunderbuss is dragged
	// by its handle.
	private static List<string> SELF_FIELDS = new List<string> { "BlunderbussWeaponScript.handleRef" };

	// Weapons whose code moves them, on kinematic bodies: their classes, or "Class.field" for the
	// object in a weapon's field (the hydrant's cap, until it pops).
	private static List<string> KINEMATIC = new List<string> { "CannonWeaponScript", "TankWeaponScript", "NuclearWeaponScript", "FireHydrantWeaponScript.HydrantCap", "MultiRocketWeaponScript" };

	// Bodies that fly on their own, with no gravity ("Class" or "Class.field"): the rocket truck's
	// homing missiles.
	private static List<string> WEIGHTLESS = new List<string> { "MultiRocketWeaponScript.MissilePrefab" };

	// Objects in a weapon's fields that hit through a trigger box ("Class.field"): its centre and
	// size; the hydrant's jet from its nozzle up.
	private static Dictionary<string, Vector3[]> TRIGGER_BOXES = new Dictionary<string, Vector3[]>
	{
		{ "FireHydrantWeaponScript.FireHydrantTriggerBox", new Vector3[] { new Vector3(0f, 0.3f, 0f), new Vector3(0.5f, 0.8f, 1f) } },
	};

	// A manager's buttons in the play field, each the box in whose bounds its code finds a touch
	// ("Class.button.box", the fields of the button and of its box): the centre from the manager.
	// The box reaches through the plane of the touches (z 0), a trigger on a layer that no touch
	// picks.
	private static Dictionary<string, Vector3> BUTTON_AREAS = new Dictionary<string, Vector3>
	{
		{ "NaughtyNiceWeaponManager.TriggerNice.nice", new Vector3(-0.2f, 0.2f, 0f) },
		{ "NaughtyNiceWeaponManager.TriggerNaughty.naughty", new Vector3(0.2f, 0.2f, 0f) },
	};
	public static Vector3 BUTTON_AREA_SIZE = new Vector3(0.35f, 0.25f, 20f);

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
		{ "RandomWeaponGrenadeWeaponScript.spawnablePrefabs", new System.Type[] { typeof(Rigidbody), typeof(SphereCollider), typeof(GrenadeWeaponScript) } },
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
		new string[] { "SpinningTorchWeaponScript", "DraggableObject" },
	};

	// Weapons' parts that are children of the weapon and point back at it: the weapon's class, the
	// part's field and the part's field for the weapon.
	private static string[][] PARTS =
	{
		new string[] { "GrappleChainsawWeaponScript", "sawPiece", "mainWeapon" },
	};

	// Weapons that a weapon's code makes from its field ("Class.field"): prefabs of their own, not
	// children that live in the scene with the weapon.
	private static List<string> OWN_PREFABS = new List<string> { "DragonScript.dragonBullet", "DreddWeaponScript.splitGO", "BlunderbussWeaponScript.BlunderMissile" };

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
		new string[] { "SpinningTorchWeaponScript", "SpinningTorchSpinner", "Rigidbody" },
		new string[] { "SpinningTorchWeaponScript", "SpinningTorchSpinner/Flame0", "SpinningTorchFlameScript,SphereCollider" },
		new string[] { "SpinningTorchWeaponScript", "SpinningTorchSpinner/Flame1", "SpinningTorchFlameScript,SphereCollider" },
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

	// Fields of those weapons that hold prefabs, not children ("Class.field"): the child made for
	// one becomes a prefab of its own, and an array holds the weapon's own prefab (the balls that
	// are thrown, the objects that a blizzard blows).
	private static List<string> PREFAB_FIELDS = new List<string> { "CupidWeaponScript.arrowGO", "SportBallsWeaponManager.sportBalls", "BagOfBallsWeaponManager.sportBalls", "BlizzardWeaponManager.FlyingObjectPrefabs",
		"FireHydrantTriggerBoxWeaponScript.rocketEmmiterPS" };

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

	// Objects in the fields of a weapon that sit under another object of it ("Class.field", and
	// "Class.field" or the name of a child): the turret's muzzle turns with its hinge, the spinning
	// turret's muzzles with its spinner, the rocket truck's with its barrel.
	private static string[][] NESTED_FIELDS =
	{
		new string[] { "AutoTurretWeaponScript.fire1PS", "AutoTurretWeaponScript.Hinge" },
		new string[] { "SpinningTurretWeaponScript.muzzles", "SpinningTurretSpinner" },
		new string[] { "MultiRocketWeaponScript.Muzzles", "MultiRocketWeaponScript.MissileBarrel" },
	};

	// Objects in an array field of a weapon that stand at the ends of the arms of the object they
	// sit under, spread evenly round it and each facing out ("Class.field" and the arms' length):
	// the spinning turret's muzzles.
	private static Dictionary<string, float> ARMS = new Dictionary<string, float>
	{
		{ "SpinningTurretWeaponScript.muzzles", 0.12f },
	};

	// Children of a weapon that turn on a hinge on its body: the weapon's class and the child.
	private static string[][] HINGED =
	{
		new string[] { "SpinningTurretWeaponScript", "SpinningTurretSpinner" },
		new string[] { "SpinningTorchWeaponScript", "SpinningTorchSpinner" },
	};

	// Flames of a weapon, children that burn what they reach through triggers on a layer that no
	// touch picks ("Class/path" and where they sit): the torch's at the ends of its spinner's arms.
	private static Dictionary<string, Vector3> FLAMES = new Dictionary<string, Vector3>
	{
		{ "SpinningTorchWeaponScript/SpinningTorchSpinner/Flame0", new Vector3(0.2f, 0f, 0f) },
		{ "SpinningTorchWeaponScript/SpinningTorchSpinner/Flame1", new Vector3(-0.2f, 0f, 0f) },
	};
	public static float FLAME_RADIUS = 0.1f;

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
		FillValues(manager);
		foreach (WeaponScript script in manager.weaponPrefab.GetComponentsInChildren<WeaponScript>(true))
		{
			FillLevelsAndSounds(script);
			FillValues(script);
		}
		foreach (KeyValuePair<string, Vector3> area in BUTTON_AREAS)
		{
			if (area.Key.StartsWith(manager.GetType().Name + "."))
			{
				MakeButtonArea(manager, area.Key.Split('.'), area.Value);
			}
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
		DressFields(manager);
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
					FillValues(script);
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
		if (iComponent is RocketWeaponScript && ((WeaponScript)iComponent).explosionForce <= 1f)
		{
			((WeaponScript)iComponent).explosionForce = EXPLOSION_FORCE;
		}
		if (explosive != null && FUSED.Contains(explosive.GetType().Name) && explosive.explosionTime <= 0f)
		{
			explosive.explosionTime = FUSE_TIME;
		}
	}

	// The values that the prefab sets over the class's, a subclass's before its base class's.
	private static void FillValues(Component iComponent)
	{
		List<string> set = new List<string>();
		for (System.Type type = iComponent.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (KeyValuePair<string, object> value in VALUES)
			{
				string field = value.Key.Substring(value.Key.IndexOf('.') + 1);
				if (value.Key == type.Name + "." + field && !set.Contains(field))
				{
					set.Add(field);
					type.GetField(field).SetValue(iComponent, value.Value is System.Array ? ((System.Array)value.Value).Clone() : value.Value);
				}
			}
		}
	}

	// The button's own object is its area: a box in place of the placeholders' blank colliders.
	private static void MakeButtonArea(WeaponManager iManager, string[] iFields, Vector3 iCentre)
	{
		GameObject button = ((Component)iManager.GetType().GetField(iFields[1]).GetValue(iManager)).gameObject;
		FieldInfo boxField = iManager.GetType().GetField(iFields[2]);
		Object.DestroyImmediate(((Component)boxField.GetValue(iManager)).gameObject);
		Object.DestroyImmediate(button.collider);
		BoxCollider box = button.AddComponent<BoxCollider>();
		box.size = BUTTON_AREA_SIZE;
		box.isTrigger = true;
		button.transform.localPosition = iCentre;
		button.layer = GHConst.LAYER_NON_TOUCHABLE;
		boxField.SetValue(iManager, box);
	}

	// The objects in the fields of the manager and its weapon: the weapon held by its own fields,
	// the bodies' masses, where the objects sit and under which, the bodies that the code moves.
	private static void DressFields(WeaponManager iManager)
	{
		foreach (string self in SELF_FIELDS)
		{
			Component owner = Owner(iManager, self);
			GameObject placeholder = FieldObject(iManager, self);
			if (placeholder != null && placeholder != owner.gameObject)
			{
				Object.DestroyImmediate(placeholder);
			}
			if (owner != null)
			{
				owner.GetType().GetField(self.Split('.')[1]).SetValue(owner, owner.gameObject);
			}
		}
		foreach (KeyValuePair<string, float> mass in MASSES)
		{
			GameObject body = mass.Key.Contains(".") ? FieldObject(iManager, mass.Key) : (Owner(iManager, mass.Key) != null ? Owner(iManager, mass.Key).gameObject : null);
			if (body != null && body.rigidbody != null)
			{
				body.rigidbody.mass = mass.Value;
			}
		}
		foreach (KeyValuePair<string, Vector3> position in POSITIONS)
		{
			foreach (GameObject placed in FieldObjects(iManager, position.Key))
			{
				placed.transform.localPosition = position.Value;
			}
		}
		foreach (KeyValuePair<string, Vector3> rotation in ROTATIONS)
		{
			foreach (GameObject turned in FieldObjects(iManager, rotation.Key))
			{
				turned.transform.localRotation = Quaternion.Euler(rotation.Value);
			}
		}
		foreach (string[] nested in NESTED_FIELDS)
		{
			foreach (GameObject child in FieldObjects(iManager, nested[0]))
			{
				child.transform.parent = nested[1].Contains(".") ? FieldObject(iManager, nested[1]).transform : iManager.weaponPrefab.transform.FindChild(nested[1]);
			}
		}
		foreach (KeyValuePair<string, float> arms in ARMS)
		{
			List<GameObject> ends = FieldObjects(iManager, arms.Key);
			for (int i = 0; i < ends.Count; i++)
			{
				ends[i].transform.localRotation = Quaternion.Euler(0f, 0f, 360f * i / ends.Count);
				ends[i].transform.localPosition = ends[i].transform.localRotation * new Vector3(0f, arms.Value, 0f);
			}
		}
		foreach (string[] hinged in HINGED)
		{
			if (Owner(iManager, hinged[0]) != null)
			{
				HingeJoint hinge = iManager.weaponPrefab.transform.FindChild(hinged[1]).gameObject.AddComponent<HingeJoint>();
				hinge.axis = Vector3.forward;
				hinge.connectedBody = iManager.weaponPrefab.rigidbody;
			}
		}
		foreach (KeyValuePair<string, Vector3> flame in FLAMES)
		{
			Component owner = Owner(iManager, flame.Key.Substring(0, flame.Key.IndexOf('/')));
			if (owner != null)
			{
				Transform child = owner.transform.Find(flame.Key.Substring(flame.Key.IndexOf('/') + 1));
				child.localPosition = flame.Value;
				child.gameObject.layer = GHConst.LAYER_NON_TOUCHABLE;
				child.GetComponent<SphereCollider>().isTrigger = true;
				child.GetComponent<SphereCollider>().radius = FLAME_RADIUS;
			}
		}
		foreach (string kinematic in KINEMATIC)
		{
			GameObject body = kinematic.Contains(".") ? FieldObject(iManager, kinematic) : (Owner(iManager, kinematic) != null ? Owner(iManager, kinematic).gameObject : null);
			if (body != null && body.rigidbody != null)
			{
				body.rigidbody.isKinematic = true;
			}
		}
		foreach (string weightless in WEIGHTLESS)
		{
			GameObject body = weightless.Contains(".") ? FieldObject(iManager, weightless) : (Owner(iManager, weightless) != null ? Owner(iManager, weightless).gameObject : null);
			if (body != null && body.rigidbody != null)
			{
				body.rigidbody.useGravity = false;
			}
		}
		foreach (KeyValuePair<string, Vector3[]> box in TRIGGER_BOXES)
		{
			if (FieldObject(iManager, box.Key) != null)
			{
				BoxCollider trigger = FieldObject(iManager, box.Key).GetComponent<BoxCollider>();
				trigger.isTrigger = true;
				trigger.center = box.Value[0];
				trigger.size = box.Value[1];
			}
		}
	}

	// The manager or the weapon if it is of the class that the name ("Class" or "Class.field")
	// begins with.
	private static Component Owner(WeaponManager iManager, string iName)
	{
		System.Type type = Placeholders.FindGameType(iName.Split('.')[0]);
		return type.IsInstanceOfType(iManager) ? iManager : iManager.weaponPrefab.GetComponent(type);
	}

	// The object in the field ("Class.field") of the manager or the weapon.
	private static GameObject FieldObject(WeaponManager iManager, string iName)
	{
		List<GameObject> objects = FieldObjects(iManager, iName);
		return objects.Count > 0 ? objects[0] : null;
	}

	// The objects in the field ("Class.field", an array or not) of the manager or the weapon.
	private static List<GameObject> FieldObjects(WeaponManager iManager, string iName)
	{
		List<GameObject> objects = new List<GameObject>();
		Component owner = Owner(iManager, iName);
		object value = owner == null ? null : owner.GetType().GetField(iName.Split('.')[1]).GetValue(owner);
		foreach (object element in value is System.Array ? (System.Array)value : new object[] { value })
		{
			if (element is Component || element is GameObject)
			{
				objects.Add(element is Component ? ((Component)element).gameObject : (GameObject)element);
			}
		}
		return objects;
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
			FillValues(behaviour);
			foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				string name = behaviour.GetType().Name + "." + field.Name;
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
	// in its own OnCollisionEnter; it goes where the finger takes it, on a kinematic body.
	private static void DressSlash(SlashWeaponScript iSlash)
	{
		MethodInfo onCollision = iSlash.GetType().GetMethod("OnCollisionEnter", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		if (iSlash.collider != null && !onCollision.DeclaringType.IsSubclassOf(typeof(SlashWeaponScript)))
		{
			iSlash.collider.isTrigger = true;
		}
		if (iSlash.rigidbody != null)
		{
			iSlash.rigidbody.isKinematic = true;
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
