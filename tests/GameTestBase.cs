using UnityEngine;
using System.IO;
using Xunit;

/// <summary>
/// For tests that need the booted game: a reset engine, a fresh data folder and the scene that the
/// start loads, settled for a second of game time.
/// </summary>
public abstract class GameTestBase : System.IDisposable
{
	protected string dataFolder;
	private string tempFolder;
	// Where the game's server requests go from the next start on; 0: where the start sends them.
	private int serverPort;

	protected GameTestBase()
	{
		tempFolder = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
		dataFolder = Path.Combine(tempFolder, "data");
		Start();
	}

	protected GameModel model
	{
		get { return GameModel.instance; }
	}

	protected PlayerInfo player
	{
		get { return GameModel.instance.playerInfo; }
	}

	protected HUD hud
	{
		get { return GameObject.Find("HUD").GetComponent<HUD>(); }
	}

	// The engine and the game's statics start afresh, as in a new process.
	private void Start()
	{
		EngineHost.Reset();
		GameStart.ResetStatics();
		// The same random draws on every run, whatever ran before.
		Random.seed = 1;
		GameStart.Boot(dataFolder);
		if (serverPort != 0)
		{
			EngineHost.HostRedirects[GameStart.GAME_SERVER_HOST] = "127.0.0.1:" + serverPort;
		}
		EngineHost.RunFor(GameStart.START_TIME);
	}

	// The scene is destroyed first, so that OnDestroy drops the handlers that the game hung on
	// static delegates.
	private void DestroyScene()
	{
		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			if (go != null && go.transform.parent == null)
			{
				Object.DestroyImmediate(go);
			}
		}
	}

	// As the player quits and starts the game again on the same data.
	protected void Restart()
	{
		GameStart.Quit();
		DestroyScene();
		Start();
		Assert.False(model.isNewGame);
	}

	// As the player starts the game again, its server requests now sent to that loopback port
	// (where the game server's stand-in may answer).
	protected void RestartWithServerAt(int iPort)
	{
		GameStart.Quit();
		DestroyScene();
		serverPort = iPort;
		Start();
	}

	protected static T Find<T>(System.Predicate<T> iMatch) where T : Component
	{
		foreach (Object found in Object.FindObjectsOfType(typeof(T)))
		{
			if (iMatch((T)found))
			{
				return (T)found;
			}
		}
		return null;
	}

	protected static T Find<T>() where T : Component
	{
		return Find<T>(t => true);
	}

	protected static int CountInScene<T>() where T : Component
	{
		int count = 0;
		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			if (go != null && go.GetComponent<T>() != null)
			{
				count++;
			}
		}
		return count;
	}

	protected static Vector3 ScreenPos(Vector3 iWorldPos)
	{
		return PlayScene.instance.mainCamera.WorldToScreenPoint(iWorldPos);
	}

	protected static void TapAt(Vector3 iWorldPos)
	{
		Vector3 screenPos = ScreenPos(iWorldPos);
		GameStart.Tap(screenPos.x, screenPos.y);
	}

	protected static void Tap(string iButtonName)
	{
		Assert.True(GameStart.TapButton(iButtonName), "no button " + iButtonName);
	}

	protected void ReachLevel(int iLevel)
	{
		float xp = -player.xp;
		for (int level = player.level; level < iLevel; level++)
		{
			xp += model.GetRankInfo(level).xpToLevelUp;
		}
		model.AddXP(xp);
		EngineHost.RunFor(GameStart.SETTLE_TIME);
		Assert.Equal(iLevel, player.level);
	}

	public virtual void Dispose()
	{
		GameServerStandIn.Stop();
		DestroyScene();
		EngineHost.Reset();
		if (Directory.Exists(tempFolder))
		{
			Directory.Delete(tempFolder, true);
		}
	}
}
