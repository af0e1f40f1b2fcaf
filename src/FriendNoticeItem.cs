/*
 * Builds one row on the friend request screen. Its accept and refuse buttons forward the friend
 * data to FriendNotice, which acts on them only while its list is idle. Card taps and long presses
 * open the unit detail through the FriendNotice cached at wake-up. SetFriendDataEx fills the base
 * data, then sets the new icon and the leader skill label.
 */
using UnityEngine;

public class FriendNoticeItem : FriendItemBase
{
	private FriendNotice	fn;

	//Parts
	private UIButton[]	UI_parts_card = new UIButton[2];

	private UISprite	icon_new;
	private UILabel		Label_skill;
	private GameObject	btn_recognize = null;
	private GameObject	btn_refuse = null;

	private void OnRecognizeButton()
	{
		// Looks up FriendNotice on each press; the local shadows the cached fn field. No request
		// is sent while no friend data is set.
		FriendNotice	fn = FindObjectOfType<FriendNotice>();
		if(_frienddata != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept", null );
			fn.RecognizeFriend(_frienddata);
		}
	}

	private void OnRefuseButton()
	{
		FriendNotice	fn = FindObjectOfType<FriendNotice>();
		if(_frienddata != null)
		{
			// Refusing plays the cancel sound, while accepting plays the accept sound.
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Cancel", null );
			fn.RefuseFriend(_frienddata);
		}
	}
	
	protected override void awakeControll()
	{
		base.awakeControll();

		//Parts取得
		Transform	tmp;

		tmp = getWidgetContainerTransform<UIButton>("btn_recognize");
		if(tmp)
		{
			btn_recognize = tmp.gameObject;
			// Both handlers are bound by name as strings, so renaming OnRecognizeButton or
			// OnRefuseButton breaks the buttons.
			AddEventTrigger(btn_recognize, this, "OnRecognizeButton", "onClick");
		}
		tmp = getWidgetContainerTransform<UIButton>("btn_refuse");
		if(tmp)
		{
			btn_refuse = tmp.gameObject;
			AddEventTrigger(btn_refuse, this, "OnRefuseButton", "onClick");
		}

		//カードの取得（2枚分）
		for(int i = 0; i < 2; i++){
			// Gives "card_01" and "card_02". A missing widget leaves that slot unset.
			UI_parts_card[i] = getWidgetContainer<UIButton>(string.Format("card_{0:d2}", (i + 1)));
			if( UI_parts_card[i] != null)
			{
				uiCardControll[i] = UI_parts_card[i].gameObject.AddComponent<UICardControll>();
				uiCardControll[i].SetViewMode(UICardControll.ViewMode.Normal);
				uiCardControll[i].SetButtonMethod(this.gameObject, "OnCardClick", "OnCardLongPress");
			}
		}

		// Needs an object named FriendNotice with a FriendNotice component at wake-up. Otherwise
		// GetComponent is called on null and throws.
		fn = GameObject.Find( "FriendNotice" ).GetComponent<FriendNotice>();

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
		FriendNotice	fn = FindObjectOfType<FriendNotice>();
		fn.CreateDetail( _frienddata.inventoryLeader );
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		if(ucc.monsterJoin != null){
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept", null );
			fn.SelectUnitDetail(ucc.monsterJoin);
		}
	}
	
	protected override void OnCardLongPress(UICardControll ucc)
	{
		if(ucc.monsterJoin != null){
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept", null );
			fn.SelectUnitDetail(ucc.monsterJoin);
		}
	}

	public void SetFriendDataEx(FriendData frienddata, bool checkNew)
	{
		SetFriendData(frienddata, checkNew);
		if(icon_new != null)
		{
			// FriendNotice.SettingList passes false, so on that screen the icon stays hidden.
			icon_new.enabled = (frienddata.flag != 0) && checkNew;
		}

		// If the leader, its master data or the skill setting is missing, the label keeps its
		// previous text. The skill table is keyed by the leader skill id as a string.
		if(Label_skill != null && frienddata.inventoryLeader != null && frienddata.inventoryLeader.mst != null){
			LeaderSkillSetting leaderSkillSetting = LoadJsons_LeaderSkillSetting.Get(frienddata.inventoryLeader.mst.chara_leader_s_id.ToString());

			if(leaderSkillSetting !=null){
				Label_skill.text	= leaderSkillSetting.leader_skill_name;
			}
		}
	}
}
