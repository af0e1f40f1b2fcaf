/*
 * Runs a present box screen as a step machine that updateControll advances once per frame. The
 * screen fetches the box contents, builds pooled list rows once its prefabs are attached, and
 * fills those rows through a two-category filter. Single and bulk receipt requests set flags
 * (isCard, receiptAll, receiptCardAllNon, bReceivesFailure) that the status and finish callbacks
 * read later; those callbacks move the step back to a list refresh. A tutorial branch shows
 * scripted text, allows one receipt, then rebuilds the list. The filter dialog class builds one
 * dialog from three prefabs and gives the chosen flags back to ListFilter.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//プレゼントボックス
public class PresentBox : UIControllBase {
	//プレゼント振り分け要素
	public enum FilterFlag{
		/// <summary>
		/// Order matters: FilterCheck reads flag index 0 for the card category and index 1 for
		/// every other category, and FilterButtonText lists its labels in the same order.
		/// </summary>
		Card,		//モンスターカード
		Point,		//その他ポイント
	};
	/// <summary>
	/// A Unity object converts to false when it is null or destroyed, so this is true only after
	/// all three Attach_ messages have arrived; the Init step waits for it together with
	/// IsReadyListPrefab.
	/// </summary>
	protected bool IsReadyDialogPrefab { get{ return prefabFilterDialog && prefabFilterScroll && prefabFilterButton; } }
	protected bool IsReadyListPrefab   { get{ return prefabCard; } }
	/// <summary>
	/// One label per FilterFlag value, in enum order, used as the toggle texts of the filter
	/// dialog.
	/// </summary>
	private static string[] FilterButtonText = { "メダル", "ポイント" };

	private LobbyTutorialWindow tutorial;		//チュートリアル	
	public enum PresentBoxStep{
		ReqGetPresentBox,		//通信要求
		WaitGetPresentBox,		//通信完了待ち
		WaitReceiptPresent,		//プレゼント受け取り処理中
		Init,					//アイテムリスト作成準備
		SettingList,			//アイテムリスト作成
		ListReset,				//アイテムリスト更新
		ListView,				//アイテムリスト表示中
		TutorialWait,			//チュートリアルロード待ち
		TutorialText_01,		//チュートリアルタップ待ち
		TutorialText_02,		//チュートリアルタップ待ち
		TutorialWait_01,		//チュートリアル受け取り待ち
		TutorialText_03,		//チュートリアル受け取り説明
		TutorialItemGet,		//受け取り処理
		TutorialWaitReceiptPresent,	//受け取り完了待ち
		TutorialListReset,		//アイテムリスト更新
		TutorialText_04,		//チュートリアル完了
		TutorialBackHome,		//ホームに戻る
	}
	/// <summary>
	/// The current step is advanced in updateControll. ReceiptPresent, OnPackageButton,
	/// SetPresentBox and OnResetList also set it directly from button and network callbacks.
	/// </summary>
	private PresentBoxStep presentBoxStep;

	private GameObject prefabFilterDialog = null;			//フィルターダイアログ
	private GameObject prefabFilterScroll = null;			//フィルターダイアログ内スクロールエリア
	private GameObject prefabFilterButton = null;			//フィルタースクロール内ボタン
	private GameObject prefabCard = null;					//プレゼントボックス内リストプレハブ
	private GameObject itemOrigin;							//アイテム複製データ
	private GameObject btn_package;							//一括受け取りボタン
	private GameObject btn_filter;							//フィルタボタン

	private UIPanel listPanel;								//リストパネル
	private UIGrid listGrid;								//リストグリッド
	private UILabel Label_num;								//アイテム数表示ラベル

	private List<PresentListItem> items;					//キャライテムリスト
	/// <summary>
	/// Used only as the right side of the count label; the shown code does not enforce it as a
	/// limit.
	/// </summary>
	public readonly int MaxBoxSize = 50;					//プレゼントボックスの最大数

	private PresentFilterDialog filterDialog;				//フィルターダイアログ
	/// <summary>
	/// One entry per FilterFlag, all true at start, which means every category is shown.
	/// </summary>
	private List<bool> nowFilterFlag;						//現在指定されているデータのフィルタリング

	private bool gridRepositionFinish = false;				//グリッドリポジション完了か
	private bool isCard = false;							//受け取るアイテムがカードか
	/// <summary>
	/// Set when the bulk receipt skipped a card because the inventory had no room; it changes the
	/// message chosen in OnDataStatus and in OnResetList.
	/// </summary>
	private bool receiptCardAllNon = false;					//モンスターカード(所持数オーバーで受取できないカード)が存在した場合
	private bool receiptAll = false;						//一括で受け取れるものがある場合

	private LoadJsons_GetPresentBox ljGetPresentBox = null;

	/// <summary>
	/// When true, OnResetList returns to the list step without removing any entries.
	/// </summary>
	private bool bReceivesFailure = false;					//受け取り失敗

	/// <summary>
	/// Keyed by string, but ResettingList matches removals against each value's index, not against
	/// the key.
	/// </summary>
	private Dictionary<string, PresentBoxData> getPresentBoxData = null;	//プレゼントボックス内データ

	private List<string> removeIdList = new List<string>();		//プレゼント受け取り判定


	/// <summary>
	/// ToArray hands out a copy, so the dialog cannot change nowFilterFlag directly; changes come
	/// back only through ListFilter.
	/// </summary>
	public bool[] FilterFlags{ get{ return nowFilterFlag.ToArray(); } }	//リストフィルターフラグ


	//プレゼント受け取り要求
	public void ReceiptPresent( PresentBoxData presentBoxData ){
		// Requests are accepted only in these two steps, so a tap made while an earlier request is
		// pending is ignored.
		if( (presentBoxStep != PresentBoxStep.ListView)&&
		    (presentBoxStep != PresentBoxStep.TutorialItemGet) )
			return;
		if( presentBoxStep == PresentBoxStep.TutorialItemGet )
			Account.updateTutorialStep( Account.eTutorialStep.BATTLE_END, Account.eTutorialStep.PRESENT_END);
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		LoadJsons_ReceiptPresent ljReceiptPresent = gameObject.AddComponent<LoadJsons_ReceiptPresent>();
		// A single receipt only sets present_id; OnResetList falls back to it when present_ids is
		// empty.
		ljReceiptPresent.present_id = int.Parse(presentBoxData.index);
		ljReceiptPresent.onDataStatus = OnDataStatus;
		ljReceiptPresent.onFinish = OnResetList;

		bReceivesFailure = false;
		receiptAll = false;
		//データがカードか判定
		if( presentBoxData.present[0].category == PresentData.DataCategory.CARD )
			isCard = true;

		// No updateControll case handles WaitReceiptPresent, so the machine stays idle until
		// OnResetList moves it on.
		if( presentBoxStep == PresentBoxStep.TutorialItemGet ){
			presentBoxStep = PresentBoxStep.TutorialWaitReceiptPresent;
		}else{
			presentBoxStep = PresentBoxStep.WaitReceiptPresent;
		}
	}

	//フィルターボタン
	void OnFilterButton(){
		if( filterDialog == null ){
			filterDialog = PresentFilterDialog.CreateDialog( prefabFilterDialog, prefabFilterScroll, prefabFilterButton, FilterButtonText );
			SetParent( filterDialog.gameObject, gameObject );
		}

		if( filterDialog != null ){
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			filterDialog.OpenDialog( this );
		}
	}

	void OnPackageButton(){
		//受け取りは開いてる分だけ
		UserProfile owner = ParameterUserProfile.OwnerProfile;
		// Starting occupancy is the number of monster records the player already owns; it grows as
		// cards are queued below.
		int		    kind  = ISettingGetter<JsonData_TrnMonster,TrnMonster>.GetAll().Count;
		receiptCardAllNon = false;
		receiptAll = true;
		if( presentBoxStep != PresentBoxStep.ListView ) return;
		if( 0 <= getPresentBoxData.Count ){
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			LoadJsons_ReceiptPresent ljReceiptPresent = gameObject.AddComponent<LoadJsons_ReceiptPresent>();
			ljReceiptPresent.onError = OnReceiptError;
			ljReceiptPresent.onDataStatus = OnDataStatus;
			ljReceiptPresent.onFinish = OnResetList;
			foreach( KeyValuePair<string, PresentBoxData> pbd in getPresentBoxData ){
				if( FilterCheck( pbd.Value ) ){
					if( pbd.Value.present[0].category == PresentData.DataCategory.CARD ){
						// Example: maxInventory 100 and kind 97, then a card with count 2 gives 99
						// <= 100, so it is queued and kind becomes 99; a next card with count 2
						// gives 101 > 100, so it is skipped and receiptCardAllNon is set.
						if( owner.maxInventory >= kind + pbd.Value.present[0].count ){
							ljReceiptPresent.present_ids.Add(int.Parse(pbd.Value.index));
							kind += pbd.Value.present[0].count;
							isCard = true;
						}else{
							receiptCardAllNon = true;
						}
					}else{
						// Non-card presents that pass the filter are always queued; they do not
						// use card space.
						ljReceiptPresent.present_ids.Add(int.Parse(pbd.Value.index));
					}
				}
			}
			bReceivesFailure = false;
			presentBoxStep = PresentBoxStep.WaitReceiptPresent;
		}
	}

	//フィルター反映
	void ListFilter( bool[] flags ){
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		if( nowFilterFlag.Count <= flags.Length ){
			for( int i = 0; i < nowFilterFlag.Count; i++ ){
				nowFilterFlag[i] = flags[i];
			}
			SettingList();
		}
	}

	//フィルター解除
	public void ResetFilterFlag(){
		if( nowFilterFlag!=null)
		for (int i=0; i< nowFilterFlag.Count; i++)
		{
			nowFilterFlag[i] = true;
		}
	}

	//フィルターチェック
	bool FilterCheck( PresentBoxData pbdata ){
		// An entry is shown if any of its presents passes its category flag. Example: a card plus
		// a point item with the card flag off and the point flag on gives false then true, so the
		// entry is shown. An entry with no presents returns false and is hidden.
		bool bRet = false;
		foreach( PresentData pd in pbdata.present ){
			switch( pd.category ){
			case PresentData.DataCategory.CARD:
				bRet = nowFilterFlag[0];
				break;
			default:
				bRet = nowFilterFlag[1];
				break;
			}
			if( bRet ) break;
		}
		return bRet;
	}


	#region UIPanel
	//UIPanelの静的化
	void UIPanelStatic( bool value ){
		// NGUI panels marked static skip moving-widget checks, so this is turned off while the
		// grid repositions and turned back on afterwards.
		listPanel.widgetsAreStatic = value;
	}

	//GridReposition
	void UIReposition(){
		// Sorting by name keeps the rows in the order that CreateListItem numbered them.
		listGrid.sorted = true;		//リストソート
		gridRepositionFinish = false;
		listGrid.onReposition = OnRepositionGrid;
		listGrid.repositionNow = true;
	}

	void OnRepositionGrid(){
		gridRepositionFinish = true;
	}

	//UIPanelの静的化順序
	void refreshUIPanelStatic(){
		StartCoroutine(RepositionCoroutine());
	}

	/// <summary>
	/// Unfreezes the panel and waits a frame, then requests a reposition and waits for
	/// OnRepositionGrid. After one more frame it freezes the panel again. The SettingList step also
	/// waits on gridRepositionFinish, so rows are filled only after this has run.
	/// </summary>
	IEnumerator RepositionCoroutine(){
		UIPanelStatic( false );
		yield return 0;
		UIReposition();
		yield return 0;
		
		while( !gridRepositionFinish ) yield return 0;
		
		//リポジション待ち
		yield return 0;
		UIPanelStatic( true );
		yield break;
	}
	#endregion UIPanel


	#region プレゼントボックス
	//プレゼントボックス取得
	void SetPresentBox(bool bPresent){
		// When bPresent is true the step stays at WaitGetPresentBox; nothing else in the shown
		// code moves it on from there.
		if( !bPresent ){		//メールボックスが空(False)ならページを進める
			getPresentBoxData = JsonData_PresentBox.GetAll();
			presentBoxStep = PresentBoxStep.Init;
		}
	}

	//返答の受け取りステータスパーサー
	void OnDataStatus( int status ){
		string[] msg = null;

		// The integer status is cast to the enum; undefined and any unlisted value count as
		// success.
		switch( (LoadJsons_ReceiptPresent.DataStatus)status ){
		case LoadJsons_ReceiptPresent.DataStatus.undefined:				//不明
		default:
			bReceivesFailure = false;
			break;

		case LoadJsons_ReceiptPresent.DataStatus.no_present:			//指定されたプレゼントが無い
			// カードボックスがオーバーしていてカードを受け取らなかったケースが合ったなら
			if( receiptCardAllNon ){
				// Every message used here is split on commas and needs at least three parts: [0]
				// and [1] go to the dialog header and body, and [2] is the submit button text.
				msg = Messages.get( transform, "ReceiptPresent.OverflowCardBox" ).Split(',');
			}else{		//それ以外はその旨を通知
				msg = Messages.get( transform, "ReceiptPresent.EmptyPresent" ).Split(',');
			}
			bReceivesFailure = true;
			break;
			
		case LoadJsons_ReceiptPresent.DataStatus.received_present:		//プレゼントを受け取った
			bReceivesFailure = false;
			break;

		case LoadJsons_ReceiptPresent.DataStatus.overflow_cardbox:		//カードボックスの空きがない
			msg = Messages.get( transform, "ReceiptPresent.OverflowCardBox" ).Split(',');
			bReceivesFailure = true;
			break;
			
		case LoadJsons_ReceiptPresent.DataStatus.failed_userdata_read:	//データのロード失敗
			msg = Messages.get( transform, "ReceiptPresent.FailedUserdataRead" ).Split(',');
			bReceivesFailure = true;
			break;
			
		case LoadJsons_ReceiptPresent.DataStatus.failed_userdata_updata:	//アップデート失敗
			msg = Messages.get( transform, "ReceiptPresent.FailedUserdataUpdata" ).Split(',');
			bReceivesFailure = true;
			break;

		case LoadJsons_ReceiptPresent.DataStatus.overflow_money:		//所持メダルオーバー
			msg = Messages.get( transform, "ReceiptPresent.OverflowMoney" ).Split(',');
			bReceivesFailure = true;
			break;

		case LoadJsons_ReceiptPresent.DataStatus.overflow_friendpoint:	//交換ポイントオーバー
			msg = Messages.get( transform, "ReceiptPresent.OverflowFriendPoint" ).Split(',');
			bReceivesFailure = true;
			break;

		case LoadJsons_ReceiptPresent.DataStatus.overflow_trade:		//交換回数オーバー
			msg = Messages.get( transform, "ReceiptPresent.OverflowTrade" ).Split(',');
			bReceivesFailure = true;
			break;

		case LoadJsons_ReceiptPresent.DataStatus.overflow_chargepoint:		//所持チャージポイントオーバー
			msg = Messages.get( transform, "ReceiptPresent.OverflowChargePoint" ).Split(',');
			bReceivesFailure = true;
			break;

		}

		// A dialog opens only for failure statuses; success and unknown statuses show nothing
		// here.
		if( msg != null && bReceivesFailure ){
			Dictionary<DialogController.selector,DialogController.Customize> customize = new Dictionary<DialogController.selector, DialogController.Customize>();
			customize.Add( DialogController.selector.submit, new DialogController.Customize{ 
				text = msg[2], 
				action = delegate {
					DialogController.setActive(false, false);
				}
			});

			DialogController.setActive( new string[]{msg[0],msg[1]}, customize );
		}
	}

	//エラー時
	void OnReceiptError(){
	}

	//リスト再検索&存在しないデータ削除
	void OnResetList( LoadJsons_ReceiptPresent ljReceiptPresent ){
		//失敗時はListへ戻る
		if( bReceivesFailure ){
			// On failure, the machine returns to the step that accepts a retry: TutorialItemGet
			// during the tutorial, ListView otherwise.
			if( presentBoxStep == PresentBoxStep.TutorialWaitReceiptPresent ){
				presentBoxStep = PresentBoxStep.TutorialItemGet;
			}else{
				presentBoxStep = PresentBoxStep.ListView;
			}
			return;
		}

		//受け取りデータ削除データ
		if( 0 < ljReceiptPresent.present_ids.Count ){
			foreach( int presID in ljReceiptPresent.present_ids ){
				removeIdList.Add(presID.ToString());
			}
		}else{
			removeIdList.Add(ljReceiptPresent.present_id.ToString() );
		}

		if( isCard ){
			MonsterManager.Reload();
		}

		//リスト再検索
		if( receiptCardAllNon ){
			//カードボックスが空いていないページ
			string[] msg = null;
			msg = Messages.get( transform, "ReceiptPresent.OverflowCardBox" ).Split(',');
			if( msg != null ){
				DialogController.setActive( new string[]{msg[0],msg[1]}, new Dictionary<DialogController.selector, DialogController.Customize>{
					{
						DialogController.selector.submit, new DialogController.Customize{
							text = msg[2],
							action = delegate {
								receiptCardAllNon = false;
								DialogController.setActive(false, false);
							}
						} 
					}
				});
			}
		}else if( receiptAll ){
			//一括受け取りが完了したページ
			string[] msg = null;
			msg = Messages.get( transform, "ReceiptPresent.receiptAll" ).Split(',');
			if( msg != null ){
				DialogController.setActive( new string[]{msg[0],msg[1]}, new Dictionary<DialogController.selector, DialogController.Customize>{
					{
						DialogController.selector.submit, new DialogController.Customize{
							text = msg[2],
							action = delegate {
								receiptCardAllNon = false;
								DialogController.setActive(false, false);
							}
						} 
					}
				});
			}
		}

		// チュートリアルの時はリストを出さない
		if( presentBoxStep == PresentBoxStep.TutorialWaitReceiptPresent ){
			presentBoxStep = PresentBoxStep.TutorialListReset;
			Account.updateTutorialStep( Account.eTutorialStep.BATTLE_END, Account.eTutorialStep.PRESENT_END);
		}else{
			presentBoxStep = PresentBoxStep.ListReset;
		}
	}

	//通信ダイアログ
	void CommunicationDialog(){
	}

	//リスト再生成
	void SettingList(){
		// Reuses the pooled rows made by CreateListItem. Example: 5 entries, 3 passing the filter
		// and 5 rows gives rows 0 to 2 filled and rows 3 and 4 hidden. Entries beyond the row
		// count are counted but not shown.
		if( getPresentBoxData != null ){
			if( items != null ){
				int nSet = 0;
				
				string txt = Messages.get( transform, "PresentListItem.PresentName" );
				txt = txt.Replace( "\n", string.Empty );
				// Newlines are removed before the comma split; every row receives the same label
				// array.
				string[] rarity = txt.Split(',');
				
				foreach( KeyValuePair<string, PresentBoxData> pbd in getPresentBoxData ){
					//フィルタリング
					if( FilterCheck( pbd.Value ) ){
						//リスト作成
						if(nSet < items.Count){
							NGUITools.SetActive(items[nSet].gameObject, true);
							items[nSet].SetPresentBoxData(pbd.Value, rarity );
						}
						nSet++;
					}
				}
				//リストをオブジェクト生成数に合わせる
				for( int i = nSet; i < items.Count; i++ ){
					NGUITools.SetActive( items[i].gameObject, false );
				}
			}
			// The label shows the unfiltered total of the box, not the number of rows shown.
			Label_num.text = string.Format("{0}/{1}",
			                               getPresentBoxData.Count,
			                               MaxBoxSize);
		}
	}

	//存在しなくなったプレゼントを削除
	void ResettingList(){
		if( 0 < removeIdList.Count ){
			// Keys are collected first because removing entries from a Dictionary while
			// enumerating it throws InvalidOperationException.
			List<string> removeKeys = new List<string>();
			foreach( KeyValuePair<string, PresentBoxData> pbd in getPresentBoxData ){
				if( removeIdList.Contains( pbd.Value.index ) ){
					removeKeys.Add( pbd.Key );
				}
			}
			foreach( string key in removeKeys ){
				getPresentBoxData.Remove(key);
			}
			SettingList();
		}
	}
	#endregion プレゼントボックス


	#region String to GameObject
	/// <summary>
	/// Each Attach_ handler stores one prefab delivered by message; the Init step cannot continue
	/// until all four are stored.
	/// </summary>
	protected void Attach_CardPrefab( VALVORIASendMessageTelegram arg ){
		prefabCard = arg.gameObject;
	}

	protected void Attach_FilterDialog( VALVORIASendMessageTelegram arg ){
		prefabFilterDialog = arg.gameObject;
	}

	protected void Attach_FilterScroll( VALVORIASendMessageTelegram arg ){
		prefabFilterScroll = arg.gameObject;
	}
	
	protected void Attach_FilterButton( VALVORIASendMessageTelegram arg ){
		prefabFilterButton = arg.gameObject;
	}
	#endregion String to GameObject


	#region Button Event
	//リスト個数変更
	protected void CreateListItem(int num){
		PresentListItem item;
		GameObject cp;
		
		// Only adds rows beyond the current count and never removes any. Names are zero-padded to
		// four digits, for example i = 7 gives item_0007, so the name sort matches creation order.
		for(int i = items.Count; i < num; i++){
			cp = Instantiate(itemOrigin) as GameObject;
			cp.name = string.Format("item_{0:0000}", i);
			SetParent( cp, listGrid.gameObject );
			NGUITools.SetActive( cp, true );
			item = cp.AddComponent<PresentListItem>();
			items.Add(item);
		}
		// Starts the reposition coroutine, whose completion flag gates the SettingList step.
		refreshUIPanelStatic();

		// The template row is kept hidden so later reloads can clone it again.
		NGUITools.SetActive( itemOrigin, false );
	}

	//ページ離脱時に削除
	protected void ClearItemAll(){
		// Destroys the GameObject of every pooled row.
		items.ForEach (delegate( PresentListItem obj ) {
			Destroy(obj.gameObject);
		});
	}
	#endregion Button Event


	#region UIControllBase継承用メソッド
	protected override void awakeControll () {
		gameObject.AddComponent<APEvent_Lobby_PresentBox>();
		//リスト要素
		items = new List<PresentListItem>();

		//フィルターボタン
		Transform tmp = getWidgetContainerTransform<UIButton>("btn_filter");
		if( tmp ){
			btn_filter = tmp.gameObject;
			AddEventTrigger( btn_filter, this, "OnFilterButton", "onClick" );
		}
		//一括受け取りボタン
		tmp = getWidgetContainerTransform<UIButton>("btn_package");
		if( tmp ){
			btn_package = tmp.gameObject;
			AddEventTrigger( btn_package, this, "OnPackageButton", "onClick" );
		}

		//数表示テキスト
		Label_num = getWidget<UILabel>("Label_num");
		// Shows an empty count until the first SettingList call.
		Label_num.text = "0/" + MaxBoxSize;

		//リストスクロール
		tmp = findObject<Transform>("scroll_view");
		if( tmp ){
			listPanel = tmp.GetComponentInChildren<UIPanel>();
			listGrid = tmp.GetComponentInChildren<UIGrid>();
			//テンプレートアイテム
			itemOrigin = listGrid.GetComponentInChildren<UIWidget>().gameObject;
			NGUITools.SetActive (itemOrigin, false);
		}

		//スタート
		presentBoxStep = PresentBoxStep.ListView;
		
		//フィルタフラグ作成
		nowFilterFlag = new List<bool>();
		// Adds one true flag per FilterFlag value, so the list has two entries.
		foreach( object enumItem in Enum.GetValues(typeof(FilterFlag)) ){
			if( enumItem == null )
				continue;
			
			nowFilterFlag.Add(true);
		}
	}

	protected override void startControll() {
	}
	
	protected override void updateControll() {
		switch( presentBoxStep ){
		case PresentBoxStep.ReqGetPresentBox:
			// Destroys any earlier fetch component so that only one fetch callback set is active.
			if( ljGetPresentBox != null )
				Destroy (ljGetPresentBox);
			ljGetPresentBox = gameObject.AddComponent<LoadJsons_GetPresentBox>();
			ljGetPresentBox.presentEmpty = false;

			ljGetPresentBox.onFinish = SetPresentBox;	//通信完了後の処理
			// This status callback leaves the screen for home and removes the fetch component.
			ljGetPresentBox.onDataStatusAfter = delegate { 
				presentBoxStep = PresentBoxStep.ListView;
				GoToHome();
				Destroy(ljGetPresentBox);
			};
			CommunicationDialog();
			presentBoxStep = PresentBoxStep.WaitGetPresentBox;
			break;
		case PresentBoxStep.WaitGetPresentBox:
			
			break;
		case PresentBoxStep.Init:
			// Waits until every prefab has arrived; rows are created once, sized to the fetched
			// entry count.
			if( IsReadyListPrefab && IsReadyDialogPrefab ){
				if( getPresentBoxData != null )
					CreateListItem( getPresentBoxData.Count );
				presentBoxStep = PresentBoxStep.SettingList;
			}
			ResetFilterFlag();
			break;
		case PresentBoxStep.SettingList:
			// Waits for the reposition started by CreateListItem, so rows are filled only after
			// the grid has laid them out.
			if( gridRepositionFinish ){
				SettingList();
				if (Account.IsTutorial)
					presentBoxStep = PresentBoxStep.TutorialWait;
				else
					presentBoxStep = PresentBoxStep.ListView;
			}
			break;
		case PresentBoxStep.ListReset:
			ResettingList();
			presentBoxStep = PresentBoxStep.ListView;
			break;
		case PresentBoxStep.ListView:
			// Reset on every idle frame, so a card flag left from a previous receipt does not
			// carry over to the next one.
			isCard = false;
			//オブジェクトアタッチ待ち
			LLState_Lobby_PresentBox state = BackGroundFrame.getInstance().getAdditionStateInstance<LLState_Lobby_PresentBox>();
			if( state != null && state.requestList ){
				presentBoxStep = PresentBoxStep.ReqGetPresentBox;
				state.requestList = false;
			}
			//戻るキー処理
			if( state != null && state.onBackKey ){
				// While the filter dialog is open, back closes it and clears the key; otherwise
				// Event_Select_Back is sent and onBackKey is left as it is.
				if( !PresentFilterDialog.IsActiveDialog ){
					SendMessage("Event_Select_Back");
				}else{
					state.onBackKey = false;
					filterDialog.DialogClose();
				}
			}
			break;
		case PresentBoxStep.TutorialWait:	// チュートリアルのロード待ち
			// Looks for a sibling named LobbyTutorialWindow each frame until it is found and
			// reports ready.
			if( tutorial == null ) {
				Transform tutorialObj = transform.parent.Find("LobbyTutorialWindow");
				if (tutorialObj)
					tutorial = tutorialObj.GetComponent<LobbyTutorialWindow>();
			}
			if( tutorial && tutorial.isReady() ) {
				tutorial.setup();
				tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_PRESENT_01 , TutorialWindowController.eTutorialDrawStep.NONE , string.Empty );
				presentBoxStep = PresentBoxStep.TutorialText_01;
			}
			break;
		case PresentBoxStep.TutorialText_01:	// メッセージ１枚目
			// Each tutorial text step moves on only when the tutorial window reports a tap, and
			// plays the accept sound.
			if (tutorial.tapTutorialWindow(0.5f)){
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
				tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_PRESENT_02, TutorialWindowController.eTutorialDrawStep.NONE , string.Empty );
				presentBoxStep = PresentBoxStep.TutorialText_02;
			}
			break;
		case PresentBoxStep.TutorialText_02:	// メッセージ２枚目
			if (tutorial.tapTutorialWindow(0.5f)){
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
				tutorial.outTutorialWindow();
				tutorial.setTutorialFrame(TutorialFrameStep.TUTORIAL_PRESENT_ITEMGET_PointButtonTap);
				presentBoxStep = PresentBoxStep.TutorialWait_01;
			}
			break;
		case PresentBoxStep.TutorialWait_01:	// アイテムタップ待ち
			if (tutorial.tapTutorialWindow(0.5f)){
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
				tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_PRESENT_03, TutorialWindowController.eTutorialDrawStep.NONE , string.Empty );
				tutorial.setTutorialFrame(TutorialFrameStep.Reset);
				presentBoxStep = PresentBoxStep.TutorialText_03;
			}
			break;
		case PresentBoxStep.TutorialText_03:	// アイテム受け取り前テキスト
			if (tutorial.tapTutorialWindow(0.5f)){
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
				tutorial.endTutorialWindow();
				tutorial.setTutorialFrame(TutorialFrameStep.TUTORIAL_PRESENT_ITEMGET_Receive);
				presentBoxStep = PresentBoxStep.TutorialItemGet;
			}
			break;
		case PresentBoxStep.TutorialText_04:	// アイテム受け取り後テキスト
			if (tutorial.tapTutorialWindow(0.5f)){
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
				tutorial.endTutorialWindow();
				tutorial.setTutorialFrame(TutorialFrameStep.TUTORIAL_PRESENT_ITEMGET_IconTap);
				presentBoxStep = PresentBoxStep.TutorialBackHome;
			}
			break;
		// These steps are left from outside the loop: TutorialItemGet by ReceiptPresent and
		// TutorialWaitReceiptPresent by OnResetList. TutorialBackHome has no exit here.
		case PresentBoxStep.TutorialItemGet:			// アイテム受取中
		case PresentBoxStep.TutorialWaitReceiptPresent:	// アイテム受取完了待ち
		case PresentBoxStep.TutorialBackHome:			// ホームに戻り中
			break;
		case PresentBoxStep.TutorialListReset:			// リスト再構築
			// Removes the received entry before the final tutorial text is shown.
			ResettingList();
			tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_PRESENT_04, TutorialWindowController.eTutorialDrawStep.NONE , string.Empty );
			tutorial.setTutorialFrame(TutorialFrameStep.Reset);
			presentBoxStep = PresentBoxStep.TutorialText_04;
			break;
		}
	}

	protected override void destroyControll(){
	}
	#endregion UIControllBase継承用メソッド


	#region シーン間移動

	private void GoToHome()
	{
		// Opens the home information window and switches the lobby state to home.
		APEvent_Lobby_Home.callInformationWindow( typeof(LLState_Lobby_Home) );
		APEvent_Lobby_ChildBase.changeState( typeof(LLState_Lobby_Home) );
		APEvent_Lobby_OtherSerial.mserialmode = false;
	}
	#endregion

}



//プレゼントボックスのフィルター用ダイアログ
public class PresentFilterDialog : FilterDialogControll<PresentBox.FilterFlag> {
	/// <summary>
	/// Holds the most recently created dialog; IsActiveDialog and other callers reach it through
	/// instance.
	/// </summary>
	private static PresentFilterDialog __instance = null;

	public static PresentFilterDialog instance{
		get{ return __instance; }
		set{ 
			__instance = value; 
			Debug.Log("set Instance of Dialog {0}", value);
		}
	}
	
	//現在の表示状態確認
	public static bool IsActiveDialog{
		// False when no dialog has been created yet.
		get{ return instance != null?instance.gameObject.activeSelf:false; }
	}

	//ダイアログ開閉
	public void OpenDialog( PresentBox list ){
		if( list == null )
			return;
		// Gives the base class the box's GameObject, a copy of the current flags and the method
		// name ListFilter, which receives the chosen flags.
		OpenDialog( list.gameObject, list.FilterFlags, "ListFilter" );
	}

	public void DialogClose(){
		CloseDialog();
	}



	//フィルターダイアログ作成
	public static PresentFilterDialog CreateDialog( UnityEngine.Object prefabDialog, 
	                                                UnityEngine.Object prefabScroll,
	                                                UnityEngine.Object prefabToggle,
	                                                string[] toggleTexts ){
		PresentFilterDialog newDialog = null;
		//プレハブ確認
		if( prefabDialog && prefabScroll && prefabToggle ){
			GameObject dialog = Instantiate( prefabDialog ) as GameObject;
			GameObject scroll = Instantiate( prefabScroll ) as GameObject;
			scroll.name = "FilterScroll";
			// The scroll area is named FilterScroll and placed under the dialog before the buttons
			// are created.
			UIControllBase.SetParent( scroll, dialog );
			
			//コンポーネント追加
			newDialog = dialog.AddComponent<PresentFilterDialog>();
			//ボタン作成
			newDialog.CreateButton( prefabToggle, toggleTexts );
			//非表示
			newDialog.CloseDialog();

			// The new dialog starts hidden and becomes the static instance.
			instance = newDialog;
		}

		return newDialog;
	}
}
