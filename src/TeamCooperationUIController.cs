/*
 * Drives the overlay for a networked co-op quest: the turn timer, the wait indicator showing which
 * player is acting, the player label, and the countdown shown while waiting for a retry after a
 * wipe. InitSetting runs from Awake, looks up every node and hides it. SetActive and the two
 * SetActiveContinue methods then switch groups on or off, and Update refreshes the labels each
 * frame from the WSCoopBattle singleton. Update reads the is_active flag set by SetActive to
 * decide whether the wait indicator may show. SingleModePopUp reports that the partner left and
 * hides the co-op parts.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamCooperationUIController : SystemBase<TeamCooperationUIController> {

	/// <summary>Why the partner is gone, as SingleModePopUp's number.</summary>
	public enum DisconnectReason {
		RETIRE	= 0,
		NETWORK	= 1,
	}

	// 操作制限時間用ノード
	GameObject mTimeParts;
	// 待合い状態ノード
	GameObject mWaitParts;
	// 待合い状態 Aさん操作中
	GameObject mWaitPartsA;
	// 待合い状態 Bさん操作中
	GameObject mWaitPartsB;
	// 全滅後 リトライ待ち合い状態ロゴ ノード
	GameObject mWaitContineParts;
	// プレイヤー表記 ノード
	GameObject mPlayerDispParts;
	// 全滅後 リトライ待ち合い状態カウント ノード
	GameObject mWaitContineCountParts;

	/// <summary>
	/// Holds the last value given to SetActive. It is stored even when SetActive returns early, so
	/// Update honours it once a co-op quest is running.
	/// </summary>
	bool	is_active;

	public TeamCooperationUIController() {
		is_active = false;
	}

	// Use this for initialization
	void Awake () {
		InitSetting();
	}
	// Update is called once per frame
	void Update () {
		// シーンが違う場合は切る
		if(Quest.getInstance() == null) { return; }
		// 通信協力でないなら切る
		if(SystemBase<WSCoopBattle>.Instance == null) { return; }
		// 通信クエストでないなら切る
		if(!Quest.getInstance().matchingflg) { return; }

		// While input is allowed, the timer is truncated to whole seconds, so 12.7 shows as "12".
		if( SystemBase<WSCoopBattle>.Instance.mIsInputFlg ) {
			// 操作制限時間
			UILabel	control_time = mTimeParts.transform.Find("frame/time").GetComponent<UILabel>();
			control_time.text = string.Format("{0}", (int)SystemBase<WSCoopBattle>.Instance.mOperationTimer );

			// 操作される側ならAさん
			if( SystemBase<WSCoopBattle>.Instance.mIsMyTurn ) {
				// With is_active false, the wait node is hidden whatever the turn. Otherwise
				// exactly one of the A and B nodes is shown, matching whose turn it is.
				if( is_active == false ) {
					mWaitParts.SetActive( false );
					mWaitPartsA.SetActive( false );
				} else {
					mWaitParts.SetActive( true );
					mWaitPartsA.SetActive( true );
					mWaitPartsB.SetActive( false );
				}
			} else {
				// 操作できない側はBさん
				if( is_active == false ) {
					mWaitParts.SetActive( false );
					mWaitPartsB.SetActive( false );
				} else {
					mWaitParts.SetActive( true );
					mWaitPartsA.SetActive( false );
					mWaitPartsB.SetActive( true );
				}
			}
		} else {
			// When input is not allowed, the timer and wait nodes are hidden every frame, which
			// overrides an earlier SetActive(true).
			mTimeParts.SetActive( false );
			mWaitParts.SetActive( false );
		}

		// The retry countdown label is refreshed only while a continue is pending. Its visibility
		// is left to SetActiveContinueWait and SetActiveContinueTimer.
		if( SystemBase<WSCoopBattle>.Instance.mIsContinue ) {
			UILabel	wait_num = mWaitContineCountParts.transform.Find("frame/time").GetComponent<UILabel>();
			wait_num.text = string.Format("{0}", (int)SystemBase<WSCoopBattle>.Instance.mContinueOperationTimer );
		}
	}

	// アクティブ設定
	public void	SetActive( bool isActive ) {
		is_active = isActive;
		// シーンが違う場合は切る
		if(Quest.getInstance() == null) { return; }
		// 通信クエストでないなら切る
		if(!Quest.getInstance().matchingflg) { return; }

		mTimeParts.SetActive( isActive );
		mWaitParts.SetActive( isActive );
		mPlayerDispParts.SetActive( isActive );
	}

	// 復活待ちを表示
	public void	SetActiveContinueWait( bool isActive ) {
		// The scene checks apply only when showing, so the continue nodes can always be hidden,
		// even outside a co-op quest.
		if( isActive ) {
			// シーンが違う場合は切る
			if(Quest.getInstance() == null) { return; }
			// 通信クエストでないなら切る
			if(!Quest.getInstance().matchingflg) { return; }
		}
		mWaitContineParts.SetActive( isActive );
		mWaitContineCountParts.SetActive( isActive );
	}

	// 復活待ちカウントを表示
	public void	SetActiveContinueTimer( bool isActive ) {
		if( isActive ) {
			// シーンが違う場合は切る
			if(Quest.getInstance() == null) { return; }
			// 通信クエストでないなら切る
			if(!Quest.getInstance().matchingflg) { return; }
		}
		mWaitContineCountParts.SetActive( isActive );
	}

	// 初期化
	public void InitSetting() {
		// 操作制限時間用ノード
		mTimeParts = gameObject.transform.Find("time_parts").gameObject;
		// 待合い状態ノード
		mWaitParts = gameObject.transform.Find("wait_parts").gameObject;
		// Each lookup dereferences its result, so every path must exist. The two continue nodes
		// are searched under the parent rather than under this object.
		mWaitPartsA = gameObject.transform.Find("wait_parts/frame/playerA_active").gameObject;
		mWaitPartsB = gameObject.transform.Find("wait_parts/frame/playerB_active").gameObject;
		// 全滅後 リトライ待ち合い状態ロゴ ノード
		mWaitContineParts = gameObject.transform.parent.Find("ContinueWaiting").gameObject;
		// 全滅後 リトライ待ち合い状態カウント ノード
		mWaitContineCountParts = gameObject.transform.parent.Find("ContinueWaitingCount").gameObject;
		// プレイヤー表記 ノード
		mPlayerDispParts = gameObject.transform.Find("player_disp").gameObject;

		// 復活待ちテキスト
		GameObject	tex_tittle = mWaitContineParts.gameObject.transform.Find("popup_window/Label_title").gameObject;
		tex_tittle.GetComponent<UILabel>().text = Messages.get(transform, "APEvent_QuestMainMenu.Event_Continue_Wait_Title");
		GameObject	tex_text = mWaitContineParts.gameObject.transform.Find("popup_window/Label_text").gameObject;
		tex_text.GetComponent<UILabel>().text = Messages.get(transform, "APEvent_QuestMainMenu.Event_Continue_Wait");

		// 操作制限時間用ノード
		mTimeParts.SetActive( false );
		// 待合い状態ノード
		mWaitParts.SetActive( false );
		// 全滅後 リトライ待ち合い状態ロゴ ノード
		mWaitContineParts.SetActive( false );
		// プレイヤー表記 ノード
		mPlayerDispParts.SetActive( false );
		// 全滅後 リトライ待ち合い状態カウント ノード
		mWaitContineCountParts.SetActive( false );
	}

	// 途中切断ポップアップ
	public void SingleModePopUp( int no ) {
		Dictionary<DialogController.selector, DialogController.Customize> ui_popup =
			new Dictionary<DialogController.selector, DialogController.Customize>();
		// This is the single confirm button, and its action only closes the dialog.
		ui_popup.Add(DialogController.selector.submit, new DialogController.Customize {
			text = "はい", action = delegate () { DialogController.setActive(false); },
		});

		// タイトル
		string title = Messages.get(QuestMainMenu.getInstance().transform, "APEvent_QuestMainMenu.Event_SingleMode_Title");
		// 途中退室メッセージ
		string text_1 = Messages.get(QuestMainMenu.getInstance().transform, "APEvent_QuestMainMenu.Event_Retire_SingleMode");
		// 切断メッセージ
		string text_2 = Messages.get(QuestMainMenu.getInstance().transform, "APEvent_QuestMainMenu.Event_ConnectionLoss_SingleMode");

		if( no == 0 ) {
			DialogController.setActive(new string[]{title, text_1}, ui_popup);
		} else {
			DialogController.setActive(new string[]{title, text_2}, ui_popup);
		}

		// 操作制限時間用ノード
		mTimeParts.SetActive( false );
		// 待合い状態ノード
		mWaitParts.SetActive( false );
		// プレイヤー表記 ノード
		mPlayerDispParts.SetActive( false );
	}
}
