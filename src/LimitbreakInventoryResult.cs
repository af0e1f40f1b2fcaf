using System;

/// <summary>
/// Reply row of a limit break (LimitbreakInventory). The screen only tells a reply (success) from
/// none (failure); the card itself is fetched again through MonsterManager.Reload.
/// </summary>
[Serializable]
public class LimitbreakInventoryResult : ISetting
{
}
