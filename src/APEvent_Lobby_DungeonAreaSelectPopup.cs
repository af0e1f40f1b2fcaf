/*
 * Fills the area select popup from the current quest. Each tagged child object reports in through
 * SetTarget_AreaSelectPopup, which records it in a static lookup shared by every instance,
 * optionally shows or hides it, and writes the quest name into its label. Start runs only when
 * quest data is present and hands the parent transform and an enabled flag to LPDNGUI. Selecting
 * an item sends the load-submenu message with this instance as argument.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/*
	LPDを使った表示管理イベント
*/

/// <summary>
/// VALVORIA event dungeon area select popup.
/// </summary>
class APEvent_Lobby_DungeonAreaSelectPopup : IAPEvent_Lobby_Dungeon
{

	/******************定数************************/
	public enum objectType
	{
		AreaSelectPopup = 0,
		AreaSelectPopup_Window,
		AreaSelectPopup_Item,
		quest_name,
	}
	private static Dictionary<objectType,GameObject> listObject = new Dictionary<objectType, GameObject>();

	private void SetTarget_AreaSelectPopup( VALVORIASendMessageTelegram args ) 
	{
		QuestList _current_data = currentdata as QuestList;
		GameObject _owner = args.gameObject;
		string[] _param = args.Parameter.Split(','); //params[0] -> tag名
		listObject[MyRefretion.parseEnum<objectType>(_param[0])] = args.gameObject;
		// Parameter is "tag" or "tag,visible", for example "quest_name,false"; the second part
		// goes through bool.Parse, which throws on anything but true or false.
		if(_param.Length>1)args.gameObject.SetActive(bool.Parse(_param[1])); //hideに設定

		Func<object,string> objectfromtoString = delegate(object _inparam){
			if(_inparam == null) _inparam = string.Empty;
			return _inparam.ToString();
		};

		switch(MyRefretion.parseEnum<objectType>(_param[0]))
		{
			case objectType.quest_name:
				_owner.GetComponentInChildren<UILabel>().text = objectfromtoString.Invoke(_current_data.name).ToString();
			break;

		}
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

	private void Event_Select_EntryOf_AreaSelectPopup_Item()
	{
		base.SendMessage(APEvent_Lobby_Dungeon.methodname_Load_MenuSub, this);
	}

	private void Start() {
		if(currentdata != null)
		{
			System.Func<bool> isQuestEnabled = (  ()=>{
				// Inside this branch currentdata is non-null, so only the first arm of the
				// conditional runs and the result is the QuestList's isEnabled value.
				return (currentdata != null) ? (currentdata as QuestList).isEnabled : (base.transform.parent.GetComponent(base.GetType()) as IAPEvent_Lobby_Dungeon) != null ? ((base.transform.parent.GetComponent(base.GetType()) as IAPEvent_Lobby_Dungeon).currentdata as QuestList).isEnabled : false;
			});
			new LPDNGUI()
				.Ready(base.transform.parent,new UriElement(){APEvent = base.GetType().ToString(),UIButton_isEnabled=isQuestEnabled.Invoke().ToString()})
				.Execute(gameObject);
		}
	}
}
