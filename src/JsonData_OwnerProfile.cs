using LitJson;

/// <summary>
/// Table type of the owner profile (LoadJsons_OwnerProfile); its row is UserProfile.
/// </summary>
public class JsonData_OwnerProfile : JsonData
{
}
