/// <summary>
/// Enemy settings of the quest. The quest start reply replaces the table with the enemies of the
/// chosen quest (LLState_Quest, AddJsonData).
/// </summary>
public class LoadJsons_EnemySetting : ILoadJsonUserDefault<EnemySetting>
{
}
