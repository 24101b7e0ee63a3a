using UnityEngine;
using System.IO;

/// <summary>
/// For tests that need the booted game: a reset engine, a fresh data folder and the scene that the
/// start loads, settled for a second of game time.
/// </summary>
public abstract class GameTestBase : System.IDisposable
{
	protected string dataFolder;
	private string tempFolder;

	protected GameTestBase()
	{
		EngineHost.Reset();
		GameStart.ResetStatics();
		// The same random draws on every run, whatever ran before.
		Random.seed = 1;
		tempFolder = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
		dataFolder = Path.Combine(tempFolder, "data");
		GameStart.Boot(dataFolder);
		EngineHost.RunFor(1f);
	}

	// The scene is destroyed first, so that OnDestroy drops the handlers that the game hung on
	// static delegates.
	public virtual void Dispose()
	{
		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			if (go != null && go.transform.parent == null)
			{
				Object.DestroyImmediate(go);
			}
		}
		EngineHost.Reset();
		if (Directory.Exists(tempFolder))
		{
			Directory.Delete(tempFolder, true);
		}
	}
}
