using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Asks the server which API address to use (GetApiEndpoint, before any login) and points
/// UrlTarget.Api at it.
/// </summary>
public class LoadJsons_ApiEndPoint : ILoadJsonUserNlib<JsonData_ApiEndPoint, JsonData>
{
	public override string getMyApiName()
	{
		return ApiTarget.Name.GetApiEndpoint.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}

	protected override bool accessCheck()
	{
		return true;
	}

	public override void OnLoad()
	{
		var json = Get<JsonData>("0");
		if (json != null && json.IsObject && json.ContainsKey("api_endpoint"))
		{
			string api = (string)json["api_endpoint"];
			if (!string.IsNullOrEmpty(api))
			{
				LoaderSetting_Method.urltarget_instance.Api = api;
			}
		}
		base.OnLoad();
	}
}
