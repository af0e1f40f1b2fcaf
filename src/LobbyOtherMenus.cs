using System;

/// <summary>
/// One entry of the Other menu's list (Json/LoadJsons_LobbyOtherMenus.txt), keyed by its index;
/// the layout reads it, no script member does.
/// </summary>
[Serializable]
public class LobbyOtherMenus : ISetting
{
}
