/// <summary>
/// Which list the strengthening screen shows; also the index of its title in the comma separated
/// message Monster.StrengtheningListTitle.
/// </summary>
public enum StrengtheningListType
{
	BaseMonsterSelect,
	MaterialMonsterSelect,
}
