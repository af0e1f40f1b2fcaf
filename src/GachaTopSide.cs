/*
 * Wires the gacha top screen's left and right buttons to click handlers, which play an accept
 * sound and send a page-turn message to the GachaTopMenu in the scene.
 */
using UnityEngine;

public class GachaTopSide : UIControllBase
{
	GachaTopMenu gachaTopMenu;

	GameObject btn_left;
	GameObject btn_right;

	UIEventTrigger _btn_leftMsg;
	UIEventTrigger _btn_rightMsg;

	protected override void awakeControll()
	{
		Transform obj;

		obj = findObject<Transform>("btn_left");
		// If a button is missing from the hierarchy, it is skipped and that side gets no click
		// handler.
		if(obj)
		{
			btn_left = obj.gameObject;
			_btn_leftMsg = AddEventTrigger( btn_left, this, "OnButtonLeft", "onClick" );
		}
		obj = findObject<Transform>("btn_right");
		if(obj)
		{
			btn_right = obj.gameObject;
			_btn_rightMsg = AddEventTrigger( btn_right, this, "OnButtonRight", "onClick" );
		}
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
	}

	protected override void destroyControll()
	{
	}
	
	void OnButtonLeft()
	{
		// The menu is looked up on first click and cached for later clicks.
		if(gachaTopMenu == null)
		{
			gachaTopMenu = GameObject.FindObjectOfType<GachaTopMenu>();
		}
		
		// SE再生要求
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		// SendMessage calls OnLeftPage by name on the components of the menu's GameObject.
		gachaTopMenu.SendMessage("OnLeftPage");
	}
	
	void OnButtonRight()
	{
		if(gachaTopMenu == null)
		{
			gachaTopMenu = GameObject.FindObjectOfType<GachaTopMenu>();
		}
		
		// SE再生要求
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		gachaTopMenu.SendMessage("OnRightPage");
	}
}
