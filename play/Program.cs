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
		// The game server's stand-in answers where GAME_SERVER points on loopback, unless GAME_SERVER_STANDIN is off.
		System.Uri server = new System.Uri("http://" + EngineHost.HostRedirects[GameStart.GAME_SERVER_HOST]);
		if (server.IsLoopback && System.Environment.GetEnvironmentVariable("GAME_SERVER_STANDIN") != "off")
		{
			GameServerStandIn.Start(server.Port);
		}
		EngineHost.RunFor(GameStart.START_TIME);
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
