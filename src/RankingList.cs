/*
 * Drives a lobby ranking screen as a per-frame state machine over rankingListStep. The request
 * step either reuses a cached list or adds a LoadJsons_GetRankingList component whose finish
 * callback moves to Init; Init turns the loaded settings into RankingListBoxData rows, and both
 * init steps clone one template row per entry into an NGUI grid and fill it. Two flags pick the
 * list shown, cumulative or high score and overall or own guild, and each of the four combinations
 * is cached once displayed so toggling back skips the request. Grid repositioning runs in a
 * coroutine, and the setup step waits for its completion flag before resetting scrolling and
 * returning to the viewing step, where toggles and lobby state flags are polled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class RankingList : UIControllBase
{
	/// <summary>
	/// Steps of the flow in updateControll; only the steps handled in its switch change anything.
	/// </summary>
	public enum RankingListStep
	{
		ReqGetRanking,			/// ランキング取得 リクエスト
		WaitGetRanking,			/// ランキング取得 リクエスト中
		WaitReceiptRanking,		/// ランキング取得 レスポンス待ち

		Init,	/// テキストファイルから設定ロード. ここから下を読んでものを出現させる
		Init2,


		SettingRankingList,		/// ランキングリスト設定

		RankingListReset,		/// ランキングリスト未取得時リセットボタン押下
		RankingListView,		/// ランキングリスト表示
		RankingListSet,			/// ランキングリストセット
		NotAchievedListSet,		/// ランキングリスト達成したスコアを表示しない
	};
	/// <summary>
	/// Static, so the current step is readable from other classes and shared by all RankingList
	/// instances; awakeControll starts it at RankingListView.
	/// </summary>
	public static RankingListStep rankingListStep;

	/// <summary>
	/// Set in awakeControll and returned by getInstance, so it holds the most recently awakened
	/// instance.
	/// </summary>
	private static RankingList mInstance;

	//個々のBox
	private List<RankingListBoxItem>	items;
	//プレハブのリストアイテム
	private GameObject					itemOrigin;
	//ランキング未達成時プレハブのリストアイテム
	private GameObject					itemOriginNot;
	//リスト背景
	private UIPanel						listPanel;
	//リストGrid配置
	private UIGrid						listGrid;
	//リストスクロールView
	private UIScrollView				listScrollView;

	//グリッド再配置終わり
	private bool		      		gridRepositionFinish = false;

	//ランキングスコアが0の時
	private bool                      scoreAvailableFlg = false;

	//**************************************************
	// Scroll Reset
	//**************************************************
	private ECC_ScrollReset eccSc = null;

	//**************************************************
	// Scroll bar
	//**************************************************
	private UIScrollBar	scrollBar	= null;
	/// <summary>
	/// The scroll view, its transform and its world position are captured in awakeControll; the
	/// setup step moves the transform back to scrollView_pos after each rebuild.
	/// </summary>
	private UIScrollView scrollView	= null;
	private Transform scrollView_tf	= null;
	private Vector3 scrollView_pos	= new Vector3( 0.0f, 0.0f, 0.0f );

	/** ロビーのクラス */
	private LLState_Lobby_RankingList lobbyclass		= null;

	//ランキング新規開拓ボタン
	private GameObject                tab_total           = null;

	//ランキング開拓回数ボタン
	private GameObject                tab_high            = null;

	//全体ランキング／自ギルドランキング切替ボタン
	private GameObject                switching_btn       = null;

	//全体ランキングボタン
	private GameObject                overall_ranking     = null;

	//自ギルドランキングボタン
	private GameObject                my_ranking          = null;

	//**************************************************
	// ランキング表示状態
	//**************************************************

	//累積スコア／ハイスコアランキング状態  累積スコア(false) ハイスコア(true)
	private bool                    viewAchieved_tab    = false;

	//全体ランキング／自ギルドランキング状態  全体ランキング(false) 自ギルドランキング(true)
	private bool                    viewAchieved_swi    = true;

	//JSONファイル取得
	LoadJsons_GetRankingList ljRankingListData		= null;

	//失敗したか
	bool bReceivesFailure = false;

	//**************************************************
	// 自分自身のプレイヤー情報
	//**************************************************
	private RankingListBoxData getRankingData_player = null;
	//**************************************************
	// ランキング情報
	//**************************************************
	private List<RankingListBoxData> getRankingData         = null;  //累積スコア／ハイスコアランキングの全体&自ギルド情報の表示用
	/// <summary>
	/// Caches filled by SettingList after a list is shown, one per combination of viewAchieved_tab
	/// and viewAchieved_swi; ReqGetRanking copies a non-null cache back into getRankingData instead
	/// of requesting again.
	/// </summary>
	private List<RankingListBoxData> getRankingData_total_overall = null;  //累積スコアランキングの全体ランキング情報を退避
	private List<RankingListBoxData> getRankingData_total_my      = null;  //累積スコアランキングの自ギルドランキング情報を退避
	private List<RankingListBoxData>  getRankingData_high_overall = null;  //ハイスコアランキングの全体ランキング情報を退避
	private List<RankingListBoxData>  getRankingData_high_my      = null;  //ハイスコアランキングの自ギルドランキング情報を退避

	public static RankingList getInstance()
	{
		return mInstance;
	}

	/// <summary>
	/// True only while the screen is idle in RankingListView, not while requesting, loading or
	/// laying out the list.
	/// </summary>
	public bool GetRankingListStep()
	{
		if (rankingListStep == RankingListStep.RankingListView)
		{
			return true;
		}
		return false;
	}

	//------------------------------------------------
	//UIPanel 

	//固定化(true)処理を行わないと、スクロール時に綺麗にしてくれない。
	//固定か解除(false)し、UIGrid UIPanel のUpdateを呼ばせる。
	void UIPanelStatic(bool value)
	{
		listPanel.widgetsAreStatic = value;

	}

	//------------------------------------------------
	//Grid Items を再配置する処理

	void UIReposition()
	{
		// The grid sorts its children (NGUI sorts by name, which CreateListBoxItem zero-pads), and
		// the finish flag is cleared before Reposition so a callback fired during the call still
		// leaves it true.
		listGrid.sorted = true;
		gridRepositionFinish = false;
		listGrid.onReposition = OnRepositionGrid;
		listGrid.Reposition();
	}
	/// <summary>
	/// Reposition callback: updates the scroll view for the new content and raises
	/// gridRepositionFinish, which both RepositionCoroutine and the SettingRankingList step wait
	/// on.
	/// </summary>
	void OnRepositionGrid()
	{
		if (listScrollView )
		{
			listScrollView.UpdatePosition();
		}
		gridRepositionFinish = true;
	}
		
	//------------------------------------------------
	//UIPanel UIReposition を行う ( 再配置の処理 

	void refreshUIPanelStatic()
	{
		gridRepositionFinish = false;
		StartCoroutine(RepositionCoroutine());
	}
	/// <summary>
	/// Order: unfreeze the panel, wait a frame, reposition, wait, poll each frame until
	/// OnRepositionGrid has run, wait one more frame, then freeze the panel again.
	/// </summary>
	IEnumerator RepositionCoroutine()
	{
		UIPanelStatic(false);
		yield return 0;
		UIReposition();
		yield return 0;
		while (!(gridRepositionFinish ))
		{
			yield return 0;
		}
		yield return 0;
		UIPanelStatic(true);
	}

	//*************************************************************
	void SettingList()
	{
		// Fills the pre-created items from getRankingData, hides surplus items, then stores a copy
		// of the list in the cache matching the current tab and switch flags; nothing happens when
		// getRankingData is null.
		if (getRankingData != null)
		{
			if (items != null)
			{
				int i = 0;
				// When the selected score type is unavailable, only the first item, a clone of the
				// not template, is used to show a message; the argument is true on the cumulative
				// tab and false on the high-score tab.
				if(scoreAvailableFlg == true)
				{
					if(viewAchieved_tab == false)
					{
						items[i].SetRankingListBoxDataAvailable(true);
					}
					else
					{
						items[i].SetRankingListBoxDataAvailable(false);
					}
					NGUITools.SetActive(items[i].gameObject, true);
					i++;
				}
				else
				{
					//Objectの設置
					foreach (RankingListBoxData data in getRankingData)
					{
						// Entries beyond items.Count are skipped but i still counts them, so the
						// hiding loop below starts past the end and hides nothing.
						if (i < items.Count)
						{
							// The row whose gameuserId equals that of the player stored by the
							// latest setData is flagged as the player's own, which the item shows
							// with its own colour and background.
							if(getRankingData_player.gameuserId == data.gameuserId)
							{
								items[i].SetRankingListBoxData(data, viewAchieved_tab,true);
							}
							else
							{
								items[i].SetRankingListBoxData(data, viewAchieved_tab ,false);
							}
							//情報の更新
							NGUITools.SetActive(items[i].gameObject, true);
						}
						i++;
					}
				}

				//Objectの非表示化
				for(int n = i; n < items.Count; ++n)
				{
					NGUITools.SetActive(items[n].gameObject, false);
				}
			}

			// Example: high-score tab (viewAchieved_tab true) with own-guild view
			// (viewAchieved_swi true) stores into getRankingData_high_my.
			if(viewAchieved_tab == false)
			{
				if(viewAchieved_swi == false)
				{
					getRankingData_total_overall = new List<RankingListBoxData>(getRankingData);
				}
				else
				{
					getRankingData_total_my = new List<RankingListBoxData>(getRankingData);
				}
			}
			else
			{
				if(viewAchieved_swi == false)
				{
					getRankingData_high_overall = new List<RankingListBoxData>(getRankingData);
				}
				else
				{
					getRankingData_high_my = new List<RankingListBoxData>(getRankingData);
				}
			}
		}
	}

	/// <summary>
	/// Runs when the tab toggles disagree with viewAchieved_tab: flips the flag, destroys every row
	/// object, empties items and sends the state machine back to ReqGetRanking for the other score
	/// type.
	/// </summary>
	void OnChangeButtonTab()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		viewAchieved_tab = !viewAchieved_tab;

		// 情報を長さを調整・破棄
		rankingListStep = RankingListStep.ReqGetRanking;
		ClearItemAll();
		items.Clear();
	}

	/// <summary>
	/// Same as OnChangeButtonTab, but flips between the overall and own-guild lists.
	/// </summary>
	void OnChangeButtonSwitch()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		viewAchieved_swi = !viewAchieved_swi;

		// 情報を長さを調整・破棄
		rankingListStep = RankingListStep.ReqGetRanking;
		ClearItemAll();
		items.Clear();
	}

	//------------------------------
	//ランキングリストの作成
	protected void CreateListBoxItem(int num)
	{

		// Starts at the current item count, so only missing rows are created; after a tab or
		// switch change items is empty and one row per entry is cloned. Each clone is named item_
		// plus a four-digit index, e.g. index 7 gives item_0007, keeping the name-sorted grid in
		// list order, and each starts a reposition coroutine that clears gridRepositionFinish.
		for (int i = items.Count; i < num; ++i)
		{
			GameObject obj;
			// The template follows scoreAvailableFlg as set by the latest ReqGetRanking step.
			if(scoreAvailableFlg == true)
			{
				obj = GameObject.Instantiate(itemOriginNot) as GameObject;
			}
			else
			{
				obj = GameObject.Instantiate(itemOrigin) as GameObject;
			}
			obj.name = string.Format("item_{0:0000}", i);
			SetParent(obj, listGrid.gameObject);
			NGUITools.SetActive(obj, true);

			// The added component is kept in items, which SettingList indexes in the same order as
			// getRankingData.
			RankingListBoxItem nextSet = obj.AddComponent<RankingListBoxItem>();
			items.Add(nextSet);


			// 項目が増えたので
			refreshUIPanelStatic();
		}
	}

	//**************************************************
	// 全ての Objectの消去
	protected void ClearItemAll()
	{
		// Destroys the row GameObjects but leaves the list entries; both callers clear items right
		// after.
		items.ForEach(obj =>
			Destroy(obj.gameObject)
		);
	}

	//------------------------------------------------
	//初期化処理

	protected override void awakeControll()
	{
		// Registers this as the shared instance, attaches the event component, finds title,
		// buttons and scroll parts by hierarchy path, hides the two row templates and ends in
		// RankingListView, where nothing is requested until the lobby state sets requestList.
		mInstance = this;

		gameObject.AddComponent<APEvent_Lobby_RankingList>();
		items = new List<RankingListBoxItem>();

		lobbyclass		= LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_RankingList>();

		///**************************************************
		// タイトル設定
		///**************************************************
		GameObject title = this.findObject<Transform>("title/title_name").gameObject;
		if (title && Ranking.getInstance() != null )		//タイトルのラベル設定
		{
			title.GetComponent<UILabel>().text = Ranking.getInstance().GetRankingInfoName();
		}

		///**************************************************
		// 各ボタン設定
		///**************************************************

		//ランキング新規開拓ボタン
		Transform trans_total   = transform.Find("tab_total");
		if ( trans_total )
			tab_total       = trans_total.gameObject;

		//ランキング開拓回数ボタン
		Transform trans_high    = transform.Find("tab_high");
		if ( trans_high )
			tab_high        = trans_high.gameObject;

		//全体ランキング／自ギルドランキング切替ボタン
		Transform trans_switch  = transform.Find("switching_btn");
		if ( trans_switch )
			switching_btn   = trans_switch.gameObject;

		//全体ランキングボタン
		Transform trans_overall = transform.FindChild("switching_btn/overall_ranking");
		if ( trans_overall )
			overall_ranking = trans_overall.gameObject;

		//自ギルドランキングボタン
		Transform trans_my      = transform.FindChild("switching_btn/my_ranking");
		if ( trans_my )
			my_ranking      = trans_my.gameObject;


		//ランキング新規開拓ボタン文字
		Transform tf_total = transform.FindChild( "tab_total/total_off/Label" );
		if( tf_total )
		{
			UILabel totalLabel = tf_total.GetComponent<UILabel>();	
			// A score type whose availability is 0 gets its tab caption drawn in grey.
			if( Ranking.getInstance().GetRankingInfoTotalScoreAvailable() == 0 && totalLabel )
			{
				totalLabel.color = new Color( 0.47f, 0.47f, 0.47f );
			}
		}

		//ランキング開拓回数ボタン文字
		Transform tf_high = transform.FindChild( "tab_high/high_off/Label" );
		if( tf_high )
		{
			UILabel highLabel = tf_high.GetComponent<UILabel>();	
			if( Ranking.getInstance().GetRankingInfoHighScoreAvailable() == 0 && highLabel )
			{
				highLabel.color = new Color( 0.47f, 0.47f, 0.47f );
			}
		}

		// Toggles are set to match the two flags; updateControll treats any later mismatch between
		// toggle and flag as a button press.
		if(viewAchieved_tab == false)
		{
			tab_total.GetComponent<UIToggle>().value = true;
			tab_high.GetComponent<UIToggle>().value = false;
		}
		else
		{
			tab_total.GetComponent<UIToggle>().value = false;
			tab_high.GetComponent<UIToggle>().value = true;
		}

		if(viewAchieved_swi == false)
		{
			overall_ranking.GetComponent<UIToggle>().value = true;
			my_ranking.GetComponent<UIToggle>().value = false;
		}
		else
		{
			overall_ranking.GetComponent<UIToggle>().value = false;
			my_ranking.GetComponent<UIToggle>().value = true;
		}

		/// ***************************************************


		//ランキングのリスト用
		Transform temp = this.findObject<Transform>("scroll_view_ranking");
		// The hierarchy under scroll_view_ranking provides the panel, grid, scroll view and two
		// inactive templates: grid/item_00 for normal rows and grid/not for the unavailable-score
		// message.
		if (temp)
		{
			listPanel		= temp.GetComponentInChildren<UIPanel>();
			listGrid		= temp.GetComponentInChildren<UIGrid>();

			listScrollView	= temp.GetComponent<UIScrollView>();

			eccSc = temp.GetComponent<ECC_ScrollReset>();

			Transform trans = temp.FindChild("grid/item_00");
			if (trans)
			{
				itemOrigin = trans.gameObject;
				NGUITools.SetActive(itemOrigin, false);
			}
			Transform trans2 = temp.FindChild("grid/not");
			if (trans2)
			{
				itemOriginNot = trans2.gameObject;
				NGUITools.SetActive(itemOriginNot, false);
			}
		}


		//--------------------------------
		// Scroll Bar
		temp = this.findObject<Transform>( "scroll_bar" );
		if( temp )
		{
			scrollBar = temp.GetComponent<UIScrollBar>();
		}

		// The start position is stored so each finished rebuild can move the scroll view back to
		// where it was at startup.
		temp = this.findObject<Transform>( "scroll_view_ranking" );
		if( temp )
		{
			scrollView = temp.GetComponent<UIScrollView>();
			scrollView_tf = temp;
			scrollView_pos = temp.position;
		}


		rankingListStep = RankingListStep.RankingListView;
	}

	//------------------------------------------------
	//初期化

	protected override void startControll()
	{
	}

	//------------------------------------------------
	//更新処理

	protected override void updateControll()
	{
		//**************************************************
		// 累積スコア／ハイスコアランキング、全体ランキング／自ギルドランキング切替フラグ
		//**************************************************

		if(rankingListStep == RankingListStep.RankingListView)
		{
			// A toggle that is on while its flag says the other side is selected means the player
			// switched; the tab check runs first, so at most one change is handled per frame.
			// Example: viewAchieved_tab true and tab_total's toggle on calls OnChangeButtonTab,
			// which sets the flag to false.
			if( ( tab_total && tab_total.GetComponent<UIToggle>().value && viewAchieved_tab == true ) ||
				( tab_high && tab_high.GetComponent<UIToggle>().value && viewAchieved_tab == false ))
			{
				OnChangeButtonTab();
				Debug.Log("OnChangeButtonTab() -----------------------------------------------------");
			}
			else if( ( overall_ranking  && overall_ranking.GetComponent<UIToggle>().value && viewAchieved_swi == true ) ||
					 ( my_ranking  && my_ranking.GetComponent<UIToggle>().value && viewAchieved_swi == false ))
			{
				OnChangeButtonSwitch();
				Debug.Log("OnChangeButtonSwitch() --------------------------------------------------");
			}
		}

		switch (rankingListStep)
		{
		case RankingListStep.ReqGetRanking:

			//------------------------------------------
			// ランキング リスト取得
			//------------------------------------------
			bool bRankingCheck = false;
			// Recomputed for the selected score type: an availability of 0 from Ranking means the
			// message row is shown instead of a list.
			scoreAvailableFlg = false;
			if(viewAchieved_tab == false)
			{
				//------------------------------------------
				// 累積スコアランキング取得時
				//------------------------------------------
				if(Ranking.getInstance().GetRankingInfoTotalScoreAvailable() == 0)
				{
					scoreAvailableFlg = true;
				}
				if(viewAchieved_swi == false)
				{
					if (getRankingData_total_overall != null)	//ギルド(全体)
					{
						bRankingCheck = true;
						getRankingData = new List<RankingListBoxData>(getRankingData_total_overall);
					}
				}
				else
				{
					if (getRankingData_total_my != null)	//ギルド(自分)
					{
						bRankingCheck = true;
						getRankingData = new List<RankingListBoxData>(getRankingData_total_my);
					}
				}
			}
			else
			{
				//------------------------------------------
				// ハイスコアランキング取得時
				//------------------------------------------
				if(Ranking.getInstance().GetRankingInfoHighScoreAvailable() == 0)
				{
					scoreAvailableFlg = true;
				}
				if(viewAchieved_swi == false)
				{
					if (getRankingData_high_overall != null)	//ギルド(全体)
					{
						bRankingCheck = true;
						getRankingData = new List<RankingListBoxData>(getRankingData_high_overall);
					}
				}
				else
				{
					if (getRankingData_high_my != null)	//ギルド(自分)
					{
						bRankingCheck = true;
						getRankingData = new List<RankingListBoxData>(getRankingData_high_my);
					}
				}
			}

			//------------------------------------------
			// ランキング リスト取得済み時
			//------------------------------------------
			if(bRankingCheck == true)
			{
				// A cached list skips the request and goes straight to building rows with Init2.
				rankingListStep = RankingListStep.Init2;
			}
			else
			{
				//セットされていたら、破棄
				if (ljRankingListData != null)
				{
					// A previous loader component is destroyed before a new one is added for this
					// request.
					GameObject.Destroy (ljRankingListData);
				}

				//set json data
				ljRankingListData = gameObject.AddComponent<LoadJsons_GetRankingList> ();

				//累積スコア／ハイスコアランキング切替
				if(viewAchieved_tab == false)
				{
					// ranking_type 1 requests cumulative scores and 2 high scores; list_type below
					// is toprank for the overall list or myrank for the own guild.
					ljRankingListData.ranking_type = 1;
				}
				else
				{
					ljRankingListData.ranking_type = 2;
				}

				//全体ランキング／自ギルドランキング切替
				if(viewAchieved_swi == false)
				{
					ljRankingListData.list_type = "toprank";
				}
				else
				{
					ljRankingListData.list_type = "myrank";
				}

				// The loader's finish callback moves to Init; until then the WaitGetRanking step
				// does nothing.
				ljRankingListData.onFinish = JsonLoadComplete;

				bReceivesFailure	= false;
				rankingListStep	= RankingListStep.WaitGetRanking;

				//デバッグ用
				Debug.Log("RankingListStep.ReqGetRanking  viewAchieved_tab={0},viewAchieved_swi={1}",ljRankingListData.ranking_type,ljRankingListData.list_type);
			}

			//ランキングスコアが0の場合は切替ボタンを未表示状態に
			if(switching_btn && scoreAvailableFlg)
			{
				// The overall/own-guild switch is hidden while the score type is unavailable and
				// shown otherwise.
				NGUITools.SetActive(switching_btn, false);
			}

			//ランキング切替ボタン設定
			if(switching_btn && !scoreAvailableFlg)
			{
				NGUITools.SetActive(switching_btn, true);
			}
			break;

		case RankingListStep.WaitGetRanking:
			//request 中のため何もしない

			break;
		case RankingListStep.Init:
			// Init follows a fresh load, so setData rebuilds getRankingData from the loaded
			// settings first; Init2 reuses the cached copy already placed in getRankingData.
			setData();

			CreateListBoxItem(getRankingData.Count);  

			SettingList();
			rankingListStep = RankingListStep.SettingRankingList;
			break;
		case RankingListStep.Init2:
			CreateListBoxItem(getRankingData.Count); 
			SettingList();
			rankingListStep = RankingListStep.SettingRankingList;
			break;

		case RankingListStep.SettingRankingList:
			//ListBoxのセットアップ処理 (Grid/Box設定が終わるまで偽)
			if (gridRepositionFinish == true)
			{
				// Once the grid has settled, scroll reset is enabled, scrollbar and drag amount go
				// to 0 and the scroll view returns to its saved position, so each new list starts
				// scrolled to its beginning.
				if (eccSc)
				{
					eccSc.enabled = true;
				}

				//Scroll Bar
				if( scrollBar )
				{
					scrollBar.value = 0.0f;
				}
				if( scrollView )
				{
					scrollView.SetDragAmount(0, 0, true);
					scrollView.UpdateScrollbars( true );
					scrollView_tf.position = scrollView_pos;
				}

				rankingListStep = RankingListStep.RankingListView;
			}
			break;

		case RankingListStep.RankingListReset:
			break;

		case RankingListStep.RankingListView:
			// The lobby state is polled each frame: requestList starts a new request and onBackKey
			// forwards Event_Select_Back via SendMessage; each flag is reset once handled.
			LLState_Lobby_RankingList curent = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_RankingList>();

			if (curent != null)
			{
				if (curent.requestList == true)
				{
					rankingListStep = RankingListStep.ReqGetRanking;
					curent.requestList = false;
				}

				if (curent.onBackKey == true )
				{
					curent.onBackKey = false;
					SendMessage( "Event_Select_Back" );
				}
			}
			break;
		}
	}

	//------------------------------------------------
	//リセット時等の破棄処理
	//この時点でAwake等の一部機能が死んでいるので不要なことはしない

	protected override void destroyControll()
	{
	}


	/** 上位のリストを作る */
	private void setData()
	{
		// Rebuilds getRankingData from every RankingListData entry in the settings store, copying
		// each ranking row into a fresh RankingListBoxData; getRankingData_player ends as the
		// player of the last entry enumerated.
		if ( getRankingData == null )
		{
			getRankingData = new List<RankingListBoxData> ();
		}
		getRankingData.Clear ();

		Dictionary<string, RankingListData>	db = ISettingGetter<JsonData_RankingList, RankingListData>.GetAll();

		//今回のランキングセット
		foreach( KeyValuePair<string,RankingListData> pair in db )
		{
			foreach(RankingListBoxData inventory in pair.Value.ranking)
			{
				setDataSub(inventory.rank, inventory.gameuserId, inventory.nickname, inventory.level, inventory.score, inventory.inventoryLeader.mstId, inventory.inventorySubLeader.mstId);
			}
			getRankingData_player = pair.Value.player;


		}

		//自ギルドランキング取得で、自分が取得したランキング外の場合
		if(viewAchieved_swi == true)
		{
			// In the own-guild view, a player with rank -1 or 0 gets a copy of their row appended
			// as the last entry.
			if( getRankingData_player.rank == -1 || getRankingData_player.rank == 0)
			{
				setDataSub( getRankingData_player.rank, getRankingData_player.gameuserId, getRankingData_player.nickname, getRankingData_player.level, getRankingData_player.score, getRankingData_player.inventoryLeader.mstId, getRankingData_player.inventorySubLeader.mstId );
			}
		}
	}

	private void setDataSub(long rank, string gameuserId, string nickname, int level, long score, int mstId_l, int mstId_s)
	{
		// Leader and sub-leader objects are created here because only their mstId is copied from
		// the source row.
		RankingListBoxData	set_data = new RankingListBoxData ();
		set_data.inventoryLeader      = new RankingListLeaderData();
		set_data.inventorySubLeader      = new RankingListLeaderData();

		set_data.rank		= rank;
		set_data.gameuserId	= gameuserId;
		set_data.nickname	= nickname;
		set_data.level		= level;
		set_data.score		= score;
		set_data.inventoryLeader.mstId = mstId_l;
		set_data.inventorySubLeader.mstId = mstId_s;
		getRankingData.Add(set_data);
	}


	/** json パーサー 終了 */
	private void JsonLoadComplete()
	{
		// Moving to Init makes the next updateControll call setData and build the rows.
		rankingListStep = RankingListStep.Init;
	}
}
