// Stand-in for the SmartBeat crash-report SDK bridge: the game's SmartBeatBehaviour (namespace SmartBeat) calls SmartBeat.init and SmartBeat.onPause, so the SDK class SmartBeat lives in that namespace; nothing is reported, the calls are kept.
namespace SmartBeat
{
	public static class SmartBeat
	{
		public static string AppKey { get; private set; }

		public static bool Enabled { get; private set; }

		public static bool Paused { get; private set; }

		public static void init(string appKey, bool enabled)
		{
			AppKey = appKey;
			Enabled = enabled;
		}

		public static void onPause(bool pause)
		{
			Paused = pause;
		}
	}
}
