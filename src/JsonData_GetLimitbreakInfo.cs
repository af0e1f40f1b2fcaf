using LitJson;

/// <summary>
/// Key type of LoadJsons_GetLimitbreakInfo.
/// </summary>
public class JsonData_GetLimitbreakInfo : JsonData { }
