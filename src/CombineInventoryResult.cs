using System;

/// <summary>
/// Result of a strengthening (CombineInventory). success (1 normal, 2 great) and skillLevelUp come
/// from the server; the old_* values, skillid and skilllevel are the base card as it was before the
/// request, filled in by LoadJsons_CombineInventory.
/// </summary>
[Serializable]
public class CombineInventoryResult : ISetting
{
	public int success { get; set; }
	public int skillLevelUp { get; set; }

	public int base_id { get; set; }
	public int old_level { get; set; }
	public int old_exp { get; set; }
	public int old_limitbreakCount { get; set; }
	public string skillid { get; set; }
	public string skilllevel { get; set; }
}
