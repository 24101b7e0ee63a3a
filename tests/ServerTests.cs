using UnityEngine;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>
/// ServerHandler as the start joins it, against the game server's stand-in on a free loopback
/// port: the game starts again with the game server's host sent to that port.
/// </summary>
public class ServerTests : GameTestBase
{
	[Fact]
	public void VarsFromTheServerChangeServerVars()
	{
		int port = GameServerStandIn.Start(0);
		GameServerStandIn.testVars["defaultCoins1Cost"] = 1.49;
		RestartWithServerAt(port);
		Assert.True(GameModel.instance.HasInternet());
		Assert.True(GameModel.instance.serverHandler.serverVarsLoaded);
		Assert.Equal(1.49f, GameModel.instance.serverVars.defaultCoins1Cost);
	}

	[Fact]
	public void PushRewardCrownsTheBossAndTheKillPaysIt()
	{
		int port = GameServerStandIn.Start(0);
		GameServerStandIn.testLoginAnswer["CoinRewardAmount"] = 500;
		RestartWithServerAt(port);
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
		// Port 0 makes the system pick a free loopback port. Stopping the listener at once leaves
		// nothing listening there, so the game's connection attempt fails.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		RestartWithServerAt(port);
		Assert.False(GameModel.instance.serverHandler.isConnectedToGHServer);
		Assert.False(GameModel.instance.HasInternet());
		Assert.False(GameModel.instance.serverHandler.serverVarsLoaded);
		// With no vars loaded, the cost keeps its built-in default.
		Assert.Equal(0.99f, GameModel.instance.serverVars.defaultCoins1Cost);
		Assert.Equal(string.Empty, GameModel.instance.playerInfo.GHID);
	}
}
