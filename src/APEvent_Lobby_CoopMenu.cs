/*
 * Drives one co-op quest menu entry backed by a QuestList. SetTarget_CoopMenu records each tagged
 * UI object in a static table and fills in the quest name or the remaining-time label. Start
 * passes the entry's enabled state to LPDNGUI on the parent. A static IsSelected flag guards
 * selecting an entry and going back, and enabling or disabling the component moves the co-op
 * tutorial step.
 */
using UnityEngine;
using System.Collections.Generic;

class APEvent_Lobby_CoopMenu : IAPEvent_Lobby_Coop
{

	public enum objectType
	{
		quest_name=0,
		Menu,					//イベントアドレス
		Menu_Window,			//選択肢
		Menu_Item,				//各選択肢
		
		type_toggle_button,
		quest_menu_label,
		time_num,
		
		Back_button,

		
	};
	
	
	static Dictionary<objectType, GameObject> listObject = new Dictionary<objectType, GameObject>();
	
	#region UI setter
	
	void SetTarget_CoopMenu(VALVORIASendMessageTelegram args)
	{
		var quest    = currentdata as QuestList;
		var target = args.gameObject;
		var split = args.Parameter.Split(',');
	
		listObject[MyRefretion.parseEnum<objectType>(split[0])] = args.gameObject;
		if(split.Length > 1)
			args.gameObject.SetActive(bool.Parse(split[1]));
			
		System.Func<System.Object,string> getValue = (_inparam) => {
			if(_inparam == null)_inparam = string.Empty;
			return _inparam.ToString();
		};
		
		switch(MyRefretion.parseEnum<objectType>(split[0]))
		{
		case objectType.quest_name:
			target.GetComponentInChildren<UILabel>().text = getValue(quest.name).ToString();
			break;
			
		// Shows one number and turns on the matching unit object among the siblings time_day,
		// time_hours and time_min, which must exist under the parent. Examples: 2 days 5 hours
		// shows 2 with days, 7 hours shows 7 with hours, and 4 minutes 10 seconds rounds up to 5
		// with minutes.
		case objectType.time_num:
			var baseTrans = target.transform.parent;
			var TimeDay = baseTrans.Find("time_day");
			var TimeHour = baseTrans.Find("time_hours");
			var TimeMin = baseTrans.Find("time_min");
			
			var timeTransLabel = "エラー";
			
			//複数日
			if(quest.endDate != null)
			if(quest.endDate.remainTime.Days > 0){ 
				timeTransLabel = string.Format("{0}", quest.endDate.remainTime.Days);
				TimeDay.gameObject.SetActive(true);
				TimeHour.gameObject.SetActive(false);
				TimeMin.gameObject.SetActive(false);
			}
			//24時間以下例えば20時なら  00の位
			else if(quest.endDate.remainTime.Hours > 0){
				 timeTransLabel = string.Format("{0}", quest.endDate.remainTime.Hours);
				TimeDay.gameObject.SetActive(false);
				TimeHour.gameObject.SetActive(true);
				TimeMin.gameObject.SetActive(false);
			}
			//1時間以下? 0.1秒は1にしてあげる
			else if(quest.endDate.remainTime.Hours <= 0){
				var minint = quest.endDate.remainTime.Minutes;
				if(quest.endDate.remainTime.Seconds > 0)minint++;
				timeTransLabel = minint.ToString();
				TimeDay.gameObject.SetActive(false);
				TimeHour.gameObject.SetActive(false);
				TimeMin.gameObject.SetActive(true);
			}

			target.GetComponentInChildren<UILabel>().text = timeTransLabel;
			break;
		}
	}
	
	#endregion
	
	#region ユーティリティ関数
	static public GameObject getListObject(objectType type)
	{
		if(listObject.ContainsKey(type))
			return listObject[type];
		
		return null;
	}
	
	static public GameObject getListObject(string typename)
	{
		var type = (objectType)System.Enum.Parse(typeof(objectType), typename);
		return getListObject(type);
	}
	
	#endregion ユーティリティ関数
	
	

	/// <summary>
	/// Shared across all menu entries and cleared in OnEnable, so a reopened menu accepts input
	/// again.
	/// </summary>
	static bool IsSelected = false;
	
	void OnEnable()
	{
		IsSelected = false;
		
		//チュートリアル探索
		if(APEvent_Lobby_ChildBase.now_state == "LLState_Lobby_Coop"){
			QuestCoopTutorial.step = QuestCoopTutorial.CoopTutorial.STEP5;
		}
	}
	
	void OnDisable()
	{
		if(QuestCoopTutorial.TutorialSaveStep < 5){
			QuestCoopTutorial.step = QuestCoopTutorial.CoopTutorial.NONE;
		}
	}
	
	
	/// <summary>
	/// The guard comes first here, so only the first tap plays the sound and sends the Load_MenuSub
	/// message.
	/// </summary>
	void Event_Select_EntryOf_Menu_Item()
	{
		if(IsSelected)return;
		IsSelected = true;
		
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		
		//クエスト項目選択
		this.SendMessage(APEvent_Lobby_Coop.methodname_Load_MenuSub, this);
	}
	
	
	void Start()
	{
		if(currentdata != null)
		{
			// currentdata is non-null here, so the result is this entry's QuestList.isEnabled. The
			// parent lookup applies only when currentdata is null.
			System.Func<bool> isEnabled = ()=> {
				IAPEvent_Lobby_Coop parentEvent;
				return currentdata != null ? (currentdata as QuestList).isEnabled : (parentEvent = this.transform.parent.GetComponent(this.GetType()) as IAPEvent_Lobby_Coop) != null ? (parentEvent.currentdata as QuestList).isEnabled : false;
			};
			// bool.ToString gives "True" or "False", which is passed as UIButton_isEnabled
			// together with the event type name.
			var element = new UriElement(){APEvent = this.GetType().ToString(), UIButton_isEnabled = isEnabled().ToString()};
			new LPDNGUI().Ready(this.transform.parent, element).Execute(this.gameObject);
		}
	}
	
	void Event_Select_Prev()
	{
		if(IsSelected)return;
		IsSelected = true;
		
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		
		//戻る
		APEvent_Lobby_Coop.StaticEvent_Select_Prev();
	}
}
