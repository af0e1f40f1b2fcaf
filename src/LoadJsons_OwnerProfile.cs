using System.Collections.Generic;

/// <summary>
/// Fetches the player's profile (GetUserData) and makes it the owner profile that the header and
/// the screens show.
/// </summary>
public class LoadJsons_OwnerProfile : ILoadJsonUserNlib<JsonData_OwnerProfile, UserProfile>
{
	/// <summary>Friend points one free draw costs (the footer badge counts with the same cost).</summary>
	public static readonly int Cost_Free_Gasha = 200;

	public override string getMyApiName()
	{
		return ApiTarget.Name.GetUserData.ToString();
	}

	protected override Dictionary<string, object> getNlibPostParameter()
	{
		return new Dictionary<string, object>();
	}

	public override void OnLoad()
	{
		var profile = Get<UserProfile>("0");
		if (profile != null) {
			ParameterUserProfile.OwnerProfile = profile;
		}
		base.OnLoad();
	}
}
