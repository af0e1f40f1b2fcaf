/*
 * Transfers an existing game account to this device from a user id and code typed into two UIInput
 * fields. Submitting asks for confirmation, creates a local account first if none exists, logs in
 * and sends the takeover request through a loader component added to the takeover location. On
 * success it saves the returned user id, logs in again, starts the takeover, deletes local save
 * data, reloads the quest list and rebuilds the seen-event log from it; on failure it shows a
 * message chosen by status code. Each network step is queued through QueboxCollection with the
 * next step as its callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class APEvent_Takeover : AttachPrefabEvent_Base
{
	private enum objectType
	{
		uid = 0,
		code = 1,
	}

	/// <summary>
	/// Static map from field role to its object, filled by Attach; ExecuteTakeover reads both
	/// entries, so both must be attached first.
	/// </summary>
	private static Dictionary<objectType, GameObject> objectList = new Dictionary<objectType, GameObject>();

	/// <summary>
	/// Looked up on every access; each location_instance use below needs the takeover additive
	/// state to exist.
	/// </summary>
	private ILocationLoaderOnState currentstate
	{
		get
		{
			var state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_Takeover));
			return state;
		}
	}

	private void Attach(VALVORIASendMessageTelegram args)
	{
		// The trimmed parameter must spell uid or code exactly, otherwise Enum.Parse throws; a
		// repeat attach for the same role replaces the earlier object.
		var type = (objectType)System.Enum.Parse(typeof(objectType), args.Parameter.Trim());
		objectList[type] = args.gameObject;
	}

	public void Event_Select_Back()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		// Back removes the takeover state, then resets the boot frame selection and shows the
		// title banner again.
		LocationEntityBase<BackGroundFrame>.RemoveLocation( currentstate );
		APEvent_BootFrame.SelectOff();
		TitleControl.dispBanner( true );
	}

	private void Event_Select_Submit()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		//確認ダイアログ呼び出し
		string[] texts = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform).Split(',');
		DialogController.setActive(texts, ()=>{
			ExecuteTakeover();
		}, ()=>{
			DialogController.setActive(false);
		});
	}

	private void ExecuteTakeover()
	{
		// The values are read once here and captured by the callback, so later edits to the fields
		// do not change this request.
		var uid = objectList[objectType.uid].GetComponentInChildren<UIInput>().value;
		var code = objectList[objectType.code].GetComponentInChildren<UIInput>().value;
		var texts = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "APEvent_Takeover.ExecuteTakeover", uid, code).Split(',');
		DialogController.setActive(texts);
		// Runs after login: replaces any earlier TakeoverEnd loader with one holding uid and code
		// and hooks its success and error handlers.
		System.Action callback = () =>
		{
			Debug.Log("create account finish ");
			if (currentstate.location_instance.GetComponent<LoadJsons_TakeoverEnd>() != null)
			{
				GameObject.Destroy(currentstate.location_instance.GetComponent<LoadJsons_TakeoverEnd>());
			}
			var res = currentstate.location_instance.AddComponent<LoadJsons_TakeoverEnd>();
			res.uid = uid;
			res.code = code;
			res.OnErrorDelegete += OnMissmatched;
			res.OnSucceedDelegete += OnSucceed;
		};
		System.Action start = () =>
		{
			Login( callback );
		};
		// Without a stored game user id, account creation runs first and is handed start to
		// continue; otherwise login begins at once.
		if (string.IsNullOrEmpty(Account.Param.gameuser_id))
		{
			BackGroundFrame.additive_state = new LLState_CreateAccount( start );
		}
		else
		{
			start();
		}
	}

	private void OnSucceed()
	{
		Debug.Log("takeover on succeed ");

		//引き継ぎに成功したのでアカウントを更新する
		var param = Account.Param;
		// Takes gameuserId from the response entry keyed "0" and saves it as this device's account
		// before the session is cleared.
		param.gameuser_id = ILoadJsonUserDefault<JsonData_TakeoverEnd>.GetInstance().Get<TakeOverEnd>("0").gameuserId;
		Account.SaveAccount(param);
		Account.clearSession();
		Account.ForceEndTutorial();

		// Fetched now and passed down the chain to the final success dialog.
		var messages = Messages.get( LocationEntityBase<BackGroundFrame>.getInstance().transform ).Split(',');

		//今持っているデータの上からIdIssuedとsettingsをデリートして正常な状態にしておく
		System.Action callback = () =>
		{
			// Runs after the second login and the takeover start, deleting these local save types
			// before the quest list is reloaded.
			var deleter = LocationDefault<BackGroundFrame>.getSaveInstance();
			deleter.Delete<Savedata_OtherIdIssued>();
			deleter.Delete<Savedata_OtherSettings>();
			deleter.Delete<Savedata_OtherTwitter>();
			deleter.Delete<BreakParamSaveData>();
			deleter.Delete<ReturnQuestSaveData>();

			if (currentstate.location_instance.GetComponent<LoadJsons_QuestListSubTrn>() != null)
			{
				GameObject.Destroy(currentstate.location_instance.GetComponent<LoadJsons_QuestListSubTrn>());
			}
			var cprj = currentstate.location_instance.AddComponent<LoadJsons_QuestListSubTrn>();
			// The quest list request targets category type 0; CreateSaveData runs once that loader
			// reports loaded.
			cprj.target_quest_data = new QuestDataCombine();
			cprj.target_quest_data.categ = new QuestCategList();
			cprj.target_quest_data.categ.type = 0;
			QueboxCollection.createQueboxAndAddQue( "CreateSaveData", () => { return cprj.isLoaded(); }, () => 
			{
				//最後に保存
				CreateSaveData(messages);
			});
		};
		System.Action callups = () =>
		{
			StartTakeOver( callback );
		};
		// Order of steps: login, StartTakeOver, delete saves, load quests, CreateSaveData.
		Login( callups );
	}

	private void OnMissmatched()
	{
		Debug.Log("takeover on error ");
		var texts = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform).Split(',');
		// The default message index is 1; status 310003 picks 3 and 310004 picks 4, e.g. 310004
		// shows texts[0], texts[4] and texts[2], so that case needs five text parts.
		var msg_number = 1;
		switch (LoadJsons_TakeoverEnd.data_status)
		{
			case  310003:
				msg_number = 3;
				break;
			case 310004:
				msg_number = 4;
				break;

		}
		var reason_messages = new string[]{ texts[0], texts[msg_number], texts[2] };

		DialogController.setActive(reason_messages, ()=>
		{
			DialogController.setActive(false);
		});

	}

	private void Login(System.Action callback)
	{
		// ログイン処理する
		//ロケーションに乗せるとgcされたり削除されたりするかもしれないので乗せない
		// ロード管理
		if (currentstate.location_instance.GetComponent<LoadJsons_LoginCheckparams>() != null)
		{
			GameObject.Destroy(currentstate.location_instance.GetComponent<LoadJsons_LoginCheckparams>());
		}
		// Any earlier login loader is destroyed and a fresh one added; the callback is queued
		// under the name Login with the loader's isLoaded as its check.
		var login_loader = currentstate.location_instance.AddComponent<LoadJsons_LoginCheckparams>();
		QueboxCollection.createQueboxAndAddQue( "Login", () => { return login_loader.isLoaded(); }, () =>
		{
			callback();
		});
	}

	private void StartTakeOver(System.Action callback)
	{
		// 引き継ぎ取得処理
		//ロケーションに乗せるとgcされたり削除されたりするかもしれないので乗せない
		// ロード管理
		if (currentstate.location_instance.GetComponent<LoadJsons_TakeoverStart>() != null)
		{
			GameObject.Destroy(currentstate.location_instance.GetComponent<LoadJsons_TakeoverStart>());
		}
		// Same fresh-loader pattern as Login, queued as StartTakeOver.
		var csrp = currentstate.location_instance.AddComponent<LoadJsons_TakeoverStart>();
		QueboxCollection.createQueboxAndAddQue( "StartTakeOver", () => { return csrp.isLoaded(); }, () =>
		{
			callback();
		});
	}

	private void CreateSaveData(string[] messages)
	{
		//イベント見たフラグの処理いれる
		if( ILoadJsonUserDefault<JsonData_QuestListSubTrn>.GetInstance() != null )
		{
			// VSequenceのセーブデータをリストアップ
			var resl = SaveGameList<VSequenceLog, VSequenceLogSaveJsonData>.read();
			// Only when quest list data exists, the stored sequence log is emptied and rebuilt
			// from it, so earlier local entries are dropped.
			resl.list.Clear();

			//受け取っていたクエストデータから見終わったことにする
			var qds = ISettingGetter<JsonData_QuestListSubTrn, QuestListSubTrn>.GetAll();
			foreach (var qd in qds)
			{
				// A cleared quest marks both event ids, for the false and the true flag, as shown;
				// a quest that was only played marks just the false one, and an untouched quest
				// adds nothing.
				if (qd.Value.clear != 0)
				{
					var eventid = int.Parse(VSequence.parseEventIdFromQuest( int.Parse( qd.Value.mapId ), int.Parse( qd.Value.partId ), int.Parse( qd.Value.questId ), false ) );
					resl.list.Add(new VSequenceLog { id = eventid, show = true });
					eventid = int.Parse(VSequence.parseEventIdFromQuest( int.Parse( qd.Value.mapId ), int.Parse( qd.Value.partId ), int.Parse( qd.Value.questId ), true ) );
					resl.list.Add(new VSequenceLog { id = eventid, show = true });
					Debug.Log( "************************* ClearFlag id:{0}", eventid );
				}
				else if (qd.Value.playCount != 0)
				{
					var eventid = int.Parse(VSequence.parseEventIdFromQuest( int.Parse( qd.Value.mapId ), int.Parse( qd.Value.partId ), int.Parse( qd.Value.questId ), false ) );
					resl.list.Add(new VSequenceLog { id = eventid, show = true });
					Debug.Log( "************************* PlayFlag id:{0}", eventid );
				}
			}

			SaveGameList<VSequenceLog, VSequenceLogSaveJsonData>.store(resl);
		}

		//成功です
		DialogController.setActive(messages, ()=>{
			DialogController.setActive(false);
		});

		// The success dialog is opened first, then the takeover location is removed and the boot
		// frame selection reset.
		LocationEntityBase<BackGroundFrame>.RemoveLocation(currentstate);
		APEvent_BootFrame.SelectOff();
	}
}
