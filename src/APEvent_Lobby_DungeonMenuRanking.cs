/*
 * Drives one quest entry of the ranking dungeon menu. SetTarget_DungeonMenu receives each tagged
 * UI object in a telegram whose parameter names an objectType. It stores the object in the
 * dictionary owned by the Lobby_DungeonMenuRanking instance and fills it from the current
 * QuestList: name, toggle label, remaining-time labels, event icons and a type 9 banner. The
 * remaining time is captured once into timedata, counted down in Update and redrawn every frame by
 * UpdateTime in day, hour, minute or second units. The static IsSelected flag lets only the first
 * menu, back or banner selection act until OnEnable or Start clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// イベント クエストメニュー
/// </summary>
public class APEvent_Lobby_DungeonMenuRanking : IAPEvent_Lobby_Dungeon
{
    /// <summary>
    /// Holds the countdown and the objects it writes to; because timedata is a field of this struct
    /// type, its members are assigned in place through timedata.
    /// </summary>
    private struct RemainTimeData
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
    /// Filled one member at a time as each tagged object arrives; members whose object has not
    /// arrived stay null or zero.
    /// </summary>
    private RemainTimeData timedata;

    /// <summary>
    /// Static, so it is shared by every instance of this class: one selection on any item blocks
    /// all the other selection handlers until a reset.
    /// </summary>
    static private bool IsSelected = false;

    /// <summary>
    /// Member names must match the first comma part of the telegram parameter exactly, because they
    /// are parsed from that text.
    /// </summary>
    public enum objectType
    {
        quest_name,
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
        icon_event,
        Back_button,
        Gacha_button,
        Banner,
        BannerLabel,
    }

    /// <summary>参照保持辞書</summary>
    static private Dictionary<objectType, GameObject> listObject
    {
        // Yields null when no Lobby_DungeonMenuRanking instance exists; getListObject checks for
        // this, while SetTarget_DungeonMenu writes into it without a check and so needs the
        // instance to exist.
        get
        {
            return LocationEntityBase<Lobby_DungeonMenuRanking>.getInstance() != null ? LocationEntityBase<Lobby_DungeonMenuRanking>.getInstance().listObject : null;
        }
    }

    private Dictionary<string, BannerList> getBanner()
    {
        // Returns every BannerList setting keyed by string; the Banner case filters it by Type.
        return ISettingGetter<JsonData_BannerList, BannerList>.GetAll();
    }

    /// <summary>
    /// 操作オブジェクト格納
    /// </summary>
    /// <param name="args"></param>
    private void SetTarget_DungeonMenu(VALVORIASendMessageTelegram args)
    {
        // currentdata must be a QuestList here; data is dereferenced by the name, time, icon and
        // banner-independent quest cases.
        QuestList data = currentdata as QuestList;
        GameObject obj = args.gameObject;
        // The parameter has the form "type[,active]", e.g. "time_text,false" registers the object
        // as time_text and then deactivates it.
        var param = args.Parameter.Split(',');

        // A later object with the same type replaces the earlier one in the dictionary.
        listObject[MyRefretion.parseEnum<objectType>(param[0])] = args.gameObject;

        if (param.Length > 1)
        {
            // bool.Parse accepts only true or false in any letter case and throws FormatException
            // on other text.
            args.gameObject.SetActive(bool.Parse(param[1]));
        }

        // Turns a null value into an empty string so a missing quest name shows as blank text.
        Func<object, string> conv_text = (_inparam =>
        {
            if (_inparam == null)
            {
                _inparam = string.Empty;
            }
            return _inparam.ToString();
        });
        switch (MyRefretion.parseEnum<objectType>(param[0]))
        {
            case objectType.quest_name:		// クエスト名
                obj.GetComponentInChildren<UILabel>().text = conv_text(data.name).ToString();
                break;
            case objectType.type_toggle_button:	// メニュー表示切替ボタン、ラベル更新
                obj.GetComponentInChildren<UILabel>().text = APEvent_Lobby_Dungeon.current_categ.toggleLabel;
                break;
            case objectType.time_text_long:		// 残り時間（24時間以内で非表示）　長文時間
                // The remaining time is read only when the time_text_long object arrives; if it
                // never arrives, timedata.time stays zero and UpdateTime shows the seconds-only
                // layout.
                timedata.time = data.endDate != null ? data.endDate.remainTime : TimeSpan.FromSeconds(0);
                timedata.time_text_long = args.gameObject;
                break;
            case objectType.time_text:			// 残り時間（24時間以内で非表示）　短文時間
                timedata.time_text = args.gameObject;
                break;
            case objectType.title_day:			// 残り「日」
                timedata.title_day = args.gameObject.GetComponent<UILabel>();
                // Each of the four label cases clears its text so nothing from the prefab shows
                // before the first UpdateTime call.
                timedata.title_day.text = string.Empty;
                break;
            case objectType.title_hours:			// 残り「時間」
                timedata.title_hours = args.gameObject.GetComponent<UILabel>();
                timedata.title_hours.text = string.Empty;
                break;
            case objectType.num_day:			// 残り日数
                timedata.num_day = args.gameObject.GetComponent<UILabel>();
                timedata.num_day.text = string.Empty;
                break;
            case objectType.num_hours:			// 残り時間
                timedata.num_hours = args.gameObject.GetComponent<UILabel>();
                timedata.num_hours.text = string.Empty;
                break;
            case objectType.event_icon:			// イベントアイコン設定
                {
                    Transform ParentTransform = obj.transform.parent;
                    APEvent_QuestMap.SetupEventIcon(ParentTransform.gameObject, data.getBootType);
                }
                break;
            case objectType.icon_event:			// 協力ランキングイベントアイコン設定
                {
                    Transform ParentTransform = obj.transform.parent;
                    // SetupRankingEventIcon looks for a child named icon_event under the parent,
                    // so the icon sits beside the object carrying this tag.
                    SetupRankingEventIcon(ParentTransform.gameObject, data.isRanking);
                }
                break;
            case objectType.Banner:			// バナー画像
                {
                    UISprite uISprite = obj.transform.GetComponent<UISprite>();
                    // Only banners with Type 9 are kept; with no match FirstOrDefault gives a
                    // default pair whose Value is null, and the sprite keeps its prefab settings.
                    var datDic = getBanner().Where(c => c.Value.Type == 9);
                    // If several banners match, the first in the dictionary's enumeration order is
                    // used.
                    BannerList bannerSetting = datDic.FirstOrDefault().Value;
                    if (bannerSetting != null)
                    {
                        uISprite.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>(bannerSetting.Bundle, bannerSetting.Atlas);
                        uISprite.spriteName = bannerSetting.Image;
                    }
                }
                break;
			case objectType.BannerLabel:			// バナーラベル
			{
                UILabel label = obj.transform.GetComponent<UILabel>();
                // The text is looked up through the Lobby instance's transform, so a Lobby
                // instance must exist when this object registers.
                label.text = Messages.get(LocationEntityBase<Lobby>.getInstance().transform, "Ranking.Select_Banner_Txt");
            }
				break;
        }
    }

    /// <summary>
    /// NGUIオブジェクト取得
    /// </summary>
    /// <param name="type">objectType</param>
    /// <returns>GameObject</returns>
    static public GameObject getListObject(objectType type)
    {
        // Returns null both when the owning instance is gone and when no object of that type has
        // been registered.
        if (listObject == null)
        {
            return null;
        }
        return listObject.ContainsKey(type) ? listObject[type] : null;
    }

    /// <summary>
    /// NGUIオブジェクト取得
    /// </summary>
    /// <param name="typename">string</param>
    /// <returns>GameObject</returns>
    static public GameObject getListObject(string typename)
    {
        if (listObject == null)
        {
            return null;
        }
        // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not an
        // objectType member.
        var type = (objectType)(Enum.Parse(typeof(objectType), typename));
        return getListObject(type);
    }
#region system

	void OnEnable(){
		// Clears the shared lock each time this object is enabled again.
		IsSelected = false;
	}

	#region UI_Event_Callback

	// APEvent_Lobby_Dungeon イベントに飛ばす
	private void Event_Select_EntryOf_Menu_Item(){

		// Ignores repeated selections until the lock is cleared.
		if( IsSelected == true )
		{
			return;
		}
		
		IsSelected = true;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// SendMessage calls the method named by methodname_Load_MenuSub on the components of this
		// GameObject, passing this entry as the argument.
		base.SendMessage(APEvent_Lobby_Dungeon.methodname_Load_MenuSub, this);
	}
	#endregion

	void Start()
	{
		IsSelected = false;

		// Without quest data the button setup is skipped entirely.
		if (this.currentdata!=null) {

			Func<bool> checker = () =>{
				IAPEvent_Lobby_Dungeon dungeon;
				// Produces the quest's isEnabled flag, which is passed to LPDNGUI as "True" or
				// "False" for the button's enabled state.
				return this.currentdata != null ? (currentdata as QuestList).isEnabled : ( ( dungeon = this.transform.parent.GetComponent(this.GetType()) as IAPEvent_Lobby_Dungeon) != null ? (dungeon.currentdata as QuestList).isEnabled : false );
			};

			// Builds the UI handler against the parent transform with this class's type name and
			// runs it on this GameObject.
			new LPDNGUI().Ready(this.transform.parent,new UriElement(){
				APEvent = this.GetType().ToString(),
				UIButton_isEnabled =  checker().ToString()
			}).Execute(this.gameObject);
		}
	}

	#region UI_Event_Callback

	// 前の画面に戻る // Lobby_DungeonMenu_Home を呼ぶ。
	private void Event_Select_Prev(){

		if( IsSelected == true )
		{
			return;
		}
		
		IsSelected = true;
		
		// The current BGM fades out and the stage select BGM follows before the menu is left.
		SystemBase<AudioManager2>.Instance.StopAndPlayBGM("bgm_stageselect_01");
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		// The lock set above stays set, so no other selection acts while the previous screen is
		// being loaded.
		APEvent_Lobby_Dungeon.StaticEvent_Select_Prev();
	}

	// ランキングTOPへ
	private void Event_Select_Banner(){
		
		if( IsSelected == true )
		{
			return;
		}
		
		IsSelected = true;

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// Switches the lobby child state to the ranking screen, then shows the information window
		// text for the ranking top.
		APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Ranking));
		APEvent_Lobby_Home.callInformationWindow("Ranking.Event_Select_RankingTop");
	}
	#endregion
#endregion

#region 残り時間描画
    /// <summary>
    /// 残り時間管理
    /// </summary>
    void Update()
    {
        // Converts the frame time to a TimeSpan; the countdown only runs while positive and is
        // clamped at zero, e.g. 0.3 s left minus a 0.5 s frame gives zero, not -0.2 s.
        TimeSpan delta = TimeSpan.FromSeconds(Time.deltaTime);

        if (timedata.time > TimeSpan.FromSeconds(0))
        {
            timedata.time -= delta;
            if (timedata.time < TimeSpan.FromSeconds(0))
            {
                timedata.time = TimeSpan.FromSeconds(0);
            }
        }
        // Redraw runs every frame, also after the countdown has reached zero.
        UpdateTime();
    }

    private void UpdateTime()
    {
        // The largest nonzero unit picks the layout: 1 day 5 hours shows 1 日 5 時間; 2 hours 15
        // minutes shows 2 時間 15 分; 3 minutes 20 seconds shows 3 分 20 秒; under a minute only the
        // seconds in the short text.
        if (timedata.time.Days > 0)
        {
            // A UnityEngine.Object converts to false when null or destroyed, so labels that have
            // not been registered are skipped.
            if (timedata.title_day)
            {
                timedata.title_day.text = "日";
            }
            if (timedata.title_hours)
            {
                timedata.title_hours.text = "時間";
            }
            if (timedata.num_day)
            {
                timedata.num_day.text = timedata.time.Days.ToString();
            }
            if (timedata.num_hours)
            {
                timedata.num_hours.text = timedata.time.Hours.ToString();
            }
            NGUITools.SetActive(timedata.time_text_long, true);
            NGUITools.SetActive(timedata.time_text, false);
        }
        else if (timedata.time.Hours > 0)
        {
            if (timedata.title_day)
            {
                timedata.title_day.text = "時間";
            }
            if (timedata.title_hours)
            {
                timedata.title_hours.text = "分";
            }
            if (timedata.num_day)
            {
                // The bracketed hex prefix is an NGUI colour tag applied to the number.
                timedata.num_day.text = string.Format("[00fff7]{0}", timedata.time.Hours.ToString());
            }
            if (timedata.num_hours)
            {
                timedata.num_hours.text = string.Format("[00fff7]{0}", timedata.time.Minutes.ToString());
            }
            NGUITools.SetActive(timedata.time_text_long, true);
            NGUITools.SetActive(timedata.time_text, false);
        }
        else if (timedata.time.Minutes > 0)
        {
            if (timedata.title_day)
            {
                timedata.title_day.text = "分";
            }
            if (timedata.title_hours)
            {
                timedata.title_hours.text = "秒";
            }
            if (timedata.num_day)
            {
                timedata.num_day.text = string.Format("[ffde00]{0}", timedata.time.Minutes.ToString());
            }
            if (timedata.num_hours)
            {
                timedata.num_hours.text = string.Format("[ffde00]{0}", timedata.time.Seconds.ToString());
            }
            NGUITools.SetActive(timedata.time_text_long, true);
            NGUITools.SetActive(timedata.time_text, false);
        }
        else
        {
            // Reached when under a minute remains, including exactly zero, which shows 0 秒 in the
            // short time object.
            if (timedata.title_day)
            {
                timedata.title_day.text = string.Empty;
            }
            if (timedata.title_hours)
            {
                timedata.title_hours.text = "秒";
            }
            if (timedata.num_day)
            {
                timedata.num_day.text = string.Empty;
            }
            if (timedata.num_hours)
            {
                timedata.num_hours.text = string.Format("[ff0000]{0}", timedata.time.Seconds.ToString());
            }
            NGUITools.SetActive(timedata.time_text_long, false);
            NGUITools.SetActive(timedata.time_text, true);
        }
    }

    /// <summary>
    /// ランキングイベントアイコン表示処理
    /// </summary>
    /// <param name="parent">アイコン親オブジェクト</param>
    /// <param name="type">bool</param>
    static public void SetupRankingEventIcon(GameObject parent, bool type)
    {
        // Transform.Find searches the parent's children by name; with no such child nothing
        // changes, otherwise the icon's active state follows type.
        Transform trans = parent.transform.Find("icon_event");
        if (trans)
        {
            if (type == true)
            {
                trans.gameObject.SetActive(true);
            }
            else
            {
                trans.gameObject.SetActive(false);
            }
        }
    }
#endregion
}
