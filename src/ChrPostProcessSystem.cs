/// <summary>
/// The quest's system slot for work on the characters after they have moved; the field bounds
/// are applied by the characters themselves (BattleSystem.chkHitCharacterToWall), so it holds
/// nothing yet.
/// </summary>
public class ChrPostProcessSystem : SystemBase<ChrPostProcessSystem>
{
}
