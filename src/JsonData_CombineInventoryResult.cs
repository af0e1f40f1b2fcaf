using LitJson;

/// <summary>
/// Key type of the strengthening loader (LoadJsons_CombineInventory).
/// </summary>
public class JsonData_CombineInventoryResult : JsonData { }
