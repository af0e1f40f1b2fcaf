/// <summary>
/// Particle settings of the quest scene and the card-get effect, Json/LoadJsons_Particlesetting.txt. Loaded with the scene; nothing reads its rows by field.
/// </summary>
public class LoadJsons_Particlesetting : ILoadJsonUserDefault<Particlesetting>
{
}
