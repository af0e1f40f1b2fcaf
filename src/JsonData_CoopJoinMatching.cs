/// <summary>Rows of LoadJsons_CoopJoinMatching.</summary>
public class JsonData_CoopJoinMatching : LitJson.JsonData { }
