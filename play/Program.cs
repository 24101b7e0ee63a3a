using UnityEngine;
using System.IO;

/// <summary>
/// The console start: the data folder is the first argument, else GAME_DATA, else ./data; then
/// one command a line from standard input until quit (or the end of the input).
/// </summary>
public static class Program
{
	public static void Main(string[] iArgs)
	{
		string dataFolder = iArgs.Length > 0 ? iArgs[0] : System.Environment.GetEnvironmentVariable("GAME_DATA");
		if (string.IsNullOrEmpty(dataFolder))
		{
			dataFolder = Path.Combine(Directory.GetCurrentDirectory(), "data");
		}
		EngineHost.Reset();
		EngineHost.Log = System.Console.WriteLine;
		GameStart.Boot(Path.GetFullPath(dataFolder));
		EngineHost.RunFor(GameStart.SETTLE_TIME);
		string line;
		while ((line = System.Console.ReadLine()) != null)
		{
			if (!GameStart.Execute(line))
			{
				return;
			}
		}
		GameStart.Quit();
	}
}
