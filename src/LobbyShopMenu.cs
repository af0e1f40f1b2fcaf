using System;

/// <summary>
/// One entry of the shop menu; the menu itself is laid out by its prefab, so only the entry's
/// index is kept.
/// </summary>
[Serializable]
public class LobbyShopMenu : ISetting
{
}
