using System.Collections.Generic;

/// <summary>
/// シリアルコード入力: sends the code for a campaign; the outcome is the reply's data status
/// (0 accepted, 2500xx refused).
/// </summary>
public class LoadJsons_SerialCode : ILoadJsonUserNlib<JsonData_SerialCode, LitJson.JsonData>
{
	public int cp_id;
	public string code;
	public int data_status;

	public override string getMyApiName()
	{
		return ApiTarget.Name.SerialCode.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("cp_id", cp_id);
		param.Add("code", code);
		return param;
	}

	public override void OnDataStatus(int status)
	{
		data_status = status;
	}
}

public class JsonData_SerialCode : LitJson.JsonData { }
