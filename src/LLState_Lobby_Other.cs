/*
 * The lobby's Other menu and the behaviours on its pages: ID issue and result, the unissued-ID
 * notice, inquiry, name change, serial-code list and serial input. LLState_Lobby_Other keeps a
 * fixed set of page sub-states, and changeSubState loads, shows, hides or unloads them by type.
 * Each page behaviour gives its back target through backState, and returning the menu type closes
 * every page. Server requests are queued with QueboxCollection: a predicate reports when the
 * request has loaded, then DispResult maps the status code to a message line. Message texts come
 * from Messages.get as one comma-separated string and are picked by position after Split(',').
 */
using UnityEngine;
using System;

using System.Collections.Generic;



/// <summary>
/// The Other menu's lobby state. Its pages (settings, help, ID issue, serial code, ...) are
/// sub-states loaded the first time they are chosen; the menu stays shown under them.
/// </summary>
public class LLState_Lobby_Other : LLState_Lobby_Base<Lobby_Other>
{
	/// <summary>
	/// Each page is created once here and reused. changeSubState matches these entries by exact
	/// runtime type, and every type in this array is distinct, so a type picks at most one entry.
	/// </summary>
	private ILocationLoaderOnState[] states = new ILocationLoaderOnState[]{
		new LLState_Lobby_OtherSettings(),
		new LLState_Lobby_OtherHelp(),
		new LLState_Lobby_OtherFaq(),
		new LLState_Lobby_OtherCredit(),
		new LLState_Lobby_OtherFund(),
		new LLState_Lobby_OtherSpecific(),
		new LLState_Lobby_OtherUserAgreement(),
		new LLState_Lobby_OtherInquiry(),
		new LLState_Lobby_OtherNameModify(),
		new LLState_Lobby_OtherSerial(),
		new LLState_Lobby_OtherSerialInput(),
		new LLState_Lobby_OtherSocial(),
		new LLState_Lobby_OtherTwitter(),
		new LLState_Lobby_OtherIdIssued(),
		new LLState_Lobby_OtherIdUnissued(),
		new LLState_Lobby_OtherIdResult(),
		new LLState_Lobby_OtherAdvList(),
		new LLState_Lobby_OtherAdvSubList(),
		new LLState_Lobby_OtherFriendInput(),
		new LLState_Lobby_OtherFriendInvite(),
		new LLState_Lobby_MonsterZukan(),
	};

	/// <summary>
	/// Set by changeSubState to the chosen type when it is in states. It stays null when no entry
	/// matches, for example when the chosen type is LLState_Lobby_Other, which closes all pages.
	/// </summary>
	public Type currentLobbyState{get;set;}

	public LLState_Lobby_Other(bool startup_setactive = false) : base(startup_setactive){}

	public override ILocationLoaderOnState[] subStateArray(){
		return states;
	}

	/// <summary>
	/// Shows page t (loading it first if needed), hides the other shown pages and unloads the
	/// hidden ones; t = LLState_Lobby_Other closes every page.
	/// </summary>
	public override void changeSubState(Type t){
		// Reset first, so a type that matches no entry leaves it null.
		currentLobbyState = null;
		foreach(var state in states){
			// A null instance means the page has not been loaded into the frame yet. A matching
			// unloaded page is handed to BackGroundFrame.additive_state instead of being activated
			// here. Unloaded pages that do not match are left alone.
			if(LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(state.GetType()) == null){
				if(state.GetType() == t){
					currentLobbyState = t;
					BackGroundFrame.additive_state = state;
				}
			}else if(state.GetType() == t){
				// The chosen page is already loaded, so it is shown again through callActive.
				currentLobbyState = t;
				state.callActive();
			}else if(!state.isActive()){
				LocationEntityBase<BackGroundFrame>.RemoveLocation(state);
			}else{
				state.callNonActive();
			}
		}
	}

	public override void callActive(){
		// Clears any back press recorded earlier, so showing the menu again does not act on a
		// stale key.
		onBackKey = false;
		base.callActive();
	}

	/// <summary>
	/// This only raises onBackKey. A behaviour polls the flag and clears it when it handles the
	/// press.
	/// </summary>
	public override void OnBackButton(){
		// Only the shown menu takes the key, and only while none of its pages is shown.
		if(isActive() && !Array.Exists(states, c => c.isActive())){
			onBackKey = true;
		}
	}
}

/// <summary>
/// The page that shows the issued ID. Each of its labelled children carries this component, and
/// Start on each child captures that child's label into the static fields. The statics let the
/// instance that handles a reissue refresh labels held by its sibling objects.
/// </summary>
class APEvent_Lobby_OtherIdIssued : APEvent_Lobby_ChildBase
{
	private static UILabel m_label_limit = null;
	private static UILabel m_label_uid = null;
	private static UILabel m_label_password = null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public APEvent_Lobby_OtherIdIssued()
	{
	}

	/// <summary>
	/// 提供クラス決定
	/// </summary>
	/// <returns></returns>
	protected override Type backState()
	{
		// Plays the cancel sound and returns the menu type, which changeSubState treats as closing
		// every page.
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return (typeof(LLState_Lobby_Other));
	}

	/// <summary>
	/// ふれあいIDコピー選択イベント
	/// </summary>
	private void Event_Select_Copy()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// The uid and code are formatted into one message and split on commas. [0] is copied to
		// the clipboard, [1] and [2] are the dialog lines, and [3] is the button text. A comma
		// inside a formatted value would shift these positions.
		string[] contentBody = Messages.get(Lobby_Other.getInstance().transform, new object[] {
			APEvent_Lobby_Other.id_issue.uid,
			APEvent_Lobby_Other.id_issue.code,
		}).Split(',');

		AndroidTools.SetClipBoard(contentBody[0]);

		Dictionary<DialogController.selector, DialogController.Customize> customize
		= new Dictionary<DialogController.selector, DialogController.Customize>()
		{
			{DialogController.selector.submit,new DialogController.Customize() {
				text = contentBody[3],
				action = delegate(){
				DialogController.setActive(false);
			}
			}
			}
		}; ;

		// The dialog has only a submit button, and it just closes the dialog.
		DialogController.setActive(
				new string[] { contentBody[1], contentBody[2] },
				customize
			);
	}

	/// <summary>
	/// ふれあいIDの送信イベント
	/// </summary>
	private void Event_Select_Mail()
	{
		// The expiration is formatted with "M月d日HH:mm", for example 3月5日09:07. The split result
		// gives the subject, body and link in positions 0 to 2.
		object[] txt = {
			SocialMail.linefeed,
			APEvent_Lobby_Other.id_issue.uid,
			APEvent_Lobby_Other.id_issue.code,
			APEvent_Lobby_Other.id_issue.expiration.GetJstTime().ToString("M月d日HH:mm")
		};
		string[] contentBody = Messages.get(Lobby_Other.getInstance().transform, txt).Split(',');
		string subject = contentBody[0];
		string body = contentBody[1];
		string linkUrl = contentBody[2];

		SocialMail.Send(subject, body, linkUrl);
	}

	/// <summary>
	/// ふれあいIDの再発行イベント
	/// </summary>
	private void Event_Select_Id_Issue()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// Runs only after the reissue save completes. It refreshes this page's labels, then the
		// result page's static labels (a no-op if that page has not started yet), and only then
		// switches to the result page.
		Action action = () => { SetData(); APEvent_Lobby_OtherIdResult.SetData(); changeState(typeof(LLState_Lobby_OtherIdResult)); };
		APEvent_Lobby_Other.SaveIdIssue_Save(action);
	}

	/// <summary>
	/// Every child carrying this component runs Start, and its object name decides which static
	/// label it fills. A reload overwrites the labels captured by the previous load.
	/// </summary>
	private void Start()
	{
		// ふれあいID発行.
		if (this.name.Equals("Label_limit"))
		{
			m_label_limit = gameObject.GetComponentInChildren<UILabel>();

			m_label_limit.text = SetLimitDate();
		}

		if (this.name.Equals("Label_id"))
		{
			m_label_uid = gameObject.GetComponentInChildren<UILabel>();

			m_label_uid.text = SetUid();
		}

		if (this.name.Equals("Label_password"))
		{
			m_label_password = gameObject.GetComponentInChildren<UILabel>();

			m_label_password.text = SetPassword();
		}
	}


	/// <summary>
	/// Dereferences all three static labels, so each named child must have run Start before a
	/// reissue.
	/// </summary>
	private void SetData()
	{
		m_label_uid.text = SetUid();
		m_label_password.text = SetPassword();
		m_label_limit.text = SetLimitDate();
	}

	/// <summary>
	/// Shared with the result page, so both pages show the expiration in the same format.
	/// </summary>
	public static string SetLimitDate()
	{
		return Messages.get(Lobby_Other.getInstance().transform, new object[] {
			APEvent_Lobby_Other.id_issue.expiration.GetJstTime().ToString("M月d日HH:mm")
		});
	}

	/// <summary>
	/// Both getters read the current id_issue, so they return new values after a reissue has
	/// replaced them.
	/// </summary>
	public static string SetUid()
	{
		return (APEvent_Lobby_Other.id_issue.uid);
	}

	public static string SetPassword()
	{
		return (APEvent_Lobby_Other.id_issue.code);
	}
}

/// <summary>
/// Mirrors the issued-ID page, and also polls the back key of its own sub-state each frame.
/// </summary>
class APEvent_Lobby_OtherIdResult : APEvent_Lobby_ChildBase
{
	LLState_Lobby_OtherIdResult lobbyclass;

	private static UILabel m_label_limit = null;
	private static UILabel m_label_uid = null;
	private static UILabel m_label_password = null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public APEvent_Lobby_OtherIdResult()
	{
	}

	/// <summary>
	/// 提供クラス決定
	/// </summary>
	/// <returns></returns>
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return (typeof(LLState_Lobby_Other));
	}

	/// <summary>
	/// ふれあいIDコピー選択イベント
	/// </summary>
	private void Event_Select_Copy()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		string[] contentBody = Messages.get(Lobby_Other.getInstance().transform, new object[] {
			APEvent_Lobby_Other.id_issue.uid,
			APEvent_Lobby_Other.id_issue.code,
		}).Split(',');

		AndroidTools.SetClipBoard(contentBody[0]);

		Dictionary<DialogController.selector, DialogController.Customize> customize
		= new Dictionary<DialogController.selector, DialogController.Customize>()
		{
			{DialogController.selector.submit,new DialogController.Customize() {
				text = contentBody[3],
				action = delegate(){
				DialogController.setActive(false);
			}
			}
			}
		}; ;

		DialogController.setActive(
				new string[] { contentBody[1], contentBody[2] },
				customize
			);
	}

	/// <summary>
	/// ふれあいIDの送信イベント
	/// </summary>
	private void Event_Select_Mail()
	{
		object[] txt = {
			SocialMail.linefeed,
			APEvent_Lobby_Other.id_issue.uid,
			APEvent_Lobby_Other.id_issue.code,
			APEvent_Lobby_Other.id_issue.expiration.GetJstTime().ToString("M月d日HH:mm")
		};
		string[] contentBody = Messages.get(Lobby_Other.getInstance().transform, txt).Split(',');
		string subject = contentBody[0];
		string body = contentBody[1];
		string linkUrl = contentBody[2];

		SocialMail.Send(subject, body, linkUrl);
	}

	/// <summary>
	/// ふれあいIDの再発行イベント
	/// </summary>
	private void Event_Select_Id_Issue()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// Refreshes the labels, then changes to this same result type. changeSubState then calls
		// callActive on the already loaded page.
		Action action = () => { SetData(); changeState(typeof(LLState_Lobby_OtherIdResult)); };
		APEvent_Lobby_Other.SaveIdIssue_Save(action);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{
		// 日時ラベル
		if (this.name.Equals("Label_limit"))
		{
			m_label_limit = gameObject.GetComponentInChildren<UILabel>();

			m_label_limit.text = APEvent_Lobby_OtherIdIssued.SetLimitDate();
		}

		// ふれあいIDラベル
		if (this.name.Equals("Label_id"))
		{
			m_label_uid = gameObject.GetComponentInChildren<UILabel>();

			m_label_uid.text = APEvent_Lobby_OtherIdIssued.SetUid();
		}

		// パスワードラベル
		if (this.name.Equals("Label_password"))
		{
			m_label_password = gameObject.GetComponentInChildren<UILabel>();

			m_label_password.text = APEvent_Lobby_OtherIdIssued.SetPassword();
		}

		// Update dereferences this reference every frame, so it must be loaded before Update runs.
		lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_OtherIdResult>();
	}


	void Update()
	{
		// Every child carrying this component polls the same flag. The first one to run clears it,
		// so the press is handled once. SendMessage calls Event_Select_Back on every component of
		// that one GameObject.
		if (lobbyclass.onBackKey)
		{
			lobbyclass.onBackKey = false;
			SendMessage("Event_Select_Back");
		}
	}

	public static void SetData()
	{
		// Returns quietly when the result page's labels have not been captured yet, for example
		// when the issued-ID page calls this before the result page has loaded.
		if ((m_label_limit == null) || (m_label_uid == null) || (m_label_password == null))
		{
			return;
		}
		m_label_limit.text = APEvent_Lobby_OtherIdIssued.SetLimitDate();
		m_label_uid.text = APEvent_Lobby_OtherIdIssued.SetUid();
		m_label_password.text = APEvent_Lobby_OtherIdIssued.SetPassword();
	}
}

/// <summary>
/// The page shown when no ID has been issued. Issuing goes through a confirmation dialog.
/// </summary>
class APEvent_Lobby_OtherIdUnissued : APEvent_Lobby_ChildBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public APEvent_Lobby_OtherIdUnissued()
	{
	}

	/// <summary>
	/// 提供クラス決定
	/// </summary>
	/// <returns></returns>
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return (typeof(LLState_Lobby_Other));
	}

	/// <summary>
	/// ふれあいID再発行イベント
	/// </summary>
	private void Event_Select_Id_Issued()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// The first action closes the dialog and starts the issue save, and the second action only
		// closes the dialog.
		DialogController.setActive(Messages.get(Lobby_Other.getInstance().transform, new object[] { }).Split(','),
			() =>
			{
				DialogController.setActive(false);
				// The result page opens only from the save callback, so it reads the new id_issue.
				Action action = () => { changeState(typeof(LLState_Lobby_OtherIdResult)); };
				APEvent_Lobby_Other.SaveIdIssue_Save(action);
			}, () =>
			{
				DialogController.setActive(false);
			});
	}

	/// <summary>
	/// 初期化 
	/// メッセージをセットしている。
	/// </summary>
	private void Start()
	{
		//注意事項ラベル設定
		if (this.name.Equals("Label_notice"))
		{
			// Only the child named Label_notice gets the notice text. Other children ignore it.
			this.gameObject.GetComponentInChildren<UILabel>().text =
				Messages.get(Lobby_Other.getInstance().transform, new object[] { });
		}
	}

	void Update()
	{

	}
}

/// <summary>
/// The inquiry page copies a prepared inquiry text to the clipboard, and opens the inquiry site in
/// the device browser.
/// </summary>
class APEvent_Lobby_OtherInquiry : APEvent_Lobby_ChildBase
{
	public APEvent_Lobby_OtherInquiry()
	{
	}

	private void Event_Select_Copy()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		UserProfile user = ParameterUserProfile.OwnerProfile;
		// The arguments are the device's local time, the user's uid and the nickname, in the order
		// the message formats them.
		object[] txt = {	//引数
					// フォーマット化した現在日時.
					DateTime.Now.ToString("yyyy年M月d日HH時mm分ss秒"),
					user.userUidD12,
					user.nickname
				};

		// The body and the dialog texts come from two message keys formatted with the same
		// arguments. The dialog array gives the title [0], body [1] and button [2].
		string contentBody = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "APEvent_Inquiry.Event_Select_Copy", txt);// 本文

		AndroidTools.SetClipBoard(contentBody);

		string[] result = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "APEvent_Inquiry.Event_Select_Copy_Button", txt).Split(',');

		// yesnoダイアログかOKダイアログ
		Dictionary<DialogController.selector, DialogController.Customize> customize
		= new Dictionary<DialogController.selector, DialogController.Customize>()
		{
			{DialogController.selector.submit,new DialogController.Customize() {
				text = result[2],
				action = delegate(){
				DialogController.setActive(false);
			}
			}
			}
		};

		// ダイアログ表示
		DialogController.setActive(new string[] { result[0], result[1] }, customize);
	}

	private void Event_Select_URL()
	{
		// お問い合わせURL
		string msg = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "APEvent_Inquiry.URL", new object[] { });

		// タップ音
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		// 外部URLサイト起動
		Application.OpenURL(msg);
	}

	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return (typeof(LLState_Lobby_Other));
	}

	private void Start()
	{
		// 注意事項設定
		var transform = this.transform.FindChild("scroll_view/Label_notice");
		if (transform != null)
		{
			string msg = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "APEvent_Inquiry.Start", new object[] { });

			transform.GetComponent<UILabel>().text = msg;
		}

		// ふれあいID
		transform = this.transform.FindChild("field_id/Label_id");
		if (transform != null)
		{
			UserProfile user = ParameterUserProfile.OwnerProfile;

			transform.GetComponent<UILabel>().text = user.userUidD12;
		}
	}

	void Update()
	{

	}
}

/// <summary>
/// A page behaviour that only defines the back target.
/// </summary>
class APEvent_Lobby_OtherName : APEvent_Lobby_ChildBase
{
	public APEvent_Lobby_OtherName()
	{
	}

	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return (typeof(LLState_Lobby_Other));
	}
}

/// <summary>
/// The name-change page. m_input holds the typed name. m_label is the home screen's name label,
/// updated on success so the home screen matches the new name.
/// </summary>
class APEvent_Lobby_OtherNameModify : APEvent_Lobby_ChildBase
{
	private static UIInput m_input = null;
	private static UILabel m_label = null;

	// ホーム→おり「ユーザー名変更」遷移時にnameテーブルで置き換えられなかったものを置き換える
	// Label:　「ユーザー名」
	// Text ： 「この名前は%sです」
	private static readonly string USERNAME_OBJECT_NAME = "LobbyHomeLayerNonCamera/Panel/UI_layout_home/name_text/title_Label";

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{
		if (this.name.Equals("field_name"))
		{
			m_input = gameObject.GetComponentInChildren<UIInput>();
			// With no client-side limit, names that are too long are left to the server's status
			// code 121003 in DispResult.
			m_input.characterLimit = 0; // 0は文字数無制限

			var parameterUserName = Lobby_Home.getInstance().gameObject.transform.FindChild(USERNAME_OBJECT_NAME);
			if (parameterUserName != null)
			{
				m_label = parameterUserName.GetComponent<UILabel>();
				Debug.Log("*************************** m_label {0}", m_label.name);
			}
		}
	}

	/// <summary>
	/// 提供クラス決定
	/// </summary>
	/// <returns></returns>
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return (typeof(LLState_Lobby_Other));
	}

	/// <summary>
	/// ユーザー名変更イベント
	/// </summary>
	private void Event_Name_Modify()
	{
		UserProfile user = ParameterUserProfile.OwnerProfile;

		string label_oldName = user.nickname;			// 変更前名称
		string label_name = m_input.value;	// 変更後名称

		object[] txt = {	//引数
			label_oldName,
			label_name,// ユーザ名.
		};

		// Positions used: [0] title, [1] confirm body, [2] and [3] yes/no, [4] unchanged-name
		// body, [5] empty-name body, [6] OK button. For example, empty input gives i = 5 with the
		// button text from [6].
		string[] contentBody = Messages.get(Lobby_Other.getInstance().transform, txt).Split(',');// 本文

		// yesnoダイアログかOKダイアログ
		Dictionary<DialogController.selector, DialogController.Customize> customize;
		int i = 1;
		// 名前文字列が空だった場合
		if (string.IsNullOrEmpty(m_input.value))
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			customize = new Dictionary<DialogController.selector, DialogController.Customize>() {{
				DialogController.selector.submit,new DialogController.Customize() {
					text = contentBody[6],
					action = delegate(){
						DialogController.setActive(false);
					}
				}
			}};
			i = 5;
		}
		// 名前文字列が変更前と同じだった場合
		else if (label_oldName.Equals(label_name))
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			customize = new Dictionary<DialogController.selector, DialogController.Customize>() {{
				DialogController.selector.submit,new DialogController.Customize() {
					text = contentBody[6],
					action = delegate(){
						DialogController.setActive(false);
					}
				}
			}};
			i = 4;
		}
		else
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			customize = new Dictionary<DialogController.selector, DialogController.Customize>() {
			{
				DialogController.selector.yes,new DialogController.Customize() {
					text = contentBody[2],
					action = delegate() {
						// The request starts before the dialog closes. Its result then opens a new
						// dialog through DispResult.
						ChangeNickName(label_name);
						DialogController.setActive(false);
					}
				}
			},
			{
				DialogController.selector.no,new DialogController.Customize() {
					text = contentBody[3],
					action = delegate() {
						DialogController.setActive(false);
					}
				}
			}};
		}

		// ダイアログ表示
		DialogController.setActive(contentBody[0], contentBody[i], customize);
	}

	/// <summary>
	/// ニックネーム変更API呼出し
	/// </summary>
	private void ChangeNickName(string nickname)
	{

		// The loader is attached to this object and gets its nickname right after AddComponent.
		LoadJsons_ChangeNickName loadChangeNickName = this.gameObject.AddComponent<LoadJsons_ChangeNickName>();
		loadChangeNickName.nickname = nickname;

		Action callback = delegate()
		{
			DispResult(loadChangeNickName.data_status);
		};


		// The queue gets a name, a predicate that reports when the request has loaded, and a
		// callback that reads data_status for the result dialog.
		QueboxCollection.createQueboxAndAddQue(
			"ChangeNickName",
			delegate()
			{
				return loadChangeNickName.isLoaded();
			},
			callback);
	}

	/// <summary>
	/// 通信結果に応じてダイアログを表示
	/// </summary>
	/// <param name="result">通信結果コード</param>
	private void DispResult(int result)
	{
		// Maps the status to a body line, with [0] as title and [2] as button in every case. For
		// example, 121006 gives index 8, and any unknown code gives 9.
		int index;

		// 通信結果に応じて分岐
		switch (result)
		{
			// 成功
			case 0:
				index = 1;
				break;
			// 日本語以外
			case 121004:
				index = 3;
				break;
			// NG語
			case 121001:
				index = 4;
				break;
			// 絵文字
			case 121005:
				index = 5;
				break;
			//許可されていない文字
			case 121002:
				index = 6;
				break;
			// 最大文字数以上
			case 121003:
				index = 7;
				break;
			// 名前変更が既に1回行われている場合
			case 121006:
				index = 8;
				break;
			// それ以外
			default:
				index = 9;
				break;
		}
		string[] contentBody = Messages.get(Lobby_Other.getInstance().transform,
			new object[] { }).Split(',');

		Dictionary<DialogController.selector, DialogController.Customize> customize
		= new Dictionary<DialogController.selector, DialogController.Customize>()
		{
			{DialogController.selector.submit,new DialogController.Customize() {
				text = contentBody[2],
				action= delegate(){
					// 通信成功したら、クライアント内のユーザー情報も更新
					if (result == 0) {
						// Runs only when status 0 is acknowledged with OK. The name is taken from
						// the API result rather than from the typed text, saved to the profile,
						// shown on the home label if it was found, and passed to TitleControl.
						ChangeNickName changeNickNameAPI = LoadJsons_ChangeNickName.getChangeNickNameResult();
						ParameterUserProfile.OwnerProfile.nickname = changeNickNameAPI.nickname;
                        if (m_label != null) m_label.text = changeNickNameAPI.nickname;
                        TitleControl.UpDateUserProfile(ParameterUserProfile.OwnerProfile);
					}
					DialogController.setActive(false);
				}
			}
		
			}
				};

		DialogController.setActive(contentBody[0], contentBody[index], customize);
	}
}

/// <summary>
/// The serial page has two modes on one layout: the campaign list, and the history of entered
/// codes.
/// </summary>
class APEvent_Lobby_OtherSerial : APEvent_Lobby_ChildBase
{
	/// <summary>
	/// Static and set to true when history is shown. backState reads it to decide whether back
	/// restores the list or leaves the page.
	/// </summary>
	public static bool mserialmode = false;
	GameObject UI_layout_other_serialcode;
	private LoadJsons_LobbyOtherSerialHistory loadJsons;

	public APEvent_Lobby_OtherSerial()
	{
	}

	/// <summary>
	/// ModeをChangeする作業
	/// ボタン一覧とシリアル枠を非表示にする
	/// シリアル入力履歴に移る直が切り替え
	/// </summary>
	public void SerialSwitchMode()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		mserialmode = true;
		UI_layout_other_serialcode = GameObject.Find("UI_layout_other_serialcode");
		GameObject btn_list = UI_layout_other_serialcode.transform.Find("btn_list").gameObject;
		btn_list.SetActive(false);

		GameObject title_name = UI_layout_other_serialcode.transform.Find("title/title_name").gameObject;
		title_name.GetComponent<UILabel>().text = "シリアル入力履歴";

		for (int i = 0; i < ISettingGetter<JsonData_LobbyOtherSerial, LobbyOtherSerial>.GetAll().Count; i++)
		{

			// Campaign rows are named by 1-based position, so i = 0 looks up "1".
			Transform serialbox = UI_layout_other_serialcode.transform.Find(string.Format("scroll_view/grid/{0}", i + 1));
			if (serialbox != null)
			{
				serialbox.gameObject.SetActive(false);
			}
		}

		// Destroys the previous loader so only one onFinish callback is pending.
		if (loadJsons != null)
		{
			GameObject.Destroy(loadJsons);
			loadJsons = null;
		}

		loadJsons = UI_layout_other_serialcode.AddComponent<LoadJsons_LobbyOtherSerialHistory>();
		loadJsons.onFinish = getSerialHistory;
	}

	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		if (mserialmode)
		{
			UI_layout_other_serialcode = GameObject.Find("UI_layout_other_serialcode");
			GameObject btn_list = UI_layout_other_serialcode.transform.Find("btn_list").gameObject;
			btn_list.SetActive(true);

			// Shows the same rows 1..N again, where N is the campaign count.
			for (int i = 1; i <= (ISettingGetter<JsonData_LobbyOtherSerial, LobbyOtherSerial>.GetAll().Count); i++)
			{
				GameObject serialbox = UI_layout_other_serialcode.transform.Find("scroll_view/grid/" + i.ToString()).gameObject;
				serialbox.SetActive(true);
			}
			// The history's rows (getSerialHistory) go.
			foreach (Transform row in UI_layout_other_serialcode.transform.Find("scroll_view/grid"))
			{
				// Removes the rows named history1, history2 and so on that getSerialHistory
				// created. Destroy takes effect at the end of the frame.
				if (row.name.StartsWith("history"))
				{
					GameObject.Destroy(row.gameObject);
				}
			}

			GameObject title_name = UI_layout_other_serialcode.transform.Find("title/title_name").gameObject;
			title_name.GetComponent<UILabel>().text = "シリアルコード";
			// Returning the serial page's own type keeps this page open in list mode.
			return (typeof(LLState_Lobby_OtherSerial));
		}
		return (typeof(LLState_Lobby_Other));
	}

	private void Event_Select_SerialInput()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		Dictionary<string, LobbyOtherSerial> dic = ISettingGetter<JsonData_LobbyOtherSerial, LobbyOtherSerial>.GetAll();

		LobbyOtherSerial serialcode = null;
		foreach (KeyValuePair<string, LobbyOtherSerial> value in dic)
		{
			// Each campaign button is named by its cpId. If several campaigns match, the last one
			// in the dictionary wins.
			if (value.Value.cpId == this.name)
			{
				serialcode = value.Value;
			}
		}
		Debug.Log("================================ Event_Select_SerialInput : name={0}", name);

		//dialog
		if (serialcode == null)
		{
			// With no matching campaign, the dialog uses [0] as title, [3] as body and [2] as
			// button.
			string[] contentBody2 = Messages.get(Lobby_Other.getInstance().transform, new object[] { }).Split(',');

			Dictionary<DialogController.selector, DialogController.Customize> customize
			= new Dictionary<DialogController.selector, DialogController.Customize>()
			{
				{DialogController.selector.submit,new DialogController.Customize() {
					text = contentBody2[2],
					action = delegate(){
					DialogController.setActive(false);
					}
				}
				}
			};

			DialogController.setActive(contentBody2[0], contentBody2[3], customize);
			return;
		}

		LobbyOtherSerial ser = (LobbyOtherSerial)serialcode;

		// Remaining time is measured against the profile's NowDateTime. For example, an end at
		// 10:00 checked at 10:05 gives -300 seconds, so the campaign counts as ended and its
		// button object is destroyed on OK.
		TimeSpan ts = (ser.endDate - ParameterUserProfile.OwnerProfile.NowDateTime);

		//dialog
		if (ts.TotalSeconds < 0)
		{
			string[] contentBody1 = Messages.get(Lobby_Other.getInstance().transform, new object[] { }).Split(',');

			Dictionary<DialogController.selector, DialogController.Customize> customize = new Dictionary<DialogController.selector, DialogController.Customize>()
						{
							{DialogController.selector.submit,new DialogController.Customize() {
							text = contentBody1[2],
							action = delegate(){
							DialogController.setActive(false);

							GameObject.Destroy(this.gameObject);
							}
						}
						}
					};

			DialogController.setActive(contentBody1[0], contentBody1[1], customize);
		}
		else
		{
			// The campaign id and end date are left on the Lobby_OtherSerial singleton, and the
			// input page reads them in Start and when sending.
			Lobby_OtherSerial.getInstance().cp_id = Int32.Parse(ser.cpId);
			Lobby_OtherSerial.getInstance().limit_date_string = ser.endDate;
			changeState(typeof(LLState_Lobby_OtherSerialInput));
		}
	}

	//===================================================================================
	// シリアル入力履歴
	// シリアルコード_hide
	//===================================================================================
	private void getSerialHistory(Dictionary<string, LobbyOtherSerialHistory> dic)
	{
		// One row per code entered, made from the list's item as the campaigns are: the code and the date it was entered.
		GameObject item = UI_layout_other_serialcode.transform.Find("scroll_view/grid/item").gameObject;
		int i = 0;
		foreach (LobbyOtherSerialHistory history in dic.Values)
		{
			// The pre-increment names rows history1, history2 and so on, matching the "history"
			// prefix that backState removes.
			GameObject row = FactoryPrefab.Create(item, "history" + (++i));
			row.transform.Find("btn").gameObject.SetActive(false);
			row.transform.Find("Label_name").GetComponent<UILabel>().text = history.code;
			row.transform.Find("Label_limit").GetComponent<UILabel>().text = VALVORIAOtherSerial.ChangeFormat(history.createDate);
		}
		// Asks the grid to lay out the new rows.
		UI_layout_other_serialcode.GetComponentInChildren<UIGrid>().repositionNow = true;
	}


}


/// <summary>
/// The code-entry page. input_code is the label of the child named field_serial, and it is shared
/// with the instance that handles the input event.
/// </summary>
class APEvent_Lobby_OtherSerialInput : APEvent_Lobby_ChildBase
{
	private static UILabel input_code = null;
	LLState_Lobby_OtherSerialInput lobbyclass;

	private void Start()
	{
		// 入力欄
		if (this.name.Equals("field_serial"))
		{
			input_code = gameObject.GetComponentInChildren<UILabel>();
		}

		// 有効期限
		if (this.name.Equals("Label_limit"))
		{
			UILabel label = gameObject.GetComponentInChildren<UILabel>();
			// Shows the end date stored by the serial page before it changed state.
			label.text = VALVORIAOtherSerial.ChangeFormat(Lobby_OtherSerial.getInstance().limit_date_string);
		}

		// タイトル
		if (this.name.Equals("Label_title"))
		{
			UILabel label = gameObject.GetComponentInChildren<UILabel>();
			label.text = Messages.get(Lobby_Other.getInstance().transform, "APEvent_Lobby_OtherSerialInput.Title", new object[] { });
		}

		// 説明
		if (this.name.Equals("Label"))
		{
			UILabel label = gameObject.GetComponentInChildren<UILabel>();
			label.text = Messages.get(Lobby_Other.getInstance().transform, "APEvent_Lobby_OtherSerialInput.Infomation", new object[] { });
		}

		lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_OtherSerialInput>();
	}

	void Update()
	{
		// Same polling as the ID result page, but it calls Event_Select_Back directly on this
		// component.
		if (lobbyclass.onBackKey)
		{
			lobbyclass.onBackKey = false;
			Event_Select_Back();
		}
	}

	/// <summary>
	/// 提供クラス決定
	/// </summary>
	/// <returns></returns>
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		// Back leads to the serial list, not the Other menu.
		return (typeof(LLState_Lobby_OtherSerial));
	}

	private void Event_Select_Input()
	{
		// An empty code shows the dialog with [0] as title, [1] as body and [2] as button, and
		// sends nothing.
		if (!string.IsNullOrEmpty(input_code.text))
		{
			// シリアルコード入力
			InputSerialCode();
		}
		else
		{
			// dialog
			string[] contentBody2 = Messages.get(Lobby_Other.getInstance().transform, new object[] { }).Split(',');

			Dictionary<DialogController.selector, DialogController.Customize> customize
			= new Dictionary<DialogController.selector, DialogController.Customize>()
			{
				{DialogController.selector.submit,new DialogController.Customize() {
					text = contentBody2[2],
					action = delegate(){
						DialogController.setActive(false);
					}
				}
				}
			};

			DialogController.setActive(contentBody2[0], contentBody2[1], customize);
		}
	}

	private void InputSerialCode()
	{
		// A separate object hosts the loader and is destroyed in the callback after the result
		// dialog is shown.
		GameObject input = new GameObject();
		LoadJsons_SerialCode loadSerial = input.AddComponent<LoadJsons_SerialCode>();
		loadSerial.cp_id = Lobby_OtherSerial.getInstance().cp_id;
		loadSerial.code = input_code.text;

		Action callback = () => {
			DispResult(loadSerial.data_status);
			GameObject.Destroy(input);
		};

		QueboxCollection.createQueboxAndAddQue("Event_Select_Input", () => loadSerial.isLoaded(), () => callback());
	}

	/// <summary>
	/// For example, 250003 gives index 4, and any unknown code gives 8. Every case uses [0] as
	/// title and [2] as button.
	/// </summary>
	private void DispResult(int result)
	{
		int index;

		// 通信結果に応じて分岐
		switch (result)
		{
			// 成功
			case 0:
				index = 1;
				break;
			// 不正な応募コード
			case 250005:
				index = 3;
				break;
			// 応募済み
			case 250003:
				index = 4;
				break;
			// 重複応募
			case 250001:
				index = 5;
				break;
			// 開始前
			case 250002:
				index = 6;
				break;
			// 終了済み
			case 250004:
				index = 7;
				break;
			// それ以外
			default:
				index = 8;
				break;
		}
		string[] contentBody = Messages.get(Lobby_Other.getInstance().transform,
			new object[] { }).Split(',');

		Dictionary<DialogController.selector, DialogController.Customize> customize
		= new Dictionary<DialogController.selector, DialogController.Customize>()
		{
			{DialogController.selector.submit,new DialogController.Customize() {
				text = contentBody[2],
				action= delegate(){
					DialogController.setActive(false);
					// On success, acknowledging leaves the input page by the same path as the back
					// key.
					if (result == 0) {
						Event_Select_Back();
					}
				}
			}
		
			}
				};

		DialogController.setActive(contentBody[0], contentBody[index], customize);
	}

}
