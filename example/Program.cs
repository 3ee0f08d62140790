using System;
using System.Globalization;
using System.Xml;
using GameServerStub;
using UnityEngine;
using WebServerStub;

namespace Example
{
	/// <summary>
	/// The host: starts the game server and web server stand-ins on the ports of the settings,
	/// plays as the Unity editor, builds the scene and runs the frame loop for a bounded time
	/// (--seconds N, default 6); the engine stand-in prints the game's log.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			float seconds = 6.0f;
			for (int i = 0; i < args.Length - 1; i++)
			{
				if (args[i] == "--seconds")
				{
					seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
				}
			}

			Application.isEditor = true;

			GameServer gameServer;
			WebServer webServer;
			StartServers(out gameServer, out webServer);
			Console.WriteLine(string.Format("[Example] game server on port {0}, web server at {1}", gameServer.Port, webServer.Url));
			try
			{
				Scene.Build();
				// Frames at 30 a second of real time, as a device runs them.
				System.Diagnostics.Stopwatch real = System.Diagnostics.Stopwatch.StartNew();
				for (int frame = 1; frame <= (int)(seconds * 30); frame++)
				{
					EngineHost.Step(1 / 30f);
					int wait = (int)(frame * 1000 / 30 - real.ElapsedMilliseconds);
					if (wait > 0)
						System.Threading.Thread.Sleep(wait);
				}
				Console.WriteLine(string.Format("[Example] {0:f1} s run, stage : {1}", seconds, StageManager.Inst.currStage));
			}
			finally
			{
				webServer.Stop();
				gameServer.Stop();
			}
			return 0;
		}

		/// <summary>The game server and web server stand-ins on the ports of the settings, on this machine.</summary>
		public static void StartServers(out GameServer gameServer, out WebServer webServer)
		{
			// The servers the settings point at, on this machine.
			XmlDocument settings = BaseXmlHelper.LoadInResource("Settings/ServerSettings");
			int gamePort;
			string webUrl;
			BaseXmlHelper.GetValue(settings.SelectSingleNode("Settings/GameServer"), "port", out gamePort);
			BaseXmlHelper.GetValue(settings.SelectSingleNode("Settings/WebServer"), "url", out webUrl);
			int webPort = new Uri(webUrl).Port;

			gameServer = new GameServer();
			gameServer.LoadQuestTable(System.IO.Path.Combine(Application.dataPath, "DevResources/Excels/QuestInfo.csv"));
			gameServer.Start(gamePort);
			webServer = WebServer.Start(webPort, gameServer.Player);
		}
	}
}
