/*
 * Builds one row of the friend list and drives its actions. At wake-up it finds the release
 * button, the two card widgets, the new-icon sprite and the skill label, and wires them up by
 * method name. Pressing release opens a yes/no dialog; its yes action asks the FriendList to
 * release this friend. Tapping or long-pressing a card opens the unit detail through the
 * FriendList cached at wake-up. SetFriendDataEx fills the base row data, then sets the new icon
 * and the leader skill name.
 */
using UnityEngine;

public class FriendListItem : FriendItemBase
{
	private FriendList		flist;
	//Parts
	private UIButton[]	UI_parts_card = new UIButton[2];
	private UISprite	icon_new;
	private UILabel		Label_skill;
	private GameObject	btn_release = null;

	/// <summary>
	/// Called from the dialog's yes action. It looks up the FriendList again instead of using
	/// flist, and does nothing when no friend data has been set.
	/// </summary>
	private void OnReleaseButton()
	{
		FriendList	fl = FindObjectOfType<FriendList>();
		if(_frienddata != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept", null );
			fl.ReleaseFriend(_frienddata);
		}
	}

	private void ConfirmationDialog()
	{
		string condirmMessage = null;
		condirmMessage = Messages.get( LocationEntityBase<Lobby_Friend>.getInstance().transform, "LoadJsons_GetFriendList.release_friend" );

		Debug.Log(condirmMessage);

		SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept", null );

		// The message must have at least four comma-separated fields. With "A,B,C,D", A and B
		// become the dialog texts, C labels yes and D labels no. Fewer fields throw an
		// IndexOutOfRangeException.
		string[] strArray = condirmMessage.Split(',');

		System.Collections.Generic.Dictionary<DialogController.selector, DialogController.Customize> items;
		items = new System.Collections.Generic.Dictionary<DialogController.selector, DialogController.Customize>() {
			   { DialogController.selector.yes, new DialogController.Customize() {
					 text = strArray[2],
					 action  = () => {
						 OnReleaseButton();
						 // Closes the dialog after the release request has been handed to the
						 // FriendList.
						 DialogController.setActive(false, false);
					 }
				 }
			   },
			   { DialogController.selector.no,  new DialogController.Customize() {
					 text = strArray[3],
					 action  = () => {
						 DialogController.setActive(false, false);
					 }
				 }
			   }
	   };
		DialogController.setActive( new string [] { strArray[0], strArray[1] }, items );
	}
	
	protected override void awakeControll()
	{
		base.awakeControll();
		
		//Parts取得
		Transform	tmp;

		tmp = getWidgetContainerTransform<UIButton>("btn_release");
		if(tmp)
		{
			btn_release = tmp.gameObject;
			// The handler is bound by its name as a string, so renaming ConfirmationDialog
			// silently breaks the button.
			AddEventTrigger(btn_release, this, "ConfirmationDialog", "onClick");
		}

		//カードの取得（2枚分）
		for(int i = 0; i < 2; i++)
		{
			// "{0:d2}" pads to two digits: i = 0 gives "card_01". A missing widget leaves both
			// this slot and its uiCardControll entry unset.
			UI_parts_card[i] = getWidgetContainer<UIButton>(string.Format("card_{0:d2}", i + 1));
			if( UI_parts_card[i] != null)
			{
				uiCardControll[i] = UI_parts_card[i].gameObject.AddComponent<UICardControll>();
				uiCardControll[i].SetViewMode(UICardControll.ViewMode.Normal);
				uiCardControll[i].SetButtonMethod(this.gameObject, "OnCardClick", "OnCardLongPress");
			}
		}

		// Needs an object named FriendList carrying a FriendList component in the scene at
		// wake-up. Otherwise GetComponent is called on null and throws.
		flist = GameObject.Find( "FriendList" ).GetComponent<FriendList>();

		icon_new = getWidget<UISprite>("icon_new");
		Label_skill = getWidget<UILabel>("Label_skill");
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

	protected override void OnDetailButton()
	{
		FriendList	fl = FindObjectOfType<FriendList>();
		fl.CreateDetail( _frienddata.inventoryLeader );
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		if(ucc.monsterJoin != null){
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept", null );
			flist.SelectUnitDetail(ucc.monsterJoin);
		}
	}
	
	protected override void OnCardLongPress(UICardControll ucc)
	{
		if(ucc.monsterJoin != null){
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept", null );
			flist.SelectUnitDetail(ucc.monsterJoin);
		}
	}

	public void SetFriendDataEx(FriendData frienddata, bool checkNew)
	{
		SetFriendData(frienddata, checkNew);
		if(icon_new != null)
		{
			// The icon shows only when flag is non-zero and checkNew is true. For example, flag 1
			// with checkNew false hides it.
			icon_new.enabled = (frienddata.flag != 0) && checkNew;
		}

		
		// If the leader, its master data or the skill setting is missing, the label keeps whatever
		// text it already had.
		if(Label_skill != null && frienddata.inventoryLeader != null && frienddata.inventoryLeader.mst!= null){
			// The skill table is keyed by the leader skill id written as a decimal string.
			LeaderSkillSetting leaderSkillSetting = LoadJsons_LeaderSkillSetting.Get(frienddata.inventoryLeader.mst.chara_leader_s_id.ToString());

			if(leaderSkillSetting !=null){
				Label_skill.text	= leaderSkillSetting.leader_skill_name;
			}
		}
	}
}
