using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The mission list: fetches the missions each time the screen is shown, fills one
/// MissionListItem per mission from the item_00 template, and takes a cleared mission's reward
/// (the list is fetched again afterwards, so the mission shows as received).
/// </summary>
public class MissionList : UIControllBase
{
	public enum MissionListStep
	{
		ListView,
		ReqMissionList,
		WaitMissionList,
		WaitReceipt,
	}

	private MissionListStep missionListStep = MissionListStep.ListView;
	private LoadJsons_MissionDetail ljMissionDetail;
	private LLState_Lobby_MissionList lobbyclass;
	private GameObject itemOrigin;
	private UIGrid listGrid;
	private List<MissionListItem> items = new List<MissionListItem>();

	/// <summary>
	/// Takes the reward of a mission whose condition is met; ignored while a call is running.
	/// </summary>
	public void ReceiptReward(MissionDetailData data)
	{
		if (missionListStep != MissionListStep.ListView || data.status != MissionDetailData.MissionStatus.Cleared)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		LoadJsons_GetMissionPrize prize = gameObject.AddComponent<LoadJsons_GetMissionPrize>();
		prize.mission_id = data.missionId;
		prize.onFinish = () =>
		{
			Destroy(prize);
			missionListStep = MissionListStep.ReqMissionList;
		};
		missionListStep = MissionListStep.WaitReceipt;
	}

	private void SettingList()
	{
		// Rows come in the server's order, keyed "0", "1", ...
		List<MissionDetail> details = ljMissionDetail.GetAll<MissionDetail>().OrderBy(c => int.Parse(c.Key)).Select(c => c.Value).ToList();
		for (int i = items.Count; i < details.Count; i++)
		{
			GameObject child = Instantiate(itemOrigin) as GameObject;
			child.name = string.Format("item_{0:0000}", i);
			SetParent(child, listGrid.gameObject);
			NGUITools.SetActive(child, true);
			items.Add(child.AddComponent<MissionListItem>());
		}
		for (int i = 0; i < items.Count; i++)
		{
			NGUITools.SetActive(items[i].gameObject, i < details.Count);
			if (i < details.Count)
			{
				items[i].SetMissionDetail(details[i], details[i].data);
			}
		}
		listGrid.repositionNow = true;
	}

	protected override void awakeControll()
	{
		Transform scroll = findObject<Transform>("scroll_view");
		if (scroll)
		{
			listGrid = scroll.GetComponentInChildren<UIGrid>();
		}
		Transform item = listGrid.transform.Find("item_00");
		if (item)
		{
			itemOrigin = item.gameObject;
			// The template is only cloned, never shown.
			NGUITools.SetActive(itemOrigin, false);
		}
	}

	protected override void updateControll()
	{
		switch (missionListStep)
		{
		case MissionListStep.ListView:
			lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_MissionList>();
			if (lobbyclass != null && lobbyclass.requestList)
			{
				lobbyclass.requestList = false;
				missionListStep = MissionListStep.ReqMissionList;
			}
			break;
		case MissionListStep.ReqMissionList:
			if (ljMissionDetail != null)
			{
				Destroy(ljMissionDetail);
			}
			ljMissionDetail = gameObject.AddComponent<LoadJsons_MissionDetail>();
			missionListStep = MissionListStep.WaitMissionList;
			break;
		case MissionListStep.WaitMissionList:
			if (ljMissionDetail.isLoaded())
			{
				SettingList();
				missionListStep = MissionListStep.ListView;
			}
			break;
		case MissionListStep.WaitReceipt:
			break;
		}
		if (lobbyclass != null && lobbyclass.onBackKey)
		{
			lobbyclass.onBackKey = false;
			SendMessage("Event_Select_Back");
		}
	}

	protected override void startControll()
	{
	}

	protected override void destroyControll()
	{
	}
}
