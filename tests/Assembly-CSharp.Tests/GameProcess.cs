using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using GameServer;
using Xunit;

// One server and room server at a time: the room server is reached through a static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The game as a player starts it: the server stand-in in this process on a free port, and the
	/// Player (the program's start) in a process of its own, driven by typed commands.
	/// </summary>
	public sealed class GameProcess : IDisposable
	{
		public readonly Server Server;
		readonly bool ownsServer;
		readonly Process player;
		public readonly string DataFolder;

		public GameProcess(Server server = null, string dataFolder = null)
		{
			ownsServer = server == null;
			Server = server ?? StartServer();
			DataFolder = dataFolder ?? TempFolder("player");
			string dll = Path.Combine(AppContext.BaseDirectory, "Player.dll");
			var info = new ProcessStartInfo("dotnet", $"\"{dll}\" --server {Server.ApiUrl} --data \"{DataFolder}\"")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false,
				StandardOutputEncoding = Encoding.UTF8,
			};
			player = Process.Start(info);
			ReadUntilReady();
		}

		public static Server StartServer()
		{
			var server = new Server(TempFolder("server"), Path.Combine(Player.Boot.FindRoot(), "StreamingAssets"));
			server.Start(0);
			return server;
		}

		public static string TempFolder(string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), "valvoria-tests", name + "-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		void ReadUntilReady()
		{
			string line;
			while ((line = player.StandardOutput.ReadLine()) != null && !line.StartsWith("ready"))
			{
			}
		}

		/// <summary>Sends one command and returns what the Player printed for it.</summary>
		public string Do(string command)
		{
			player.StandardInput.WriteLine(command);
			player.StandardInput.Flush();
			var output = new StringBuilder();
			string line;
			while ((line = player.StandardOutput.ReadLine()) != null && line != "ok")
			{
				output.AppendLine(line);
			}
			return output.ToString();
		}

		public string Show()
		{
			return Do("show");
		}

		public void Dispose()
		{
			try
			{
				player.StandardInput.WriteLine("quit");
				if (!player.WaitForExit(10000))
				{
					player.Kill();
				}
			}
			catch (InvalidOperationException)
			{
			}
			if (ownsServer)
			{
				Server.Dispose();
			}
		}
	}
}
