/*
 * Starts a quest: it switches the loader to battle mode, shows a loading state and clears leftover
 * game state, then loads the quest settings location. When that load finishes, a callback installs
 * the player and enemy settings, either from the quest-start response or from the saved
 * return-quest data, and then prepares battle resources and audio/matching settings. It then opens
 * the quest main menu, first loading the tutorial battle UI when this is the first tutorial stage.
 * Loading is cleared and the game starts only once the main menu chain completes; Close tears both
 * UI locations down again.
 */
using UnityEngine;
using System;


//-------------------------------------------------
// Status : ゲーム開始.

public class LLState_Quest : LLState_Base<Quest>
{
	/// <summary>
	/// Request that started this quest; the load callback copies it onto the Quest instance, and
	/// the log lines read its map, part and quest ids from it.
	/// </summary>
	public QuestCheckTelegram questtelegram;
	
	// リクエスト後の初期化
	public bool mIsReturnQuest = false;
	
	/// <summary>
	/// isReturnQuest is false unless given, so a plain construction treats the quest as newly
	/// started.
	/// </summary>
	public LLState_Quest( QuestCheckTelegram telegram, bool isReturnQuest = false )
	{
		Debug.Log( "call stage of   {0}-{1}-{2} isReturnQuest : {3} ", telegram.mapid, telegram.partid, telegram.questid, isReturnQuest );
		
		questtelegram = telegram;
		
		mIsReturnQuest = isReturnQuest;
	}
	
	
	public override void Close()
	{
		base.Close();
		
		// Both UI locations are cleared even if only the main menu was loaded, because the
		// tutorial UI is loaded only on the first tutorial stage.
		LocationEntityBase<QuestMainMenu>.ClearLocation();
		LocationEntityBase<TutorialBattleUI>.ClearLocation();
		
		
		if( LoaderSymbolController.Instance != null ){
	        LoaderSymbolController.Instance.UIType = LoaderSymbolController.eType.NORMAL;			
		}		
	}
	
	
	public override void Execute()
	{
		if( LoaderSymbolController.Instance != null ){
	        LoaderSymbolController.Instance.UIType = LoaderSymbolController.eType.BATTLE;
			LoaderSymbolController.setupEnemyObj();
		}
		

		
		APEvent_QuestMainMenu.FadeStart( false );
		
		// The flag set under the "LLState_Quest" key is cleared under the same key only in the
		// main menu's fin action, so loading stays on through the whole chain.
		LoadBase.isLoading( true, "LLState_Quest" );  //Load開始.
		
		
		ResetGame();


		
		// Defined here but run only at the end of the location callback, after the player and
		// enemy settings have been registered.
		System.Action onload_additive = ()=>{
			
			Debug.Log( "quest .OnLoaded  ...{0}-{1}-{2}", questtelegram.mapid, questtelegram.partid, questtelegram.questid );
			
			
	        Quest.getInstance().gameObject.AddComponent<BattleResManager>();
	        BattleResManager.Instance.AddFixStartLoad();			
			BattleResManager.Instance.reqLoading(false);
			
			
			//------------------------
			// Save data が無い場合.
	        SaveGame savegame = LocationDefault<BackGroundFrame>.getSaveInstance();
			var savedata_other = savegame.Read<Savedata_OtherSettings>();
			// With nothing stored, for example on a first run, all sound and push options start on
			// at full volume, and the matching state is taken from the Quest instance.
			if( savedata_other == null ){
				
				savedata_other = new Savedata_OtherSettings{
			        on_se = true,
			        se_volume = 1.0f,
			        on_voice = true,
			        voice_volume = 1.0f,
			        on_bgm = true,
			        bgm_volume = 1.0f,
			        on_effect = true,
			        on_push_event = true,
			        on_push_info = true,
			        on_push_lp = true,
			        draw_effect = 0.0f,
			        fix_camera = 1.0f,
					
					// とりあえずbackup
					is_matching = Quest.getInstance().matchingflg,
					matching_id = Quest.getInstance().MatchingId,
				};
			}
			else{
				// On a return quest the stored matching flag and id are kept instead of being
				// overwritten with the current Quest values.
				if( ! mIsReturnQuest )//リクエストからきていないときのみ
				{
					savedata_other.is_matching = Quest.getInstance().matchingflg;
					savedata_other.matching_id = Quest.getInstance().MatchingId;
				}
			}
			savegame.Store<Savedata_OtherSettings>( savedata_other );
			
			
			// Quest's copy is read back from the save after the Store, not taken from the local
			// object.
			Quest.getInstance().mSavedataOther = savegame.Read<Savedata_OtherSettings>();
			
			
			// main menu
			System.Action main_menu = ()=>{
				LocationEntityBase<QuestMainMenu>.LoadLocation
				( 
					()=>
					{
						System.Action fin = ()=>{
							
							LoadBase.isLoading(false,"LLState_Quest");
							
							APEvent_QuestMainMenu.Game_Start();
			
						};
						
						QuestMainMenu.getInstance().stage = new BattleStageParamsDefault(1);	// Stage は、1で固定.
						Utility.LocationProgressQue
						(
							new ILocationEntity[]{
								Quest.getInstance(), 
								QuestMainMenu.getInstance()
							}
							,fin
						);
					}
				);
			};
			
			
		
			if( Quest.getInstance().IsFirstTutorialStage() == true )
			{
				LocationEntityBase<TutorialBattleUI>.LoadLocation
				( 
					()=>
					{
						System.Action fin = ()=>{
							main_menu();
						};
						// The main menu is chained to the tutorial UI's OnLoaded event, so it
						// waits until that UI reports it has loaded.
						LocationEntityBase<TutorialBattleUI>.getInstance().OnLoaded += fin;
					} 
				);
				
			}
			else{
				main_menu();
			}
			
		};//onload_additive
		
		
		 
		
		// Appended with += to the inherited callback, so any actions already added to it still
		// run.
		callback += () => 
		{
			Debug.Log( "quest .callback" );
				Quest.getInstance().questtelegram = questtelegram;


			// ========== クエストを開始したときのデータを使う ========================

			if( questtelegram.QuestStartResultData != null && questtelegram.QuestStartResultData.QuestData != null )
			{
				Debug.Log( "*********************************************** questData{0}", questtelegram.QuestStartResultData.QuestData );

				// Both sections come from the same QuestData object and are looked up by their
				// section names.
				ILoadJsonUserDefault<PlayerSetting>.GetInstance().AddJsonData( questtelegram.QuestStartResultData.QuestData, "PlayerSetting" );
				ILoadJsonUserDefault<EnemySetting >.GetInstance().AddJsonData( questtelegram.QuestStartResultData.QuestData, "EnemySetting" );
				
				SaveGame savegame = LocationDefault<BackGroundFrame>.getSaveInstance();
		        ReturnQuestSaveData data = savegame.Read<ReturnQuestSaveData>();
				// The record is created on first use; otherwise only the settings, stage name and
				// friend are updated and the stored version is kept.
				if( data == null )
				{
					data = new ReturnQuestSaveData()
					{
						version = QuestSaveUtil.current_version,
						PlayerSetting = questtelegram.QuestStartResultData.QuestData["PlayerSetting"].ToJson(),
						EnemySetting  = questtelegram.QuestStartResultData.QuestData["EnemySetting"].ToJson(),
						StageName = questtelegram.questName,
						Friend = questtelegram.friend,
					};
				}
				else
				{
					data.PlayerSetting = questtelegram.QuestStartResultData.QuestData["PlayerSetting"].ToJson();
					data.EnemySetting  = questtelegram.QuestStartResultData.QuestData["EnemySetting"].ToJson();
					data.StageName = questtelegram.questName;
					data.Friend = questtelegram.friend;
				}
				savegame.Store<ReturnQuestSaveData>(data);
			}
			
			
			// On a return quest the stored record overrides the settings and restores the quest
			// name and friend on Quest's telegram, and it is skipped when nothing is saved.
			if( mIsReturnQuest ){
				
				Debug.Log( "************************************************ Return Quest {0}-{1}-{2} ", Quest.getInstance().categ_number, Quest.getInstance().stage_number, Quest.getInstance().stage_sub_number );
				
				SaveGame savegame = LocationDefault<BackGroundFrame>.getSaveInstance();
		        var data = savegame.Read<ReturnQuestSaveData>();
				if( data != null ){
					Debug.Log( "================ ReturnQuestSaveData Version : {0} =================", data.version );
					Debug.Log( "{0}", data.PlayerSetting );
					Debug.Log( "{0}", data.EnemySetting );
					
					
					ILoadJsonUserDefault<PlayerSetting>.GetInstance().AddJsonData( data.PlayerSetting );
					ILoadJsonUserDefault<EnemySetting >.GetInstance().AddJsonData( data.EnemySetting );
					
					Quest.getInstance().questtelegram.questName = data.StageName;
					Quest.getInstance().questtelegram.friend = data.Friend;
				}
			}

			// ========== メニュー起動 ================================= 
			
			onload_additive();
			
		};
		
		// Starting this load is what eventually runs callback, and callback in turn runs
		// onload_additive.
		Quest.LoadLocation<LoadXmls_Questsetting>( callback );
	}
	
	
	void ResetGame()
	{
		
		APEvent_QuestMainMenu.Reset();
		
		ObjectCharacterTemp.Reset();
		
		// ラベル
		Labeling.Reset();
	}
	
	
	public override void OnBackButton()
	{
		// On this state the back button pauses the quest instead of leaving it.
		APEvent_QuestMainMenu.StaticEvent_Button_Pause();
			
	}	
}
