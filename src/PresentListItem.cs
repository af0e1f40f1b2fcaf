using UnityEngine;

/// <summary>
/// One row of the present box: the name of what the present holds, how many, and a button that
/// claims it through the PresentBox above.
/// </summary>
public class PresentListItem : UIControllBase
{
	private PresentBoxData presentBoxData;
	private UILabel Label_name;
	private UILabel Label_count;

	/// <summary>
	/// Shows the present's first item. names holds the names of the kinds of present, by category
	/// (PresentData.DataCategory); a card adds the monster's name.
	/// </summary>
	public void SetPresentBoxData(PresentBoxData data, string[] names)
	{
		presentBoxData = data;
		if (data.present == null || data.present.Length == 0)
		{
			return;
		}
		PresentData item = data.present[0];
		string name = (int)item.category < names.Length ? names[(int)item.category] : string.Empty;
		if (item.category == PresentData.DataCategory.CARD)
		{
			MstMonster monster = MonsterManager.getMonster(item.itemId.ToString());
			if (monster != null)
			{
				name += monster.name;
			}
		}
		if (Label_name != null)
		{
			Label_name.text = name;
		}
		if (Label_count != null)
		{
			Label_count.text = string.Format("×{0}", item.count);
		}
	}

	private void OnReceive()
	{
		if (presentBoxData == null)
		{
			return;
		}
		GetComponentInParent<PresentBox>().ReceiptPresent(presentBoxData);
	}

	protected override void awakeControll()
	{
		Label_name = getWidget<UILabel>("Label_name");
		Label_count = getWidget<UILabel>("Label_count");
		Transform btn = getWidgetContainerTransform<UIButton>("btn_receive");
		if (btn)
		{
			AddEventTrigger(btn.gameObject, this, "OnReceive", "onClick");
		}
	}
}
