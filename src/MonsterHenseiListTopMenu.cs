/// <summary>
/// Header bar of the team's card list (TrnMonsterListTopMenuBase: count, back, sort and filter).
/// </summary>
public class MonsterHenseiListTopMenu : TrnMonsterListTopMenuBase
{
}
