/// <summary>Rows of LoadJsons_CoopStartMatching.</summary>
public class JsonData_CoopStartMatching : LitJson.JsonData { }
