/// <summary>
/// Fixes ILoadJsonUserDefault's type argument to CardGetSpeech; declares no members or overrides.
/// </summary>
public class LoadJsons_CardGetSpeech : ILoadJsonUserDefault<CardGetSpeech>
{
}
