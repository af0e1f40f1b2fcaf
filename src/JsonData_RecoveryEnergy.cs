using LitJson;

/// <summary>
/// Key of the stamina recovery loader; its reply holds one RecoveryEnergy row.
/// </summary>
public class JsonData_RecoveryEnergy : JsonData
{
}
