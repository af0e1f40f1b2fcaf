/// <summary>Reply of LoadJsons_CoopCancelMatching.</summary>
public class JsonData_CoopCancelMatching : LitJson.JsonData { }
