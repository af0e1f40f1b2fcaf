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

		/// <summary>The server stand-in on a free port, or started again on its folder and port after a stop (Dispose).</summary>
		public static Server StartServer(string folder = null, int port = 0)
		{
			var server = new Server(folder ?? TempFolder("server"), Path.Combine(Player.Boot.FindRoot(), "StreamingAssets"));
			server.Start(port);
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

		/// <summary>Runs the game a second at a time until the screen shows the text (at most the given game seconds).</summary>
		public string WaitFor(string text, int seconds = 30)
		{
			string screen = Show();
			for (int i = 0; i < seconds && !screen.Contains(text); i++)
			{
				Do("wait 1");
				screen = Show();
			}
			return screen;
		}

		/// <summary>The game's log so far (Debug.Log lines; "> next_state　...LLState_X" marks each screen change).</summary>
		public string Log
		{
			get
			{
				using (var stream = new FileStream(Path.Combine(DataFolder, "player.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				using (var reader = new StreamReader(stream))
				{
					return reader.ReadToEnd();
				}
			}
		}

		/// <summary>
		/// A Player whose account has finished the tutorial, at the lobby (LLState_Lobby): the server makes such an account
		/// through its own calls, the Player takes it over from the title (the game's takeover), then starts: title, terms,
		/// sound, login, the day's login bonus and the login event's (received and closed), the lobby and its login notice
		/// (closed). setup may change the account before the Player first sees it.
		/// </summary>
		public static GameProcess StartInLobby(Server server = null, Action<GameServer.Account> setup = null)
		{
			var game = new GameProcess(server);
			game.Do("tap");
			game.Do("wait 3");
			GameServer.Account account = FinishedAccount(game.Server);
			setup?.Invoke(account);
			game.TakeOver(account);
			foreach (string command in new[] { "tap Title/Button", "tap btn_yes", "tap yes", "tap submit" })
			{
				game.Do(command);
			}
			game.ToLobby();
			return game;
		}

		public const string LoginNoticeClose = "LoginNotice/UI_layout_login_notice/btn_close";

		/// <summary>From a login on a new day: the day's login bonus and the login event's (received and closed), the lobby and its login notice (closed).</summary>
		public void ToLobby()
		{
			WaitFor("popup_window/submit");
			Do("tap submit");
			Do("tap submit");
			Do("tap btn_close");
			WaitFor(LoginNoticeClose);
			Do("tap " + LoginNoticeClose);
		}

		/// <summary>An account made through the server's own calls, its tutorial done and a transfer code issued.</summary>
		public static GameServer.Account FinishedAccount(Server server)
		{
			LitJson.JsonData made = Call(server, "api", "CreateAccount");
			string session = (string)Call(server, "api", "Login", "gameuser_id", (string)made["gameuser_id"], "password", (string)made["password"])["session_key"];
			Call(server, "api", "SetTutorialState", "session_key", session, "tutorial_state", "1", "tutorial_step", "65");
			Call(server, "api", "StartTakeover", "session_key", session);
			return server.Store.ById((string)made["gameuser_id"]);
		}

		/// <summary>
		/// Another player the quests offer as a helper: a finished account whose main team is led by the card of the
		/// tutorial's free draw, as the tutorial leaves it (the server offers no player without a team leader).
		/// </summary>
		public static GameServer.Account Helper(Server server)
		{
			GameServer.Account helper = FinishedAccount(server);
			Call(server, "api", "GachaMain", "session_key", helper.session_key, "gacha_id", "5");
			Call(server, "api", "SetDeckData", "session_key", helper.session_key, "deck_id", "1", "user_inventory_ids", helper.cards[0].userInventoryId.ToString());
			return helper;
		}

		static LitJson.JsonData Call(Server server, params string[] fields)
		{
			var form = new Dictionary<string, string>();
			for (int i = 0; i < fields.Length; i += 2)
			{
				form[fields[i]] = fields[i + 1];
			}
			return LitJson.JsonMapper.ToObject(server.Handle(form));
		}

		/// <summary>From the title: takes the account over with its transfer ID and code (the title's takeover button).</summary>
		public void TakeOver(GameServer.Account account, string code = null)
		{
			foreach (string command in new[] { "tap Title/button_takeover", "type field_id " + account.user_uid, "type field_code " + (code ?? account.takeoverCode), "tap btn_submit", "tap yes", "wait 3", "tap submit" })
			{
				Do(command);
			}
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
