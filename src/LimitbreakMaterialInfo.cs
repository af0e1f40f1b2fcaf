using System;

/// <summary>
/// One limit break material (GetLimitbreakMaterialInfo): its id and img, the MstMonster index whose
/// art shows it.
/// </summary>
[Serializable]
public class LimitbreakMaterialInfo : ISetting
{
	public int materialId { get; set; }
	public string img { get; set; }
}
