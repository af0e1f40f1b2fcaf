using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the story replay list of the chapter (part) chosen on the adventure list: one copy of
/// the item per story the player has already seen in that part (a quest's opening, and its
/// ending once cleared), each handing its part and quest number to APEvent_Lobby_OtherAdvSubList.
/// </summary>
public class VALVORIAOtherAdvSubList : VALVORIADefault
{
	/// <summary>
	/// The part chosen on the adventure list (set by APEvent_Lobby_OtherAdvList).
	/// </summary>
	public static string index;

	public VALVORIAOtherAdvSubList() : base() { }

	public override void PostAction()
	{
		base.PostAction();
		int part = int.Parse(index);
		var quests = ISettingGetter<LitJson.JsonData, QuestListSub_001>.GetAll().Values
			.Where(c => int.Parse(c.mapId) == 1 && int.Parse(c.partId) == part)
			.OrderBy(c => int.Parse(c.questId));
		foreach (var quest in quests)
		{
			foreach (bool onclear in new bool[] { false, true })
			{
				int eventId = int.Parse(VSequence.parseEventIdFromQuest(1, part, int.Parse(quest.questId), onclear));
				if (APEvent_Lobby_OtherAdvSubList.CheckAdvSubList(eventId))
				{
					continue;
				}
				GameObject item = FactoryPrefab.Create(newpref, "item_" + eventId);
				var handler = item.GetComponent<APEvent_Lobby_OtherAdvSubList>() ?? item.AddComponent<APEvent_Lobby_OtherAdvSubList>();
				handler.index = index;
				handler.questid = (eventId % 1000).ToString("000");
				var label = item.GetComponentInChildren<UILabel>(true);
				if (label != null)
				{
					label.text = quest.name;
				}
			}
		}
		newpref.SetActive(false);
	}
}
