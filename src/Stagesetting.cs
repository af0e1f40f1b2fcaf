using System;

/// <summary>
/// A battle stage: its name and turn limit (StageGetter reads row "1").
/// </summary>
[Serializable]
public class Stagesetting : ISetting
{
	public string name	{ get ; set ; }
	public int max_turn	{ get ; set ; }
}
