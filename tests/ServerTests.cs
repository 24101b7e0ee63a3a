using UnityEngine;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>
/// ServerHandler as the start joins it, against the game server's stand-in on a free loopback
/// port: the start boots as GameTestBase does, with the game server's host sent to that port.
/// </summary>
public class ServerTests : System.IDisposable
{
	private string tempFolder;

	private void Boot(int iPort)
	{
		EngineHost.Reset();
		tempFolder = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
		GameStart.Boot(Path.Combine(tempFolder, "data"));
		EngineHost.HostRedirects[GameStart.GAME_SERVER_HOST] = "127.0.0.1:" + iPort;
		EngineHost.RunFor(1f);
	}

	public void Dispose()
	{
		GameServerStandIn.Stop();
		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			if (go != null && go.transform.parent == null)
			{
				Object.DestroyImmediate(go);
			}
		}
		EngineHost.Reset();
		if (tempFolder != null && Directory.Exists(tempFolder))
		{
			Directory.Delete(tempFolder, true);
		}
	}

	[Fact]
	public void VarsFromTheServerChangeServerVars()
	{
		int port = GameServerStandIn.Start(0);
		GameServerStandIn.testVars["defaultCoins1Cost"] = 1.49;
		Boot(port);
		Assert.True(GameModel.instance.HasInternet());
		Assert.True(GameModel.instance.serverHandler.serverVarsLoaded);
		Assert.Equal(1.49f, GameModel.instance.serverVars.defaultCoins1Cost);
	}

	[Fact]
	public void LoginStoresTheGHID()
	{
		int port = GameServerStandIn.Start(0);
		Boot(port);
		PlayerInfo playerInfo = GameModel.instance.playerInfo;
		Assert.NotEqual(string.Empty, playerInfo.GHID);
		Assert.Equal(playerInfo.GHID, GameServerStandIn.players[playerInfo.deviceID]["GHID"]);
	}

	[Fact]
	public void PushRewardCrownsTheBossAndTheKillPaysIt()
	{
		int port = GameServerStandIn.Start(0);
		GameServerStandIn.testLoginAnswer["CoinRewardAmount"] = 500;
		Boot(port);
		BossScript boss = PlayScene.instance.GetCurrentBoss();
		Assert.True(boss.hasCrown);
		float coins = GameModel.instance.playerInfo.coins;
		boss.KillBoss(false);
		Assert.False(boss.hasCrown);
		Assert.Equal(coins + 500, GameModel.instance.playerInfo.coins);
	}

	[Fact]
	public void UnreachableServerLeavesTheGameOffline()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Boot(port);
		Assert.False(GameModel.instance.serverHandler.isConnectedToGHServer);
		Assert.False(GameModel.instance.HasInternet());
		Assert.False(GameModel.instance.serverHandler.serverVarsLoaded);
		Assert.Equal(0.99f, GameModel.instance.serverVars.defaultCoins1Cost);
		Assert.Equal(string.Empty, GameModel.instance.playerInfo.GHID);
	}
}
