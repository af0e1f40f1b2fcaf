/*
 * Drives the lobby footer. Each OnSelect_ callback first offers its handler to the static
 * InterPredicate hook, which can swallow the tap, and otherwise runs the matching Event_Select_
 * method. Most of those methods refuse to act when the panel is already current, a dungeon quest
 * or tap is reserved, or the footer disables taps; otherwise they play the accept sound, call the
 * inherited changeState and open the information window. The stamina-recovery handlers build
 * dialogs from a comma-separated message. The static tutorial members load or create the lobby
 * tutorial save on the first Awake and add LobbyTutorialSystem if any of the four tab flags is
 * false.
 */
using UnityEngine;

using System;
using System.Collections.Generic;



internal class APEvent_Lobby : APEvent_Lobby_ChildBase
{

	public static Savedata_LobbyTutorial tutorial_data;
	public static SaveGame tutorial_save;

	// Use this for initialization
	void Awake()
	{
		// tutorial_save is static, so only the first Awake loads the save and may add the tutorial
		// component; CreateSystem reads tutorial_data and must run after the load.
		if (tutorial_save == null)
		{
			SaveLobbyTutorial_Load();
			CreateSystem();
		}
		;
	}

	/// <summary>
	/// When set, it receives the handler a tap would run and returns true to swallow that tap;
	/// changeState resets it to null, so it lasts only until the next state switch.
	/// </summary>
	public static Predicate<Action> InterPredicate;

	// タッチ画面.
	void Event_The_Touch_Screen()
	{
	}

	public void callInformationWindow()
	{
		LobbyInformationController.setActive(Messages.get(LocationEntityBase<Lobby>.getInstance().transform, 1, new object[0]));
	}

	///////////////
	/// Initial ///
	///////////////

	void Change_LobbyPanel(VALVORIASendMessageTelegram args)
	{
		// over control or nothing condition?
		string Funcname= "Event_Select_DefaultPanel";
		int counter = 0;
		int countok = 10;
		// counter advances only on checks where all progress has finished, so with countok 10 the
		// action runs on the twelfth such check (counter 11 > 10). Checks made while progress is
		// pending do not count.
		Func<bool> Condition= () =>
		{
			bool isProgress = LLState_Lobby.isProgressFinishAll();
			if(isProgress) return counter++ >countok;
			return false;
		};
		
		Action Action=()=>SendMessage(args.Parameter);
		QueboxCollection.createQueboxAndAddQue(Funcname,Condition,Action);
	}

	////////////////
	/// Callback ///
	////////////////
	
	// ホーム画面をクリック
	void OnSelect_Home() {
		// Every OnSelect_ callback follows this pattern: a true result from InterPredicate means
		// the hook took over the tap.
		if(InterPredicate!=null)if(InterPredicate(Event_Select_Home))return;
		Event_Select_Home();
	}
	
	// ダンジョンをクリック
	void OnSelect_Dungeon() {
		if(InterPredicate!=null)if(InterPredicate(Event_Select_Dungeon))return;
		Event_Select_Dungeon();
	}
	
	// モンスターをクリック
	void OnSelect_Monster() {
		if(InterPredicate!=null)if(InterPredicate(Event_Select_Monster))return;
		Event_Select_Monster();
	}
	
	// ショップをクリック
	void OnSelect_Shop() {
		if(InterPredicate!=null)if(InterPredicate(Event_Select_Shop))return;
		Event_Select_Shop();
	}
	
	// ガシャをクリック
	void OnSelect_Gasha() {
		if(InterPredicate!=null)if(InterPredicate(Event_Select_Gasha))return;
		Event_Select_Gasha();
	}
	
	// フレンドをクリック
	void OnSelect_Friend() {
		if(InterPredicate!=null)if(InterPredicate(Event_Select_Friend))return;
		Event_Select_Friend();
	}
	
	// その他をクリック
	void OnSelect_Other() {
		if(InterPredicate!=null)if(InterPredicate(Event_Select_Other))return;
		Event_Select_Other();
	}
	
	// アニメコラボをクリック
	void OnSelect_Anime() {
		if(InterPredicate!=null)if(InterPredicate(Event_Select_Anime))return;
		Event_Select_Anime();
	}

	//////////////
	/// Action ///
	//////////////
	
	// ホーム画面
	void Event_Select_Home() {
		// now_state holds the type name written by changeState, so a tap on the current panel does
		// nothing.
		if(now_state!=null)
		if(now_state.Equals(nameof(LLState_Lobby_Home))) return;
		if(APEvent_Lobby_Dungeon.reserve_quest) return;
		if(APEvent_Lobby_Dungeon.reserve_tap) return;
		// click prohibit.
		if(LobbyFooterController.getInstance()!=null)
			if(LobbyFooterController.getInstance().tapDisable)
		return;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		changeState(typeof(LLState_Lobby_Home));
		this.callInformationWindow();
	}

	//初期タッチでのホーム画面
	void Event_Select_Home_Frist() {
		// Skips the reserve and tap-disable guards and the accept sound used by Event_Select_Home,
		// and opens the information window through APEvent_Lobby_Home with the Home type.
		if(now_state!=null)
		if(now_state.Equals(nameof(LLState_Lobby_Home))) return;

		changeState(typeof(LLState_Lobby_Home));
		APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Home));
	}
	
	// ダンジョン
	void Event_Select_Dungeon() {
		// Unlike the other guarded panels, tapping Dungeon while already on it re-runs the switch,
		// unless the loaded dungeon state exists and has no currentLobbyState; when that state is
		// not loaded, the tap proceeds.
		if(now_state!=null)
			if (now_state.Equals (nameof (LLState_Lobby_Dungeon))) {
				var loadLocation = LocationEntityBase<BackGroundFrame>.getInstance()
													.getAdditionStateInstance<LLState_Lobby_Dungeon>();

				if (loadLocation != null) {
					if (loadLocation.currentLobbyState == null)
						return;
				}
			}
		if(APEvent_Lobby_Dungeon.reserve_quest) return;
		if(APEvent_Lobby_Dungeon.reserve_tap) return;
		// click prohibit.
		if(LobbyFooterController.getInstance()!=null)
			if(LobbyFooterController.getInstance().tapDisable)
				return;
		
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		changeState(typeof(LLState_Lobby_Dungeon));
		this.callInformationWindow();

		// back change.
		if(APEvent_Lobby_Dungeon.listMainObject==null) return;
		LobbyDungeonBG gui=null;
		UISprite text=null;
		GameObject use=null;
		use=APEvent_Lobby_Dungeon.listMainObject[APEvent_Lobby_Dungeon.objectMainType.DungeonBG];
		if(use!=null) gui=use.GetComponent<LobbyDungeonBG>();
		use = APEvent_Lobby_Dungeon.listMainObject[APEvent_Lobby_Dungeon.objectMainType.TextStory];
		if(use!=null) text=use.GetComponent<UISprite>();
		// Background and story text follow the current category. Extra type 0, or no category at
		// all, gives the original quest art with storyA; extra type 4 gives the anime art with
		// storyO; an event category gives the event art. Any other extra type leaves both
		// unchanged.
		if(APEvent_Lobby_Dungeon._current_categ_extra!=null) {
			if(APEvent_Lobby_Dungeon._current_categ_extra.type==0) {
				if(gui) gui.changeBG(LobbyDungeonBG.QuestType.OriginalQuest_Next);
				if(text) text.spriteName="quest_btn_text_storyA";
			} else if(APEvent_Lobby_Dungeon._current_categ_extra.type==4) {
				if(gui) gui.changeBG(LobbyDungeonBG.QuestType.AnimeQuest_Next);
				if(text) text.spriteName="quest_btn_text_storyO";
			}
		} else if(APEvent_Lobby_Dungeon._current_categ_event!=null) {
			if(gui) gui.changeBG(LobbyDungeonBG.QuestType.EventQuest);
			if(text) text.spriteName="quest_btn_text_storyA";
		} else {
			if(gui) gui.changeBG(LobbyDungeonBG.QuestType.OriginalQuest_Next);
			if(text) text.spriteName="quest_btn_text_storyA";
		}
	}
	
	// モンスター
	void Event_Select_Monster() {
		if(now_state!=null)
		if(now_state.Equals(nameof(LLState_Lobby_Monster))) return;
		if(APEvent_Lobby_Dungeon.reserve_quest) return;
		if(APEvent_Lobby_Dungeon.reserve_tap) return;
		// click prohibit.
		if(LobbyFooterController.getInstance()!=null)
			if(LobbyFooterController.getInstance().tapDisable)
				return;
		
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		changeState(typeof(LLState_Lobby_Monster));
		this.callInformationWindow();
	}
	
	// ショップ
	void Event_Select_Shop() {
		if(now_state!=null)
		if(now_state.Equals(nameof(LLState_Lobby_Shop))) return;
		if(APEvent_Lobby_Dungeon.reserve_quest) return;
		if(APEvent_Lobby_Dungeon.reserve_tap) return;
		// click prohibit.
		if(LobbyFooterController.getInstance()!=null)
			if(LobbyFooterController.getInstance().tapDisable)
				return;
		
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		changeState(typeof(LLState_Lobby_Shop));
		this.callInformationWindow();
	}
	
	// ガシャ
	void Event_Select_Gasha() {
		if(now_state!=null)
			if(now_state.Equals(nameof(LLState_Lobby_Gasha))) return;
		if(APEvent_Lobby_Dungeon.reserve_quest) return;
		if(APEvent_Lobby_Dungeon.reserve_tap) return;
		// click prohibit.
		if(LobbyFooterController.getInstance()!=null)
			if(LobbyFooterController.getInstance().tapDisable)
				return;
		
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		// Runs before changeState, whose gasha branch calls
		// APEvent_Lobby_Gasha.Event_Select_Update, so the page reset precedes that update.
		APEvent_Lobby_Gasha.SetPageNo (0);

		changeState(typeof(LLState_Lobby_Gasha));
		this.callInformationWindow();
	}
	
	// フレンド
	void Event_Select_Friend() {
		// Friend, Other and Anime have none of the guards above, so they switch and play the sound
		// even when already current or when taps are disabled.
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		changeState(typeof(LLState_Lobby_Friend));
		this.callInformationWindow();
	}
	
	// その他
	void Event_Select_Other() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		changeState(typeof(LLState_Lobby_Other));
		this.callInformationWindow();
	}
	
	// アニメコラボ
	void Event_Select_Anime() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		changeState(typeof(LLState_Lobby_Anime));
		this.callInformationWindow();
	}
	
	// 強化
	void Event_Select_Kyouka() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		changeState(typeof(LLState_Lobby_MonsterKyouka));
		// The information window is opened for LLState_Lobby_Monster, not for the sub-state being
		// entered; Event_Select_Sale does the same.
		APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Monster));
	}
	
	// 売却
	void Event_Select_Sale() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		changeState(typeof(LLState_Lobby_MonsterSale));
		APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Monster));
	}

	void Evemt_Select_RecoverStamina_Confirm(){
		//体力回復のダイアログボックスの表示
		string[] _message = Messages.get(transform).Split(',');
		
		// The message for this object is split on commas and needs at least four fields. The first
		// two form the dialog's control array, the third labels Yes, which runs
		// Event_Select_RecoverStamina, and the fourth labels No, which closes the dialog.
		Dictionary<DialogController.selector, DialogController.Customize> _custom = new Dictionary<DialogController.selector, DialogController.Customize>();
		_custom.Add(DialogController.selector.yes, new DialogController.Customize() { 
			text = _message[2],
			action = () => {
				//体力回復ボタンが押されたとき.
				Event_Select_RecoverStamina();}
		});
		_custom.Add(DialogController.selector.no, new DialogController.Customize() { 
			text = _message[3],
			action = () => {
				//ダイアログの終了
				DialogController.setActive(false, false);}
		});

		string[] _control = new string[]{_message[0],_message[1]};
		DialogController.setActive(_control , _custom);

	}
	
	void Event_Select_RecoverStamina(){
		//体力回復ボタンが押されたときの処理１
		string[] message = Messages.get(transform).Split(',');

		// The message is read before the API call and captured. The result dialog appears only in
		// the completion callback, after OwnerProfileManager.Reload, and uses field 2 as the label
		// of a submit button that closes it.
		callAPI<LoadJsons_RecoveryEnergy>(()=>{
			OwnerProfileManager.Reload();
			Dictionary<DialogController.selector, DialogController.Customize> custom = new Dictionary<DialogController.selector, DialogController.Customize>();
			custom.Add(DialogController.selector.submit, new DialogController.Customize() { text = message[2], action = () => DialogController.setActive(false, false) });
			
			string[] control = new string[]{ message[0], message[1] };
			DialogController.setActive(control , custom);});
	}

	//----------------------------------- チュートリアルの追加 -----------------------------------

	public static void SaveSetting_Save()
	{
		// Requires SaveLobbyTutorial_Load to have set tutorial_save.
		tutorial_save.Store(tutorial_data);

		Debug.Log("save : loddy tutorial data");
	}

	/// <summary>
	/// ロビーのチュートリアルの読み込み
	/// </summary>
	public static void SaveLobbyTutorial_Load()
	{
		tutorial_save = LocationDefault<BackGroundFrame>.getSaveInstance();
		tutorial_data = tutorial_save.Read<Savedata_LobbyTutorial>();
		// With no stored record yet, all flags default to false and the record is stored at once,
		// so the next Read finds it.
		if (tutorial_data == null)
		{
			tutorial_data = new Savedata_LobbyTutorial();
			Debug.Log("create : loddy tutorial data");
			SaveSetting_Save();
		}
		else
		{
			Debug.Log("load : loddy tutorial data");
		}
	}

	/// <summary>
	/// チュートリアルが不完全だった場合、スクリプトを追加
	/// </summary>
	public static void CreateSystem()
	{
		// The component is added if any of the four tab tutorials is incomplete; result and
		// reserve are not checked.
		if (!tutorial_data.hensei || !tutorial_data.strength || !tutorial_data.limitbreak || !tutorial_data.sale)
		{
			Lobby Lobby_instance = LocationEntityBase<Lobby>.getInstance();
			Lobby_instance.gameObject.AddComponent<LobbyTutorialSystem>();	
		}
	}
}

/** <summary>
 * セーブデータクラスを作成すること
 * </summary>*/
public class Savedata_LobbyTutorial : ISavedata
{
	//--------------------------- タブライン --------------------------
	public bool hensei{ get; set; }
	public bool strength{ get; set; }
	public bool limitbreak{ get; set; }
	public bool sale{ get; set; }
	//---------------------------- 保存部分 ---------------------------
	public bool result{ get; set; }
	public uint reserve{ get; set; }

	/// <summary>
	/// Every flag starts false and reserve starts at 0, so a freshly created record makes
	/// CreateSystem add the tutorial component.
	/// </summary>
	public Savedata_LobbyTutorial()
	{
		//ここでデータの初期化を行う
		//================================= タブライン ==================================
		this.hensei = false;
		this.strength = false;
		this.limitbreak = false;
		this.sale = false;
		//==============================================================================
		this.result = false;
		this.reserve = 0;
	}
}
