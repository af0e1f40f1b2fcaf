/*
 * Shows one cooperating player's entry in the co-op list and handles choosing it. Each tagged
 * child calls SetTarget_QuestCoop, which registers it in a static lookup, applies the optional
 * visibility flag, and fills labels, colours and the element sprite from the QuestCooper data.
 * Start hands QueboxCollection a condition that both card and cardsub are registered, together
 * with an action that adds and initializes a QuestCoopItem. Choosing an entry stores this instance
 * as the only element of the static Cooper list and sends the team-select load message. A static
 * flag, cleared in OnEnable, blocks a second selection or back press.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/*
	LPDを使った表示管理イベント
*/

/// <summary>
/// VALVORIA event dungeon coop.
/// </summary>
class APEvent_Lobby_DungeonCoop : IAPEvent_Lobby_Dungeon
{

	/******************変数************************/
	public QuestListSub quest { get; set; }
	public QuestCooper member{ get; set; }

	/// <summary>
	/// Shared by every instance; it is cleared each time a child registers and refilled with one
	/// entry when an entry is chosen.
	/// </summary>
	public static List<APEvent_Lobby_DungeonCoop> Cooper = new List<APEvent_Lobby_DungeonCoop>(); 
	public readonly static int CooperMax = 1;

	/******************定数************************/
	public static readonly Color32 friendColor = new Color32(233,255,21,255);
	public enum objectType
	{
		Coop = 0,
		Coop_Window,
		Coop_Item,

		btn_select,
		card,
		cardsub,
		friend_name,
		time,
		level,
		type,
		friend_point,
		friend_point_num,
		friend_HP,
		friend_element,
		friend_attack,
		UI_layout_collection_detail,
		UI_parts_card,
		CharaIcon00,
		Detail
	}
	/// <summary>
	/// Static, so all coop entries share it, and the card or cardsub registered last is the one
	/// every instance's card and cardsub properties return.
	/// </summary>
	private static Dictionary<objectType,GameObject> listObject = new Dictionary<objectType, GameObject>();
	public GameObject card
	{
		get	{
			return listObject.ContainsKey(objectType.card)?listObject[objectType.card]:null;
		}
	}
	public GameObject cardsub
	{
		get	{
			return listObject.ContainsKey(objectType.cardsub)?listObject[objectType.cardsub]:null;
		}
	}

	private void SetTarget_QuestCoop( VALVORIASendMessageTelegram args ) 
	{
		Cooper.Clear();
		QuestCooper _current_data = currentdata as QuestCooper;
		GameObject _owner = args.gameObject;
		string[] _param = args.Parameter.Split(','); //params[0] -> tag名
		Func<object,string> objectfromtoString = delegate(object _inparam){
			if(_inparam == null) _inparam = string.Empty;return _inparam.ToString();
		};
		
		listObject[MyRefretion.parseEnum<objectType>(_param[0])] = args.gameObject;
		if(_param.Length>1)args.gameObject.SetActive(bool.Parse(_param[1])); //hideに設定
		switch(MyRefretion.parseEnum<objectType>(_param[0]))
		{
			case objectType.card:
			case objectType.cardsub:
			break;
			case objectType.btn_select:
			break;
			case objectType.friend_name:
				_owner.GetComponentInChildren<UILabel>().text = objectfromtoString.Invoke(_current_data.nickname).ToString();
			break;
			case objectType.time:
				_owner.GetComponentInChildren<UILabel>().text = objectfromtoString.Invoke(_current_data.timeAgoString).ToString();
			break;
			case objectType.type:
				UILabel label = _owner.GetComponentInChildren<UILabel>();
			string _text_type = string.Empty;
			// Type 2 gets the fixed friend text and friendColor; any other type leaves the label
			// empty and its colour unchanged.
			if(_current_data.type==2){
				_text_type = "フレンド";
				label.color = friendColor;
			}
			label.text = _text_type;
			break;
			case objectType.friend_point:
				if(_current_data.type == 2){
					UILabel point = _owner.GetComponentInChildren<UILabel>();
					point.color = friendColor;
				}
			break;
			case objectType.friend_point_num:
				UILabel point_num = _owner.GetComponentInChildren<UILabel>();
			if(_current_data.type == 2){
				// Expects a child named friend_point_text; its label is coloured together with the
				// number.
				Transform point_text = _owner.transform.Find("friend_point_text");
				point_text.GetComponent<UILabel>().color = friendColor;
				point_num.color = friendColor;
			}
			point_num.text = objectfromtoString.Invoke(_current_data.point).ToString();
			break;
			case objectType.friend_HP:
				UILabel thitpoint = _owner.GetComponentInChildren<UILabel>();
			if(_current_data.inventoryLeader!=null && thitpoint!=null)thitpoint.text = _current_data.inventoryLeader.hitPoint.ToString();
			break;
			case objectType.friend_element:
				UISprite telement = _owner.GetComponentInChildren<UISprite>();
			if( _current_data.inventoryLeader!=null && _current_data.inventoryLeader.mst!=null && telement!=null)
			{
				// Element values outside the three listed leave the sprite name unchanged.
				switch((ChrDefine.eElement)_current_data.inventoryLeader.chara_element)
				{
					case ChrDefine.eElement.SPIRIT: telement.spriteName = string.Format("type_heart");break;
					case ChrDefine.eElement.BODY:	telement.spriteName = string.Format("type_body");break;
					case ChrDefine.eElement.SKILL:	telement.spriteName = string.Format("type_trick");break;
				}
			}
			break;
			case objectType.friend_attack:
				UILabel tattack = _owner.GetComponentInChildren<UILabel>();
			if(_current_data.inventoryLeader!=null && tattack!=null)tattack.text = _current_data.inventoryLeader.attack.ToString();
			break;
			case objectType.Coop_Item:
				// Coop_Window must be registered before this tag arrives, because getListObject
				// returns null for a missing key.
				getListObject(objectType.Coop_Window).SetActive(false);
			break;
			case objectType.Detail:
				Debug.Log(".Detail anchor");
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
	public static FriendItemTelegram getFriendTelegram()
	{
		return new FriendItemTelegram()
			{prefabDetail = getListObject(objectType.UI_layout_collection_detail),prefabCard = getListObject(objectType.UI_parts_card)};
	}
	/// <summary>
	/// from must be an APEvent_Lobby_DungeonCoop holding QuestCooper data; card and cardsub still
	/// come from the shared static lookup.
	/// </summary>
	public static FriendItemTelegram getFriendTelegram(IAPEvent_Lobby_Dungeon from)
	{
		return new FriendItemTelegram()
		{frienddata = (from.currentdata as QuestCooper),prefabDetail = getListObject(objectType.UI_layout_collection_detail),prefabCard = (from as APEvent_Lobby_DungeonCoop).card, prefabCardSub = (from as APEvent_Lobby_DungeonCoop).cardsub};
	}

	/// <summary>
	/// Shared across instances, so one selection or back press locks all entries until some
	/// instance is enabled again.
	/// </summary>
	static bool IsSelected = false;
	private void OnEnable()
	{
		IsSelected = false;
	}

	private void Event_Select_EntryOf_Coop_Item()
	{
		if(IsSelected == true) return;
		IsSelected = true;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		Event_Select_Coop();
		// Event_Select_Coop runs before this message, so Cooper already holds this entry when the
		// team select loads.
		base.SendMessage(APEvent_Lobby_Dungeon.methodname_Load_Teamselect, this);
	}
	
	private void Event_Select_Coop()
	{
		Cooper.Clear();
		Cooper.Add(this);
	}
	private void Event_Select_Prev()
	{
		if(IsSelected == true) return;
		IsSelected = true;

		// Re-enables the scroll reset component and sets the bar to zero on the named scroll
		// objects before going back.
		ECC_ScrollReset coopview = GameObject.Find("UI_layout_quest_coop/scroll_view").GetComponent<ECC_ScrollReset>();
		coopview.enabled = true;
		UIScrollBar coopbar = GameObject.Find("UI_layout_quest_coop/scroll_bar").GetComponent<UIScrollBar>();
		coopbar.value = 0f;
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		APEvent_Lobby_Dungeon.StaticEvent_Select_Prev();
	}

	private void Start() {
		if((currentdata as QuestCooper) != null)
		{
			// The instance hash code keeps the queue key distinct for each entry.
			string _key = string.Concat("Start.",GetHashCode().ToString());
			Func<bool> boolaction = delegate() {
				return card != null && cardsub != null;
			};
			Action start = delegate() {
				gameObject.AddComponent<QuestCoopItem>().Initialize(this);
			};
			QueboxCollection.createQueboxAndAddQue(_key, boolaction, start);
		}
	}
}
