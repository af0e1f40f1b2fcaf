/*
 * Calls the GetSerialCodeList API with an empty parameter dictionary; it adds no callback and
 * leaves OnLoad to the base.
 */
using System.Collections.Generic;

/// <summary>
/// シリアルコードのキャンペーン一覧
/// </summary>
public class LoadJsons_LobbyOtherSerial : ILoadJsonUserNlib<JsonData_LobbyOtherSerial, LobbyOtherSerial>
{
	public override string getMyApiName()
	{
		return ApiTarget.Name.GetSerialCodeList.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}
}
