using System;
using UnityEngine;

/// <summary>
/// A quest category: a story chapter map, the anime story, or an event list. type picks the quest
/// master file and the menu (see LoadJsons_QuestList); pageInfo holds the number of spots on each
/// map page.
/// </summary>
[Serializable]
public class QuestCategList : ISetting
{
	public enum typeCode : int
	{
		Normal = 0,
		Original = 0,
		Event = 1,
		Coop = 2,
		Anime = 4,
	}

	public string name { get; set; }
	public int type { get; set; }
	public int[] pageInfo { get; set; }
	public string toggleLabel { get; set; }
	public bool isEnabled { get; set; }

	public static typeCode getType(int type)
	{
		return (typeCode)Enum.ToObject(typeof(typeCode), type);
	}
}
