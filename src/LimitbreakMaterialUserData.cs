using System;

/// <summary>
/// How many of one limit break material the player holds (GetLimitbreakMaterialUserData).
/// </summary>
[Serializable]
public class LimitbreakMaterialUserData : ISetting
{
	public int limitbreakMaterialId { get; set; }
	public int num { get; set; }
}
