/*
 * Registers the transforms of the gold, silver and bronze achievement slots in a static table and
 * lets achievement entries look up a slot by icon name. Other tags set the reward title from the
 * current quest or send the messages that load the achievement and treasure lists.
 */
using System.Collections.Generic;
using System.Linq;

public class APEvent_Lobby_DungeonRemuneration : IAPEvent_Remuneration
{
	private static Dictionary<objectType,UnityEngine.Transform> stackTransform = new Dictionary<objectType, UnityEngine.Transform>();
	public static UnityEngine.Transform getTransform(string from)
	{
		// Icon names other than the gold and silver ones fall back to bronze; the dictionary
		// indexer throws KeyNotFoundException if the chosen slot was not registered.
		switch(from)
		{
			case "achieve_icon_gold": return stackTransform[objectType.achievement_gold];
			case "achieve_icon_silver": return stackTransform[objectType.achievement_silver];
			default: return stackTransform[objectType.achievement_bronze];

		}
	}

	protected override void swiching(UnityEngine.GameObject target, string typename)
	{
		objectType value = MyRefretion.parseEnum<IAPEvent_Remuneration.objectType>(typename);
		switch (value)
		{
			case IAPEvent_Remuneration.objectType.label_title:
				QuestListSub titledata = APEvent_Lobby_Dungeon.current_quest_combine.sub ;
				target.GetComponentInChildren<UILabel>().text = IAPEvent_Remuneration.Parameter(titledata.name).ToString();

			break;
			case IAPEvent_Remuneration.objectType.Remuneration_Achivement:
				base.SendMessage(APEvent_Lobby_Dungeon.methodname_Load_Remune_Achivement, this);
			break;
			case IAPEvent_Remuneration.objectType.Treasure_Window:
				base.SendMessage(APEvent_Lobby_Dungeon.methodname_Load_Remune_Tresure, this);
			break;
			case IAPEvent_Remuneration.objectType.achievement_gold:
			// A later slot with the same tag replaces the earlier entry.
			stackTransform[value] = base.transform;
			break;
			case IAPEvent_Remuneration.objectType.achievement_silver:
			stackTransform[value] = base.transform;
			break;
			case IAPEvent_Remuneration.objectType.achievement_bronze:
			stackTransform[value] = base.transform;
			break;
		}
	}
}
