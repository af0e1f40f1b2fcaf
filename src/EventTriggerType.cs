/// <summary>
/// Trigger names of LPDNGUI.AddEventTrigger.
/// </summary>
public static class EventTriggerType
{
	public const string onClick = "onClick";
}
