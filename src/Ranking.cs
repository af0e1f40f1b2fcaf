/*
 * Runs a lobby ranking screen as a step machine. On awake it caches the scroll list and tab
 * objects and stores itself as the static instance. The first update adds a JSON loader whose
 * completion callback moves the screen to Init. Init reads the loaded ranking info and fills the
 * title, banner, ranks, scores, reward progress gauge and next reward name. The screen then idles
 * in RankingListView, polling the lobby ranking state for a reload flag, which restarts the load,
 * or a back-key flag, which sends the back event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Ranking : UIControllBase
{
	public enum RankingStep
	{
		ReqGetRanking,
		WaitGetRanking,
		WaitReceiptRanking,
		Init,
		SettingRankingList,
		RankingListReset,
		RankingListView,
		RankingListSet,
		NotAchievedListSet
	}

	/// <summary>
	/// Used only to carry the looked-up monster for a category 7 reward, whose name becomes the
	/// next-reward label.
	/// </summary>
	private struct ItemListData
	{
		public MonsterJoin mj;

		public int num;
	}

	private Ranking.RankingStep rankingStep;

	private List<RankingListItem> items;

	private GameObject itemOrigin;

	private UIPanel listPanel;

	private UIGrid listGrid;

	private bool gridRepositionFinish;

	private ECC_ScrollReset eccSc;

	private UIScrollBar scrollBar;

	private UIScrollView scrollView;

	private GameObject tab_challenge;

	private GameObject tab_clear;

	private bool viewAchieved;

	private LoadJsons_GetMyRankingInfo ljMyRankingInfo;

	private MyRankingInfoData myRankingInfoData;

	private Dictionary<string, RankingBoxData> getRankingData;

	/// <summary>
	/// Set in awakeControll, so it refers to the most recently awakened ranking screen and is null
	/// before any awake.
	/// </summary>
	private static Ranking mInstance;

	private static Func<KeyValuePair<string, BannerList>, bool> bqc;

	private List<string> removeIdList = new List<string>();

	public Ranking()
	{
	}

	public static Ranking getInstance()
	{
		return Ranking.mInstance;
	}

	/// <summary>
	/// The getters below return empty or zero defaults until setData has stored the ranking info at
	/// the Init step.
	/// </summary>
	public string GetRankingInfoName()
	{
		if (this.myRankingInfoData != null)
		{
			return this.myRankingInfoData.ranking_info.name;
		}
		return string.Empty;
	}

	public long GetRankingInfoTotalScore()
	{
		if (this.myRankingInfoData != null)
		{
			return this.myRankingInfoData.totalScore.score;
		}
		return 0L;
	}

	/// <summary>
	/// A nonzero value hides the matching cover object in SettingMyInfo; if both availability
	/// values are zero, the full buttons are swapped for the short ones.
	/// </summary>
	public int GetRankingInfoHighScoreAvailable()
	{
		if (this.myRankingInfoData != null)
		{
			return this.myRankingInfoData.ranking_info.ranking_high_score_available;
		}
		return 0;
	}

	public int GetRankingInfoTotalScoreAvailable()
	{
		if (this.myRankingInfoData != null)
		{
			return this.myRankingInfoData.ranking_info.ranking_total_score_available;
		}
		return 0;
	}

	private Dictionary<string, BannerList> getBanner()
	{
		return ISettingGetter<JsonData_BannerList, BannerList>.GetAll();
	}

	/// <summary>
	/// Needs myRankingInfoData to be set, which Init ensures by calling setData first; each label
	/// is found by its child path under this object.
	/// </summary>
	private void SettingMyInfo()
	{
		GameObject gameObject = this.findObject<Transform>("title/title_name").gameObject;
		if (gameObject)
		{
			gameObject.GetComponent<UILabel>().text = this.myRankingInfoData.ranking_info.name;
		}
		Transform transform = base.transform.Find("banner_blank");
		if (transform)
		{
			UISprite component = transform.GetComponent<UISprite>();
			// Takes the first banner whose Type is 10; when there is none, the default pair's
			// Value is null and the banner sprite is left as it is.
			BannerList value = this.getBanner().FirstOrDefault((KeyValuePair<string, BannerList> c) => c.Value.Type == 10).Value;
			if (value != null)
			{
				component.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>(value.Bundle, value.Atlas);
				component.spriteName = value.Image;
			}
		}
		GameObject gameObject2 = this.findObject<Transform>("Period_num").gameObject;
		if (gameObject2)
		{
			gameObject2.GetComponent<UILabel>().text = this.myRankingInfoData.ranking_info.term_text;
		}
		GameObject gameObject3 = this.findObject<Transform>("ones/high_score_title/high_score_num").gameObject;
		if (gameObject3)
		{
			// Rank 0 and rank -1 each get their own fixed text, and any other rank is printed as a
			// number.
			if (this.myRankingInfoData.highScore.rank == 0L)
			{
				gameObject3.GetComponent<UILabel>().text = string.Format("ランク外", new object[0]);
			}
			else if (this.myRankingInfoData.highScore.rank == -1L)
			{
				gameObject3.GetComponent<UILabel>().text = string.Format("未参加", new object[0]);
			}
			else
			{
				gameObject3.GetComponent<UILabel>().text = string.Format("{0}", this.myRankingInfoData.highScore.rank);
			}
		}
		Transform transform2 = this.findObject<Transform>("ones/hide_high");
		if (transform2 && this.GetRankingInfoHighScoreAvailable() != 0)
		{
			NGUITools.SetActive(transform2.gameObject, false);
		}
		transform2 = this.findObject<Transform>("ones/hide");
		if (transform2 && this.GetRankingInfoTotalScoreAvailable() != 0)
		{
			NGUITools.SetActive(transform2.gameObject, false);
		}
		GameObject gameObject4 = this.findObject<Transform>("ones/total_score_title/total_score_num").gameObject;
		if (gameObject4)
		{
			if (this.myRankingInfoData.totalScore.rank == 0L)
			{
				gameObject4.GetComponent<UILabel>().text = string.Format("ランク外", new object[0]);
			}
			else if (this.myRankingInfoData.totalScore.rank == -1L)
			{
				gameObject4.GetComponent<UILabel>().text = string.Format("未参加", new object[0]);
			}
			else
			{
				gameObject4.GetComponent<UILabel>().text = string.Format("{0}", this.myRankingInfoData.totalScore.rank);
			}
		}
		GameObject gameObject5 = this.findObject<Transform>("result/Your_high_score/Your_high_num").gameObject;
		if (gameObject5)
		{
			// A score of 0 is shown as dashes instead of a number.
			if (this.myRankingInfoData.highScore.score == 0L)
			{
				gameObject5.GetComponent<UILabel>().text = string.Format("----", new object[0]);
			}
			else
			{
				gameObject5.GetComponent<UILabel>().text = string.Format("{0}", this.myRankingInfoData.highScore.score);
			}
		}
		GameObject gameObject6 = this.findObject<Transform>("result/Your_total_score/Your_total_num").gameObject;
		if (gameObject6)
		{
			if (this.myRankingInfoData.totalScore.score == 0L)
			{
				gameObject6.GetComponent<UILabel>().text = string.Format("----", new object[0]);
			}
			else
			{
				gameObject6.GetComponent<UILabel>().text = string.Format("{0}", this.myRankingInfoData.totalScore.score);
			}
		}
		// Fills the gauge toward the next reward. Entries are read by the keys "1" to data_count;
		// each tier's width is its threshold minus the previous one. The first threshold above the
		// score sets remaining = threshold - score and fill = 1 - remaining / width. With
		// thresholds 1000 and 3000 and a score of 2500: width 2000, remaining 500, fill 0.75. If
		// no threshold is above the score, remaining stays 0 and fill stays 1.
		long score = this.myRankingInfoData.totalScore.score;
		long num = 0L;
		float num2 = 1f;
		int data_count = ILoadJsonUserDefault<RankingScoreReward>.GetInstance().data_count;
		if (data_count > 0)
		{
			for (int i = 1; i <= data_count; i++)
			{
				RankingScoreReward rankingScoreReward = LoadJsons_RankingScoreReward.Get(i.ToString());
				if (rankingScoreReward != null)
				{
					long reward_total_score = rankingScoreReward.reward_total_score;
					long num3 = 0L;
					if (i == 1)
					{
						num3 = rankingScoreReward.reward_total_score;
					}
					else
					{
						// If the previous entry is missing, the whole threshold is used as the
						// tier width.
						int num4 = i - 1;
						RankingScoreReward rankingScoreReward2 = LoadJsons_RankingScoreReward.Get(num4.ToString());
						if (rankingScoreReward2 != null)
						{
							num3 = rankingScoreReward.reward_total_score - rankingScoreReward2.reward_total_score;
						}
						else
						{
							num3 = rankingScoreReward.reward_total_score;
						}
					}
					// Caps the tier width at int.MaxValue before it is used as a float divisor.
					if (num3 > 2147483647L)
					{
						num3 = 2147483647L;
					}
					if (reward_total_score > score)
					{
						num = reward_total_score - score;
						num2 = 1f - (float)num / (float)num3;
						break;
					}
				}
			}
		}
		UISlider slider = this.findObject<Transform>("result/gage_frame").GetComponent<UISlider>();
		if (slider)
		{
			slider.value = num2;
		}
		GameObject gameObject7 = this.findObject<Transform>("result/total_reward_title/total_reward_num").gameObject;
		if (gameObject7)
		{
			// A remaining value of 0 means no threshold is above the score, so a fixed text
			// replaces the number.
			gameObject7.GetComponent<UILabel>().text = ((num <= 0L) ? string.Format("達成", new object[0]) : num.ToString());
		}
		Transform transform3 = base.transform.Find("result/total_item_title/total_item");
		if (transform3)
		{
			UILabel component2 = transform3.GetComponent<UILabel>();
			data_count = ILoadJsonUserDefault<RankingScoreReward>.GetInstance().data_count;
			int num5 = 0;
			if (data_count > 0)
			{
				long num6 = Ranking.getInstance().GetRankingInfoTotalScore();
				int num7;
				// Searches again for the first threshold above the total score; if the loop runs
				// past data_count, none exists and dashes are shown.
				for (num7 = 1; num7 <= data_count; num7++)
				{
					RankingScoreReward rankingScoreReward3 = LoadJsons_RankingScoreReward.Get(num7.ToString());
					if (rankingScoreReward3 != null)
					{
						if (num6 < rankingScoreReward3.reward_total_score)
						{
							num5 = num7;
							break;
						}
					}
				}
				if (num7 > data_count)
				{
					component2.text = "----";
				}
				else
				{
					RankingScoreReward rankingScoreReward4 = LoadJsons_RankingScoreReward.Get(num5.ToString());
					// The category selects the label: 1 to 5 and 8 use fixed texts; 7 looks up the
					// material whose id equals reward_id and shows the name of the monster named
					// by its img; any other category treats reward_id as a monster id.
					switch (rankingScoreReward4.reward_category)
					{
					case 1:
					case 2:
						component2.text = "ジェム";
						break;
					case 3:
						component2.text = "クレジット";
						break;
					case 4:
						component2.text = "アイテム";
						break;
					case 5:
						component2.text = "フレンドポイント";
						break;
					case 7:
					{
						// A material with this id must exist, because First throws when the
						// sequence is empty.
						KeyValuePair<string, LimitbreakMaterialInfo> materialInfo = (from c in ISettingGetter<JsonData_GetLimitbreakMaterialInfo, LimitbreakMaterialInfo>.GetAll()
						where c.Value.materialId == rankingScoreReward4.reward_id
						select c).First<KeyValuePair<string, LimitbreakMaterialInfo>>();
						MstMonster mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(materialInfo.Value.img);
						Ranking.ItemListData itemListData = default(Ranking.ItemListData);
						itemListData.mj = new MonsterJoin();
						itemListData.mj.mst = mst;
						component2.text = itemListData.mj.mst.name;
						break;
					}
					case 8:
						component2.text = "ころスティック";
						break;
					default:
					{
						MstMonster monster = MonsterManager.getMonster(rankingScoreReward4.reward_id.ToString());
						component2.text = monster.name;
						break;
					}
					}
				}
			}
		}
		// If neither score is available, the three full buttons are hidden and the two short
		// buttons are shown in their place.
		if (this.GetRankingInfoHighScoreAvailable() == 0 && this.GetRankingInfoTotalScoreAvailable() == 0)
		{
			transform3 = this.findObject<Transform>("reward_btn");
			if (transform3)
			{
				NGUITools.SetActive(transform3.gameObject, false);
			}
			transform3 = this.findObject<Transform>("ranking_btn");
			if (transform3)
			{
				NGUITools.SetActive(transform3.gameObject, false);
			}
			transform3 = this.findObject<Transform>("event_explanation_btn");
			if (transform3)
			{
				NGUITools.SetActive(transform3.gameObject, false);
			}
			transform3 = this.findObject<Transform>("reward_short_btn");
			if (transform3)
			{
				NGUITools.SetActive(transform3.gameObject, true);
			}
			transform3 = this.findObject<Transform>("event_explanation_short_btn");
			if (transform3)
			{
				NGUITools.SetActive(transform3.gameObject, true);
			}
		}
	}

	protected override void awakeControll()
	{
		Ranking.mInstance = this;
		base.gameObject.AddComponent<APEvent_Lobby_Ranking>();
		this.items = new List<RankingListItem>();
		Transform transform = base.transform.Find("tab_challenge");
		if (transform)
		{
			this.tab_challenge = transform.gameObject;
		}
		transform = base.transform.Find("tab_clear");
		if (transform)
		{
			this.tab_clear = transform.gameObject;
		}
		this.viewAchieved = false;
		transform = this.findObject<Transform>("scroll_view");
		if (transform)
		{
			this.listPanel = transform.GetComponentInChildren<UIPanel>();
			this.listGrid = transform.GetComponentInChildren<UIGrid>();
			this.eccSc = transform.GetComponent<ECC_ScrollReset>();
			// The item_00 template is kept as itemOrigin and hidden so that only copies made from
			// it would appear in the grid.
			transform = transform.FindChild("grid/item_00");
			if (transform)
			{
				this.itemOrigin = transform.gameObject;
				NGUITools.SetActive(this.itemOrigin, false);
			}
		}
		transform = this.findObject<Transform>("scroll_bar");
		if (transform)
		{
			this.scrollBar = transform.GetComponent<UIScrollBar>();
		}
		transform = this.findObject<Transform>("scroll_view");
		if (transform)
		{
			this.scrollView = transform.GetComponent<UIScrollView>();
		}
		// Starting at ReqGetRanking makes the first update begin loading the ranking info.
		this.rankingStep = Ranking.RankingStep.ReqGetRanking;
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
		switch (this.rankingStep)
		{
		case Ranking.RankingStep.ReqGetRanking:
			// Destroys any earlier loader before adding a new one, so a reload leaves a single
			// loader with a single callback.
			if (this.ljMyRankingInfo != null)
			{
				UnityEngine.Object.Destroy(this.ljMyRankingInfo);
			}
			this.ljMyRankingInfo = base.gameObject.AddComponent<LoadJsons_GetMyRankingInfo>();
			// The callback moves the step to Init; until then WaitGetRanking does nothing on each
			// update.
			this.ljMyRankingInfo.onFinish = new Action(this.JsonLoadComplete);
			this.rankingStep = Ranking.RankingStep.WaitGetRanking;
			break;
		case Ranking.RankingStep.WaitGetRanking:
			break;
		// setData must come before SettingMyInfo, which reads myRankingInfoData without a null
		// check.
		case Ranking.RankingStep.Init:
			this.setData();
			this.SettingMyInfo();
			this.rankingStep = Ranking.RankingStep.SettingRankingList;
			break;
		// Both this step and RankingListReset pass straight to RankingListView on the next update.
		case Ranking.RankingStep.SettingRankingList:
			this.rankingStep = Ranking.RankingStep.RankingListView;
			break;
		case Ranking.RankingStep.RankingListReset:
			this.rankingStep = Ranking.RankingStep.RankingListView;
			break;
		case Ranking.RankingStep.RankingListView:
		{
			// Both flags are cleared once they are handled, so each request is acted on only once;
			// a reload sends the step back to ReqGetRanking.
			LLState_Lobby_Ranking additionStateInstance = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Ranking>();
			if (additionStateInstance != null && additionStateInstance.requestList)
			{
				this.rankingStep = Ranking.RankingStep.ReqGetRanking;
				additionStateInstance.requestList = false;
			}
			if (additionStateInstance != null && additionStateInstance.onBackKey)
			{
				additionStateInstance.onBackKey = false;
				// SendMessage calls Event_Select_Back on the components of this game object.
				base.SendMessage("Event_Select_Back");
			}
			break;
		}
		}
	}

	protected override void destroyControll()
	{
	}

	/// <summary>
	/// Copies each loaded entry into myRankingInfoData in turn, so the last one the enumerator
	/// returns is kept; if the dictionary is empty, the existing object, or a new empty one, stays.
	/// </summary>
	private void setData()
	{
		if (this.myRankingInfoData == null)
		{
			this.myRankingInfoData = new MyRankingInfoData();
		}
		Dictionary<string, MyRankingInfoData> all = ISettingGetter<JsonData_MyRankingInfo, MyRankingInfoData>.GetAll();
		using (Dictionary<string, MyRankingInfoData>.Enumerator enumerator = all.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, MyRankingInfoData> current = enumerator.Current;
				this.myRankingInfoData = current.Value;
			}
		}
	}

	/// <summary>
	/// Called by the loader when it finishes; it only moves the step, and the data is read at the
	/// next update.
	/// </summary>
	private void JsonLoadComplete()
	{
		this.rankingStep = Ranking.RankingStep.Init;
	}
}
