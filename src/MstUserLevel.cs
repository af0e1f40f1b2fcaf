using System;

/// <summary>
/// One row of the player level table, keyed by level: user_exp is the total experience the level
/// needs (0 = the table ends before it).
/// </summary>
[Serializable]
public class MstUserLevel : ISetting
{
	public int user_exp { get; set; }
}
