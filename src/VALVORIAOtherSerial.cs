using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the serial-code campaign list: one copy of the item per campaign, named 1 to N under
/// the grid. In each copy the button carrying APEvent_Lobby_OtherSerial is named by the
/// campaign's cpId (the handler finds its campaign by that name), Label_name shows the campaign
/// and Label_limit when entry closes.
/// </summary>
public class VALVORIAOtherSerial : VALVORIADefault
{
	public VALVORIAOtherSerial() : base() { }

	/// <summary>
	/// The closing date as shown on the list and the input page.
	/// </summary>
	public static string ChangeFormat(DateTime date)
	{
		return date.ToString("yyyy/M/d HH:mm");
	}

	public override void PostAction()
	{
		base.PostAction();
		var list = ISettingGetter<JsonData_LobbyOtherSerial, LobbyOtherSerial>.GetAll().Values.ToList();
		for (int i = 0; i < list.Count; i++)
		{
			GameObject item = FactoryPrefab.Create(newpref, (i + 1).ToString());
			var button = item.GetComponentsInChildren<APEvent_Lobby_OtherSerial>(true).FirstOrDefault(c => c.gameObject != item);
			if (button != null)
			{
				button.gameObject.name = list[i].cpId;
			}
			SetLabel(item, "Label_name", list[i].name);
			SetLabel(item, "Label_limit", ChangeFormat(list[i].endDate));
		}
		newpref.SetActive(false);
	}

	private static void SetLabel(GameObject item, string name, string text)
	{
		var label = item.GetComponentsInChildren<UILabel>(true).FirstOrDefault(c => c.name == name);
		if (label != null)
		{
			label.text = text;
		}
	}
}
