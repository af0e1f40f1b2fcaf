// Stand-in for the Unity player: boots the game and reads commands (the touch screen) from standard input.
//   dotnet run --project stubs/Player -- [--server http://127.0.0.1:8080/api] [--data run/player1] [--log file]
//   commands: show | tap [object] | hold <object> <seconds> | drag <object> <dx> <dy> [<dx> <dy>...] | type <object> <text> | back | wait <seconds> | quit
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string server = "http://127.0.0.1:8080/api";
			string data = Path.Combine("run", "player1");
			string log = null;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--server": server = args[++i]; break;
					case "--data": data = args[++i]; break;
					case "--log": log = args[++i]; break;
				}
			}
			Directory.CreateDirectory(data);
			var logWriter = new StreamWriter(log ?? Path.Combine(data, "player.log")) { AutoFlush = true };
			UnityEngine.Debug.Output = TextWriter.Synchronized(logWriter);

			Boot.CreateScene(server, data);
			Commands.Settle(1f);
			Console.WriteLine("ready (type show, tap <object>, hold <object> <s>, type <object> <text>, drag <object> <dx> <dy>, back, wait <s>, quit)");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
				{
					continue;
				}
				int before = PlayerLoop.Exceptions.Count;
				try
				{
					switch (words[0])
					{
						case "show": Console.Write(Commands.Show()); break;
						case "tap": Commands.Tap(words.Length > 1 ? line.Trim().Substring(4).Trim() : null); break;
						case "type": Commands.Type(words[1], words.Length > 2 ? words[2] : ""); break;
						case "drag":
							string[] d = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
							var legs = new Vector2[(d.Length - 2) / 2];
							for (int l = 0; l < legs.Length; l++)
							{
								legs[l] = new Vector2(float.Parse(d[2 + 2 * l], CultureInfo.InvariantCulture), float.Parse(d[3 + 2 * l], CultureInfo.InvariantCulture));
							}
							Commands.Drag(d[1], legs);
							break;
						case "hold":
							string[] h = line.Trim().Split(' ');
							Commands.Hold(string.Join(" ", h, 1, h.Length - 2), float.Parse(h[h.Length - 1], CultureInfo.InvariantCulture));
							break;
						case "back": Commands.Back(); break;
						case "wait": Commands.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
						case "quit": PlayerLoop.Quit(); return 0;
						default: Console.WriteLine("unknown command: " + words[0]); break;
					}
				}
				catch (ArgumentException e)
				{
					Console.WriteLine(e.Message);
				}
				for (int i = before; i < PlayerLoop.Exceptions.Count; i++)
				{
					Console.WriteLine("exception: " + PlayerLoop.Exceptions[i].GetType().Name + ": " + PlayerLoop.Exceptions[i].Message);
				}
				Console.WriteLine("ok");
				if (Application.QuitRequested)
				{
					PlayerLoop.Quit();
					return 0;
				}
			}
			PlayerLoop.Quit();
			return 0;
		}
	}
}
