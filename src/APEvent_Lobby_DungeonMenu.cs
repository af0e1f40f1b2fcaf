/*
 * Drives the dungeon menu screen for one QuestList. Tagged children report through
 * SetTarget_DungeonMenu, which records them in a static lookup, fills the quest name and toggle
 * label, places the event icon, and caches the remaining-time labels in timedata. Update counts
 * the cached remaining time down by the frame time, and UpdateTime rewrites the countdown every
 * frame. Item selection and the back press are guarded by a static flag cleared in OnEnable, and
 * Start passes the parent and an enabled flag to LPDNGUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

class APEvent_Lobby_DungeonMenu : IAPEvent_Lobby_Dungeon
{
	/******************変数************************/
	/// Remain_Time
	struct RemainTimeData
	{
		public TimeSpan time;
		public GameObject time_text;
		public GameObject time_text_long;
		public UILabel title_day;
		public UILabel title_hours;
		public UILabel num_day;
		public UILabel num_hours;
	}
	/// <summary>
	/// Holds the countdown and the labels it is drawn into; each field stays null until its tag
	/// registers, and UpdateTime skips null labels.
	/// </summary>
	private RemainTimeData timedata;

	/******************定数************************/
	public enum objectType
	{
		quest_name = 0,
		Menu,
		Menu_Window,	
		Menu_Item,

		type_toggle_button,
		quest_menu_label,

		time_text,
		time_text_long,
		title_day,
		title_hours,
		num_day,
		num_hours,
		event_icon,
		Back_button,
		Gacha_button
	}
	private static Dictionary<objectType,GameObject> listObject = new Dictionary<objectType, GameObject>();

	private void SetTarget_DungeonMenu( VALVORIASendMessageTelegram args ) 
	{
		QuestList _current_data = currentdata as QuestList;
		GameObject _owner = args.gameObject;
		string[] _param = args.Parameter.Split(','); //params[0] -> tag名
		listObject[MyRefretion.parseEnum<objectType>(_param[0])] = args.gameObject;
		if(_param.Length>1)args.gameObject.SetActive(bool.Parse(_param[1])); //hideに設定
		Func<object,string> objectfromtoString = delegate(object _inparam){
			if(_inparam == null) _inparam = string.Empty;return _inparam.ToString();
		};
		switch(MyRefretion.parseEnum<objectType>(_param[0]))
		{
		case objectType.quest_name:
			_owner.GetComponentInChildren<UILabel>().text = objectfromtoString.Invoke(_current_data.name).ToString();
			break;
		case objectType.type_toggle_button:
			_owner.GetComponentInChildren<UILabel>().text = APEvent_Lobby_Dungeon.current_categ.toggleLabel;
			break;
		case objectType.time_text_long:
			// Only the time_text_long tag loads the countdown; a missing endDate gives zero, which
			// selects the seconds-only layout.
			timedata.time = (_current_data.endDate!=null)?_current_data.endDate.remainTime:TimeSpan.FromSeconds(0);
			timedata.time_text_long = args.gameObject;
			break;
		case objectType.time_text:
			timedata.time_text = args.gameObject;
			break;
		case objectType.title_day:
			timedata.title_day = args.gameObject.GetComponent<UILabel>();
			// Left blank until the next UpdateTime writes it.
			timedata.title_day.text = string.Empty;
			break;
		case objectType.title_hours:
			timedata.title_hours = args.gameObject.GetComponent<UILabel>();
			timedata.title_hours.text = string.Empty;
			break;
		case objectType.num_day:
			timedata.num_day = args.gameObject.GetComponent<UILabel>();
			timedata.num_day.text = string.Empty;
			break;
		case objectType.num_hours:
			timedata.num_hours = args.gameObject.GetComponent<UILabel>();
			timedata.num_hours.text = string.Empty;
			break;
		case objectType.event_icon:
			// The event icon is set up on the parent of the tagged object, not on the object
			// itself.
			Transform parents = _owner.transform.parent;
			APEvent_QuestMap.SetupEventIcon(parents.gameObject,_current_data.getBootType);
			break;
		};
	}
	
	public static GameObject getListObject(objectType type)
	{
		if(listObject.ContainsKey(type))return listObject[type];
		return null;
	}
	public static GameObject getListObject(string typename)
	{
		objectType value = (objectType)Enum.Parse(typeof(objectType),typename);
		return getListObject(value);
	}

	static bool IsSelected = false;
	private void OnEnable()
	{
		IsSelected = false;
	}

	private void Event_Select_EntryOf_Menu_Item()
	{
		if(IsSelected == true) return;
		// Static flag: once any menu item or back press is taken, further ones are ignored until
		// an instance is enabled again.
		IsSelected = true;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		base.SendMessage(APEvent_Lobby_Dungeon.methodname_Load_MenuSub, this);
	}

	private void Start() {
		if(currentdata!= null)
		{
			System.Func<bool> isQuestEnabled = (  ()=>{
				// currentdata is non-null here, so the result is the QuestList's isEnabled value.
				return (currentdata != null) ? (currentdata as QuestList).isEnabled : (base.transform.parent.GetComponent(base.GetType()) as IAPEvent_Lobby_Dungeon) != null ? ((base.transform.parent.GetComponent(base.GetType()) as IAPEvent_Lobby_Dungeon).currentdata as QuestList).isEnabled : false;
			});
			new LPDNGUI()
				.Ready(base.transform.parent,new UriElement(){APEvent = base.GetType().ToString(),UIButton_isEnabled=isQuestEnabled.Invoke().ToString()})
				.Execute(gameObject);
		}
	}

	private void Event_Select_Prev()
	{
		if(IsSelected == true) return;
		IsSelected = true;
		// Restarts the stage select music before the cancel sound and the shared back step.
		SystemBase<AudioManager2>.Instance.ReqBGM("bgm_stageselect_01");
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		APEvent_Lobby_Dungeon.StaticEvent_Select_Prev();
	}

	private void Update()
	{
		TimeSpan telapsedTime = TimeSpan.FromSeconds(Time.deltaTime);
		// Counting down only while the time is positive, and clamping at zero, keeps the countdown
		// from going negative; for example, 0.3 s left with a 0.5 s frame becomes 0.
		if(timedata.time>TimeSpan.FromSeconds(0))
		{
			timedata.time -= telapsedTime;
			if(timedata.time < TimeSpan.FromSeconds(0)){
				timedata.time = TimeSpan.FromSeconds(0);
			}
		}
		// Runs every frame, even at zero, so the labels always match the current branch.
		UpdateTime();
	}
	/// <summary>
	/// Shows the two largest units: 1 day 5 hours shows 1 and 5 with day and hour titles, 3 hours
	/// 20 minutes shows 3 and 20, 4 minutes 10 seconds shows 4 and 10, and under a minute shows
	/// only the seconds.
	/// </summary>
	private void UpdateTime()
	{
		if(timedata.time.Days > 0)
		{
			if(timedata.title_day)timedata.title_day.text =  "日";
			if(timedata.title_hours)timedata.title_hours.text = "時間";
			if(timedata.num_day)timedata.num_day.text = string.Format("{0}",timedata.time.Days.ToString());
			if(timedata.num_hours)timedata.num_hours.text = string.Format("{0}",timedata.time.Hours.ToString());
			NGUITools.SetActive(timedata.time_text_long, true);
			NGUITools.SetActive(timedata.time_text, false);
		}
		else if(timedata.time.Hours > 0)
		{
			if(timedata.title_day)timedata.title_day.text =  "時間";
			if(timedata.title_hours)timedata.title_hours.text = "分";
			// The bracketed hex prefix is NGUI colour markup, so each range is drawn in its own
			// colour.
			if(timedata.num_day)timedata.num_day.text = string.Format("[00fff7]{0}",timedata.time.Hours.ToString());
			if(timedata.num_hours)timedata.num_hours.text = string.Format("[00fff7]{0}",timedata.time.Minutes.ToString());
			NGUITools.SetActive(timedata.time_text_long, true);
			NGUITools.SetActive(timedata.time_text, false);
		}
		else if(timedata.time.Minutes > 0)
		{
			if(timedata.title_day)timedata.title_day.text =  "分";
			if(timedata.title_hours)timedata.title_hours.text = "秒";
			if(timedata.num_day)timedata.num_day.text = string.Format("[ffde00]{0}",timedata.time.Minutes.ToString());
			if(timedata.num_hours)timedata.num_hours.text = string.Format("[ffde00]{0}",timedata.time.Seconds.ToString());
			NGUITools.SetActive(timedata.time_text_long, true);
			NGUITools.SetActive(timedata.time_text, false);
		}
		else
		{
			// Under one minute the short time_text object is shown and the long layout is hidden.
			if(timedata.title_day)timedata.title_day.text = string.Empty;
			if(timedata.title_hours)timedata.title_hours.text =  "秒";
			if(timedata.num_day)timedata.num_day.text = string.Empty;
			if(timedata.num_hours)timedata.num_hours.text = string.Format("[ff0000]{0}",timedata.time.Seconds.ToString());
			NGUITools.SetActive(timedata.time_text_long, false);
			NGUITools.SetActive(timedata.time_text, true);
		}
	}
}
