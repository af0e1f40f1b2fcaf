/// <summary>
/// The chosen category, part (map spot) and sub-quest, handed to the quest list loaders so they
/// know which master file and which progress to ask for.
/// </summary>
public class QuestDataCombine
{
	public QuestCategList categ;
	public QuestList quest;
	public QuestListSub sub;
}
