/// <summary>
/// Stage names of the quest scene, Json/LoadJsons_StageName.txt. Loaded with the scene; nothing reads its rows by field.
/// </summary>
public class LoadJsons_StageName : ILoadJsonUserDefault<StageName>
{
}
