/// <summary>
/// The merge result shown inside the quest result: when it ends, the quest result goes on to its
/// next drop.
/// </summary>
public class MonsterStrengtheningResultQR : MonsterStrengtheningResult
{
	public void SetReceiverQuestResultDialog(QuestResultDialogController root)
	{
		questResultRoot = root;
	}
}
