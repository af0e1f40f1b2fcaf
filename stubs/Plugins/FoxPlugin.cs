// Stand-in for the F.O.X (FoxPlugin) ad-measurement SDK bridge: nothing is sent; it keeps the sessions and LTV points reported.
using System.Collections.Generic;

public static class FoxPlugin
{
	public static int SessionCount { get; private set; }

	/// <summary>
	/// The LTV point ids sent, oldest first.
	/// </summary>
	public static readonly List<int> SentLtvIds = new List<int>();

	public static void sendStartSession()
	{
		SessionCount++;
	}

	public static void sendLtv(int ltvId)
	{
		SentLtvIds.Add(ltvId);
	}
}
