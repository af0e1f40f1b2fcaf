/// <summary>
/// The player's teams as fetched by LoadJsons_GetDeckDataAll, keyed by their position in the reply.
/// </summary>
public class JsonData_GetDeckData : ISettingGetter<JsonData_GetDeckDataAll, DeckData>
{
}
