/// <summary>
/// Empty subclass of SelectCardBase; all behavior comes from the base.
/// </summary>
public class MonsterHenseiSelectCard : SelectCardBase
{

}
