/*
 * Defines the screen states around starting and ending a quest and playing event sequences. A
 * quest start sends the quest IDs to the start API and waits on a queued load check. On success it
 * sets BackGroundFrame.next_state to an event sequence that leads into the quest, and a finished
 * quest goes through a sequence to the lobby. The sequence state works out its event id from its
 * argument and records which events were already shown. When it ends, it moves to its stored
 * target state or removes itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Xft;

// Classes
public class QuestCheckTelegram {
	/// <summary>
	/// Carries quest identity, start results and matching data from quest start or quest end into
	/// the sequence and quest states.
	/// </summary>
	public int mapid { get; set;}
	public int partid { get; set; }
	public int questid { get; set; }
	public bool onclear { get; set; }
	public QuestStartResult QuestStartResultData { get; set; }
	public TreasureBox TreasureBoxList { get; set; }

	public ChallengeQuest ChallengeQuestData { get; set; }
	public QuestCooper friend { get; set; }
	public string questName{ get; set; }
	public UserProfile profile { get; set; }
	public int selectDeck { get; set; }

	public bool matchingflg { get; set; }
	public string vsid { get; set; }
	public bool host { get; set; }
	public string roomid { get; set; }

	public uint MatchingId {get;set;}
	public string partner_ids {get;set;}
}

public class LLState_QuestCheck : LLState_Base<DummyLocation> {

	public QuestCheckTelegram QuestTelegramObject;
	/// <summary>
	/// The telegram is built and the start API called only when the base state invokes callback;
	/// friend must be non-null because its gameuserId is sent.
	/// </summary>
	public LLState_QuestCheck(int mapid,int placeid,int questid, QuestCooper friend, string quest_name,int select_deck, System.Action errorFunc){
		Debug.Log("call stage of   {0}-{1}", mapid, placeid);
		var profile = ParameterUserProfile.OwnerProfile;
		callback += ()=>{
			QuestTelegramObject = new QuestCheckTelegram {
				mapid = mapid,
				partid = placeid,
				questid = questid,
				friend = friend,
				questName = quest_name,
				profile = profile,
				selectDeck = select_deck
			};

			callQuestStart(()=>{
				var container = ILoadJsonUserDefault<JsonData_QuestStart>.GetInstance().response_container;
				// A missing response container counts as status 0, so success then depends only on
				// getQuestStartResult returning non-null.
				int data_status = container != null ? container.data_status : 0;
				var output = LoadJsons_QuestStart.getQuestStartResult();
				if( output != null && data_status == 0 ){
					LocalPush.CancelStaminaPushNotify =true;

					QuestTelegramObject.QuestStartResultData = output;
					System.Action tocallback = ()=>{
						Debug.Log("Quest jump from VSequence.");
					};
					// The sequence plays first and then hands over to the quest state, which gets
					// the same telegram.
					BackGroundFrame.next_state = new LLState_VSequence(QuestTelegramObject, tocallback, new LLState_Quest(QuestTelegramObject, false));
					AudioManager2.Instance.StopBGM(1f);

					//イベント後のリザルトで Challengeへ遷移させるための情報を作る。


					APEvent_Lobby_Dungeon.reserve_quest = true;
					APEvent_Lobby_Dungeon.reserve_category = APEvent_Lobby_Dungeon.current_categ.type;

					return;
				}

				dispErrorExec( data_status, errorFunc );
				return;
			});
		};


	}
	/// <summary>
	/// Used after a quest ends: copies the finished quest's data with onclear set to true, then
	/// sends the player through a sequence to the lobby.
	/// </summary>
	public LLState_QuestCheck( Quest quest ){
		callback += ()=>{
			QuestTelegramObject = new QuestCheckTelegram {
				mapid = quest.categ_number,
				partid = quest.stage_number,
				questid = quest.stage_sub_number,
				onclear = true,
				TreasureBoxList = quest.treasureBoxList,
				ChallengeQuestData = quest.ChallengeQuestData,

				matchingflg = quest.matchingflg,
				vsid = quest.vsid,
				host = quest.host,
				roomid = quest.roomid,	

				MatchingId = quest.MatchingId,
			};
			
			System.Action tocallback = ()=>{
				Debug.Log("Lobby jump from VSequence.");
			};
			
			System.Action connector = ()=>{
				BackGroundFrame.next_state = new LLState_VSequence(QuestTelegramObject, tocallback, new LLState_Lobby());
			};
			connector();

		};
	}

	void callQuestStart( System.Action _callback){

		//call QuestStart API
		LoadJsons_QuestStart lq = LocationEntityBase<DummyLocation>.getInstance().gameObject.AddComponent<LoadJsons_QuestStart>();
		lq.map_id = QuestTelegramObject.mapid;
		lq.part_id = QuestTelegramObject.partid;
		lq.quest_id = QuestTelegramObject.questid;
		lq.gameUserId = QuestTelegramObject.friend.gameuserId;
		lq.select_deck = QuestTelegramObject.selectDeck;
				
		// The queue entry pairs the isLoaded check with _callback, which reads the loaded start
		// result.
		QueboxCollection.createQueboxAndAddQue( "callQuestStart", ()=>{
			return lq.isLoaded();
		}, ()=>{
			_callback();
		});
	}

	void dispErrorExec( int data_status, System.Action callback ){

		string content = null;

		// Status 160004 and status 160008 each pick their own message; every other status, 0
		// included, uses the common error text.
		switch(data_status){
		default:
			content = Messages.get( LocationEntityBase<DummyLocation>.getInstance().transform, "LoadJsons_QuestStart.error_cmn");
			break;
		case 160004:

			content = Messages.get( LocationEntityBase<DummyLocation>.getInstance().transform, "LoadJsons_QuestStart.ResultCode.quest_need_stamina");
			break;
		case 160008:

			content = Messages.get( LocationEntityBase<DummyLocation>.getInstance().transform, "LoadJsons_QuestStart.ResultCode.quest_event_schedule_error");
			break;
		}



		if( content != null ){
			// The message needs at least three comma-separated fields: the first two go to the
			// dialog and the third is the submit button text, so fewer fields throw
			// IndexOutOfRangeException.
			var buff = content.Split(',');
			Dictionary<DialogController.selector, DialogController.Customize> d = new Dictionary<DialogController.selector, DialogController.Customize> {
				{ DialogController.selector.submit, new DialogController.Customize {
					text = buff[2],
					action = ()=>{
						// Submit runs the caller's error callback, closes the dialog, drops this
						// state and reloads the owner profile, in that order.
						if( callback != null ){
							callback();
						}
						DialogController.setActive(false, false);
						LocationEntityBase<BackGroundFrame>.RemoveLocation(this);

						OwnerProfileManager.Reload();

					}
				}},
			};
			DialogController.setActive(new string[]{buff[0], buff[1]}, d);
		}else{

			// With no message text, the state is removed without a dialog and without running the
			// callback.
			LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
		}
	}
}

public class LLState_QuestResult : LLState_Base<QuestResult>{
	public LLState_QuestResult(){
		Debug.Log("LLState_QuestResult : construct --------------------------");
		callback += ()=>{
			Debug.Log("LLState_QuestResult : callback");

			DeleteUnusedUI();

			Resources.UnloadUnusedAssets();

			// At tutorial step 3 the step advances by one and the tutorial battle overlay is
			// cleared.
			if(Account.getTutorial.Step == 3) {
				Account.AddTutorialStep();
				LocationEntityBase<TutorialBattleUI>.ClearLocation();
			}
		};
	}

	/// <summary>
	/// Destroys battle HUD pieces under QuestMainMenu; if that object or either child is missing,
	/// the lookup throws NullReferenceException.
	/// </summary>
	private void DeleteUnusedUI() {
		var mainMenuScene = GameObject.Find("QuestMainMenu");
		var battleUI = mainMenuScene.transform.Find("UILayer/Panel/BattleUI").gameObject;
		GameObject.Destroy(battleUI);

		var comboCount = mainMenuScene.transform.Find("UILayer/Panel/ComboCount").gameObject;
		GameObject.Destroy(comboCount);
	}
}

public class LLState_SoundPlayer : LLState_Base<SoundPlayer>{

	public LLState_SoundPlayer(){}

	public override void OnBackButton ()
	{
		BackGroundFrame.next_state = new LLState_BootFrame();
	}
}



public class VSequenceLogSaveJsonData : SaveJsonData {
	public VSequenceLogSaveJsonData(){
	}
}

/// <summary>
/// A saved record of a shown event sequence; isFirsttimeSequence matches entries on id with show
/// set to true.
/// </summary>
public class VSequenceLog {
	public int id { get; set; }
	public bool show { get; set; }
}


public class LLState_VSequence : LLState_Base<VSequence>{

	public int[] tutorialIds
	{
		get{
			return LoadJsons_MstTutorial.tutorialIds;
		}
	}

	/// <summary>
	/// The state to switch to when the sequence ends; when it is null, callStateEnd looks for this
	/// state among the addition states and removes it.
	/// </summary>
	protected ILocationLoaderOnState toState;
	private int eventid { get;set; }
	public bool isEvent
	{
		get{
			// An eventid of 0 means no sequence is played.
			return eventid != 0;
		}
	}

	private System.Action endofsequence = ()=>{
		Debug.Log("call VSequene.endofsequence");
	};

	public static ILocationLoaderOnState getToState () {

		// Reads toState from the running sequence state, or returns null when none is running.
		return LocationEntityBase<BackGroundFrame>.getInstance().getStateInstance<LLState_VSequence>() != null ?
			LocationEntityBase<BackGroundFrame>.getInstance().getStateInstance<LLState_VSequence>().toState :
				null;
	}
	
	public static void callStateEnd () {
		
		if( getToState() != null ){
			Debug.Log("callStateEnd. endofsequence");
			BackGroundFrame.next_state = getToState();
		}else{
			
			LLState_VSequence sm = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_VSequence>();
			if( sm != null ){
				
				Debug.Log("callStateEnd. RemoveLocation");
				LocationEntityBase<BackGroundFrame>.RemoveLocation(sm);
			}else{
				Debug.LogError("state 遷移先が正しく指定されていません");
			}
		}
		
	}

	/// <summary>
	/// 初回のシーケンスかどうか.
	/// </summary>
	/// <returns><c>true</c>, if firsttime sequence was ised, <c>false</c> otherwise.</returns>
	/// <param name="eventId">Event identifier.</param>
	public static bool isFirsttimeSequence(int eventId)
	{
		var sf = SaveGameList<VSequenceLog, VSequenceLogSaveJsonData>.read();
		// Looks for a shown record with this id; if there is none, it stores one and returns true,
		// so two calls with id 5 return true and then false.
		if (sf.list.Where(c => c.id == eventId && c.show).Count() == 0) {
			sf.list.Add(new VSequenceLog(){ id = eventId, show = true});
			SaveGameList<VSequenceLog, VSequenceLogSaveJsonData>.store(sf);
			return true;
		}
		return false;
	}
	public LLState_VSequence(object args, System.Action tocallback = null, ILocationLoaderOnState to = null){
	
		toState = to;

		// Compares against the Type object itself, so passing typeof(LLState_LoginCheck) plays the
		// first tutorial sequence only the first time.
		if(args == (object)typeof(LLState_LoginCheck)) {
			eventid =  isFirsttimeSequence(tutorialIds[0]) ? tutorialIds[0] : 0;
		} else if(args is QuestCheckTelegram) {
			var telegram = (QuestCheckTelegram)args;
			eventid = int.Parse(VSequence.parseEventIdFromQuest(telegram));

			// A quest's sequence plays only once; a seen one resets eventid to 0, so Execute goes
			// straight to callStateEnd.
			if(isFirsttimeSequence(eventid)) {
				if (tutorialIds.Contains(eventid)) {
					Account.UpdateTutorial(eventid);
	
					// Finishing the last tutorial sequence replaces the target state with the
					// login check state.
					if (tutorialIds.Last() == eventid) {
						Account.FinishTutorial();

						toState = new LLState_LoginCheck();
					}
				}
			} else {
				eventid = 0;
			}
		}else{
			// Any other argument must render as an integer, or int.Parse throws.
			eventid = int.Parse(args.ToString());
		}

		Debug.Log("VSequence.Awake ...{0}", eventid );
		
		// tocallback is appended after the logging action and runs from Close.
		endofsequence += tocallback == null ? ()=>{} : tocallback;		
	}
	public override void Close ()
	{
		// The end actions run before the sequence UI is cleared and the base close runs.
		endofsequence();
		
		LocationEntityBase<VSequence_UI>.ClearLocation();
		
		base.Close ();
	}


	public override void Execute () {

		// With no event, the sequence ends at once without loading the sequence location.
		if( eventid == 0 ){
			Debug.Log("call LLState_VSequence.callStateEnd @eventid:{0}" , eventid);	
			callStateEnd();
			return;
		}

		// Once the location loads, a missing config runs the end actions and then callStateEnd.
		callback += ()=>{
			
			LocationEntityBase<VSequence>.getInstance().OnMissingConfig += endofsequence;
			LocationEntityBase<VSequence>.getInstance().OnMissingConfig += callStateEnd;
			
			LocationEntityBase<VSequence>.getInstance().eventid = eventid;
			
			string fileOfLocation = LocationEntityBase<VSequence>.getInstance().GetType().ToString();
			Messages.setTable(fileOfLocation, new Message_jaAdv(LocationEntityBase<VSequence>.getInstance()));
		};

		LocationEntityBase<VSequence>.LoadLocation<LoadXmls_VSequencesetting>(callback);

	}


	public override void OnBackButton ()
	{
		// Back opens the sequence log view instead of leaving the state.
		APEvent_VSequence_UI.StaticEvent_The_Touch_LogView();
	}

}

public class LLState_VSequenceViewer : LLState_Base<VSequenceViewer>{

	public LLState_VSequenceViewer(){}

	public override void OnBackButton ()
	{
		BackGroundFrame.next_state = new LLState_BootFrame();
	}
}
