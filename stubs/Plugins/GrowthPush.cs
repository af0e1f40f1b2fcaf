// Stand-in for the Growth Push notification SDK bridge: nothing is sent; it keeps its setup, the events tracked and the tags set, as the push server would hold them.
using System.Collections.Generic;

public static class GrowthPush
{
	public enum Environment
	{
		Development
	}

	public static int ApplicationId { get; private set; }

	public static Environment CurrentEnvironment { get; private set; }

	public static bool Initialized { get; private set; }

	public static bool DeviceTagsSet { get; private set; }

	public static int BadgeClears { get; private set; }

	/// <summary>
	/// The events tracked, oldest first.
	/// </summary>
	public static readonly List<string> TrackedEvents = new List<string>();

	/// <summary>
	/// Tag name to its last value.
	/// </summary>
	public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

	public static void Initialize(int applicationId, string secret, Environment environment, bool debug, string senderId)
	{
		ApplicationId = applicationId;
		CurrentEnvironment = environment;
		Initialized = true;
	}

	public static void TrackEvent(string name)
	{
		TrackedEvents.Add(name);
	}

	public static void SetDeviceTags()
	{
		DeviceTagsSet = true;
	}

	public static void SetTag(string name, string value)
	{
		Tags[name] = value;
	}

	public static void ClearBadge()
	{
		BadgeClears++;
	}
}
