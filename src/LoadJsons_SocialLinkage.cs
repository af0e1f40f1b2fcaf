using System;
using System.Collections.Generic;

/// <summary>
/// ソーシャル連携の報告: tells the server that the player opened the store review (0), linked a
/// Twitter account (1) or tweeted (2), and when.
/// </summary>
public class LoadJsons_SocialLinkage : ILoadJsonUserNlib<JsonData_SocialLinkage, LitJson.JsonData>
{
	public int social_type;
	/// <summary>
	/// Seconds since 1970-01-01, from GetUnixTimeStamp.
	/// </summary>
	public long create_date;

	public override string getMyApiName()
	{
		return ApiTarget.Name.SocialLinkage.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("social_type", social_type);
		param.Add("create_date", create_date);
		return param;
	}

	/// <summary>
	/// The date's clock value counted in whole seconds from 1970-01-01 00:00 (its Kind is not
	/// converted).
	/// </summary>
	public static long GetUnixTimeStamp(DateTime date)
	{
		return (long)(date - new DateTime(1970, 1, 1)).TotalSeconds;
	}
}

public class JsonData_SocialLinkage : LitJson.JsonData { }
