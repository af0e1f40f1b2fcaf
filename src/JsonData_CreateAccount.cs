/// <summary>
/// Table type of account creation (LoadJsons_CreateAccount); white-listed in LoadJsonsNlib, so its
/// reply needs no session and the whole reply is its row.
/// </summary>
public class JsonData_CreateAccount
{
}
