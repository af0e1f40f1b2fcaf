/*
 * Fills one achievement reward entry. swiching takes the data from the serialized field or, when
 * that is null, from the parent's component, and writes the icon, name, reward and state sprite
 * into this object's child widgets.
 */
using UnityEngine;

public class APEvent_Lobby_DungeonRemu_Achivement : IAPEvent_Remuneration
{
	[SerializeField]
	private QuestRemuneAchivement data;
	private QuestRemuneAchivement getdata
	{
		get{
			// Falls back to an empty QuestRemuneAchivement when the parent's currentdata is not of
			// that type.
			return ((base.transform.parent.GetComponent<APEvent_Lobby_DungeonRemu_Achivement>().currentdata as QuestRemuneAchivement) ?? new QuestRemuneAchivement());
		}
	}

	private enum grade
	{
		item_bronze = 0,
		item_silver,
		item_gold,
	}

	protected override void swiching(GameObject target, string typename)
	{
		if (data == null) data = getdata;
		objectType value = MyRefretion.parseEnum<IAPEvent_Remuneration.objectType>(typename);
		switch (value)
		{
			case IAPEvent_Remuneration.objectType.achievement_icon:
				GetComponentInChildren<UISprite>().spriteName = data.icon;
				// Moves the parent to the position registered for this icon name; getTransform
				// throws if that grade's transform was not stored first.
				base.transform.parent.localPosition = APEvent_Lobby_DungeonRemuneration.getTransform(data.icon).localPosition;
			break;
			case IAPEvent_Remuneration.objectType.achievement_label:
				GetComponentInChildren<UILabel>().text = data.name;
			break;
			case IAPEvent_Remuneration.objectType.achievement_label_remuneration:
				GetComponentInChildren<UILabel>().text = data.remuneration;
			break;
			case IAPEvent_Remuneration.objectType.achievement_state_icon:
				GetComponentInChildren<UISprite>().spriteName = data.state_icon;
			break;
		}
	}
}
