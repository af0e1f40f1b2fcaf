using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Asks the server for a signed download address of a bundle or bundle list (base_url in,
/// signedUrl out).
/// </summary>
public class LoadJsons_GetResourceDownloadSignedUrl : ILoadJsonUserNlib<JsonData_GetResourceDownloadSignedUrl, JsonData>
{
	public string base_url;
	public string signedUrl;

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetResourceDownloadSignedUrl.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>{ { "base_url", base_url } };
	}

	public override void OnLoad()
	{
		var json = Get<JsonData>("0");
		if (json != null && json.IsObject && json.ContainsKey("signedUrl"))
		{
			signedUrl = (string)json["signedUrl"];
		}
		base.OnLoad();
	}
}
