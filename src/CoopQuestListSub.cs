/// <summary>A co-op quest: its name and stamina cost.</summary>
[System.Serializable]
public class CoopQuestListSub : ISetting
{
	public string partId { get; set; }
	public string questId { get; set; }
	public string name { get; set; }
	public int stamina { get; set; }
}
