/// <summary>
/// A team as shown on the quest team selection: its name and the resource of its icon.
/// </summary>
public class DeckCharacter : ISetting
{
	public string name { get; set; }
	public string resource { get; set; }
}
