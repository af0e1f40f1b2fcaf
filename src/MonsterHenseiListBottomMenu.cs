using UnityEngine;

/// <summary>
/// Bottom bar of the team's bulk pick: how many cards are picked, OK (fill the team with them) and
/// reset (drop the picks). MonsterHenseiList binds the buttons.
/// </summary>
public class MonsterHenseiListBottomMenu : UIControllBase
{
	public UIButton btn_ok;
	public UIButton btn_reset;
	public UILabel select_number;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	public void SetOkButtonEnable(bool flag)
	{
		if (btn_ok != null)
		{
			SetButtonEnagle(btn_ok.gameObject, flag);
		}
	}

	public void SetResetButtonEnable(bool flag)
	{
		if (btn_reset != null)
		{
			SetButtonEnagle(btn_reset.gameObject, flag);
		}
	}

	protected override void awakeControll()
	{
		btn_ok = getWidgetContainer<UIButton>("btn_ok");
		btn_reset = getWidgetContainer<UIButton>("btn_reset");
		select_number = getWidget<UILabel>("select_number");
	}
}
