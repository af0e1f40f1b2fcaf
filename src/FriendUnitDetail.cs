/*
 * Displays a friend's monster in the MonsterDetail view and handles leaving it. Awake wires the
 * back button to OnBackButton; SetParam fills the labels from _trnMonster, hands it to the card
 * control, closes any open skill dialog and shows the character. Back runs the callback,
 * reactivates the object given to SetBackObject, then destroys this object.
 */
using UnityEngine;
using System;
 
public class FriendUnitDetail : MonsterDetail
{
	private GameObject backObject;
	private UnityEngine.Object prefabSkillWin;
 
	/// <summary>
	/// Starts as an empty delegate, so OnBackButton can invoke it without a null check.
	/// </summary>
	public Action backButtonAction = delegate {	};
 
	protected override void awakeControll()
	{
		base.awakeControll();

		Transform trnBackButton = getWidgetTransform<UIWidget>("UI_back_btn_01");
		if ((UnityEngine.Object)trnBackButton)
		{
			AddEventTrigger(trnBackButton.gameObject, this, "OnBackButton", "onClick");
		}
	}
 
	protected override void startControll()
	{
		base.startControll();
	}
 
	protected override void updateControll()
	{
		base.updateControll();
	}
 
	protected override void destroyControll()
	{
		base.destroyControll();
	}
 
	protected override void SetParam()
	{
		if (_trnMonster != null)
		{
			// The level cap is fixed at 99, so a level 12 monster shows "Lv12/99".
			levelLabel.text				= string.Format("Lv{0}/{1}", _trnMonster.level, 99);
			experience_numLabel.text	= string.Format("{0}", _trnMonster.exp);
			next_levelLabel.text		= string.Format("???");
			HP_numLabel.text			= string.Format("{0}", _trnMonster.hitPoint);
			attack_numLabel.text		= string.Format("{0}", _trnMonster.attack);
			
			SetLimitbreakCount(_trnMonster.limitbreakCount);
			SetMaxLimitbreakCount(_trnMonster.maxLimitbreakCount);
		}
	
		if (uiCardControll != null)
		{
			uiCardControll.trnMonster = _trnMonster;
		}
		
		if (skillDialog != null)
		{
			skillDialog.CloseDialog();
		}
		SetCharactorVisibility(true);
	}
 
	protected override void OnBackButton()
	{
		backButtonAction();
		NGUITools.SetActive(backObject, true);
		OnClose();
	}

	public void SetBackObject(GameObject gobj)
	{
		backObject = gobj;
	}

	private void OnClose()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
