// Stand-in for the game's server: starts it on 127.0.0.1 until stopped.
//   dotnet run --project stubs/GameServer -- [--port 8080] [--data run/server] [--streaming StreamingAssets] [--maintenance]
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 8080;
			string data = Path.Combine("run", "server");
			string streaming = "StreamingAssets";
			bool maintenance = false;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--port": port = int.Parse(args[++i]); break;
					case "--data": data = args[++i]; break;
					case "--streaming": streaming = args[++i]; break;
					case "--maintenance": maintenance = true; break;
				}
			}
			using (var server = new Server(data, streaming) { Maintenance = maintenance })
			{
				server.Start(port);
				Console.WriteLine("Game server stand-in: " + server.ApiUrl + ", co-op rooms on port " + server.Rooms.Port + "  (data: " + Path.GetFullPath(data) + ")");
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
