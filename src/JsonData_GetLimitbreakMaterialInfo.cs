using LitJson;

/// <summary>
/// Key type of LoadJsons_GetLimitbreakMaterialInfo.
/// </summary>
public class JsonData_GetLimitbreakMaterialInfo : JsonData { }
