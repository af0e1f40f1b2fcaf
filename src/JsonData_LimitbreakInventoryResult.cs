using LitJson;

/// <summary>
/// Key type of the limit break loader (LoadJsons_LimitbreakInventory).
/// </summary>
public class JsonData_LimitbreakInventoryResult : JsonData { }
