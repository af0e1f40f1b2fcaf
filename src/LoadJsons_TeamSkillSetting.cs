/// <summary>
/// The team skills of the quest scene, Json/LoadJsons_TeamSkillSetting.txt.
/// </summary>
public class LoadJsons_TeamSkillSetting : ILoadJsonUserDefault<TeamSkillSetting>
{
}
