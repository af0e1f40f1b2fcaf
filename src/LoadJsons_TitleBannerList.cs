using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The banners shown on the title (GetTitleBannerInfoData), read before any login.
/// </summary>
public class LoadJsons_TitleBannerList : ILoadJsonUserNlib<JsonData_TitleBannerList, BannerList>
{
	public override string getMyApiName()
	{
		return ApiTarget.Name.GetTitleBannerInfoData.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}

	protected override bool accessCheck()
	{
		return true;
	}
}
