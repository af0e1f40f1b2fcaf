using UnityEngine;

/// <summary>
/// The title screen: loads the BootFrame location (its prefabs, the title and the API endpoint call).
/// </summary>
public class LLState_BootFrame : LLState_Base<BootFrame>
{
}
