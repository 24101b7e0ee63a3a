// Stands in for the game's server: a small HTTP server on loopback that answers the pages ServerHandler asks for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

/// <summary>
/// Pages are told apart by their file name (and the ServerVars/ folder for the vars pages); the
/// folders before them are not read. The vars pages serve ServerVars.json and PlayerLogin answers
/// from PlayerLogin.json, both in DATA_FOLDER and read on every request. A test's own values go
/// over the files' until Stop.
/// </summary>
public static class GameServerStandIn
{
	public static string DATA_FOLDER = Path.Combine(AppContext.BaseDirectory, "GameServer");

	public static Dictionary<string, object> testVars = new Dictionary<string, object>();
	// CoinRewardAmount, DiamondRewardAmount, isHacker
	public static Dictionary<string, object> testLoginAnswer = new Dictionary<string, object>();
	// The fields each device posted at its last login, by device id, with the GHID it was given.
	public static Dictionary<string, Dictionary<string, string>> players = new Dictionary<string, Dictionary<string, string>>();
	// The file in DATA_FOLDER that keeps the pushed rewards paid to each player id (GHID), as
	// "key=amount": a push is paid once, whatever restarts of the stand-in come between.
	private static string PAID_PUSHES_FILE = "PaidPushes.json";

	public static int port { get; private set; }

	private static HttpListener listener;
	private static object playersLock = new object();

	/// <summary>
	/// Listens on 127.0.0.1:iPort (0 picks a free port). Returns the port, or 0 when it cannot listen.
	/// </summary>
	public static int Start(int iPort)
	{
		Stop();
		if (iPort == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			iPort = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		HttpListener newListener = new HttpListener();
		newListener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
		try
		{
			newListener.Start();
		}
		catch (Exception e)
		{
			UnityEngine.EngineHost.Log("Game server stand-in: cannot listen on port " + iPort + ": " + e.Message);
			return 0;
		}
		listener = newListener;
		port = iPort;
		Thread thread = new Thread(Listen);
		thread.IsBackground = true;
		thread.Start(newListener);
		return port;
	}

	public static void Stop()
	{
		if (listener != null)
		{
			listener.Close();
			listener = null;
		}
		port = 0;
		testVars.Clear();
		testLoginAnswer.Clear();
		lock (playersLock)
		{
			players.Clear();
		}
	}

	private static void Listen(object iListener)
	{
		HttpListener httpListener = (HttpListener)iListener;
		while (httpListener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = httpListener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			int status = 200;
			string answer;
			try
			{
				answer = Answer(context.Request);
				if (answer == null)
				{
					status = 404;
					answer = string.Empty;
				}
			}
			catch (Exception e)
			{
				status = 500;
				answer = e.Message;
			}
			try
			{
				byte[] body = Encoding.UTF8.GetBytes(answer);
				context.Response.StatusCode = status;
				context.Response.ContentType = "text/html; charset=utf-8";
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
			}
		}
	}

	private static string Answer(HttpListenerRequest iRequest)
	{
		string path = iRequest.Url.AbsolutePath;
		string page = path.Substring(path.LastIndexOf('/') + 1);
		Dictionary<string, string> fields = ReadForm(iRequest);

		if (path.Contains("/ServerVars/") && page.EndsWith(".php"))
		{
			Dictionary<string, object> vars = ReadDataFile("ServerVars.json");
			foreach (KeyValuePair<string, object> pair in testVars)
			{
				vars[pair.Key] = pair.Value;
			}
			return JsonConvert.SerializeObject(vars);
		}
		switch (page)
		{
		case "GetServerUTCTime.php":
			Dictionary<string, object> time = new Dictionary<string, object>();
			time["ServerTime"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			return JsonConvert.SerializeObject(time);
		case "PlayerLogin.php":
		case "PlayerLoginTest.php":
			return JsonConvert.SerializeObject(Login(fields));
		case "LogCustomerService.php":
		case "UpdateLastRatedVersion.php":
		case "UpdateToken.php":
			return "{}";
		}
		return null;
	}

	// A device keeps its GHID; a new device keeps the GHID it posts, else gets a new one. Each
	// pushed reward is paid once to a GHID; a later login answers 0 for it.
	private static Dictionary<string, object> Login(Dictionary<string, string> iFields)
	{
		string deviceID;
		iFields.TryGetValue("deviceID", out deviceID);
		deviceID = deviceID ?? string.Empty;
		Dictionary<string, object> answer = ReadDataFile("PlayerLogin.json");
		lock (playersLock)
		{
			Dictionary<string, string> known;
			string ghid;
			if (players.TryGetValue(deviceID, out known))
			{
				ghid = known["GHID"];
			}
			else if (!iFields.TryGetValue("GHID", out ghid) || ghid == string.Empty)
			{
				ghid = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
			}
			iFields["GHID"] = ghid;
			players[deviceID] = iFields;
			foreach (KeyValuePair<string, object> pair in testLoginAnswer)
			{
				answer[pair.Key] = pair.Value;
			}
			string paidPushesPath = Path.Combine(DATA_FOLDER, PAID_PUSHES_FILE);
			Dictionary<string, HashSet<string>> paidPushes = File.Exists(paidPushesPath) ? JsonConvert.DeserializeObject<Dictionary<string, HashSet<string>>>(File.ReadAllText(paidPushesPath)) : new Dictionary<string, HashSet<string>>();
			HashSet<string> paid;
			if (!paidPushes.TryGetValue(ghid, out paid))
			{
				paid = new HashSet<string>();
				paidPushes[ghid] = paid;
			}
			foreach (string reward in new string[] { "CoinRewardAmount", "DiamondRewardAmount" })
			{
				if (answer.ContainsKey(reward) && !paid.Add(reward + "=" + answer[reward]))
				{
					answer[reward] = 0;
				}
			}
			File.WriteAllText(paidPushesPath, JsonConvert.SerializeObject(paidPushes));
			answer["GHID"] = ghid;
		}
		return answer;
	}

	private static Dictionary<string, object> ReadDataFile(string iName)
	{
		JsonSerializerSettings settings = new JsonSerializerSettings();
		settings.DateParseHandling = DateParseHandling.None;
		return JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(Path.Combine(DATA_FOLDER, iName)), settings);
	}

	private static Dictionary<string, string> ReadForm(HttpListenerRequest iRequest)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		if (!iRequest.HasEntityBody)
		{
			return fields;
		}
		string body;
		using (StreamReader reader = new StreamReader(iRequest.InputStream, Encoding.UTF8))
		{
			body = reader.ReadToEnd();
		}
		foreach (string pair in body.Split('&'))
		{
			if (pair == string.Empty)
			{
				continue;
			}
			int equals = pair.IndexOf('=');
			string key = equals < 0 ? pair : pair.Substring(0, equals);
			string value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
			fields[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
		}
		return fields;
	}
}
