using LitJson;

/// <summary>
/// Table type of the event login bonus (LoadJsons_GetEventLoginBonus); its row is LoginBonusSeet.
/// </summary>
public class JsonData_GetEventLoginBonus : JsonData
{
}
