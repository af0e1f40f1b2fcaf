/*
 * Runs the title screen. It gates the start tap behind a terms agreement and a sound-download
 * choice, rotates web-view banners loaded from a JSON list, shows the version and user ID, and
 * handles the escape key. The agreement state lives in a static Savedata_Title shared with the
 * static UpDateUserProfile, so other screens can update it. awakeControll chooses the title
 * button's handler from the saved flags. The handlers lead through Event_Agreement,
 * Event_Agreement_Yes, Event_Sound and a yes/no choice to Event_The_Touch_Screen, which moves to
 * the next state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TitleControl : UIControllBase {
	private struct BannerViewItem {
		public Transform trans;
		/// <summary>
		/// Holds the WebView handle of the banner's UIUtil_WebView, kept alongside its transform.
		/// NonSerialized keeps Unity from serializing it.
		/// </summary>
		[System.NonSerialized] public WebViewObject obj;
	}

	/* 同意書 セーブデータ ***************************/
	static Savedata_Title	title_data;
	/// <summary>
	/// This is a shared static store. It must be set before SaveTitle_Load or SaveTitle_Save runs,
	/// and both UpDateUserProfile and awakeControll set it on first use.
	/// </summary>
	static SaveGame			title_save;

	//ステータスバナーパーツ
	private GameObject bannerRoot;
	private GameObject bannerOrg;
	/// <summary>
	/// This loader component is added in startControll, and updateControll waits for its isLoaded
	/// before building the banners.
	/// </summary>
	private LoadJsons_TitleBannerList loadJsons;
	// バナーリスト
	private BannerList myBanner;	// 現在表示中
	// 現在の状態
	private bool bannerInit;		// バナーリソース初期化フラグ
	/// <summary>
	/// Counts the banner clones created so far, and also serves as the suffix of the next clone's
	/// name.
	/// </summary>
	private int bannerCount;		// バナーカウント
	/// <summary>
	/// Indexes the displayed banner within getBanner's enumeration order. It stays -1 until banners
	/// are created, which keeps dispBannerSub idle.
	/// </summary>
	private int bannerIndex;		// バナーインデックス
	private float bannerTimer;		// バナータイマー
	/// <summary>
	/// Cleared by dispOffBanner, which pauses rotation in updateControll until dispBanner sets it
	/// again.
	/// </summary>
	private bool bannerUpdate;
	// ビューリスト
	private List<BannerViewItem> bannerViewList;
	private Vector4 bannerSize;

	/* ユーザー情報同意 ***************************/
	private GameObject				useWindow;		// 同意画面
	private GameObject				webviewWindow;	// 同意画面 － 詳細ウィンドウ
	private UIUtil_WebView			webview;		// 利用規約の表示先（Webview）
	/// <summary>
	/// Becomes true once the terms URL is loaded, so reopening the view does not reload it until
	/// Event_WebView_Close clears the flag.
	/// </summary>
	private bool					load_url;		// URL読み込みフラグ

	// タッチ反応エリア
	private BoxCollider	TitleButton;

	/// <summary>
	/// Set in awakeControll and cleared in destroyControll, so the static dispBanner reaches only a
	/// live screen.
	/// </summary>
	private static TitleControl instance = null;

	/**
	 * プロフィール更新で Title を更新
	 */
	public static void	UpDateUserProfile( UserProfile profile ) {
		// Loads the saved data on first use when the title screen has not run yet.
		if( title_save == null ) {
			title_save = BackGroundFrame.getSaveInstance();
			SaveTitle_Load();
		}
		// 作成済みデータのみ上書きする
		if( title_data != null ) {
			// A null profile clears the stored ID and nickname instead of leaving them in place.
			if( profile != null ) {
				title_data.SetUserProfile( profile );
			} else {
				title_data.ClearUserProfile();
			}
			SaveTitle_Save();
		}
	}

	/**
	 * タイトルデータの読み込み
	 */
	public static Savedata_Title SaveTitle_Load() {
		//同意データ
		title_data = title_save.Read<Savedata_Title>();
		//読み込めなかったとき
		if (title_data == null) {
			// On a first run, the defaults (both agreement flags false) are written straight back,
			// so the next read finds data.
			title_data = new Savedata_Title();
			Debug.Log("create : title data");
			//デフォルトで保存しておく
			SaveTitle_Save();
		}
		else
		{
			Debug.Log("load : title data");
		}
		return title_data;
	}
	public static void dispBanner(bool disp) {
		// Does nothing when no title screen is alive.
		if (instance == null) {
			return;
		}
		if (disp) {
			instance.dispBanner();
		}
		else {
			instance.dispOffBanner();
		}
	}
	/* 同意コンポーネントの取得 ***************************/
	private void Attach_UseWindow(VALVORIASendMessageTelegram arg)
	{
		// 受け取ったオブジェクト複製
		useWindow = UnityEngine.Object.Instantiate(arg.gameObject) as GameObject;
		// The received object is cloned, then the clone is wired up, reparented beside this screen
		// and kept hidden until Event_Agreement shows it.
		if (useWindow) {
			// 利用規約ボタン
			Transform agrButton = useWindow.transform.FindChild("popup_window/btn_use");
			if (agrButton) {
				// クリックイベントの設定
				AddEventTrigger(agrButton.gameObject, this, "Event_WebView", "onClick");
			}
			// 確認ボタン
			agrButton = useWindow.transform.FindChild("popup_window/btn_yes");
			if (agrButton) {
				// クリックイベントの設定
				AddEventTrigger(agrButton.gameObject, this, "Event_Agreement_Yes", "onClick");
			}

			UIControllBase.SetParent(useWindow, transform.parent);
			NGUITools.SetActive(useWindow, false);
		}
	}
	/* WebViewのコンポーネントの取得 ***************************/
	private void Attach_WebViewWindow(VALVORIASendMessageTelegram arg)
	{
	    // 受け取ったオブジェクト複製
	    webviewWindow = UnityEngine.Object.Instantiate(arg.gameObject) as GameObject;
	    if (webviewWindow) {
	        // 閉じるボタンの設定
	        Transform obj = webviewWindow.transform.Find("btn_close");
	        if (obj) {
	            // クリックイベントの設定
	            AddEventTrigger(obj.gameObject, this, "Event_WebView_Close", "onClick");
	        }
	        obj = webviewWindow.transform.Find("btn_close_down");
	        if (obj) {
	            AddEventTrigger(obj.gameObject, this, "Event_WebView_Close", "onClick");
	        }
	
			// 利用規約
			obj = webviewWindow.transform.Find("area");
	        if (obj) {
	            // The terms page renders into a UIUtil_WebView added to the "area" node and sized
	            // to it.
	            webview = obj.gameObject.AddComponent<UIUtil_WebView>();
	            webview.SetViewSize(obj, webviewWindow.transform);
	
				// URLの読み込みフラグ
				load_url = false;
	        }
	
	        UIControllBase.SetParent(webviewWindow, transform.parent);
	        NGUITools.SetActive(webviewWindow, false);
	    }
	}
	/**
	 * タイトルデータのセーブ
	 */
	static void SaveTitle_Save() {
		title_save.Store<Savedata_Title>(title_data);
		Debug.Log("save : title data");
	}

	/* 画面タッチした場合 ***************************/
	private void Event_The_Touch_Screen() {
		// Disabling the collider stops further taps from retriggering the transition.
		if (TitleButton) {
		    TitleButton.enabled = false;
	    }	
		// タイトル決定音再生
		AudioManager2.Instance.ReqSE("se_GameStart");
		// BGM停止
		AudioManager2.Instance.StopBGM();
		// ストップ
		dispOffBanner();

		// In this mode the asset bundles are reloaded, and the game enters a fixed quest once the
		// reload calls back. Otherwise control passes to the login check state.
		if (LoaderSetting_Method.IS_GAMEMODE_NEWVSPREV) {
			System.Action reloadCallback = () => {
				BackGroundFrame.next_state = new LLState_Quest(new QuestCheckTelegram() { mapid = 100, partid = 1, questid = 1, });
			};
			IAssetBundleDL<AssetBundleLoading>.Reload(reloadCallback, null);
		}
		else {
			// ステート変更要求
			BackGroundFrame.next_state = new LLState_LoginCheck();
		}
	}

	/*  同意書画面を表示　***************************/
	private void Event_Agreement()
	{
		// Returns quietly when Attach_UseWindow has not supplied the window.
		if( useWindow == null ) { return; }

		if (TitleButton) {
		    TitleButton.enabled = false;
	    }	
		
		// 決定音再生
		AudioManager2.Instance.ReqSE("se_Accept");
		
		NGUITools.SetActive(useWindow, true);

		// 止める
		dispOffBanner();
	}
	/*  同意したときの処理 ***************************/
	private void Event_Agreement_Yes()
	{
		// セーブデータ上書き
		title_data.agreement = true;
		// 同意書内容を保存
		SaveTitle_Save();

		// Agreement is saved before the window closes, so the next launch resumes at the sound
		// question.
		NGUITools.SetActive(useWindow, false);

		Event_Sound();
	}
	/*  サウンド同意書画面を表示 ***************************/
	private void Event_Sound()
	{
		if (TitleButton) {
		    TitleButton.enabled = false;
	    }	
		
		// 決定音再生
		AudioManager2.Instance.ReqSE("se_Accept");
		
		// 止める
		dispOffBanner();

		// サウンドダウンロードの選択
		DialogController.setActive(Messages.get(BackGroundFrame.getInstance().transform,"APEvent_BootFrame.SoundDownLoad").Split(','),
		delegate()
		{
			// The dialog lines come from a comma-separated message. The first delegate leads to
			// Event_Sound_Yes and the second to Event_Sound_No, and each closes the dialog first.
			DialogController.setActive(false);
			Event_Sound_Yes();
		},
		delegate()
		{
			DialogController.setActive(false);
			Event_Sound_No();
		});
	}
		/*  サウンドダウンロードに同意 ***************************/
		private void Event_Sound_Yes()
		{
			SaveGame save;
			save = BackGroundFrame.getSaveInstance();
		    // A missing settings record is replaced by a fresh one, so the download choice can
		    // still be stored.
		    Savedata_OtherSettings _s = save.Read<Savedata_OtherSettings>();
		    if (_s == null) {
		        _s = new Savedata_OtherSettings();
		    }
		    _s.sound_dl = true;
			save.Store<Savedata_OtherSettings>(_s);

			// セーブデータ上書き
			title_data.sound = true;
			// 同意書内容を保存
			SaveTitle_Save();

			//サウンドの使用フラグ OFF => ON
			if(SystemBase<AudioManager2>.Instance != null) {
				SystemBase<AudioManager2>.Instance.forceNoRequest = false;
			}

			DialogController.setActive(Messages.get(BackGroundFrame.getInstance().transform,"APEvent_BootFrame.SoundDownLoadYes").Split(','),
			delegate()
			{
				DialogController.setActive(false);
				Event_The_Touch_Screen();
			});

		}
		/*  サウンドダウンロードに非同意 ***************************/
		private void Event_Sound_No()
		{
			SaveGame save;
			save = BackGroundFrame.getSaveInstance();
		    Savedata_OtherSettings _s = save.Read<Savedata_OtherSettings>();
		    if (_s == null) {
		        _s = new Savedata_OtherSettings();
		    }
		    // Declining still sets title_data.sound, so the question is not asked again. Only
		    // sound_dl and forceNoRequest record the refusal.
		    _s.sound_dl = false;
			save.Store<Savedata_OtherSettings>(_s);

			// セーブデータ上書き
			title_data.sound = true;
			// 同意書内容を保存
			SaveTitle_Save();

			//サウンドの使用フラグ ON => OFF
			if(SystemBase<AudioManager2>.Instance != null) {
				SystemBase<AudioManager2>.Instance.forceNoRequest = true;
			}

			DialogController.setActive(Messages.get(BackGroundFrame.getInstance().transform,"APEvent_BootFrame.SoundDownLoadNo").Split(','),
			delegate()
			{
				DialogController.setActive(false);
				Event_The_Touch_Screen();
			});
		}

	/*  利用規約を表示　***************************/
	private void Event_WebView()
	{
	    if (webviewWindow == null) {
	        return;
	    }
	
	    // The URL is loaded only on the first open after a close, and the view is resized each
	    // time it loads.
	    if (webview != null && !load_url) {
	        //  URLを複数指定する場合は、配列版（文字列List版）
	        string url_str = string.Empty;
	
	            url_str += Messages.get(BackGroundFrame.getInstance().transform, "APEvent_BootFrame.Agreement_URL");

	        webview.SetViewSize();
	        //  文字列版で表示：_ｏｒｇは表示しない
	        webview.LoadURL(url_str);

	        load_url = true;
	    }
	
	    AudioManager2.Instance.ReqSE("se_Accept");
	
	    // The terms view replaces the agreement window, and Event_WebView_Close swaps them back.
	    NGUITools.SetActive(webviewWindow, true);

	    /* ユーザー同意ImageButton2 */
	    NGUITools.SetActive(useWindow, false);
	}
	
	void Event_WebView_Close()
	{
	    if (webviewWindow == null) {
	        return;
	    }
	
		// Cleared so that the next Event_WebView reloads the page.
		load_url = false;

	    AudioManager2.Instance.ReqSE("se_Cancel");
	
	    NGUITools.SetActive(webviewWindow, false);
	
	    /* ユーザー同意ImageButton2 */
	    NGUITools.SetActive(useWindow, true);
	}

	Dictionary<string, BannerList> getBanner() {
		// Creation and display both walk this dictionary in its enumeration order, so bannerIndex
		// refers to that order.
		return ISettingGetter<JsonData_TitleBannerList,BannerList>.GetAll();
	}
	IEnumerator createBannerAll() {
		// Without both the root and the template, nothing is built and bannerIndex stays -1.
		if (bannerRoot != null && bannerOrg != null) {
			bannerOrg.transform.localPosition = Vector3.zero;
			foreach (KeyValuePair<string, BannerList> it in getBanner()) {
				createBanner(it.Value);
			}
			// 最初の表示
			if (bannerCount > 0) {
				// Shows the first banner immediately instead of waiting four seconds for the
				// timer.
				bannerIndex = 0;
				bannerTimer = 0.0f;
				dispBannerSub();
			}
			// バナーボタンが押された際の挙動を設定
			LPDNGUI.AddEventTrigger(bannerRoot.gameObject, this, "OnBannerButton", "onClick");
		}
		// The template itself is hidden so that only the numbered clones appear.
		NGUITools.SetActive(bannerOrg, false);
		yield break;
	}
	/// <summary>
	/// Each clone is named after the template plus a two-digit count, such as "BannerIcon.02" for
	/// the third, and the display loops find clones again by this name.
	/// </summary>
	void createBanner(BannerList banner) {
		// インスタンスを生成
		GameObject org = FactoryPrefab.Create(bannerOrg, bannerOrg.name + "." + string.Format("{0:d2}", bannerCount));
		// Webビューをインスタンスから取得
		UIUtil_WebView obj = org.GetComponent<UIUtil_WebView>();
		// Reuses a web view already present on the clone, otherwise adds one.
		if (obj == null) {
			obj = org.AddComponent<UIUtil_WebView>();
		}
		// サイズと親を設定
		obj.SetViewSize(org.transform, bannerRoot.transform.parent);
		// バナー画像を読み込む
		obj.LoadURL(banner.Image);
		NGUITools.SetActive(org, false);
		// ビューとして必要な情報を保存しておく
		BannerViewItem item = new BannerViewItem{
			trans = org.transform,
			obj = obj.hundle
		};
		// bannerSize keeps only the last banner's size, because each call overwrites it.
		bannerViewList.Add(item);
		// 外に出力するサイズを保存しておく
		bannerSize = obj.Size;
		// 読み込めたものをカウントアップ
		bannerCount++;
	}

	void dispBanner() {
		// Re-enables rotation as well as showing the current banner, and dispOffBanner does the
		// reverse.
		bannerUpdate = true;
		dispBannerSub();
	}
	void dispOffBanner() {
		bannerUpdate = false;
		dispOffBannerSub();
	}
	void dispBannerSub() {
		// Skipped until banners exist.
		if (bannerIndex < 0) {
			return;
		}
		// 対象のものを取得
		myBanner = getBanner().ElementAt(bannerIndex).Value;

		// すべて非表示にしていく
		for (int i = 0; i < bannerCount; i++) {
			// Every clone is looked up by name, and only the one at bannerIndex reloads its image
			// and stays visible.
			Transform trans = bannerRoot.transform.Find(bannerOrg.name + "." + string.Format("{0:d2}", i));
			if (trans) {
				// ターゲットのインデックスか
				bool isActive = i == bannerIndex;
				// ターゲットのオブジェクト
				UIUtil_WebView obj = trans.GetComponent<UIUtil_WebView>();
				// ターゲットであればロード・ターゲット以外はいったんロード画像を読み込ませてから非表示に
				if (isActive && obj != null) {
					obj.LoadURL(myBanner.Image);
				}
				// 表示処理
				NGUITools.SetActive(trans.gameObject, isActive);
			}
		}
	}
	void dispOffBannerSub() {

		// すべて非表示にしていく
		for (int i = 0; i < bannerCount; i++) {
			Transform trans = bannerRoot.transform.Find(bannerOrg.name + "." + string.Format("{0:d2}", i));
			if (trans) {
				NGUITools.SetActive(trans.gameObject, false);
			}
		}
	}

	// バナーボタンが押された際に呼ばれるイベント
	void OnBannerButton() {
		AudioManager2.Instance.ReqSE("se_decision");
		// Opens the Atlas field of the banner last shown by dispBannerSub.
		Application.OpenURL(myBanner.Atlas);
	}


	// 特殊な0番タイトルに必要な初期化処理
	// シーン自体が初期化される度に呼ばれる
	protected override void awakeControll() {
		// インスタンスを設定
		instance = this;

		bannerUpdate = true;
		bannerViewList = new List<BannerViewItem>();

	    useWindow = null;
	    webviewWindow = null;
	    webview = null;
	    load_url = false;

		// title_data must be loaded before the button handler is chosen below, because that choice
		// reads both flags.
		if( title_save == null ) {
			title_save = BackGroundFrame.getSaveInstance();
			SaveTitle_Load();
		}

	    // タイトルタッチボタン：BoxCollider.enabled チェンジの為
	    Transform title_button = this.transform.Find("Button");
		if (title_button) {
			TitleButton = title_button.gameObject.GetComponent<BoxCollider>();
			// With both flags set, the tap goes straight to start. Agreement alone resumes at the
			// sound question, and with neither flag the tap opens the agreement window.
			if( title_data.agreement && title_data.sound ) {
				// クリックイベントの設定
				AddEventTrigger(title_button.gameObject, this, "Event_The_Touch_Screen", "onClick");
			} else if( title_data.agreement ) {
				// クリックイベントの設定
				AddEventTrigger(title_button.gameObject, this, "Event_Sound", "onClick");
			} else {
				// クリックイベントの設定
				AddEventTrigger(title_button.gameObject, this, "Event_Agreement", "onClick");
			}
		}
		// バナー
		title_button = this.transform.FindChild("BannerIcon_base/BannerIcon_Title");
		if (title_button) {
			bannerRoot = title_button.gameObject;
		}
		title_button = this.transform.FindChild("BannerIcon_base/BannerIcon_Title/BannerIcon");
		if (title_button) {
			bannerOrg = title_button.gameObject;
		}
		myBanner = null;
		bannerInit = false;
		bannerCount = 0;
		// The value -1 keeps dispBannerSub and the rotation idle until createBannerAll runs.
		bannerIndex = -1;
		bannerTimer = 0.0f;
	}
	// 初回ロード時の初期化処理
	protected override void startControll() {
		// バージョン情報
		UILabel VerText = this.getWidget<UILabel>("version");
		if (VerText != null) {
			VerText.text = "VER."+LoaderSetting.instance.CLIENT_VERSION;
		}

		bool	disp_user_id = false;
	    Transform user_id = this.transform.Find("userID");
	    if (user_id) {
			user_id.GetComponent<UILabel>().text = string.Empty;
		}
		
		// A zero ID means no user is stored, so the label stays empty.
		if( title_data != null ) {
			if(title_data.userUid != 0) {
				if( user_id ) {
					user_id.GetComponent<UILabel>().text = "ID:"+title_data.userUidD12;
				}
				disp_user_id = true;
			}
		}
		
		// 問い合わせボタンをちらつかせない為消す
	    Transform inquiry = this.transform.Find("button_inquiry");
	    if (inquiry) {
			// The inquiry button shows only when a user ID is displayed.
			NGUITools.SetActive(inquiry.gameObject, disp_user_id );
		}

		// Range with int arguments excludes the upper bound, so 0 to 5 picks one of six voices.
		int	rand_num = UnityEngine.Random.Range(0,6);
		switch(rand_num) {
			case 0:default:AudioManager2.Instance.ReqSE("koro_voice_title");break;
			case 1:AudioManager2.Instance.ReqSE("koro_voice_title_b");break;
			case 2:AudioManager2.Instance.ReqSE("karasuma_voice_title");break;
			case 3:AudioManager2.Instance.ReqSE("karasuma_voice_title_b");break;
			case 4:AudioManager2.Instance.ReqSE("Irina_voice_title");break;
			case 5:AudioManager2.Instance.ReqSE("Irina_voice_title_b");break;
		}
		AudioManager2.Instance.ReqBGM("bgm_title_01");

		// ロードが始まる前に初期化する
		loadJsons = gameObject.AddComponent<LoadJsons_TitleBannerList>();
	}
	// 毎フレーム行われる処理
	protected override void updateControll() {
		// 初回のみ
		if (!bannerInit) {
			// 読み込みを待つ
			if (loadJsons != null && loadJsons.isLoaded()) {
				// Stopping the coroutine first keeps a second run from overlapping the first.
				StopCoroutine("createBannerAll");
				StartCoroutine("createBannerAll");
				// 初期化が終わった
				bannerInit = true;
			}
		}
		// バナーがあって回転する必要がある場合
		else if (bannerIndex >= 0 && bannerCount > 1 && bannerUpdate) {
			// With three banners the index goes 0, 1, 2, 0, advancing each time the timer passes 4
			// seconds.
			bannerTimer += Time.deltaTime;
			// 指定した時間が流れたら表示を切り替える
			if (bannerTimer > 4.0f) {
				// 表示するインデックスを変更
				bannerIndex = (bannerIndex + 1) % bannerCount;
				// タイマー初期化
				bannerTimer = 0.0f;
				dispBanner();
			}
		}

		// 戻るボタン無効
		// 【0008315】エスケープキーを押している間にシーンが切り替わるケースがまれにあり、そのフレームで再度エスケープキーを押すと起こり得る致命的な問題を回避
		if(!EscKeyController.pressEscKey)
		{
			if (Application.platform == RuntimePlatform.Android)
			{	//  Androidの場合
				if (Input.GetKeyDown(KeyCode.Escape))
				{
                    // While loading, escape is ignored and the pressed flag is left unset.
                    if(LoadBase.isLoading() == true) return;
					// Blocks this handler until pressEscKey is cleared again.
					EscKeyController.pressEscKey = true;
					GameObject popup_window = GameObject.Find("popup_window");
					GameObject field_id = GameObject.Find("field_id");
					// An open popup swallows the key, a field_id object goes back through
					// APEvent_Takeover, and otherwise the quit confirmation opens.
					if(popup_window != null)
					{
					}
					else if(field_id != null)
					{
						field_id.GetComponent<APEvent_Takeover>().Event_Select_Back();
					}
					else
					{
						ExitDialog();
					}
				}
			}
			else
			{	//  Android以外の場合
				// Same handling as the Android branch, but the key is matched by name.
				if (Input.GetKeyDown("escape"))
				{
                    if(LoadBase.isLoading() == true) return;
					EscKeyController.pressEscKey = true;
					GameObject popup_window = GameObject.Find("popup_window");
					GameObject field_id = GameObject.Find("field_id");
					if(popup_window != null)
					{
					}
					else if(field_id != null)
					{
						field_id.GetComponent<APEvent_Takeover>().Event_Select_Back();
					}
					else
					{
						ExitDialog();
					}
				}
			}
		}
		EscKeyController.ReleaseCheck();
	}
	// 破棄処理
	protected override void destroyControll() {
		// インスタンスを消去
		instance = null;
	}

	private void ExitDialog()
	{
		// The first choice quits the application, and the second only closes the dialog.
		DialogController.setActive(Messages.get(BackGroundFrame.getInstance().transform,"GameEndCheck").Split(','),
		delegate()
		{
			DialogController.setActive(false);
			UnityEngine.Application.Quit();
		},
		delegate()
		{
			DialogController.setActive(false);
		});
	}
}
