/// <summary>
/// Names shared by the battle's information pop-ups.
/// </summary>
public static class BattleInformation
{
	/// <summary>
	/// The rating of an attack triangle; Good..Perfect index the rating animation triggers
	/// ("good", "great", "perfecrt").
	/// </summary>
	public enum AttackMistake
	{
		Good = 0,
		Great = 1,
		Perfect = 2,
		Miss = 3,
	}
}
