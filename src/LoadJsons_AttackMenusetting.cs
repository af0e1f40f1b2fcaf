/// <summary>
/// Telop styles of the quest scene, Json/LoadJsons_AttackMenusetting.txt.
/// </summary>
public class LoadJsons_AttackMenusetting : ILoadJsonUserDefault<AttackMenusetting>
{
}
