using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The panel showing the player a search by user id found: name, last login, level, the two
/// leader cards and the leader skill, with a button that sends them a friend request. A card tap
/// opens its detail through FriendSearch.
/// </summary>
public class FriendSearchResult : FriendItemBase
{
	private UILabel Label_skill;
	private GameObject btn_request;
	private LoadJsons_RequestFriend ljRequestFriend;

	/// <summary>
	/// Turns the card_01 and card_02 buttons of the panel into the leader and sub-leader cards.
	/// </summary>
	public void CreateIcon()
	{
		for (int i = 0; i < 2; i++)
		{
			UIButton card = getWidgetContainer<UIButton>(string.Format("card_{0:d2}", i + 1));
			if (card != null && uiCardControll[i] == null)
			{
				uiCardControll[i] = card.gameObject.AddComponent<UICardControll>();
				uiCardControll[i].SetViewMode(UICardControll.ViewMode.Normal);
				uiCardControll[i].SetButtonMethod(gameObject, "OnCardClick", "OnCardLongPress");
			}
		}
	}

	public void SetFriendData(FindFriendData findFriendData)
	{
		SetFriendData(findFriendData, false);
		if (Label_skill != null && findFriendData.inventoryLeader != null && findFriendData.inventoryLeader.mst != null)
		{
			LeaderSkillSetting leaderSkillSetting = LoadJsons_LeaderSkillSetting.Get(findFriendData.inventoryLeader.mst.chara_leader_s_id.ToString());
			if (leaderSkillSetting != null)
			{
				Label_skill.text = leaderSkillSetting.leader_skill_name;
			}
		}
	}

	/// <summary>
	/// The back key closes the panel and leaves the search screen open.
	/// </summary>
	public void CloseFromBackKey()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		NGUITools.SetActive(gameObject, false);
	}

	/// <summary>
	/// Sends the request once; further taps wait until the answer has come.
	/// </summary>
	private void OnRequestButton()
	{
		if (_frienddata == null || ljRequestFriend != null)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		ljRequestFriend = gameObject.AddComponent<LoadJsons_RequestFriend>();
		ljRequestFriend.gameuser_id = _frienddata.gameuserId;
		ljRequestFriend.onFinish = OnRequestFinish;
	}

	/// <summary>
	/// Tells whether the request was sent (title, body, button) and closes the panel when it was.
	/// </summary>
	private void OnRequestFinish(LoadJsons_RequestFriend request)
	{
		bool sent = request.data_status == 0;
		string[] msg_Text = Messages.get(transform, sent ? "FriendSearch.RequestFriend" : "FriendSearch.RequestFriendFailure").Split(',');
		DialogController.setActive(new[] { msg_Text[0], msg_Text[1] }, new Dictionary<DialogController.selector, DialogController.Customize>()
		{
			{ DialogController.selector.submit, new DialogController.Customize { text = msg_Text[2], action = () => { DialogController.setActive(false); } } }
		});
		Destroy(ljRequestFriend);
		ljRequestFriend = null;
		if (sent)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}

	protected override void OnCardClick(UICardControll ucc)
	{
		if (ucc.monsterJoin != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			FindObjectOfType<FriendSearch>().CreateDetail(ucc.monsterJoin);
		}
	}

	protected override void OnCardLongPress(UICardControll ucc)
	{
		OnCardClick(ucc);
	}

	protected override void awakeControll()
	{
		base.awakeControll();
		Label_skill = getWidget<UILabel>("Label_skill");
		UIButton button = getWidgetContainer<UIButton>("btn_request");
		if (button != null)
		{
			btn_request = button.gameObject;
			AddEventTrigger(btn_request, this, "OnRequestButton", "onClick");
		}
	}
}
