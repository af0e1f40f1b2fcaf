/// <summary>
/// Fixes ILoadJsonUserDefault's type argument to GetExpSpeech; adds no members or overrides.
/// </summary>
public class LoadJsons_GetExpSpeech : ILoadJsonUserDefault<GetExpSpeech>
{
}
