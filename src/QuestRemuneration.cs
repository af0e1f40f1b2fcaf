using System;

/// <summary>
/// Item type of the reward screen's panel. The panel itself lists nothing: its achievement and
/// treasure parts load their own lists.
/// </summary>
[Serializable]
public class QuestRemuneration : ISetting
{
}
