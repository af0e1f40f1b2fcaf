using UnityEngine;

/// <summary>
/// Handlers of the title's buttons. The takeover and inquiry menus open over the title; while one
/// is open the title's tap area is off, and SelectOff turns it back on when the menu closes.
/// </summary>
public class APEvent_BootFrame : AttachPrefabEvent_Base
{
	static bool selected = false;

	private void Event_Select_Takeover()
	{
		if (selected) return;
		Select();
		BackGroundFrame.additive_state = new LLState_Takeover();
	}

	private void Event_Select_Inquiry()
	{
		if (selected) return;
		Select();
		BackGroundFrame.additive_state = new LLState_Inquiry();
	}

	static void Select()
	{
		selected = true;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		TitleControl.dispBanner(false);
		setTitleButton(false);
	}

	public static void SelectOff()
	{
		selected = false;
		setTitleButton(true);
	}

	static void setTitleButton(bool enable)
	{
		var location = LocationEntityBase<BootFrame>.getInstance();
		if (location == null) return;
		var button = location.transform.Find("Title/Button");
		if (button != null && button.GetComponent<BoxCollider>() != null)
		{
			button.GetComponent<BoxCollider>().enabled = enable;
		}
	}
}
