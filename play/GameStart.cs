using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// The host's part: prepares the stand-in engine, loads the scene and turns typed commands into
/// touches, button taps and game time.
/// </summary>
public static class GameStart
{
	public static int SCREEN_WIDTH = 480;
	public static int SCREEN_HEIGHT = 320;
	// Game time run after a touch or a button, so that what it started shows.
	public static float SETTLE_TIME = 0.2f;
	// Game time run once the scene is loaded: the narrator starts its first tip after half a second.
	public static float START_TIME = 1f;
	// Frames a swipe takes from its first point to its last.
	public static int SWIPE_FRAMES = 5;
	public static string GAME_SERVER_HOST = "www.game-server.example";

	// The HUD and its camera sit away from the play field, so that the HUD's colliders never catch
	// a ray from the main camera.
	public static Vector3 HUD_POSITION = new Vector3(0f, 100f, 0f);

	private static Dictionary<System.Reflection.FieldInfo, object> firstStatics;

	// The root objects of the scene, in the order they are made.
	private static string[] SCENE_ROOTS = { "GameModel", "PlayScene", "HUD", "GHPluginHandler" };

	public static void Boot(string iDataFolder)
	{
		Directory.CreateDirectory(iDataFolder);
		EngineHost.DataFolder = iDataFolder;
		EngineHost.Platform = RuntimePlatform.Android;
		Screen.width = SCREEN_WIDTH;
		Screen.height = SCREEN_HEIGHT;
		string server = System.Environment.GetEnvironmentVariable("GAME_SERVER");
		EngineHost.HostRedirects[GAME_SERVER_HOST] = string.IsNullOrEmpty(server) ? "127.0.0.1:5123" : server;
		Placeholders.Init();
		EngineHost.ResourceProvider = Placeholders.Load;
		EngineHost.BeforeAwake = Placeholders.BeforeAwake;
		AndroidPhotoPicker.Plug();
		LoadScene();
	}

	// The cameras first (PlayScene and CameraScript point at them), then GameModel and PlayScene,
	// whose handlers HUD.Awake reads.
	private static void LoadScene()
	{
		GameObject mainCamera = MakeCamera("MainCamera", 1f);
		mainCamera.tag = "MainCamera";
		// At the origin, where CameraScript puts it back after a zoom; an orthographic camera
		// there sees the layers in front of it (GHConst's z values) from CAMERA_Z on.
		mainCamera.camera.nearClipPlane = GHConst.CAMERA_Z;
		GameObject hudCamera = MakeCamera("HUDCamera", 1f);
		hudCamera.layer = GHConst.LAYER_HUD;
		hudCamera.transform.position = HUD_POSITION + new Vector3(0f, 0f, -10f);
		GameObject fpsCamera = MakeCamera("FPSCamera", 1f);
		fpsCamera.camera.enabled = false;
		mainCamera.AddComponent<CameraScript>();
		foreach (string name in SCENE_ROOTS)
		{
			System.Type type = Placeholders.FindGameType(name);
			if (type == null)
			{
				Debug.Log("Scene: no class " + name + " in the build");
				continue;
			}
			GameObject root = new GameObject(name);
			if (name == "HUD")
			{
				root.layer = GHConst.LAYER_HUD;
				root.transform.position = HUD_POSITION;
			}
			Placeholders.AddSceneRoot(root);
			root.AddComponent(type);
		}
		// The narrator's bubbles sit on the HUD.
		System.Type narrator = Placeholders.FindGameType("Narrator");
		GameObject hud = GameObject.Find("HUD");
		if (narrator != null && hud != null)
		{
			GameObject go = new GameObject("Narrator");
			go.layer = hud.layer;
			go.transform.parent = hud.transform;
			go.transform.localPosition = Vector3.zero;
			go.AddComponent(narrator);
		}
	}

	// As a fresh start of the app: the game's static fields take their first values again (a
	// game booted before in this process may have left them set), as they were when this was
	// first called. Tests call it before Boot.
	public static void ResetStatics()
	{
		if (firstStatics == null)
		{
			firstStatics = new Dictionary<System.Reflection.FieldInfo, object>();
			foreach (System.Type type in typeof(GHConst).Assembly.GetTypes())
			{
				if (type.IsGenericTypeDefinition)
				{
					continue;
				}
				foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
				{
					if (!field.IsLiteral && !field.IsInitOnly)
					{
						firstStatics[field] = Copy(field.GetValue(null));
					}
				}
			}
			return;
		}
		foreach (KeyValuePair<System.Reflection.FieldInfo, object> first in firstStatics)
		{
			first.Key.SetValue(null, Copy(first.Value));
		}
	}

	// Arrays and lists are copied, so that what the game writes into them is not kept.
	private static object Copy(object iValue)
	{
		if (iValue is System.Array)
		{
			return ((System.Array)iValue).Clone();
		}
		if (iValue is IList && iValue.GetType().IsGenericType)
		{
			return System.Activator.CreateInstance(iValue.GetType(), iValue);
		}
		return iValue;
	}

	private static GameObject MakeCamera(string iName, float iSize)
	{
		GameObject go = new GameObject(iName);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = iSize;
		Placeholders.AddSceneRoot(go);
		return go;
	}

	// One typed command; false once the game has quit.
	public static bool Execute(string iLine)
	{
		string[] words = iLine.Trim().Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		try
		{
			switch (words[0].ToLowerInvariant())
			{
			case "tap":
				Tap(Number(words, 1), Number(words, 2));
				break;
			case "swipe":
				if (words.Length > 5)
				{
					Swipe(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4), Number(words, 5));
				}
				else
				{
					Swipe(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4));
				}
				break;
			case "hold":
				if (words.Length > 6)
				{
					Hold(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4), Number(words, 5), Number(words, 6));
				}
				else
				{
					Hold(Number(words, 1), Number(words, 2), Number(words, 3));
				}
				break;
			case "button":
				if (!TapButton(string.Join(" ", words, 1, words.Length - 1)))
				{
					System.Console.WriteLine("no button named " + string.Join(" ", words, 1, words.Length - 1));
				}
				break;
			case "holdbutton":
				if (!HoldButton(string.Join(" ", words, 1, words.Length - 2), Number(words, words.Length - 1)))
				{
					System.Console.WriteLine("no button named " + string.Join(" ", words, 1, words.Length - 2));
				}
				break;
			case "wait":
				Wait(Number(words, 1));
				break;
			case "state":
				System.Console.WriteLine(State());
				break;
			case "screen":
				foreach (string text in ScreenTexts())
				{
					System.Console.WriteLine(text);
				}
				break;
			case "quit":
				Quit();
				return false;
			default:
				System.Console.WriteLine("commands: tap X Y | swipe X1 Y1 X2 Y2 [SECONDS] | hold X Y SECONDS [X2 Y2 SECONDS2] | button NAME | holdbutton NAME SECONDS | wait SECONDS | state | screen | quit");
				break;
			}
		}
		catch (System.FormatException)
		{
			System.Console.WriteLine("bad number in: " + iLine);
		}
		catch (System.Exception e) when (e is System.IndexOutOfRangeException || e is System.ArgumentOutOfRangeException)
		{
			System.Console.WriteLine("missing argument in: " + iLine);
		}
		return true;
	}

	private static float Number(string[] iWords, int iIndex)
	{
		return float.Parse(iWords[iIndex], CultureInfo.InvariantCulture);
	}

	// A finger down and up at a screen point (pixels, origin bottom left).
	public static void Tap(float iX, float iY)
	{
		Vector2 pos = new Vector2(iX, iY);
		Touch(pos, TouchPhase.Began, true);
		Touch(pos, TouchPhase.Ended, false);
		EngineHost.ClearTouches();
		EngineHost.RunFor(SETTLE_TIME);
	}

	public static void Swipe(float iX1, float iY1, float iX2, float iY2)
	{
		Swipe(iX1, iY1, iX2, iY2, SWIPE_FRAMES * EngineHost.FixedStep);
	}

	// A finger drawn from one point to the other over that much game time.
	public static void Swipe(float iX1, float iY1, float iX2, float iY2, float iSeconds)
	{
		Vector2 from = new Vector2(iX1, iY1);
		Vector2 to = new Vector2(iX2, iY2);
		int frames = Mathf.Max(1, Mathf.RoundToInt(iSeconds / EngineHost.FixedStep));
		Touch(from, TouchPhase.Began, true);
		for (int i = 1; i <= frames; i++)
		{
			Touch(from + (to - from) * ((float)i / frames), TouchPhase.Moved, true);
		}
		Touch(to, TouchPhase.Ended, false);
		EngineHost.ClearTouches();
		EngineHost.RunFor(SETTLE_TIME);
	}

	public static void Hold(float iX, float iY, float iSeconds)
	{
		Hold(iX, iY, iSeconds, iX, iY, 0f);
	}

	// A finger held at a point for that much game time, then drawn to another point over that
	// much more (none: lifted where it was held).
	public static void Hold(float iX, float iY, float iSeconds, float iX2, float iY2, float iDrawSeconds)
	{
		Vector2 pos = new Vector2(iX, iY);
		Vector2 to = new Vector2(iX2, iY2);
		Touch(pos, TouchPhase.Began, true);
		for (float t = 0f; t < iSeconds; t += EngineHost.FixedStep)
		{
			Touch(pos, TouchPhase.Stationary, true);
		}
		int frames = Mathf.RoundToInt(iDrawSeconds / EngineHost.FixedStep);
		for (int i = 1; i <= frames; i++)
		{
			Touch(pos + (to - pos) * ((float)i / frames), TouchPhase.Moved, true);
		}
		Touch(to, TouchPhase.Ended, false);
		EngineHost.ClearTouches();
		EngineHost.RunFor(SETTLE_TIME);
	}

	// One frame with finger 0 (and the mouse, as a phone reports both) in the given phase.
	private static void Touch(Vector2 iPos, TouchPhase iPhase, bool iDown)
	{
		EngineHost.SetTouch(0, iPos, iPhase);
		EngineHost.SetMouse(iPos, iDown);
		EngineHost.Step(EngineHost.FixedStep);
	}

	// The GameObject that a button command names: one with a tk2dButton or EZ GUI control, else
	// one with a collider (an active one first, a button before a collider, the exact name before
	// one that differs only in case). A path names children below it
	// ("WeaponContainer0/WeaponMenuItemPrefab(Clone)[1]/ThumbtackItem": [1] is the second child of
	// that name).
	private static GameObject FindButton(string iName)
	{
		string[] path = iName.Split('/');
		GameObject target = null;
		int best = -1;
		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			if (go == null)
			{
				continue;
			}
			int score = go.name == path[0] ? 1 : 0;
			if (!string.Equals(go.name, path[0], System.StringComparison.OrdinalIgnoreCase))
			{
				continue;
			}
			GameObject found = FindPath(go, path);
			if (found == null || (found.GetComponent<tk2dButton>() == null && found.GetComponent<AutoSpriteControlBase>() == null && found.collider == null))
			{
				continue;
			}
			if (found.activeInHierarchy)
			{
				score += 4;
			}
			if (found.GetComponent<tk2dButton>() != null || found.GetComponent<AutoSpriteControlBase>() != null)
			{
				score += 2;
			}
			// Of equal matches the last made: a panel on top is made after the one below.
			if (score >= best)
			{
				best = score;
				target = found;
			}
		}
		return target;
	}

	// Taps the button of that name, or touches a collider of that name where the main camera
	// shows it.
	public static bool TapButton(string iName)
	{
		GameObject target = FindButton(iName);
		if (target == null)
		{
			return false;
		}
		// An object with no button is touched where the main camera shows it.
		if (target.GetComponent<tk2dButton>() == null && target.GetComponent<AutoSpriteControlBase>() == null)
		{
			Vector3 pos = PlayScene.instance.mainCamera.WorldToScreenPoint(target.transform.position);
			Tap(pos.x, pos.y);
			return true;
		}
		// As in the engine, a handler's exception is logged and the game goes on.
		try
		{
			tk2dButton button = target.GetComponent<tk2dButton>();
			if (button != null)
			{
				button.SimulateTap();
			}
			else
			{
				target.GetComponent<AutoSpriteControlBase>().SimulateTap();
			}
		}
		catch (System.Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
		EngineHost.RunFor(SETTLE_TIME);
		return true;
	}

	// A finger held on the tk2dButton of that name (found as TapButton finds it) for that much
	// game time, then lifted.
	public static bool HoldButton(string iName, float iSeconds)
	{
		GameObject target = FindButton(iName);
		tk2dButton button = target == null ? null : target.GetComponent<tk2dButton>();
		if (button == null)
		{
			return false;
		}
		try
		{
			button.SimulateDown();
			EngineHost.RunFor(iSeconds);
			button.SimulateRelease();
		}
		catch (System.Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
		EngineHost.RunFor(SETTLE_TIME);
		return true;
	}

	private static GameObject FindPath(GameObject iRoot, string[] iPath)
	{
		Transform current = iRoot.transform;
		for (int i = 1; i < iPath.Length && current != null; i++)
		{
			Match match = Regex.Match(iPath[i], "^(.*)\\[([0-9]+)\\]$");
			string name = match.Success ? match.Groups[1].Value : iPath[i];
			int skip = match.Success ? int.Parse(match.Groups[2].Value) : 0;
			Transform next = null;
			for (int j = 0; j < current.childCount && next == null; j++)
			{
				if (current.GetChild(j).name == name && skip-- == 0)
				{
					next = current.GetChild(j);
				}
			}
			current = next;
		}
		return current == null ? null : current.gameObject;
	}

	// Game time.
	public static void Wait(float iSeconds)
	{
		EngineHost.RunFor(iSeconds);
	}

	public static string State()
	{
		GameModel model = GameModel.instance;
		PlayScene scene = PlayScene.instance;
		string state = string.Empty;
		if (model != null && model.playerInfo != null)
		{
			PlayerInfo player = model.playerInfo;
			state += "coins " + player.coins + " diamonds " + player.diamonds + " hearts " + player.revives + " level " + player.level + " xp " + player.xp;
		}
		if (scene != null)
		{
			state += " stage " + scene.GetCurrentStageID();
			BossScript boss = scene.GetCurrentBoss();
			if (boss != null)
			{
				state += " boss " + boss.bossID + " hp " + boss.currentHP;
			}
			else
			{
				state += " boss none";
			}
			state += " weapon " + scene.GetCurrentWeaponID();
		}
		if (model != null)
		{
			string parts = string.Empty;
			foreach (WeaponPartID id in System.Enum.GetValues(typeof(WeaponPartID)))
			{
				WeaponPartInfo info = id == WeaponPartID.None ? null : model.GetWeaponPartInfo(id);
				if (info != null && info.count > 0)
				{
					parts += " " + id + " " + info.count;
				}
			}
			if (parts.Length > 0)
			{
				state += " parts" + parts;
			}
		}
		return state.Trim();
	}

	// What the screen says: each active SpriteText with a text, inside the view of the camera
	// that draws its layer and not clear (alpha 0); a line each, its object's name then its text
	// (without its colour tags).
	public static List<string> ScreenTexts()
	{
		List<string> texts = new List<string>();
		Camera hudCamera = GameObject.Find("HUDCamera").camera;
		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			SpriteText text = go == null ? null : go.GetComponent<SpriteText>();
			if (text == null || !go.activeInHierarchy || text.text.Trim().Length == 0 || text.color.a == 0f)
			{
				continue;
			}
			Camera camera = go.layer == GHConst.LAYER_HUD ? hudCamera : PlayScene.instance.mainCamera;
			Vector3 view = camera.WorldToViewportPoint(go.transform.position);
			if (view.x >= 0f && view.x <= 1f && view.y >= 0f && view.y <= 1f)
			{
				texts.Add(go.name + " " + Regex.Replace(text.text, "\\[#[0-9A-Fa-f]{6}\\]", string.Empty).Replace('\n', ' '));
			}
		}
		return texts;
	}

	// As on a phone: the game pauses (and saves), then quits.
	public static void Quit()
	{
		List<GameObject> all = new List<GameObject>(EngineHost.AllGameObjects());
		foreach (GameObject go in all)
		{
			if (go != null)
			{
				go.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
			}
		}
		foreach (GameObject go in all)
		{
			if (go != null)
			{
				go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
