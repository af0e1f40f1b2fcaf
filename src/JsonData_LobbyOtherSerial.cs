/// <summary>
/// Adds nothing to JsonData; LoadJsons_LobbyOtherSerial uses it as first type argument.
/// </summary>
public class JsonData_LobbyOtherSerial : LitJson.JsonData { }
