/*
 * Runs a ranking reward list screen with three tabs: cumulative score milestones, high-score rank
 * rewards and total-score rank rewards. On wake it caches the tab toggles, item templates and
 * scroll widgets, and groups the rank reward rows into one box per reward_group_id. Each frame,
 * updateControll advances a step machine. Init creates and fills item copies. SettingRankingList
 * waits for the grid reposition coroutine to report completion and then resets scrolling.
 * RankingListWait pauses 0.3 seconds, and RankingListView watches for tab changes, list refresh
 * requests and the back key. A tab change destroys every item and returns the step to Init, so the
 * list is rebuilt for the new tab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankingReward : UIControllBase
{
	/// <summary>
	/// Steps normally run Init, SettingRankingList, RankingListWait, RankingListView, then loop
	/// back to Init on a rebuild.
	/// </summary>
	public enum RankingRewardStep
	{
		Init,
		SettingRankingList,
		RankingListWait,
		RankingListView,
		RankingListSet,
		NotAchievedListSet
	}

	/// <summary>
	/// awakeControll leaves this at RankingListView, so no items exist until a tab change or a
	/// requestList flag sends it back to Init.
	/// </summary>
	public RankingRewardStep rankingRewardStep;

	/// <summary>
	/// Item components, index-aligned with the data rows that SettingList writes into them.
	/// </summary>
	private List<RankingRewardItem> items;

	/// <summary>
	/// Hidden template for score-tab rows; itemOrigin2 is used for rank boxes and itemOriginNot for
	/// the single row shown when a rank tab is unavailable.
	/// </summary>
	private GameObject itemOrigin;

	private GameObject itemOrigin2;

	private GameObject itemOriginNot;

	private UIPanel listPanel;

	private UIGrid listGrid;

	private UIScrollView listScrollView;

	/// <summary>
	/// Cleared when a reposition starts and set by OnRepositionGrid; SettingRankingList waits on it
	/// before resetting the scroll.
	/// </summary>
	private bool gridRepositionFinish;

	private ECC_ScrollReset eccSc;

	private UIScrollBar scrollBar;

	private UIScrollView scrollView;

	private Transform scrollView_tf;

	/// <summary>
	/// World position captured on wake and restored after every rebuild, so a drag offset does not
	/// carry over between tabs.
	/// </summary>
	private Vector3 scrollView_pos;

	private LLState_Lobby_RankingReward lobbyclass;

	private GameObject tab_score;

	private GameObject tab_high;

	private GameObject tab_ranking;

	/// <summary>
	/// 0 is score milestones, 1 is high score ranks, 2 is total score ranks; it picks the template,
	/// cell height and SettingList branch.
	/// </summary>
	private int viewAchieved_tab;

	private float mRewardWaitTime;

	private RankingRewardLibrary libraryRoot;

	private static RankingReward mInstance;

	/// <summary>
	/// Filled once in awakeControll and reused by every rebuild of tabs 1 and 2.
	/// </summary>
	private List<RankingRankRewardBox> rankingRankRewardBox = new List<RankingRankRewardBox>();

	/// <summary>
	/// Returns the most recently awakened instance, or null before any has awakened.
	/// </summary>
	public static RankingReward getInstance()
	{
		return mInstance;
	}

	/// <summary>
	/// True only while the list is idle in RankingListView, not during a build or the post-build
	/// wait.
	/// </summary>
	public bool GetRankingRewardStep()
	{
		if (rankingRewardStep == RankingRewardStep.RankingListView)
		{
			return true;
		}
		return false;
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(base.gameObject, flag);
		if ((bool)listScrollView)
		{
			listScrollView.UpdateScrollbars();
		}
	}

	private void UIPanelStatic(bool value)
	{
		listPanel.widgetsAreStatic = value;
	}

	/// <summary>
	/// A sorted NGUI grid orders children by name, which is why CreateListBoxItem names items
	/// item_0000, item_0001 and so on.
	/// </summary>
	private void UIReposition()
	{
		listGrid.sorted = true;
		gridRepositionFinish = false;
		listGrid.onReposition = OnRepositionGrid;
		listGrid.Reposition();
	}

	private void OnRepositionGrid()
	{
		if ((bool)listScrollView)
		{
			listScrollView.UpdateScrollbars();
		}
		gridRepositionFinish = true;
	}

	private void refreshUIPanelStatic()
	{
		gridRepositionFinish = false;
		StartCoroutine(RepositionCoroutine());
		Debug.Log("refreshUIPanelStatic ------------------------------------------");
	}

	/// <summary>
	/// Unfreezes the panel, waits a frame so new children are in place, repositions, then waits for
	/// the callback and one more frame before freezing the panel again.
	/// </summary>
	private IEnumerator RepositionCoroutine()
	{
		UIPanelStatic(false);
		yield return 0;
		UIReposition();
		yield return 0;
		while (!gridRepositionFinish)
		{
			yield return 0;
		}
		yield return 0;
		UIPanelStatic(true);
	}

	/// <summary>
	/// Writes data into items created in Init; which rows are used depends on viewAchieved_tab and
	/// on whether the ranking is available.
	/// </summary>
	private void SettingList()
	{
		if (viewAchieved_tab == 0)
		{
			int data_count = ILoadJsonUserDefault<RankingScoreReward>.GetInstance().data_count;
			if (data_count <= 0)
			{
				return;
			}
			// num advances only for rows that load, so rows stay packed from index 0. With ids 1
			// to 3 and id 2 missing, items[0] gets id 1 and items[1] gets id 3.
			int num = 0;
			long rankingInfoTotalScore = Ranking.getInstance().GetRankingInfoTotalScore();
			for (int i = 1; i <= data_count; i++)
			{
				RankingScoreReward rankingScoreReward = LoadJsons_RankingScoreReward.Get(i.ToString());
				if (rankingScoreReward != null)
				{
					// Greater or equal: a score equal to reward_total_score is shown as
					// achieved. For example, total 5000 against a milestone of 5000 gives true.
					if (rankingInfoTotalScore >= rankingScoreReward.reward_total_score)
					{
						items[num].SetRankingScoreRewardItem(rankingScoreReward, true);
					}
					else
					{
						items[num].SetRankingScoreRewardItem(rankingScoreReward, false);
					}
					NGUITools.SetActive(items[num].gameObject, true);
					num++;
				}
			}
		}
		else if ((viewAchieved_tab == 1 && Ranking.getInstance().GetRankingInfoHighScoreAvailable() != 0) || (viewAchieved_tab == 2 && Ranking.getInstance().GetRankingInfoTotalScoreAvailable() != 0))
		{
			// Boxes with rank_type 2 show on the high tab and rank_type 1 on the ranking tab.
			// Others are hidden but still use their item slot, keeping item and box indexes
			// aligned.
			int count = rankingRankRewardBox.Count;
			if (count <= 0)
			{
				return;
			}
			int num2 = 0;
			foreach (RankingRankRewardBox item in rankingRankRewardBox)
			{
				if (item != null)
				{
					if ((viewAchieved_tab == 1 && item.rank_type == 2) || (viewAchieved_tab == 2 && item.rank_type == 1))
					{
						items[num2].SetRankingRankRewardItem(item);
						NGUITools.SetActive(items[num2].gameObject, true);
					}
					else
					{
						NGUITools.SetActive(items[num2].gameObject, false);
					}
					num2++;
				}
			}
		}
		else
		{
			// Shows only items[0], which was built from itemOriginNot; the flag is false on the
			// high tab and true on the ranking tab. At least one item must exist here.
			if (viewAchieved_tab == 1)
			{
				items[0].SetRankingScoreRewardItemAvailable(false);
			}
			else
			{
				items[0].SetRankingScoreRewardItemAvailable(true);
			}
			NGUITools.SetActive(items[0].gameObject, true);
			for (int j = 1; j < items.Count; j++)
			{
				NGUITools.SetActive(items[j].gameObject, false);
			}
		}
	}

	/// <summary>
	/// Picks the first toggled tab that differs from the current one, then destroys all items so
	/// Init recreates them with the right template.
	/// </summary>
	private void OnChangeButtonTab()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		if ((bool)tab_score && tab_score.GetComponent<UIToggle>().value && viewAchieved_tab != 0)
		{
			viewAchieved_tab = 0;
		}
		else if ((bool)tab_high && tab_high.GetComponent<UIToggle>().value && viewAchieved_tab != 1)
		{
			viewAchieved_tab = 1;
		}
		else if ((bool)tab_ranking && tab_ranking.GetComponent<UIToggle>().value && viewAchieved_tab != 2)
		{
			viewAchieved_tab = 2;
		}
		rankingRewardStep = RankingRewardStep.Init;
		ClearItemAll();
		items.Clear();
	}

	/// <summary>
	/// Creates items from items.Count up to num, so existing items are kept. After a tab change
	/// items is empty and all num are created.
	/// </summary>
	protected void CreateListBoxItem(int num)
	{
		for (int i = items.Count; i < num; i++)
		{
			GameObject gameObject;
			if (viewAchieved_tab == 0)
			{
				gameObject = UnityEngine.Object.Instantiate(itemOrigin) as GameObject;
			}
			else if (viewAchieved_tab == 1)
			{
				gameObject = ((Ranking.getInstance().GetRankingInfoHighScoreAvailable() != 0) ? (UnityEngine.Object.Instantiate(itemOrigin2) as GameObject) : (UnityEngine.Object.Instantiate(itemOriginNot) as GameObject));
			}
			else
			{
				gameObject = ((Ranking.getInstance().GetRankingInfoTotalScoreAvailable() != 0) ? (UnityEngine.Object.Instantiate(itemOrigin2) as GameObject) : (UnityEngine.Object.Instantiate(itemOriginNot) as GameObject));
			}
			if (!(gameObject != null))
			{
				continue;
			}
			// The index is zero-padded to four digits; for example, i = 7 gives item_0007, so name
			// sorting matches data order up to 9999 items.
			gameObject.name = string.Format("item_{0:0000}", i);
			SetParent(gameObject, listGrid.gameObject);
			NGUITools.SetActive(gameObject, true);
			RankingRewardItem item = gameObject.AddComponent<RankingRewardItem>();
			items.Add(item);
			// Starts a reposition coroutine for every item created; each one ends by setting
			// gridRepositionFinish.
			refreshUIPanelStatic();
		}
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame and leaves the list untouched, so callers clear
	/// items separately.
	/// </summary>
	protected void ClearItemAll()
	{
		items.ForEach(delegate(RankingRewardItem obj)
		{
			UnityEngine.Object.Destroy(obj.gameObject);
		});
	}

	protected override void awakeControll()
	{
		mInstance = this;
		libraryRoot = base.transform.parent.GetComponent<RankingRewardLibrary>();
		if (libraryRoot != null)
		{
			libraryRoot.SetRankingReward(this);
		}
		base.gameObject.AddComponent<APEvent_Lobby_RankingReward>();
		items = new List<RankingRewardItem>();
		lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_RankingReward>();
		GameObject gameObject = findObject<Transform>("title/title_name").gameObject;
		if ((bool)gameObject && Ranking.getInstance() != null)
		{
			gameObject.GetComponent<UILabel>().text = Ranking.getInstance().GetRankingInfoName();
		}
		Transform transform = base.transform.Find("tab_score");
		if ((bool)transform)
		{
			tab_score = transform.gameObject;
		}
		transform = base.transform.Find("tab_high");
		if ((bool)transform)
		{
			tab_high = transform.gameObject;
		}
		transform = base.transform.Find("tab_ranking");
		if ((bool)transform)
		{
			tab_ranking = transform.gameObject;
		}
		// The tab always starts at 0, so the default branch turns on only the score toggle.
		viewAchieved_tab = 0;
		switch (viewAchieved_tab)
		{
		default:
			tab_score.GetComponent<UIToggle>().value = true;
			tab_high.GetComponent<UIToggle>().value = false;
			tab_ranking.GetComponent<UIToggle>().value = false;
			break;
		case 1:
			tab_score.GetComponent<UIToggle>().value = false;
			tab_high.GetComponent<UIToggle>().value = true;
			tab_ranking.GetComponent<UIToggle>().value = false;
			break;
		case 2:
			tab_score.GetComponent<UIToggle>().value = false;
			tab_high.GetComponent<UIToggle>().value = false;
			tab_ranking.GetComponent<UIToggle>().value = true;
			break;
		}
		// The score scroll view holds the shared grid, panel, first template and unavailable
		// placeholder; the high scroll view only supplies itemOrigin2.
		transform = findObject<Transform>("scroll_view_score");
		if ((bool)transform)
		{
			NGUITools.SetActive(transform.gameObject, true);
			listPanel = transform.GetComponentInChildren<UIPanel>();
			listGrid = transform.GetComponentInChildren<UIGrid>();
			listScrollView = transform.GetComponent<UIScrollView>();
			eccSc = transform.GetComponent<ECC_ScrollReset>();
			Transform transform2 = transform.FindChild("grid/item_00");
			if ((bool)transform2)
			{
				itemOrigin = transform2.gameObject;
				NGUITools.SetActive(itemOrigin, false);
			}
			transform2 = transform.FindChild("grid/not");
			if ((bool)transform2)
			{
				itemOriginNot = transform2.gameObject;
				NGUITools.SetActive(itemOriginNot, false);
			}
		}
		transform = findObject<Transform>("scroll_view_high");
		if ((bool)transform)
		{
			transform = transform.FindChild("grid/item_00");
			if ((bool)transform)
			{
				itemOrigin2 = transform.gameObject;
				NGUITools.SetActive(itemOrigin2, false);
			}
		}
		transform = findObject<Transform>("scroll_bar");
		if ((bool)transform)
		{
			scrollBar = transform.GetComponent<UIScrollBar>();
		}
		transform = findObject<Transform>("scroll_view_score");
		if ((bool)transform)
		{
			scrollView = transform.GetComponent<UIScrollView>();
			scrollView_tf = transform;
			scrollView_pos = transform.position;
		}
		// Rows whose group already has a box add their reward to it; otherwise setDataSub opens a
		// new box. Rows (group 5, A), (group 5, B), (group 6, C) give two boxes, the first holding
		// A and B. Only the first row's rank_type and range are kept.
		int data_count = ILoadJsonUserDefault<RankingRankReward>.GetInstance().data_count;
		if (data_count > 0)
		{
			bool flag = false;
			for (int i = 1; i <= data_count; i++)
			{
				RankingRankReward rankingRankReward = LoadJsons_RankingRankReward.Get(i.ToString());
				if (rankingRankReward == null)
				{
					continue;
				}
				flag = false;
				foreach (RankingRankRewardBox item in rankingRankRewardBox)
				{
					if (item != null && item.reward_group_id == rankingRankReward.reward_group_id)
					{
						RankingRankRewardBoxItem rankingRankRewardBoxItem = new RankingRankRewardBoxItem();
						flag = true;
						rankingRankRewardBoxItem.reward_category = rankingRankReward.reward_category;
						rankingRankRewardBoxItem.reward_id = rankingRankReward.reward_id;
						rankingRankRewardBoxItem.reward_count = rankingRankReward.reward_count;
						item.reward_item_list.Add(rankingRankRewardBoxItem);
						break;
					}
				}
				if (!flag)
				{
					setDataSub(rankingRankReward.reward_group_id, rankingRankReward.rank_type, rankingRankReward.rank_from, rankingRankReward.rank_to, rankingRankReward.reward_category, rankingRankReward.reward_id, rankingRankReward.reward_count);
				}
			}
		}
		// Greys the off label of a tab whose ranking is unavailable; that tab still opens and
		// shows the placeholder row.
		if (Ranking.getInstance().GetRankingInfoTotalScoreAvailable() == 0)
		{
			UILabel component = base.transform.Find("tab_ranking/Label_off").GetComponent<UILabel>();
			if ((bool)component)
			{
				component.color = new Color(0.47f, 0.47f, 0.47f);
			}
		}
		if (Ranking.getInstance().GetRankingInfoHighScoreAvailable() == 0)
		{
			UILabel component2 = base.transform.Find("tab_high/Label_off").GetComponent<UILabel>();
			if ((bool)component2)
			{
				component2.color = new Color(0.47f, 0.47f, 0.47f);
			}
		}
		rankingRewardStep = RankingRewardStep.RankingListView;
	}

	/// <summary>
	/// Creates a box holding the given rank range and type, with this row's reward as its first
	/// entry.
	/// </summary>
	private void setDataSub(int reward_group_id, int rank_type, int rank_from, int rank_to, int reward_category, int reward_id, int reward_count)
	{
		RankingRankRewardBox rankingRankRewardBox = new RankingRankRewardBox();
		rankingRankRewardBox.reward_item_list = new List<RankingRankRewardBoxItem>();
		RankingRankRewardBoxItem rankingRankRewardBoxItem = new RankingRankRewardBoxItem();
		rankingRankRewardBox.reward_group_id = reward_group_id;
		rankingRankRewardBox.rank_type = rank_type;
		rankingRankRewardBox.rank_from = rank_from;
		rankingRankRewardBox.rank_to = rank_to;
		rankingRankRewardBoxItem.reward_category = reward_category;
		rankingRankRewardBoxItem.reward_id = reward_id;
		rankingRankRewardBoxItem.reward_count = reward_count;
		rankingRankRewardBox.reward_item_list.Add(rankingRankRewardBoxItem);
		this.rankingRankRewardBox.Add(rankingRankRewardBox);
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
		// Fires only in RankingListView when exactly one toggle is on and it differs from the
		// current tab, so a rebuild in progress is never interrupted.
		if (rankingRewardStep == RankingRewardStep.RankingListView && (((bool)tab_score && tab_score.GetComponent<UIToggle>().value && viewAchieved_tab != 0 && (bool)tab_high && !tab_high.GetComponent<UIToggle>().value && (bool)tab_ranking && !tab_ranking.GetComponent<UIToggle>().value) || ((bool)tab_high && tab_high.GetComponent<UIToggle>().value && viewAchieved_tab != 1 && (bool)tab_score && !tab_score.GetComponent<UIToggle>().value && (bool)tab_ranking && !tab_ranking.GetComponent<UIToggle>().value) || ((bool)tab_ranking && tab_ranking.GetComponent<UIToggle>().value && viewAchieved_tab != 2 && (bool)tab_score && !tab_score.GetComponent<UIToggle>().value && (bool)tab_high && !tab_high.GetComponent<UIToggle>().value)))
		{
			OnChangeButtonTab();
			Debug.Log("OnChangeButtonTab() -----------------------------------------------------");
		}
		switch (rankingRewardStep)
		{
		case RankingRewardStep.Init:
			if (viewAchieved_tab == 0)
			{
				// Score rows use 140-unit cells; rank boxes list several rewards and use 400-unit
				// cells.
				listGrid.cellHeight = 140f;
				CreateListBoxItem(ILoadJsonUserDefault<RankingScoreReward>.GetInstance().data_count);
			}
			else
			{
				listGrid.cellHeight = 400f;
				CreateListBoxItem(rankingRankRewardBox.Count);
			}
			SettingList();
			rankingRewardStep = RankingRewardStep.SettingRankingList;
			break;
		case RankingRewardStep.SettingRankingList:
			if (gridRepositionFinish)
			{
				if ((bool)eccSc)
				{
					eccSc.enabled = true;
				}
				if ((bool)scrollBar)
				{
					scrollBar.value = 0f;
				}
				if ((bool)scrollView)
				{
					// Scrolls to the top and restores the saved position once the grid has its
					// final layout.
					scrollView.SetDragAmount(0f, 0f, true);
					scrollView.UpdateScrollbars(true);
					scrollView_tf.position = scrollView_pos;
				}
				rankingRewardStep = RankingRewardStep.RankingListWait;
				mRewardWaitTime = 0.3f;
			}
			break;
		case RankingRewardStep.RankingListWait:
			mRewardWaitTime -= Time.deltaTime;
			if (mRewardWaitTime <= 0f)
			{
				rankingRewardStep = RankingRewardStep.RankingListView;
			}
			break;
		case RankingRewardStep.RankingListView:
		{
			// Each flag is cleared when handled. requestList restarts the build at Init, and
			// onBackKey is forwarded as Event_Select_Back to this object's components.
			LLState_Lobby_RankingReward additionStateInstance = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_RankingReward>();
			if (additionStateInstance != null && additionStateInstance.requestList)
			{
				rankingRewardStep = RankingRewardStep.Init;
				additionStateInstance.requestList = false;
			}
			else if (additionStateInstance != null && additionStateInstance.onBackKey)
			{
				additionStateInstance.onBackKey = false;
				SendMessage("Event_Select_Back");
			}
			break;
		}
		}
	}

	protected override void destroyControll()
	{
	}
}
