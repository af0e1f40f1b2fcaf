/// <summary>Rows of LoadJsons_CoopRoomInfo.</summary>
public class JsonData_CoopRoomInfo : LitJson.JsonData { }
