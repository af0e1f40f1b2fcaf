/*
 * Runs the name-entry part of the lobby tutorial as a per-frame state machine on the static
 * instance set in Awake. Update waits for the sibling LobbyTutorialWindow and the layout from
 * InitSetting, steps through tap-to-advance texts, and stops at INPUT. PushOKButton sends the name
 * through ChangeNickName, whose queued callback passes the status to DispResult: accepted names
 * switch the popup to yes/no, and other statuses show an error dialog. Yes moves on to the closing
 * texts and, at END, InitGame queues game-data loading and starts GachaTutorial; No restores name
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecideNameDialogController : MonoBehaviour
{

	/// <summary>
	/// Recorded through Account.SetDecideCharID once the data queued by InitGame has loaded.
	/// </summary>
	private const int INVENTORY_ID = 254;

	public enum InitID
	{
		InventoryID = INVENTORY_ID
	}

	/// <summary>
	/// Update advances READY to INPUT and TEXT_03 to END; INPUT has no case there, so only
	/// PushYesButton moves it on to TEXT_03.
	/// </summary>
	private enum NameStep
	{
		READY,
		TEXT_01,
		TEXT_02,
		INPUT,
		TEXT_03,
		TEXT_04,
		END
	}
	NameStep step;

	private readonly string DEFAULT_NAME = string.Empty;

	LobbyTutorialWindow tutorial;

	/// <summary>
	/// Set only by InitSetting, which must run before the READY step can advance.
	/// </summary>
	GameObject nameObj;
	/// <summary>
	/// Stays false while the popup child is missing, so Update retries writing the title and note
	/// each frame.
	/// </summary>
	bool textSet;

	static DecideNameDialogController mInstance;


	public static DecideNameDialogController getInstance()
	{
		return mInstance;
	}


	void Awake()
	{
		mInstance = this;
		step = NameStep.READY;
		nameObj = null;
		tutorial = null;
		textSet = false;
	}

	void Start()
	{
		textSet = setInputWindowText();
	}


	void Update()
	{
		if( !textSet ){
			textSet = setInputWindowText();
		}

		// Until the sibling window exists, Update returns early and no step runs.
		if( tutorial == null ){
			Transform window = transform.parent.Find("LobbyTutorialWindow");
			if( !window){
				return;
			}
			tutorial = window.GetComponent<LobbyTutorialWindow>();
		}


		// Once the account step is GASHA, this object hides itself and GachaTutorial starts,
		// whatever the current name step is.
		if( Account.getTutorial.Step == (int)Account.eTutorialStep.GASHA && GachaTutorial.getInstance() != null ){
			mInstance.gameObject.SetActive( false );
			GachaTutorial.getInstance().StartGachaMenu( tutorial );
		}

		switch( step ){
			case NameStep.READY:
				// The name layout is shown together with the first text.
				if( tutorial.isReady()&& nameObj ){
					tutorial.setup();
					tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_NAME_01 , TutorialWindowController.eTutorialDrawStep.NONE , string.Empty );
					NGUITools.SetActive( nameObj , true );

					step = NameStep.TEXT_01;
				}
			break;

			case NameStep.TEXT_01:
				// Each accepted tap plays the accept sound and then either shows the next text or
				// closes the window.
				if( tutorial.tapTutorialWindow(0.5f) == true ){
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
					tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_NAME_02 , TutorialWindowController.eTutorialDrawStep.NONE , string.Empty );
					step = NameStep.TEXT_02;
				}
			break;

			case NameStep.TEXT_02:
				if( tutorial.tapTutorialWindow(0.5f) == true ){
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
					tutorial.endTutorialWindow();

					step = NameStep.INPUT;
				}
			break;

			case NameStep.TEXT_03:
				if( tutorial.tapTutorialWindow(0.5f) == true ){
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
					tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_NAME_04 , TutorialWindowController.eTutorialDrawStep.NONE , string.Empty );
					step = NameStep.TEXT_04;
				}
			break;

			case NameStep.TEXT_04:
				if( tutorial.tapTutorialWindow(0.5f) == true ){
					SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
					tutorial.endTutorialWindow();

					step = NameStep.END;
				}
			break;

			case NameStep.END:
				// Waits for the window to finish closing before hiding this object and
				// initialising.
				if( tutorial.isOutTutorialWindow() ){
					mInstance.gameObject.SetActive(false);
					InitGame();
				}
			break;
		}
	}

	/**
	 * 名前入力レイアウト初期化
	 */
	public void InitSetting()
	{
		// 文字数
		var label = mInstance.gameObject.transform.Find( "UI_layout_tutorial_name/popup_window/field_name/Label_name").GetComponent<UILabel>();
		// Both the label and the input start from DEFAULT_NAME.
		label.text = DEFAULT_NAME;

		var input = mInstance.gameObject.transform.Find( "UI_layout_tutorial_name/popup_window/field_name").GetComponent<UIInput>();
		input.value = DEFAULT_NAME;
		input.characterLimit = 0;

		// Kept hidden here; the READY step shows it.
		nameObj = mInstance.gameObject.transform.Find("UI_layout_tutorial_name").gameObject;
		NGUITools.SetActive(nameObj, false);
	}

	/**
	 * OKボタン応答
	 */
	public void PushOKButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		var input = mInstance.gameObject.transform.Find("UI_layout_tutorial_name/popup_window/field_name").GetComponent<UIInput>();
		// An empty name is never sent; it goes through DispResult as status 121001, which shows
		// message index 4.
		if ( string.IsNullOrEmpty(input.value) ){
			DispResult(121001);
			return;
		}
		ChangeNickName( input.value );
	}

	/**
	 * OKボタン応答 確認
	 */
	public void PushYesButton()
	{
		// Ignored outside INPUT, so a second tap after the first does nothing.
		if( step != NameStep.INPUT ){
			return;
		}

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// Uses the server's returned nickname when a result exists, otherwise the current profile
		// nickname.
		var getName = LoadJsons_ChangeNickName.getChangeNickNameResult();
		if( getName != null ){
			ParameterUserProfile.OwnerProfile.nickname = getName.nickname;
		}
		// The NGUI colour tag prefixes the name that is passed as the TEXT_NAME_03 argument.
		var nameTag = "[000000]" + ParameterUserProfile.OwnerProfile.nickname;
		tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_NAME_03 , TutorialWindowController.eTutorialDrawStep.NONE , nameTag );

		// Disabling the yes and no colliders stops the confirmation from being answered again.
		Transform popupWindow = base.transform.FindChild("UI_layout_tutorial_name/popup_window");
		if (popupWindow != null){
			var btn = popupWindow.Find("btn_ok2");
			if(btn){ btn.gameObject.GetComponent<BoxCollider>().enabled = false; }
			btn = popupWindow.Find("btn_no");
			if(btn){ btn.gameObject.GetComponent<BoxCollider>().enabled = false; }
		}

		step =  NameStep.TEXT_03;
	}

	/**
	 * NOボタン応答 確認
	 */
	public void PushNoButton()
	{
		if( step != NameStep.INPUT ){
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		var getName = LoadJsons_ChangeNickName.getChangeNickNameResult();
		if( getName != null ){
			ParameterUserProfile.OwnerProfile.nickname = getName.nickname;
		}

		// Step stays INPUT, so the player can enter and send another name.
		setInputWindow();
	}

    /// <summary>
    /// プレイヤーネーム変更 インターフェイス
    /// </summary>
    /// <param name="nickname"></param>
    private void ChangeNickName(string nickname)
    {
        // A new loader component is added for each request.
        var loader = gameObject.AddComponent<LoadJsons_ChangeNickName>();
        loader.nickname = nickname;
        loader.send_auto_suffix = 1;

        System.Func<bool> isLoaded = () => loader.isLoaded();
        // The queue entry pairs loader.isLoaded with a callback that passes data_status to
        // DispResult.
        System.Action callback = () => DispResult(loader.data_status);

        QueboxCollection.createQueboxAndAddQue("ChangeNickName", isLoaded, () => callback() );
    }

	void DispResult( int result )
	{
		// Maps a status to an index into the comma-split message string; for example, 121005
		// selects str[5] and an unlisted code selects str[9]. str[0] is the title and str[2] the
		// button text.
		int idx = 0;
		switch( result ){
			case 0:  idx = 1; break;
			case 121004: idx = 3; break;
			case 121001: idx = 4; break;
			case 121005: idx = 5; break;
			case 121002: idx = 6; break;
			case 121003: idx = 7; break;
			case 121006: idx = 8; break;
			default: idx = 9; break;
		}

		// Statuses 0 and 121002 both lead to the yes/no confirmation instead of a dialog, so
		// indexes 1 and 6 are never displayed.
		bool check = false;
		if( result == 0 ){
			var getName = LoadJsons_ChangeNickName.getChangeNickNameResult();
			Debug.Log("NickName : {0}====================================================", getName.nickname );
			check = true;
		}
		if( result == 121002 ){
			Debug.Log("NickName NoChanged : {0}====================================================", ParameterUserProfile.OwnerProfile.nickname );
			check = true;
		}

		if( check ){
			setYesNoWindow();
			return;
		}

		var str = Messages.get( LocationEntityBase<Tutorial>.getInstance().transform ).Split(new char[]{','} );
		// Submit only closes the dialog, leaving step at INPUT for another try.
		var actions = new Dictionary<DialogController.selector, DialogController.Customize>{
			{ DialogController.selector.submit , new DialogController.Customize { text = str[2] , action = ()=>{ DialogController.setActive(false); } } },
		};

		DialogController.setActive( str[0] , str[idx] , actions );
	}

	void setYesNoWindow()
	{
		// Without the popup, the confirmation is skipped and PushYesButton runs at once.
		Transform popupWindow = base.transform.FindChild("UI_layout_tutorial_name/popup_window");
		if (popupWindow == null){
			PushYesButton();
			return;
		}

		// Swaps the OK button for yes and no and locks the name field; setInputWindow reverses
		// each of these changes.
		Transform wk = popupWindow.Find("btn_ok");
		if(wk){ NGUITools.SetActive( wk.gameObject, false); }
		wk = popupWindow.Find("btn_ok2");
		if(wk){ NGUITools.SetActive( wk.gameObject, true); }
		wk = popupWindow.Find("btn_no");
		if(wk){ NGUITools.SetActive( wk.gameObject, true); }

		wk = popupWindow.Find("field_name");
		if(wk){ wk.GetComponent<UIInput>().enabled = false; wk.GetComponent<BoxCollider>().enabled = false; }


		var str = Messages.get( LocationEntityBase<Tutorial>.getInstance().transform ,"DecideNameDialogController.YesNo").Split(new char[]{','} );

		wk = popupWindow.Find("Label_title");
		if(wk){ wk.GetComponent<UILabel>().text = str[0]; }

		wk = popupWindow.Find("Label_note");
		if(wk){ wk.GetComponent<UILabel>().text = str[1]; }
	}

	void setInputWindow()
	{
		Transform popupWindow = base.transform.FindChild("UI_layout_tutorial_name/popup_window");
		if (popupWindow == null){
			return;
		}

		Transform wk = popupWindow.Find("btn_ok");
		if(wk){ NGUITools.SetActive( wk.gameObject, true); }
		wk = popupWindow.Find("btn_ok2");
		if(wk){ NGUITools.SetActive( wk.gameObject, false); }
		wk = popupWindow.Find("btn_no");
		if(wk){ NGUITools.SetActive( wk.gameObject, false); }

		wk = popupWindow.Find("field_name");
		if( wk ){ wk.GetComponent<UIInput>().enabled = true; wk.GetComponent<BoxCollider>().enabled = true; }

		setInputWindowText();
	}

	bool setInputWindowText()
	{
		// Returning false tells Update to retry on the next frame.
		Transform popupWindow = base.transform.FindChild("UI_layout_tutorial_name/popup_window");
		if (popupWindow == null){
			return false;
		}

		var str = Messages.get( LocationEntityBase<Tutorial>.getInstance().transform ,"DecideNameDialogController.Input").Split(new char[]{','} );

		Transform wk = popupWindow.Find("Label_title");
		if(wk){ wk.GetComponent<UILabel>().text = str[0]; }

		wk = popupWindow.Find("Label_note");
		if(wk){ wk.GetComponent<UILabel>().text = str[1]; }

		return true;
	}

	/// <summary>
	/// チュートリアルデータ生成 インターフェイス
	/// </summary>
	private void InitGame()
	{
		//InitGamePlayerクエ名
		var questKeyName = this.gameObject.ToString() + this.gameObject.GetHashCode();
		System.Func<bool> isLoaded = () => ILoadJsonUserDefault<JsonData_InitGameDummy>.GetInstance() != null && ILoadJsonUserDefault<JsonData_InitGameDummy>.GetInstance().isLoaded();

		System.Action callback = () => {
			// Refreshes the owner profile, records INVENTORY_ID, moves the tutorial step from NONE
			// to GASHA and starts GachaTutorial.
			LoadStreamPolling.Create<LoadJsons_OwnerProfile>( ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile );
			////ネットワークから最新ステータスを受け取って、画面に反映させる
			TitleControl.UpDateUserProfile( ParameterUserProfile.OwnerProfile );
			Account.SetDecideCharID( DecideNameDialogController.INVENTORY_ID );
			
			Account.updateTutorialStep( Account.eTutorialStep.NONE , Account.eTutorialStep.GASHA );
			GachaTutorial.getInstance().StartGachaMenu( tutorial );
		};

		// The loader goes on the Tutorial entity, and the queue key joins this object's name and
		// hash code.
		LocationEntityBase<Tutorial>.getInstance().gameObject.AddComponent<LoadJsons_InitGame>();
		QueboxCollection.createQueboxAndAddQue(questKeyName, isLoaded, callback);
	}
}
