/// <summary>A co-op part; its index is the part id.</summary>
[System.Serializable]
public class CoopQuestList : ISetting
{
	public string name { get; set; }
}
