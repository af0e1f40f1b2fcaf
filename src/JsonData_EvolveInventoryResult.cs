using LitJson;

/// <summary>
/// Key type of the evolution loader (LoadJsons_EvolveInventory).
/// </summary>
public class JsonData_EvolveInventoryResult : JsonData { }
