/// <summary>
/// Table type of the login call (LoadJsons_LoginCheckparams); white-listed in LoadJsonsNlib, so its
/// reply needs no session and the whole reply is its row.
/// </summary>
public class JsonData_LoginCheckparams
{
}
