// Stand-in for the Partytrack ad-tracking SDK bridge: nothing is sent; it keeps the app it was started for.
public static class Partytrack
{
	public static int AppId { get; private set; }

	public static string AppKey { get; private set; }

	public static bool Started { get; private set; }

	public static void start(int appId, string appKey)
	{
		AppId = appId;
		AppKey = appKey;
		Started = true;
	}
}
