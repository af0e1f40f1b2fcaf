using LitJson;

/// <summary>
/// Table type of the daily login bonus (LoadJsons_GetLoginBonus); its row is LoginBonusSeet.
/// </summary>
public class JsonData_GetLoginBonus : JsonData
{
}
