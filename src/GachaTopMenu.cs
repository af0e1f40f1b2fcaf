using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The gacha top: one page per gacha group (groupId), each with a single draw and a multi draw.
/// GachaTopItem shows the page and sends its draw events to this object, where APEvent_Lobby_Gasha
/// answers them; GachaTopSide turns the pages. APEvent_Lobby_Gasha.m_page keeps the group shown.
/// </summary>
public class GachaTopMenu : UIControllBase
{
	public class PageData
	{
		public int groupId;
		/// <summary>The draw of one card, or null.</summary>
		public Gachasetting onceGacha;
		/// <summary>The draw of several cards, or null.</summary>
		public Gachasetting moreGacha;
	}

	private List<PageData> pages = new List<PageData>();
	private int pageIndex;
	private GachaTopItem item;
	private GameObject btn_back;
	private bool pushBackButtonDisabled;
	private LoadJsons_Gachasetting loadGachasetting;

	/// <summary>
	/// Set while a draw is being requested: the back button and the back key do nothing then.
	/// </summary>
	public bool PushBackButtonDisabled
	{
		get { return pushBackButtonDisabled; }
		set
		{
			pushBackButtonDisabled = value;
			if (btn_back != null)
			{
				GachaTopItem.SetButtonEnable(btn_back, !value);
			}
		}
	}

	/// <summary>
	/// Builds the pages from the gacha list: the draws of a group, lowest gachaId first, give the
	/// page its single draw (one card) and its multi draw (more than one).
	/// </summary>
	private void SetPages()
	{
		pages = ISettingGetter<JsonData_Gachasetting, Gachasetting>.GetAll().Values
			.OrderBy(c => c.gachaId)
			.GroupBy(c => c.groupId)
			.OrderBy(g => g.Key)
			.Select(g => new PageData {
				groupId = g.Key,
				onceGacha = g.FirstOrDefault(c => c.dischargeNumber == 1),
				moreGacha = g.FirstOrDefault(c => c.dischargeNumber > 1),
			})
			.ToList();
		// The page of the group last chosen, or the first page.
		pageIndex = System.Math.Max(0, pages.FindIndex(c => c.groupId == APEvent_Lobby_Gasha.m_page));
		ShowPage();
	}

	private void ShowPage()
	{
		if (pages.Count == 0)
		{
			return;
		}
		APEvent_Lobby_Gasha.SetPageNo(pages[pageIndex].groupId);
		item.PageData = pages[pageIndex];
	}

	/// <summary>Asks the server for the gacha list again, then rebuilds the pages.</summary>
	private void GachaSettingUpdate()
	{
		if (loadGachasetting != null)
		{
			Destroy(loadGachasetting);
		}
		loadGachasetting = gameObject.AddComponent<LoadJsons_Gachasetting>();
		loadGachasetting.onFinish = SetPages;
	}

	private void OnLeftPage()
	{
		if (pages.Count == 0) return;
		pageIndex = (pageIndex + pages.Count - 1) % pages.Count;
		ShowPage();
	}

	private void OnRightPage()
	{
		if (pages.Count == 0) return;
		pageIndex = (pageIndex + 1) % pages.Count;
		ShowPage();
	}

	/// <summary>Opens the page that lists what the shown group can draw.</summary>
	private void OnDetail()
	{
		if (pages.Count == 0) return;
		Application.OpenURL(Messages.get(transform, "GachaTopMenu.Detail_URL", pages[pageIndex].groupId));
	}

	protected override void awakeControll()
	{
		if (GetComponent<APEvent_Lobby_Gasha>() == null)
		{
			gameObject.AddComponent<APEvent_Lobby_Gasha>();
		}
		item = GetComponentInChildren<GachaTopItem>();
		if (item == null)
		{
			item = gameObject.AddComponent<GachaTopItem>();
		}
		item.gachaTopMenu = this;
		Transform tr = findObject<Transform>("Anchor_back/btn_back");
		if (tr)
		{
			btn_back = tr.gameObject;
		}
	}

	protected override void startControll()
	{
		SetPages();
	}

	protected override void updateControll()
	{
		var state = BackGroundFrame.getInstance().getAdditionStateInstance<LLState_Lobby_Gasha>();
		if (state != null && state.onBackKey)
		{
			state.onBackKey = false;
			if (!PushBackButtonDisabled)
			{
				SendMessage("Event_Select_Back");
			}
		}
	}
}
