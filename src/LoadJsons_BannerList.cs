using System.Collections.Generic;

/// <summary>
/// The banners of the lobby's home screen (GetBannerInfoData).
/// </summary>
public class LoadJsons_BannerList : ILoadJsonUserNlib<JsonData_BannerList, BannerList>
{
	public override string getMyApiName()
	{
		return ApiTarget.Name.GetBannerInfoData.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}
}
