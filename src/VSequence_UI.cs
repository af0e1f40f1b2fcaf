using UnityEngine;

/// <summary>
/// The screen of a story sequence's interface (message window, name area, log, next icon, skip),
/// loaded together with each sequence and cleared with it.
/// </summary>
public class VSequence_UI : LocationDefault<VSequence_UI>
{
}
