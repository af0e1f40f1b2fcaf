/// <summary>
/// Table type of the account fix (LoadJsons_FixCreateAccount); white-listed in LoadJsonsNlib, so its
/// reply needs no session and the whole reply is its row.
/// </summary>
public class JsonData_FixCreateAccount
{
}
