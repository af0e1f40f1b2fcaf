/*
 * Runs the gacha tutorial as a per-frame state machine in updateControll, driven by the shared
 * step field. StartGachaMenu builds the gacha menu and popup from attached prefabs and locks their
 * controls. Text steps then unlock the single-pull button; its popup's right button calls
 * GachaStart, whose settings loader calls Gachasetting, which picks gacha 5 and sends the pull
 * request. GachaResult stores the pulled monster in mst and plays ResultDrama; the Drama step
 * waits for the animator's END state before ResultSetting hands over to a card screen. Its back
 * callback saves deck 1, and the last text steps set the next scene state.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// ガチャ
/// </summary>
public class GachaTutorial : UIControllBase {

	
	//
	// Static Function
	//
	private static GachaTutorial mInstance;
	/// <summary>
	/// Returns the instance stored in awakeControll, so it is null before that runs.
	/// </summary>
	public static GachaTutorial getInstance(){return mInstance;}
	
	
	/// <summary>
	/// A null argument returns without touching step; otherwise the window is kept so the
	/// ResuestMenu retry can call this again with it.
	/// </summary>
	public void StartGachaMenu(LobbyTutorialWindow value)
	{
		if(value == null) return;
		tutorial = value;
		
		// Until all three prefabs have arrived through the Attach_ handlers and the window is
		// ready, step is set to ResuestMenu, so updateControll calls this method again every
		// frame.
		if(prefabGasha == null || prefabDrama == null || prefabPopUp == null || tutorial.isReady() == false)
		{
			step = TutorialStep.ResuestMenu;
			return;
		}
		
		gashaMenu = Instantiate(prefabGasha) as GameObject;
		SetParent(gashaMenu, transform);
		
		// 余計なものをオフ
		Transform obj;
		// Each lookup is guarded because Find returns null for a missing path; disabling the
		// colliders keeps these tabs from reacting to taps during the tutorial.
		obj =       gashaMenu.transform.Find("tab_friend");         // ガチャ履歴オブジェクト
		if(obj)     obj.gameObject.GetComponent<BoxCollider>().enabled = false;
		obj =       gashaMenu.transform.Find("tab_item");         // ガチャ履歴オブジェクト
		if(obj)     obj.gameObject.GetComponent<BoxCollider>().enabled = false;
		
		obj =             gashaMenu.transform.Find("syousai_itiran");                 // ガチャ詳細オブジェクト
		if(obj)           obj.gameObject.GetComponent<BoxCollider>().enabled = false;
		// 戻るボタン
		obj =       gashaMenu.transform.FindChild("Anchor_back/btn_back");              // 戻るボタン
		// The back button is locked as well, so the player cannot leave the screen mid-tutorial.
		if(obj)     obj.gameObject.GetComponent<BoxCollider>().enabled = false;
		// ガチャ１回設定
		obj =       gashaMenu.transform.FindChild("tab_pay/pay_button");
		// The pull button stays locked until the Text_02 step enables it, and its label is fixed
		// at 5 gems for 1 pull.
		if(obj)
		{
			obj.gameObject.GetComponent<BoxCollider>().enabled = false;
			UILabel lbl = obj.FindChild("Label").GetComponent<UILabel>();
			lbl.text = string.Format(
				"[FEFEFE]ジェム[FE0000]{0}個[-]で\n[FEFEFE]{1}回[-]ガシャる"
			,5 , 1
			);
		}
		
		// ガチャ情報
		obj =       gashaMenu.transform.FindChild("banner");
		if(obj)
		{
			UISprite banner     = obj.GetComponent<UISprite>();
			// Takes the first banner whose Type is 8; if none matches, FirstOrDefault yields a
			// default pair whose Value is null, and the atlas is left as it is.
			BannerList data     = getBanner().Where(c => c.Value.Type == 8).FirstOrDefault().Value;
			if(data != null)
			{
				FactoryPrefabFromAssetBundle factory    = new FactoryPrefabFromAssetBundle();
				banner.atlas                            = factory.load<UIAtlas>(data.Bundle , data.Atlas);
				banner.spriteName                       = data.Image;
			}
		}
		
		
		tutorial.setup();
		
		
		
		WindowPopUp     = Instantiate(prefabPopUp) as GameObject;
		SetParent(WindowPopUp, transform);
		
		// ボタン修正
		obj =           WindowPopUp.transform.FindChild("popup_window/popup_btn_02_left");
		if(obj)
		{
			// The left button is shown, but all of its UIButton components are disabled, so only
			// the right button responds.
			NGUITools.SetActive(obj.gameObject, true);
			foreach(UIButton i in obj.GetComponents<UIButton>())
				i.enabled = false;
		}
		obj =           WindowPopUp.transform.FindChild("popup_window/popup_btn_02_right");
		if(obj)
		{
			NGUITools.SetActive(obj.gameObject, true);
			// Tapping the right button calls GachaStart by name.
			AddEventTrigger(obj.gameObject , this , "GachaStart" , "onClick");
		}
		
		// 深度注意
		WindowPopUp.GetComponent<UIPanel>().depth = 1;
		
		
		// The popup stays hidden until OnButtonOnce opens it; depth 1 above sets its draw order.
		WindowPopUp.gameObject.SetActive(false);
		step = TutorialStep.PreMenu;
	}
	/// <summary>
	/// Each Attach_ handler stores the prefab carried by the telegram, and StartGachaMenu needs all
	/// three before it builds anything.
	/// </summary>
	private void Attach_GashaMenuPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabGasha     = arg.gameObject;
	}
	private void Attach_GashaDramaPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabDrama     = arg.gameObject;
	}
	private void Attach_PopUpWindowPrefab(VALVORIASendMessageTelegram arg)
	{
		prefabPopUp     = arg.gameObject;
	}
	
	
	
	//
	// Inline Function
	//
	private Dictionary<string , BannerList> getBanner()
	{
		return ISettingGetter<JsonData_BannerList, BannerList>.GetAll();
	}
	
	
	/// <--------------------------------------------------------------------------------------
	///  
	///  ガチャ１回まわすボタン
	///  
	/// -------------------------------------------------------------------------------------->
	private void OnButtonOnce()
	{
		// 確認ウィンドウ
		string[] message    = Messages.get(LocationEntityBase<Tutorial>.getInstance().transform , "GachaTutorial.Event_Select_Lottery_Stone_Once").Split(',');
		// The message is split on commas and must have at least four parts: title, body,
		// right-button label (index 2) and left-button label (index 3).
		if(message == null) return;
		
		// SE
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept" , null);
		// フレーム表示変更
		tutorial.setTutorialFrame(3);
		
		// ウィンドウ出力
		WindowPopUp.gameObject.SetActive(true);
		// Each label is written only if its path exists in the popup.
		Transform obj   = WindowPopUp.transform.FindChild("popup_window/Label_title");
		if(obj)
			obj.GetComponent<UILabel>().text     = message[0];
		obj             = WindowPopUp.transform.FindChild("popup_window/Label_text");
		if(obj)
			obj.GetComponent<UILabel>().text     = message[1];
		
		obj             = WindowPopUp.transform.FindChild("popup_window/popup_btn_02_left");
		if(obj)
			obj.GetComponentInChildren<UILabel>().text    = message[3];
		obj             = WindowPopUp.transform.FindChild("popup_window/popup_btn_02_right");
		if(obj)
			obj.GetComponentInChildren<UILabel>().text    = message[2];
	}
	
	
	/// <--------------------------------------------------------------------------------------
	///  
	///  ガチャ開始
	///  
	/// -------------------------------------------------------------------------------------->
	private void GachaStart()
	{
		// SE
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept" , null);
		// フレーム表示変更
		tutorial.setTutorialFrame(-1);
		
		// ウィンドウ閉じる
		WindowPopUp.gameObject.SetActive(false);
		
		// ガチャ設定マスター取得
		LoadJsons_Gachasetting LoadHttp = gameObject.GetComponent<LoadJsons_Gachasetting>();
		// Any earlier settings loader is destroyed first, so only one onFinish callback is
		// pending.
		if(LoadHttp)
			Destroy(LoadHttp);
		LoadHttp = gameObject.AddComponent<LoadJsons_Gachasetting>();
		LoadHttp.onFinish  = Gachasetting;
		
		// GashaListAPI has no case in updateControll, so the machine idles until the loader's
		// callback runs Gachasetting.
		step    = TutorialStep.GashaListAPI;
	}
	
	
	/// <--------------------------------------------------------------------------------------
	///  
	///  ガチャ設定取得処理
	///  
	/// -------------------------------------------------------------------------------------->
	private void Gachasetting()
	{
		// If no entry has gachaId 5, SelectGacha stays a newly constructed default.
		global::Gachasetting SelectGacha   = new global::Gachasetting();
		Dictionary<string, global::Gachasetting>  Setting  = ISettingGetter<JsonData_Gachasetting, global::Gachasetting>.GetAll();
		foreach(KeyValuePair<string, global::Gachasetting> i in Setting)
		{
			if(i.Value.gachaId == 5)        // チュートリアル用のガチャ（SSRなし）
			{
				SelectGacha         = i.Value;
				break;
			}
		}
		
		// ガチャじゃないけど情報突っ込んでおく
		GameObject obj  = new GameObject();
		// The object is named so it can be found later by this name, and it carries the chosen
		// gacha's ID, price type and group.
		obj.name        = APEvent_Lobby_Gasha.ProductionName;       // 後でキャッチするのでここで入れておく
		obj.AddComponent<GachaProductionInfo>();
		GachaProductionInfo production  = obj.GetComponent<GachaProductionInfo>();
		production.m_GachaID    = SelectGacha.GachaId;
		production.m_PriceType  = SelectGacha.PriceType;
		production.m_GroupID    = SelectGacha.groupId;
		
		// ガチャAPI
		LoadJsons_GachaMain LoadHttp    = gameObject.GetComponent<LoadJsons_GachaMain>();
		// As with the settings loader, a leftover request component is removed so only one set of
		// callbacks can fire.
		if(LoadHttp != null)
			Destroy(LoadHttp);
		// The flag is cleared before the request so an older error cannot send the step back to
		// Menu.
		isApiError                  = false;
		
		LoadHttp                    = gameObject.AddComponent<LoadJsons_GachaMain>();
		LoadHttp.gacha_id           = SelectGacha.gachaId;
		LoadHttp.discharge_number   = SelectGacha.dischargeNumber;
		LoadHttp.onFinish           = GachaResult;
		LoadHttp.onError            = Event_ApiError;
		LoadHttp.onWarning          = Event_Warning;
		
		step    = TutorialStep.GashaAPI;
	}
	
	
	// 通信エラー
	void Event_ApiError()
	{
		// The GashaAPI case reads this flag on a later frame and returns to Menu; the pull
		// button's trigger from Text_02 remains, so the player can pull again.
		isApiError  = true;
		Dictionary<DialogController.selector, DialogController.Customize> customize     = new Dictionary<DialogController.selector, DialogController.Customize>
		{
			{
				DialogController.selector.yes,
				new DialogController.Customize
				{
					text    = "OK"
				,   action  = delegate ()
					{
						DialogController.setActive(false);
					}
				}
			}
		};
		
		DialogController.setActive(new []{"エラー" , "通信エラーが発生しました。"} , customize);
	}
	
	// ガチャ警告
	void Event_Warning(LoadJsons_GachaMain.DataStatus status)
	{
		LoadJsons_GachaMain.WarningMessage(status);
		// A warning is handled like an error: the flag sends the step back to Menu.
		isApiError  = true;
	}
	
	
	/// <--------------------------------------------------------------------------------------
	///  
	///  ガチャ結果
	///  
	/// -------------------------------------------------------------------------------------->
	private void GachaResult(GachaMainResult val)
	{
		// The result is ignored unless both data_status and result_code are 0. The step then stays
		// at GashaAPI until an error or warning sends it back to the menu.
		if(ILoadJsonUserDefault<JsonData_GachaMain>.GetInstance().response_container.data_status != 0)
			return;
		if(ILoadJsonUserDefault<JsonData_GachaMain>.GetInstance().response_container.result_code != 0)
			return;
		// A null result list also leaves the step unchanged.
		if(val.gachaResult == null)
			return;
		
		// キャラの情報取得
		mst                         = new MstMonster();
		var DefaultMonsterMaster    = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();
		// Only the first pulled monster is used: the loop breaks after one pass.
		foreach(var GashaResult in val.gachaResult)
		{
			mst         = DefaultMonsterMaster[GashaResult.inventoryId.ToString()];
			
			// 引いたこのIDを覚えて、あとはチュートリアル終了の通信時に、当該IDをデッキに編成してもらう。
			Account.SetDecideCharIDGasha( GashaResult.inventoryId );
			break;
		}
		
		// Moves the account's tutorial progress from the GASHA step to BATTLE_START before the
		// drama plays.
		Account.updateTutorialStep(Account.eTutorialStep.GASHA ,Account.eTutorialStep.BATTLE_START);
		ResultDrama();
		
		// ガチャメニューはさよならだ
		NGUITools.SetActive(gashaMenu , false);
	}
	
	
	/// <--------------------------------------------------------------------------------------
	///  
	///  ガチャ演出
	///  
	/// -------------------------------------------------------------------------------------->
	private void ResultDrama()
	{
		// インスタンス生成
		GameObject ResultEffect     = Instantiate(prefabDrama) as GameObject;
		// The effect object is built from prefabDrama under this controller; it is not destroyed
		// here.
		SetParent(ResultEffect, transform);
		
		// 校章（流緒を表示）
		Transform obj               = ResultEffect.transform.FindChild("All_Container/BG/Class/Yuryou_BG");
		if(obj)
			obj.gameObject.SetActive(true);
		// 触手　メダル　エフェクト
		obj                         = ResultEffect.transform.FindChild("All_Container/Chara/sensei1");
		if(obj)
		{
			Transform MonsterImage  = obj.FindChild("tentacle3/foregin");
			if(MonsterImage)
				MonsterImage.GetComponent<UISprite>().enabled   = mst.chara_rare >= 4;
			
			List<GameObject> MedalList  = new List<GameObject>();
			
			obj                         = obj.Find("medal_container");
			if(obj)
			{
				// Collects up to ten children named medal1 through medal10, skipping any that are
				// missing.
				for(int i = 0 ; i < 10; i++)
				{
					MonsterImage        = obj.Find(string.Format("medal{0}" , i + 1));
					if(MonsterImage)
						MedalList.Add(MonsterImage.gameObject);
				}
			}
			
			int count   = 0;
			foreach(GameObject item in MedalList)
			{
				// Only one medal is turned on: the first collected entry that has a "medal" child.
				if(count >= 1)
					break;
				MonsterImage    = item.transform.Find("medal");
				if(MonsterImage)
				{
					item.SetActive(true);
					count++;
				}
			}
		}
		
		// アニメーションコントローラーを持ってきたいときは使ってね！
		m_Anim  = ResultEffect.GetComponent<Animator>();
		// With no Animator, the Drama step finds m_Anim null and moves on right away on the next
		// frame.
		if(m_Anim != null)
		{
			// キャラのレアリティセット
			m_Anim.SetInteger("rare", mst.chara_rare);
			// アニメーションスタート
			m_Anim.Play("Base Layer.01");
		}
		
		// BGMをガシャ音楽に変更
		SystemBase<AudioManager2>.Instance.ReqBGM("bgm_battle_07" , false);

		// SEをガシャ音にする
		SystemBase<AudioManager2>.Instance.ReqSE("se_gasya_start" , null);

		// From here updateControll watches the animation in the Drama case.
		step    = TutorialStep.Drama;
	}
	
	/// <--------------------------------------------------------------------------------------
	///  
	///  ガチャの結果処理開始
	///  
	/// -------------------------------------------------------------------------------------->
	private void ResultSetting()
	{
		// The card screen gets the pulled monster and calls OnDetailBack when closed; the Result
		// step has no case, so the machine waits for that callback.
		BackGroundFrame.additive_state  = new LLState_GetCard(mst , true , OnDetailBack);
		
		step    = TutorialStep.Result;
	}
	
	private void OnDetailBack()
	{
		// BGMをロビー音楽に変更
		SystemBase<AudioManager2>.Instance.ReqBGM("bgm_lobby_01" , true);
		
		// フレンドから借りられない場合はTrnMonsterから装備する（SetDeckDataAPI）
		var DefaultTrnMonster   = ISettingGetter<JsonData_TrnMonster, TrnMonster>.GetAll();

		// Deck 1 is filled with the first two TrnMonster entries and "0" for the rest; for
		// example, a five-slot deck with one entry sends [id, 0, 0, 0, 0].
		LoadJsons_SetDeckData http      = gameObject.AddComponent<LoadJsons_SetDeckData>();
		http.deck_id    = "1";
		http.user_inventory_ids.Clear();
		for(int i = 0 ; i < Define._deck_unit_num ; i++)
		{
			if(i == 0 && DefaultTrnMonster.Count >= 1)
				http.user_inventory_ids.Add(DefaultTrnMonster.ElementAt(0).Value.userInventoryId.ToString());
			else if(i == 1 && DefaultTrnMonster.Count >= 2)
				http.user_inventory_ids.Add(DefaultTrnMonster.ElementAt(1).Value.userInventoryId.ToString());
			else
				http.user_inventory_ids.Add("0");
		}
		http.onFinish   = OnFinishSetDeckData;
		// The request is sent without polling, and its finish callback moves the tutorial on.
		http.polling    = false;
	}
	
	void OnFinishSetDeckData()
	{
		// End makes the next frame show the closing texts.
		step    = TutorialStep.End;
	}
	
	
	//
	// Controll
	//
	protected override void awakeControll()
	{
		// Sets the static instance that getInstance returns.
		mInstance   = this;
	}
	
	protected override void startControll()
	{
	}
	
	protected override void updateControll()
	{
		// 有料タブを選択状態にしておく
		if(gashaMenu)
		{
			// Each frame, the pay tab is forced back on by sending it OnClick whenever its toggle
			// is off.
			Transform tab   = gashaMenu.transform.Find("tab_pay");
			if(tab && !tab.GetComponent<UIToggle>().value)
				tab.SendMessage("OnClick");
		}
		
		switch(step)
		{
		case TutorialStep.ResuestMenu:
			// Retries the menu build with the stored window until the prefabs and window are
			// ready.
			StartGachaMenu(tutorial);
			break;
			
		case TutorialStep.PreMenu:
			tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_GASHA_01 , TutorialWindowController.eTutorialDrawStep.NONE , string.Empty);
			step    = TutorialStep.Text_01;
			break;
			
		case TutorialStep.Text_01:
			// Each text step advances only when tapTutorialWindow reports a tap, and plays the
			// accept sound.
			if(tutorial.tapTutorialWindow(0.5f))
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept" , null);
				tutorial.outTutorialWindow();
				step    = TutorialStep.Text_WAIT_01;
			}
			break;
			
		case TutorialStep.Text_WAIT_01:
			// Waits for the first window to finish closing before showing the LOBBY_GASHA text.
			if(tutorial.isOutTutorialWindow())
			{
				tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.NONE , TutorialWindowController.eTutorialDrawStep.LOBBY_GASHA , string.Empty);
				step    = TutorialStep.Text_02;
			}
			break;
			
		case TutorialStep.Text_02:
			if(tutorial.tapTutorialWindow(0.5f))
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept" , null);
				tutorial.endTutorialWindow();
				tutorial.setTutorialFrame(2);
				
				// ガチャ１回ボタンを有効化
				Transform obj   = gashaMenu.transform.FindChild("tab_pay/pay_button");
				if(obj)
				{
					obj.gameObject.GetComponent<BoxCollider>().enabled = true;
					AddEventTrigger(obj.gameObject , this , "OnButtonOnce" , "onClick");
				}
				step    = TutorialStep.Menu;
			}
			break;
			
		case TutorialStep.GashaAPI:
			// 通信エラー時はガチャ１回ボタンから再度引けるように戻す
			if(isApiError)
			{
				isApiError  = false;
				// Frame 2 and the Menu step match the state right after Text_02, so the pull can
				// be retried.
				tutorial.setTutorialFrame(2);
				step    = TutorialStep.Menu;
			}
			break;
			
		case TutorialStep.Drama:
			if(m_Anim != null)
			{
				AnimatorStateInfo state = m_Anim.GetCurrentAnimatorStateInfo(0);
				// A click sets the animator's skip flag, and the step leaves this case only once
				// the END state is reached.
				if(Input.GetMouseButtonDown(0))
					m_Anim.SetBool("skip", true);
				if(!state.IsName("Base Layer.END"))
					break;
			}
			// Runs once: ResultSetting changes step, so the next frame no longer enters this case.
			MonsterManager.Reload();
			ResultSetting();
			SystemBase<AudioManager2>.Instance.ReqBGM("bgm_battle_06" , true);
			break;
			
		case TutorialStep.End:
			tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_GASHA_02 , TutorialWindowController.eTutorialDrawStep.NONE , string.Empty);
			step    = TutorialStep.Text_03;
			break;
			
		case TutorialStep.Text_03:
			if(tutorial.tapTutorialWindow(0.5f))
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept" , null);
				tutorial.setTutorialWindow(TutorialWindowController.eTutorialDrawStep.TEXT_GASHA_03 , TutorialWindowController.eTutorialDrawStep.NONE , string.Empty);
				step    = TutorialStep.Text_04;
			}
			break;
			
		case TutorialStep.Text_04:
			if(tutorial.tapTutorialWindow(0.5f))
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept" , null);
				tutorial.endTutorialWindow();
				step    = TutorialStep.Exit;
				
				// チュートリアルスキップ時
				if(TutorialSkipController.IsSkip)
				{
					// When the tutorial is skipped, it is force-ended and the next state is login
					// check, not the quest sequence.
					Account.ForceEndTutorial();
					BackGroundFrame.next_state  = new LLState_LoginCheck();
					break;
				}
				
				// Otherwise a sequence is queued that runs login check and then opens quest 0 of
				// map 0, part 0.
				BackGroundFrame.next_state  = new LLState_VSequence(
					typeof(LLState_LoginCheck)
				,   () => {}
				,   new LLState_Quest(new QuestCheckTelegram{ mapid = 0 , partid = 0 , questid = 0 } , false)
				);
			}
			break;
		}
	}
	
	protected override void destroyControll()
	{
	}
	
	
	//
	// Enummerator
	//
	private enum TutorialStep
	{
		/// <summary>
		/// None has no case in updateControll, so nothing happens until StartGachaMenu is called.
		/// </summary>
		None,
		ResuestMenu,            // ガチャ画面リクエスト
		PreMenu,                // ガチャ画面事前設定
		Menu,                   // ガチャ画面
		Text_01,                // テキスト再生（流緒の提案）
		Text_WAIT_01,                   // テキスト待機
		Text_02,                // テキスト再生（ガチャ）
		GashaListAPI,           // ガチャ一覧取得
		GashaAPI,               // ガチャ取得
		Drama,                  // ドラマ演出
		Result,                 // ガチャ結果
		End,                    // 終了(ガチャ3回目引かない)
		Text_03,                // テキスト再生（ガチャ)
		Text_04,                // テキスト再生（ガチャ)
		Exit                    // 終了
	}
	
	//
	// Member
	//
	private GameObject prefabGasha;                 // ガチャ画面
	private GameObject prefabDrama;                 // ガチャ演出
	private GameObject prefabPopUp;                 // ポップアップウィンドウ
	private GameObject gashaMenu;                   // ガチャメニュー
	private GameObject WindowPopUp;                 // ポップアップウィンドウ
	private LobbyTutorialWindow  tutorial;          // めんどくさいのでチュートリアルウィンドウ参照するわ
	/// <summary>
	/// Starts at None and is moved only by StartGachaMenu, the API callbacks and updateControll.
	/// </summary>
	private TutorialStep step;
	/// <summary>
	/// Set by the error and warning callbacks and cleared by Gachasetting and the GashaAPI case.
	/// </summary>
	private bool   isApiError;                      // 通信エラー
	
	/// <summary>
	/// Holds the pulled monster; ResultDrama reads its rarity and ResultSetting passes it to the
	/// card screen.
	/// </summary>
	private MstMonster          mst;                // マスターデータ
	private Animator            m_Anim;             // アニメ再生時のコントローラー
}
