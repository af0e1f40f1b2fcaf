using LitJson;

/// <summary>
/// Key type of LoadJsons_GetLimitbreakMaterialUserData.
/// </summary>
public class JsonData_GetLimitbreakMaterialUserData : JsonData { }
