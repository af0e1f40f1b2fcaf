/// <summary>
/// Label settings of the quest scene (damage and status labels), Json/LoadJsons_Labelingsetting.txt. Loaded with the scene; nothing reads its rows by field.
/// </summary>
public class LoadJsons_Labelingsetting : ILoadJsonUserDefault<Labelingsetting>
{
}
