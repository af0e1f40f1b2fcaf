/*
 * Runs the quest map lobby screen. Its static properties forward to the data object of the current
 * Lobby_Dungeon entity, so the screen's state lasts only as long as that entity exists. Scene
 * objects register themselves through SetMainTarget and SetTarget, which fill two enum-keyed
 * dictionaries. The MainLoader registration starts the category load. Event_Select_ChangeCategory
 * then waits for the JSON data and rebuilds the map under MapRoot through Load_QuestList. Menu
 * panels are built in a fixed order: changeDungeonState first, then a queued _Wait_ChangeStatus
 * clone, then Execute_Load_extraItems. The static reserve_* flags carry a pending jump back into a
 * quest, and Set_MapIcon's callback consumes them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/**
 * クエストトップページ 
 */
public class APEvent_Lobby_Dungeon : APEvent_Lobby_ChildBase {

#region Ap class utility member values

    // クエスト一覧へ戻る指示を*だけ*受け付けます
    public static string reserve_massage;

    // クエストへ戻る
    public static bool reserve_quest;
    //新規追加
    public static bool reserve_tap;
    /// <summary>
    /// A value of -1 means no category is reserved. Set_MapIcon handles 1 by opening the type-1
    /// event menu, and handles 0 or 4 by reopening a spot's sub menu. The current_categ getter also
    /// treats 4 (with reserve_quest) as a request for extra category "2". Set_MapIcon puts the
    /// value back to -1 after handling it.
    /// </summary>
    public static int reserve_category = -1;

    /// <summary>
    /// Name of a child under ":Loader/:Item/scrollview/grid" that holds the reserved spot.
    /// Set_MapIcon acts on it only when reserve_spot is also non-empty.
    /// </summary>
    public static string reserve_page;
    /// <summary>
    /// Name of the spot child looked up inside the reserve_page object. The coroutine clears it,
    /// together with reserve_page, when it falls back to category "1".
    /// </summary>
    public static string reserve_spot;

    /// <summary>
    /// When true, Set_MapIcon skips one call to setVisibiltyOfBgMask(false) and then puts the flag
    /// back to false, so it lasts for a single map build.
    /// </summary>
    public static bool isQeustContinue;

    public enum area_spot_info {
        none,
        area_spot_info_next,
    }

	/// <summary>
	/// Keys of listMainObject. SetMainTarget parses the names from the first comma field of each
	/// telegram parameter, so a renamed member must match the scene data that sends it.
	/// </summary>
	public enum objectMainType{
		None,
		MainLoader,
		Changer,
		StepIcons,
		Map_Route,
		Map_Spot,
        MapRoot,
        MapAnchor,
        Spots,
        DragCamera,
        Character,
        MapTexture,
        ChangePart,
        ParentPage,
        TextStory,
        DungeonBG,
	}
	/// <summary>
	/// Keys of listObject, which SetTarget fills. Several names are also turned into strings to
	/// look up objects in other panels' lists and in custom_node_string, so renaming a member
	/// changes those lookups too.
	/// </summary>
	public enum objectType {
		None,

		MainLoader,
		Changer,
		Confirm,Confirm_Window,
		Menu,Menu_Window,Menu_Item,
		MenuSub,MenuSub_Window,MenuSub_Item,
		Remuneration,Remuneration_Item,Remuneration_Window,Remuneration_Achivement,Treasure_Window,Treasure_Item,
		Teamselect,Teamselect_Window,Teamselect_Item,
		Coop,Coop_Window,Coop_Item,
		ListBg,ListBgcolli,
		type_toggle_button,
		quest_menu_label,
		quest_menu_sub_label,

		UI_layout_collection_detail,
		UI_parts_card,
		MenuIcon00
	}
#endregion

#region overrides of LobbyEntityBase
	/// <summary>
	/// Every static state property below reads and writes through this. With no Lobby_Dungeon
	/// instance, the getters return null, 0 or false and the setters drop the value.
	/// </summary>
	private static LobbyDungeonCurrent currentData{get{return LocationEntityBase<Lobby_Dungeon>.getInstance()!=null ? LocationEntityBase<Lobby_Dungeon>.getInstance().currentData : null;}}
#endregion

#region Categ

	/// <summary>
	/// Filled by SetMainTarget. Methods such as Set_MapIcon, Load_Menu and prevDungeronState index
	/// it directly, so they rely on ChangePart, MapAnchor and the other keys they use having been
	/// registered first.
	/// </summary>
	public static Dictionary<APEvent_Lobby_Dungeon.objectMainType, UnityEngine.GameObject> listMainObject {
		get{return currentData==null ? null : currentData.listMainObject;}
		set{if(currentData!=null)currentData.listMainObject = value;}
	}

    /// <summary>
    /// Key into _categories. current_categ_reset sets it to "1", and the current_categ setter sets
    /// it to null. Event_DebugMapChange parses it as an int, so it must stay numeric.
    /// </summary>
    public static string current_categ_index { get { return currentData == null ? null : currentData.current_categ_index; } set { if (currentData != null) currentData.current_categ_index = value; } }
    /// <summary>
    /// The event category. current_categ returns it ahead of every other source, and a non-null
    /// value here hides both the extra category and the indexed list.
    /// </summary>
    public static QuestCategList _current_categ_event { get { return currentData == null ? null : currentData.current_categ_event; } set { if (currentData != null) currentData.current_categ_event = value; } }
    /// <summary>
    /// The Original/Anime category. Load_Menu and the reserve path set it, and it takes second
    /// priority in current_categ.
    /// </summary>
    public static QuestCategList _current_categ_extra { get { return currentData == null ? null : currentData.current_categ_extra; } set { if (currentData != null) currentData.current_categ_extra = value; } }
	private static Dictionary<string,QuestCategList> _categories{get{return currentData==null ? null : currentData.categories;}set{if(currentData!=null)currentData.categories = value;}}

	public static QuestLastInfo lastInfo {
		get{ return currentData==null ? null : currentData.lastInfo; }
		set{ if(currentData!=null)currentData.lastInfo = value; }
	}



	private static UILabel current_categ_button {
        get { return currentData == null ? null : currentData.current_categ_button; }
		set{ if(currentData!=null)currentData.current_categ_button = value; }
	}

#endregion


#region Quest
	private static QuestDataCombine changed_last_category { get { return currentData == null ? null : currentData.changed_last_category; } set { if (currentData != null) currentData.changed_last_category = value; } }
    public static QuestList current_quest { get { return currentData == null ? null : currentData.current_quest; } set { if (currentData != null) currentData.current_quest = value; } }
    public static QuestListSub current_questsub { get { return currentData == null ? null : currentData.current_questsub; } set { if (currentData != null) currentData.current_questsub = value; } }
    /// <summary>
    /// Deck number handed to LLState_QuestCheck in Load_Confirm. It reads 0 when no entity exists.
    /// </summary>
    public static int current_deck { get { return currentData == null ? 0: currentData.current_deck; } set { if (currentData != null) currentData.current_deck = value; } }
	public static QuestCooper current_cooper{get{return currentData==null ? null : currentData.current_cooper;}set{if(currentData!=null)currentData.current_cooper = value;}}
	/// <summary>
	/// Load_QuestList sets this to true when it reloads the quest list, and Load_QuestListSub
	/// reloads the sub list only while it is true, then clears it. Load_QuestList must therefore
	/// run first for a new category's sub list to be fetched.
	/// </summary>
	public static bool reload_quest_list{get{return currentData==null ? false : currentData.reload_quest_list;}set{if(currentData!=null)currentData.reload_quest_list=value;}}
#endregion
#region Quest current methods
	/// <summary>
	/// pageInfo holds the number of spots on each page, and the running total finds the page of a
	/// 0-based spot. With pageInfo {4,4,3}, spots 0-3 give page 0, spots 4-7 give page 1, spots
	/// 8-10 give page 2, and spot 11 logs an error and returns -1. A null pageInfo gives page 0 for
	/// any spot. current_categ must be non-null.
	/// </summary>
	public static int GetPageFromSpot(int spotNum){
		if( current_categ.pageInfo == null ){return 0;}
		int cnt = 0;
		for( int i = 0; i < current_categ.pageInfo.Length; i++ ){
			cnt += current_categ.pageInfo[i];
			if( spotNum < cnt ){ return i; }
		}
		Debug.LogError( "spotNum error {0}", spotNum );
		return -1;
	}
	/// <summary>
	/// Same walk as GetPageFromSpot, but returns the spot's offset within its page. With {4,4,3},
	/// spot 5 passes page 0 (total 4), then stops at page 1 because 5 &lt; 8, and returns 5 - 4 =
	/// 1. A spot out of range gives -1, which mapRouteInitialize skips in its last loop.
	/// </summary>
	public static int GetPageIndexFromSpot(int spotNum){
		if( current_categ.pageInfo == null ){return 0;}
		int cnt = 0;
		for( int i = 0; i < current_categ.pageInfo.Length; i++ ){
			int last = cnt;
			cnt += current_categ.pageInfo[i];
			if( spotNum < cnt ){ return spotNum - last; }
		}
		Debug.LogError( "spotNum error {0}", spotNum );
		return -1;
	}
    //ページをまとめているオブジェクトを保持
    public static GameObject ParentPage { get; set;}

    /// <summary>
    /// Called by the current_categ getter whenever the index is null, so a read after the setter
    /// has run falls back to category "1".
    /// </summary>
    private static void current_categ_reset()
    {
        current_categ_index = "1";
    }

    /// <summary>
    /// Builds a new object on each read from the current category, quest and sub quest. It is a
    /// snapshot, and later changes to those properties do not reach a copy that has already been
    /// taken.
    /// </summary>
    public static QuestDataCombine current_quest_combine {
		get {return new QuestDataCombine () {
			categ=current_categ,
			quest=current_quest,
			sub=current_questsub
		};}
	}
	/// <summary>
	/// The result comes from the first source that is set: the event category, then the extra
	/// category, then _categories looked up by current_categ_index. The result is null when
	/// _categories itself is null, which includes the case of no entity.
	/// </summary>
	public static QuestCategList current_categ {
        get
        {
            if (_current_categ_event != null)
            {
                return _current_categ_event;
            }
            else
            if (_current_categ_extra != null)
            {
                return _current_categ_extra;
            }
            else
            if (_categories != null)
            {
                // An empty dictionary is refilled from QuestCategTrn.mergeMaster() on read, so the
                // first access after setup loads the merged master.
                if (_categories.Count == 0)
                {
                    _categories = QuestCategTrn.mergeMaster();
                }

                if (current_categ_index == null) { current_categ_reset(); }

                // ここを通るのは最初の一回切り
                if (reserve_quest && reserve_category == 4)
                {
                    Dictionary<string, QuestCategList> categ_list = ILoadJsonUserDefault<QuestCategList>.GetInstance().GetAll();
                    if (categ_list.Count > 0 && categ_list.ContainsKey("2"))
                    {
                        _current_categ_extra = categ_list["2"];
                        _current_categ_extra.type = 4;
                        return _current_categ_extra;
                    }

                    return null;
                }
                else
                if (!string.IsNullOrEmpty(current_categ_index) && _categories.ContainsKey(current_categ_index))
                {
                    return _categories[current_categ_index];
                }
            }

            return null;
        }

        // Assigning always clears the index and replaces the event category. Assigning null
        // therefore drops the event category, and the next indexed read resets to "1". Load_Menu
        // assigns a placeholder that has only a type, which makes it the current category.
        set
        {
            current_categ_index = null;
            _current_categ_event = value;
        }
    }
	
#endregion
#region collections
	
	/// <summary>
	/// The parameter is "type,active[,args]". Map_Route needs a third field, and Map_Spot needs a
	/// third and a fourth. bool.Parse throws unless the second field is true or false. The object
	/// is stored and activated before the switch, so Set_MapRoute and Set_MapIcon can find it
	/// through listMainObject.
	/// </summary>
	private void SetMainTarget(VALVORIASendMessageTelegram args) {
		GameObject obj = args.gameObject;
		
		string[] para = args.Parameter.Split(',');
		listMainObject[MyRefretion.parseEnum<objectMainType>(para[0])] = args.gameObject;
		args.gameObject.SetActive(bool.Parse(para[1]));
		switch (MyRefretion.parseEnum<objectMainType>(para[0])) {
		case objectMainType.Map_Route:
			Set_MapRoute(new string[]{para[2].Trim()});
			break;
		case objectMainType.Map_Spot:
			Set_MapIcon(new string[]{para[2].Trim(),para[3].Trim()});
			break;
		case objectMainType.MainLoader:
			// Starts the category list load with an empty callback. The change-category coroutine
			// later polls for the loaded data instead of relying on this callback.
			Load_CategList (()=>{
			});
			break;
		case objectMainType.ParentPage:
			ParentPage = obj;
			break;
		}
	}
	
	/// <summary>
	/// If the area-select popup entity exists and its object is active, this steps back through the
	/// panel history; otherwise it opens the popup state.
	/// </summary>
	private void Event_Select_ViewQuestCateg() {
		bool isViewList = LocationEntityBase<Lobby_DungeonAreaSelectPopup>.getInstance()!=null ? LocationEntityBase<Lobby_DungeonAreaSelectPopup>.getInstance().gameObject.activeSelf : false;
		Set_ViewQuestCateg (!isViewList);
		
	}
	
	private void Event_Select_EventQuestToggle() {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        Debug.Log("Event_Select_EventQuestToggle");
		
		// Enum.ToObject also accepts type numbers that have no enum member. Any such value, like
		// Event, falls to the else side and switches to Original. Original or Anime switches to
		// Event.
		QuestCategList.typeCode current_type = (QuestCategList.typeCode)Enum.ToObject(typeof(QuestCategList.typeCode),current_categ.type);
		int next_type = current_type == QuestCategList.typeCode.Original || current_type == QuestCategList.typeCode.Anime ? (int)QuestCategList.typeCode.Event : (int)QuestCategList.typeCode.Original;
		Load_Menu (this, (QuestCategList.typeCode)next_type);
		
	}
	private void Event_Select_AnimeQuestToggle() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		Debug.Log("Event_Select_AnimeQuestToggle");
		
		QuestCategList.typeCode current_type = (QuestCategList.typeCode)Enum.ToObject(typeof(QuestCategList.typeCode),current_categ.type);
		// Anime goes to Original; every other current type goes to Anime.
		Load_Menu (this, (QuestCategList.typeCode)(current_type == QuestCategList.typeCode.Anime ? (int)QuestCategList.typeCode.Original : (int)QuestCategList.typeCode.Anime));
		
	}
	private void Event_Select_EventQuest_Type1() {
		Debug.Log ("Event_Select_EventQuest_Type1");
		// Opens the menu for whatever typeCode QuestCategList.getType returns for 1. Load_Menu's
		// branch choice depends on that value.
		Load_Menu (this, QuestCategList.getType(1));
	}
	private void Event_Select_EventQuest_Type2() {
		Debug.Log ("Event_Select_EventQuest_Type2");
		Load_Menu (this, QuestCategList.getType(2));
	}

    private void Attach_Texture_Banner_Type1() {
        Debug.Log("Event_Select_EventQuest_Type3");
	}
    private void Attach_Texture_Banner_Type2() {
	}

	/// <summary>
	/// Steps to the next numeric category key and wraps to "1" when the next key is missing. An
	/// empty index counts as 1, so it goes to "2". With keys "1".."3" and index "3", key "4" is
	/// missing and the result is "1". The wrap needs key "1" to exist.
	/// </summary>
	private void Event_DebugMapChange(){
		if( ILoadJsonUserDefault<QuestCategList>.GetInstance()==null )return;
		QuestCategList change = null;
		Dictionary<string,QuestCategList> categ_list = ILoadJsonUserDefault<QuestCategList>.GetInstance().GetAll();
		if( categ_list.Count == 0 ){ return; }
		int index = (string.IsNullOrEmpty(current_categ_index)) ? 1 : int.Parse(current_categ_index);
		if ( categ_list.ContainsKey( (index+1).ToString() ) ) {
			change = categ_list[ (index+1).ToString() ];
        }
        else {
			change = categ_list [ "1" ];
		}
		Event_Select_ChangeCategory(change);
	}
	
	/// <summary>
	/// The state change runs before the lookup. GameObject.Find only returns active objects, so
	/// this fixed hierarchy path must resolve to an active home layout at that point, or
	/// GetComponent is called on null.
	/// </summary>
	private void Event_BackToMode(){
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Home));
		var goObject = GameObject.Find("Lobby_Home/LobbyHomeLayerNonCamera/Panel/UI_layout_home");
		var component = goObject.GetComponent<APEvent_Lobby_Home>();
		const string eventName = "APEvent_Lobby.Event_Select_Home";
		component.callInformationWindow2(eventName);
	}

	private void Event_Select_Coop_Ok() {
		// SendMessage calls Load_Teamselect, with this component as the from argument, on every
		// component of this GameObject that defines it.
		SendMessage(methodname_Load_Teamselect,this);
	}
#endregion

#region collections # dungeon common
    /// <summary>
    /// The old MapAnchor is destroyed right away so the previous map stops showing while the
    /// coroutine waits. The coroutine is hosted on the Lobby entity because a static method has no
    /// MonoBehaviour of its own to run it.
    /// </summary>
    public static void Event_Select_ChangeCategory()
    {
        Debug.Log("Event_Select_ChangeCategory.1");
        if (listMainObject != null && listMainObject.ContainsKey(objectMainType.MapAnchor) && listMainObject[objectMainType.MapAnchor] != null)
        {
            Debug.Log("******************** Execute_ChangeCategory Destroy {0}, parent {1}", listMainObject[objectMainType.MapAnchor].name, listMainObject[objectMainType.MapAnchor].transform.parent.name);
            GameObject.Destroy(listMainObject[objectMainType.MapAnchor]);
        }
        LocationEntityBase<Lobby>.getInstance().StopCoroutine(Event_Select_ChangeCategory_coroutine() );
        LocationEntityBase<Lobby>.getInstance().StartCoroutine(Event_Select_ChangeCategory_coroutine() );
    }
    /// <summary>
    /// Each `yield return true` waits a frame. The routine first waits for both JSON singletons to
    /// exist, then for both to finish loading, then for current_categ to be non-null and all lobby
    /// progress to finish. Only after that does it apply the category.
    /// </summary>
    public static IEnumerator Event_Select_ChangeCategory_coroutine()
    {
        Debug.Log("Event_Select_ChangeCategory_coroutine");
		while( ILoadJsonUserDefault<QuestCategList>.GetInstance()==null || ILoadJsonUserDefault<QuestCategTrn>.GetInstance()==null ){yield return true;}
		Debug.Log("========================= Event_Select_ChangeCategory_coroutine loaded 1");
		while( 	!ILoadJsonUserDefault<QuestCategList>.GetInstance().isLoaded() ||
            	!ILoadJsonUserDefault<QuestCategTrn>.GetInstance().isLoaded() ){yield return true;}
        Debug.Log("========================= Event_Select_ChangeCategory_coroutine loaded 2");
		QuestCategList change_categ;
		while( (change_categ = current_categ) == null || !LLState_Lobby.isProgressFinishAll() ){yield return true;}

		// A category with no index, such as the event placeholder from Load_Menu, cannot be shown
		// as a map. In that case the routine falls back to category "1" and clears the event,
		// extra and reserve state so later reads agree with it.
		if( string.IsNullOrEmpty(change_categ.index) ) {
			Dictionary<string,QuestCategList> categ_list = ILoadJsonUserDefault<QuestCategList>.GetInstance().GetAll();
			// An empty category list ends the routine without changing the category.
			if( categ_list.Count == 0 ){Debug.LogError("categ_list not found"); yield break; }
			change_categ = categ_list[ "1" ];


			// Goes through the setter, so this also nulls current_categ_index.
			current_categ  = null;
			_current_categ_extra = null;
			reserve_category = 0;
			reserve_page =null;
			reserve_spot= null;
		}
		Event_Select_ChangeCategory(change_categ);
    }
    /// <summary>
    /// A null category is ignored. The index is stored before Execute_ChangeCategory so that
    /// current_categ, and with it Load_QuestList's reload test, see the new category when neither
    /// an event nor an extra category overrides it.
    /// </summary>
    public static void Event_Select_ChangeCategory(QuestCategList categ)
    {
        Debug.Log("Event_Select_ChangeCategory.2  {0}", categ);
		if( categ!=null ) {
			Debug.Log("Event_Select_ChangeCategory.3 {0}", categ.index );
        	current_categ_index = categ.index;
			Execute_ChangeCategory(categ);
		}
    }
    private static void Load_CategList(System.Action callback)
    {
        QuestCategTrn.LoadToQuestListMerge(LocationEntityBase<Lobby>.getInstance().gameObject, callback);
    }
    /// <summary>
    /// The LoadJsons_QuestListTrn component on the Lobby object is reused only when its target
    /// category matches current_categ in both type and index. Otherwise the list is reloaded and
    /// reload_quest_list is raised for the sub list. When reused, the callback runs at once, on the
    /// same call stack, after lastQuestDataCombine is updated. current_categ must be non-null here.
    /// </summary>
    private static void Load_QuestList(System.Action callback){
		LoadJsons_QuestListTrn list = LocationEntityBase<Lobby>.getInstance().GetComponent<LoadJsons_QuestListTrn>();
		Func<LoadJsons_QuestListTrn,bool> toReLoad = (c)=>{
			bool bl = c==null || c.target_quest_data.categ.type != current_categ.type || c.target_quest_data.categ.index != current_categ.index;
			Debug.Log("*************************************** List.toReLoad {0}",bl);
			return bl;
		};
		if(toReLoad(list)) {
			reload_quest_list = true;
			QuestListTrn.LoadToQuestListMerge(LocationEntityBase<Lobby>.getInstance().gameObject,current_quest_combine,callback);
		}else {
			QuestDataUtility.lastQuestDataCombine = current_quest_combine;
			callback();
		}
	}
	private static void Load_QuestListSub(System.Action callback){
		// This predicate only logs and returns its argument, so the reload decision is just
		// reload_quest_list.
		Func<bool,bool> toReLoad = (b)=>{
			Debug.Log("************************************** Sub.toReLoad {0}",b);
			return b;
		};
		if(toReLoad(reload_quest_list)) {
			reload_quest_list = false;
			QuestListSubTrn.LoadToQuestListMerge(LocationEntityBase<Lobby>.getInstance().gameObject,current_quest_combine,callback);
		}else {
			QuestDataUtility.lastQuestDataCombine = current_quest_combine;
			callback();
		}
	}
	private static void Set_ViewQuestCateg(bool flag) {
		if (flag) {
			changeDungeonState(typeof(LLState_Lobby_DungeonAreaSelectPopup));
		}else {
			StaticEvent_Select_Prev();
		}
	}
	
#endregion

#region collections # dungeon
	/// <summary>
	/// Caches the first UILabel under the Changer object. If none is found, the cache stays null,
	/// the text is not set, and the search runs again on the next call.
	/// </summary>
	private static void Set_CurrentCategButton(string selectname) {
		if (current_categ_button == null) {
			current_categ_button = listMainObject [objectMainType.Changer].GetComponentInChildren<UILabel> ();
		}
		if (current_categ_button != null) {
			current_categ_button.text = selectname;
		}
		
	}
	
    /// <summary>
    /// MapRoot must be registered, or the method logs and stops before loading. The old anchor is
    /// destroyed before the quest list load. Unity defers Destroy to the end of the frame, so when
    /// the callback runs synchronously, the old and new anchors briefly exist together.
    /// </summary>
    private static void Execute_ChangeCategory(QuestCategList quest)
    {
		setVisibiltyOfBgMask(true);
		if (listMainObject == null || !listMainObject.ContainsKey(objectMainType.MapRoot) || listMainObject[objectMainType.MapRoot] == null) {
			Debug.LogWarning("Execute_ChangeCategory : MapRoot not found");
			return;
		}
		Transform _parent = listMainObject[objectMainType.MapRoot].transform;
		if (listMainObject != null && listMainObject.ContainsKey(objectMainType.MapAnchor) && listMainObject[objectMainType.MapAnchor] != null) {
			Debug.Log("******************** Execute_ChangeCategory Destroy {0}, parent {1}",listMainObject[objectMainType.MapAnchor].name , listMainObject[objectMainType.MapAnchor].transform.parent.name);
			GameObject.Destroy(listMainObject[objectMainType.MapAnchor]);
		}
		// The new ":Loader" child sits at unit scale and zero position under MapRoot, and is
		// stored as MapAnchor before LoaderAttatch fills it. Set_MapIcon's reserve path searches
		// ":Loader/:Item/scrollview/grid" from MapRoot.
		Action callback = ()=>{
			GameObject tmp = new GameObject(":Loader");
			tmp.transform.parent = _parent;
			tmp.transform.localScale = Vector3.one;
			tmp.transform.localPosition = Vector3.zero;
			listMainObject[objectMainType.MapAnchor] = tmp;
			LoaderAttatch.CreateAutoComponentObject(tmp);
			if(listMainObject != null && listMainObject.ContainsKey(objectMainType.ChangePart) && listMainObject[APEvent_Lobby_Dungeon.objectMainType.ChangePart] != null) {
				listMainObject[APEvent_Lobby_Dungeon.objectMainType.ChangePart].SetActive(true);
			}
		};
        Load_QuestList(callback);
	}
	
    /// <summary>
    /// The delegate chain runs at once and in the order added: panel history reset, icon setup,
    /// then handling of the reservation. Icon setup must come before the reserve path, because that
    /// path reads the APEvent_QuestMap components mapIconInitialize adds.
    /// </summary>
    private void Set_MapIcon(string[] Parameter) {
        GameObject target = listMainObject[objectMainType.Map_Spot].transform.parent.gameObject;
		Action callback = ()=>{};
		callback += ()=>{
			panelReset();
		};
		callback +=()=>{
			mapIconInitialize(target, Parameter);
		};
		callback +=()=>{
			if( !isQeustContinue ){
				setVisibiltyOfBgMask(false);
			}
			isQeustContinue = false;
			if (reserve_quest) {
				reserve_tap = false;
				// reserve_tap is set to true for category 1, and for 0 or 4 when page and spot are
				// given. It blocks the Esc handling in Update until Execute_Load_extraItems clears
				// it. Any other category leaves it false.
				switch (reserve_category) {
				case 1:
					SendMessage("Event_Select_EventQuest_Type1");
					reserve_tap = true;
					break;
				case 0://original
				case 4://anime
					 if (!string.IsNullOrEmpty(reserve_page) && !string.IsNullOrEmpty(reserve_spot)) {
						Transform anchor = listMainObject[objectMainType.MapRoot].transform.FindChild(":Loader/:Item/scrollview/grid");
						if (anchor) {
							Transform page = anchor.FindChild(reserve_page);
							if (page != null)
							{
								// Assumes the reserved spot exists under the page and has a
								// BoxCollider carrying APEvent_QuestMap. The sub menu is opened
								// with that listener as from, and the map parts are hidden behind
								// it.
								BoxCollider boxCollider = page.FindChild(reserve_spot).GetComponentInChildren<BoxCollider>();
								APEvent_QuestMap apEvent = boxCollider.GetComponent<APEvent_QuestMap>();
								SendMessage("Load_MenuSub",apEvent);
								listMainObject[objectMainType.ChangePart].SetActive(false);
								listMainObject[objectMainType.MapAnchor].SetActive(false);
						 	}
						 }
						reserve_tap = true;
					 }
					 break;
				 }
				// The reservation is consumed once, whether or not a target was found, so
				// returning to the map later does not replay it.
				reserve_category = -1;
				reserve_quest = false;
				APEvent_Lobby_Home.callInformationWindow(typeof(LLState_Lobby_Dungeon));
			}else if( !string.IsNullOrEmpty( reserve_massage ) ){
				SendMessage(reserve_massage);
				reserve_massage= null;
			}
		};
		callback();
    }

    private void Set_MapRoute(string[] Parameter) {
        GameObject target = listMainObject[objectMainType.Map_Route].transform.parent.gameObject;
        QuestCategList categ = current_categ;
        mapRouteInitialize(target, Parameter);
    }
    /// <summary>
    /// Polls once per frame until both quest list singletons report loaded, then runs the callback
    /// exactly once. Both GetInstance calls must return objects.
    /// </summary>
    private IEnumerator Set_MapIcon_coroutine(Action callback)
    {
        while (true)
        {
			if(ILoadJsonUserDefault<QuestList>.GetInstance().isLoaded()
				&& ILoadJsonUserDefault<JsonData_QuestListTrn>.GetInstance().isLoaded()){
                callback();
                yield break;
            }
            yield return true;
        }
    }

    /// <summary>
    /// Works in four passes. The first finds the furthest page holding a named quest, and that
    /// quest's offset on it. The second destroys page_NN objects after it, up to page_08. The third
    /// hides the routes, and the spots after that offset, on the furthest page, which has 4 slots.
    /// The fourth sets each remaining route's and icon's enabled state. ParentPage must be
    /// registered, and current_categ must be non-null.
    /// </summary>
    private void mapRouteInitialize(GameObject target, string[] Parameter)
    {
		//				<data index="1" map_id="1" part_id="1" quest_id="1" mig="1" title="STORY" name="初めてのクエスト1" listTitle="an_texfont_task_ev_007" detail="クエストの説明文1" banner="amr_00003" chara="amr_00002" commu_id="1" reward="1" rewardtable="1" rewardTreasure="1">
		if (ParentPage == null) {
			Debug.LogWarning("ParentPage is null");
			return;
		}

		Dictionary<string, QuestList> page_spot_dic = QuestListTrn.mergeMaster (current_categ.type);
		int page_min = 0;
		int page_monx= 8;
		int _select_tap_spot = 0;
		// A larger page resets the spot to that page's offset; an equal page keeps the larger
		// offset. This makes the result independent of dictionary order. Example with pageInfo
		// {4,4} and quests 1..6: index 6 is spot 5, page 1, offset 1.
		foreach (KeyValuePair<string, QuestList> g in page_spot_dic) {
			if (g.Value.name == null) {
				continue;
			}
			int index = int.Parse(g.Value.index);
			int page = GetPageFromSpot (index - 1);
			if (page_min < page) {
				page_min = page;
				_select_tap_spot = GetPageIndexFromSpot (index - 1);
			} else if (page_min == page) {
				int spot = GetPageIndexFromSpot (index - 1);
				if (_select_tap_spot < spot) {
					_select_tap_spot = spot;
				}
			}
		}
		// page_monx caps this at 8 pages. With page_min 1, the loop destroys page_03 through
		// page_08, because names are 1-based and zero-padded.
		for (int page = page_min + 1; page < page_monx; page++) {
			Transform t = ParentPage.transform.Find (string.Format ("page_{0:d2}", page + 1));
			if (t) {
				UnityEngine.Object.Destroy (t.gameObject);
			}
		}
		Transform page_0 = ParentPage.transform.Find (string.Format ("page_{0:d2}", page_min + 1));
		if (page_0) {
			// Continuing the example with offset 1 on page_02: route_02 is hidden while spot_02
			// stays, then route_03, spot_03, route_04 and spot_04 are all hidden.
			for (int i = _select_tap_spot; i < 4; i++) {
				Transform route = page_0.Find (string.Format ("route_{0:d2}", i + 1));
				if (route) {
					NGUITools.SetActive (route.gameObject, false);
				}
				if (i == _select_tap_spot) {
					continue;
				}
				route = page_0.Find (string.Format ("spot_{0:d2}", i + 1));
				if (route) {
					NGUITools.SetActive (route.gameObject, false);
				}
			}
		}
		// Only keys that are the decimal strings 0 through Count-1 are visited. With keys "1".."6"
		// and Count 6, the loop tries "0".."5", so key "6" gets no route or icon update here.
		for( int c=0; c<page_spot_dic.Count; c++) {
			if(!page_spot_dic.ContainsKey(c.ToString())) {continue;}
			QuestList page_Spot = page_spot_dic[c.ToString()];
			if( page_Spot.name==null ){continue;}
			int index = int.Parse(page_Spot.index);
			int page_sub = GetPageIndexFromSpot( index-1 );
			if( page_sub < 0 ){continue;}
			string page_obj_name	= string.Format(Parameter[0],(page_sub+1));
			int pages = GetPageFromSpot( index-1 )+1;
			Transform page_obj = ParentPage.transform.Find(string.Format("page_{0:d2}",pages));
			// A page's first spot also owns a route object. Its enabled state depends only on this
			// quest's isEnabled, since it checks its own key. Turning the object off and on makes
			// Unity run its disable and enable callbacks again before the state is applied.
			if(page_sub == 0) {
				Debug.Log("debug  /// {0} /// ",string.Format(Parameter[0],(page_sub+1)));
				Transform route_obj = page_obj.transform.Find(string.Format(Parameter[0],(page_sub+1)));
				if(route_obj!=null) {
                    //ルートのアイコンの判定をしてるところ
					route_obj.gameObject.SetActive(false);
					route_obj.gameObject.SetActive(true);
					Func<bool> isEnabled = () => {
						string c2 = c.ToString();
                        bool bl = page_Spot.isEnabled && page_spot_dic.ContainsKey(c2) && page_spot_dic[c2].isEnabled;
                        return bl;
					};
                    // The bool is passed as the string "True" or "False" through
                    // UriElement.UIButton_isEnabled.
                    new LPDNGUI().Ready(route_obj.parent, new UriElement(){
						UIButton_isEnabled = isEnabled().ToString(),
					}).Execute(route_obj.gameObject);
				}

            }

			
			Transform icon_obj =page_obj.transform.Find(page_obj_name);
			if(icon_obj!=null)
            {
                icon_obj.gameObject.SetActive(false);
				icon_obj.gameObject.SetActive(true);
				// An icon is enabled only when this quest and the quest under the next key (c+1)
				// are both enabled. When the next key is absent, the icon is disabled.
				Func<bool> isEnabled = ()=>{
					string c2 = (c+1).ToString();
                    bool bl = page_Spot.isEnabled && page_spot_dic.ContainsKey(c2) && page_spot_dic[c2].isEnabled;
                    return bl;
				};
                new LPDNGUI().Ready(icon_obj.parent,new UriElement(){
					UIButton_isEnabled = isEnabled().ToString(),
				}).Execute(icon_obj.gameObject);
			}

        }
    }
		
    /// <summary>
    /// For each named quest of the current category type, this makes sure the spot carries this
    /// component type. It then adds an UIEventTrigger and an APEvent_QuestMap to the spot's
    /// collider object, wires the click to the listener, and gives it the quest data. Parameter[0]
    /// is a format string whose {0} receives the 1-based offset on the page.
    /// </summary>
    private void mapIconInitialize(GameObject target, string[] Parameter) {

		if (ParentPage == null) {
			Debug.LogWarning("ParentPage is null");
			return;
		}

		UICenterOnChild center = ParentPage.GetComponent<UICenterOnChild>();

		foreach (KeyValuePair<string, QuestList> listIndex in QuestListTrn.mergeMaster(current_categ.type)) {
			if (listIndex.Value.name == null) {
				continue;
			}
			
			int index           = int.Parse(listIndex.Value.index);
			int page_sub		= GetPageIndexFromSpot( index-1 );
			string page_obj_name= string.Format(Parameter[0],(page_sub+1));
			Debug.Log("**************************** stopname {0}",page_obj_name);
			int page			= GetPageFromSpot( index-1 )+1;
			Transform page_obj 	= ParentPage.transform.Find(string.Format("page_{0:d2}",page));
			Debug.Log("**************************** page_obj {0}",page_obj.name);
			Transform spotName_obj =page_obj.transform.Find(page_obj_name);
			
			
			
			if(spotName_obj != null) {
				Component component = spotName_obj.gameObject.GetComponent(GetType());
				if(component==null)
                {
					component = spotName_obj.gameObject.AddComponent(GetType());
                }
				
				
				BoxCollider boxcollider = spotName_obj.GetComponentInChildren<BoxCollider>();
				if (boxcollider != null) {
					GameObject box_obj = boxcollider.gameObject;
					

					
					UIEventTrigger trigger = box_obj.AddComponent<UIEventTrigger>();
					APEvent_QuestMap eventListener = box_obj.AddComponent<APEvent_QuestMap>();
					trigger.onClick.Add (new EventDelegate (eventListener, string.Empty));
					Logger.SetLogEventTrigger(trigger,listIndex.Value.ToString());
					eventListener.currentdata = listIndex.Value;
					
					// Each enabled quest records its page and centers the scroll on it, so the
					// last enabled quest met in dictionary order decides which page opens.
					if (listIndex.Value.isEnabled) {
						if(LobbyDungeonTitle.open_page != page){
							LobbyDungeonTitle.open_page = page;
						}
						if (center != null && center.centeredObject != page_obj.gameObject) {
							center.CenterOn(page_obj);
						}
					}
				}
			}
		}
	}

    public static Vector3 Current_Icon_Position { get;set; }
	
    /// <summary>
    /// Tweens DragCamera to the clamped icon position over 0.4 s. After the root panel refresh, it
    /// places Character at the icon position plus the (-50,-50) offset.
    /// </summary>
    public static void MapFitToDefaultPosition()
    {
        NGUIUtil_TweenController.Begin(JumpSetting, string.Empty);
        LPDNGUI.refreshUIPanelStatic(LoadUri.getRootTransform(listMainObject[objectMainType.Character].transform).gameObject, () =>
        {
            listMainObject[objectMainType.Character].transform.localPosition = Current_Icon_Position + Icon_Position_Offset;
        });
	}

	private static NGUIUtil_TweenController.Setting JumpSetting{
		get{
			Vector3 calc_position = Current_Icon_Position;
			// Clamps x into [2200,2900] and y into [-780,-110], and forces z to 0. For example, an
			// icon at (1000,-900) gives (2200,-780,0).
			calc_position = new Vector3(Mathf.Min(Mathf.Max(calc_position.x,Max_Camera_Position[0].x),Max_Camera_Position[1].x), Mathf.Min(Mathf.Max(calc_position.y,Max_Camera_Position[0].y),Max_Camera_Position[1].y), 0);
			return new NGUIUtil_TweenController.Setting(){
				target = listMainObject[objectMainType.DragCamera],
				time = 0.4f,
				pos = calc_position,
				scale = Vector3.one,
				alpha = 1.0f,
				easetypes = new []{iTween.EaseType.easeInOutCubic}
			};
		}
	}
	
	private void Event_Select_Call_Shop() {
		SendMessage("Event_Select_Shop");
	}
	private void Event_Select_Call_Kyouka() {
		SendMessage("Event_Select_Kyouka");
	}
	private void Event_Select_Call_Sale() {
		SendMessage("Event_Select_Sale");
	}
    /// <summary>
    /// GameObject.Find only sees active objects, so Esc acts only when none of the listed overlay
    /// panels is active. It also does nothing while a key press is still latched, while loading, or
    /// while a quest reservation or tap is pending. On Android, KeyCode.Escape is the back key.
    /// ReleaseCheck runs every frame either way.
    /// </summary>
    private void Update()
    {
		GameObject menusub = GameObject.Find("Lobby_DungeonSubMenu");		                                    
		GameObject coop = GameObject.Find("Lobby_DungeonCoop");		                                    
		GameObject teamselect = GameObject.Find("Lobby_DungeonTeamselect");		                                    
		GameObject monHensei = GameObject.Find("Lobby_Monster");
		GameObject monHensei_Hensei = GameObject.Find("Lobby_MonsterHensei");
		GameObject monHensei_Kyouka = GameObject.Find("Lobby_MonsterKyouka");
		GameObject monHensei_Shinka = GameObject.Find("Lobby_MonsterShinka");
		GameObject monHensei_Sale = GameObject.Find("Lobby_MonsterSale");
		GameObject monHensei_CardBox = GameObject.Find("Lobby_MonsterCardBox");
		GameObject menu = GameObject.Find("Lobby_DungeonMenu");		                                    

        if (!EscKeyController.pressEscKey &&
			menusub == null && coop == null && teamselect == null && monHensei == null && monHensei_Hensei == null && monHensei_Kyouka == null && monHensei_Shinka == null && monHensei_Sale == null && monHensei_CardBox == null && menu == null)
        {
			
			if (Application.platform == RuntimePlatform.Android)
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
                    if (LoadBase.isLoading()) { return; }
                    if (reserve_quest || reserve_tap)
                    {
                        return;
                    }

					EscKeyController.pressEscKey = true;
					Event_Select_BackToHome();
				}
			}
			else
			{
				if (Input.GetKeyDown("escape"))
				{
                    if (LoadBase.isLoading()) { return; }
                    if (reserve_quest || reserve_tap)
                    {
                        return;
                    }
					EscKeyController.pressEscKey = true;
					Event_Select_BackToHome();
				}
			}

        }
        EscKeyController.ReleaseCheck();
        
    }

#endregion

    /// <summary>
    /// Returns null for a type that was never registered. listMainObject itself must be set.
    /// </summary>
    public static GameObject getListObject(objectMainType type)
    {
        if (listMainObject.ContainsKey(type))
        {
            return listMainObject[type];
        }
        return null;
    }

    /// <summary>
    /// MainLoader and Changer exist in both enums. If they were registered through SetMainTarget
    /// rather than SetTarget, this falls back to the main dictionary.
    /// </summary>
    public static GameObject getListObject(objectType type)
    {
        if (listObject.ContainsKey(type))
        {
            return listObject[type];
        }
        else if (type == objectType.MainLoader && listMainObject.ContainsKey(objectMainType.MainLoader))
        {
            return listMainObject[objectMainType.MainLoader];
        }
        else if (type == objectType.Changer && listMainObject.ContainsKey(objectMainType.Changer))
        {
            return listMainObject[objectMainType.Changer];
        }
        return null;
    }
    private static readonly Vector3 Icon_Position_Offset = new Vector3(-50, -50, 0);
    /// <summary>
    /// Index 0 is the lower bound and index 1 the upper bound for the camera clamp in JumpSetting.
    /// </summary>
    private static Vector3[] Max_Camera_Position = { new Vector3(2200,-780,0),new Vector3(2900,-110,0)};

	/// <summary>
	/// Names given to the cloned panel in _Wait_ChangeStatus and to the item template in
	/// Execute_Load_extraItems.
	/// </summary>
	private static readonly string create_extrapanel_name        	= ":extraPanel";
	private static readonly string create_extraitem_name        	= ":item";

	/// <summary>
	/// Maps objectType names to node strings for LoaderAttatch. AutoComponent only logs a warning
	/// for names absent here, for example Menu_Window, which Set_Menu passes.
	/// </summary>
	private static readonly Dictionary<string,string> custom_node_string = new Dictionary<string, string>(){
		{ objectType.Menu_Item.ToString(),               ".Item.node_string" },
		{ objectType.MenuSub_Item.ToString(),            ".Item.node_string" },
		{ objectType.Remuneration_Window.ToString(),     ".Window.node_string" },
		{ objectType.Remuneration_Item.ToString(),       ".Item.node_string" },
		{ objectType.Remuneration_Achivement.ToString(), ".Achivement.node_string" },
		{ objectType.Treasure_Item.ToString(),           ".Treasure_Item.node_string" },
		{ objectType.Teamselect_Window.ToString(),       ".Window.node_string" },
		{ objectType.Teamselect_Item.ToString(),         ".Item.node_string" },
		{ objectType.Coop_Window.ToString(),             ".Window.node_string" },
		{ objectType.Coop_Item.ToString(),               ".Item.node_string" },
	};
	/// <summary>
	/// Static, so it outlives the entity. SetTarget overwrites an entry when a type registers
	/// again.
	/// </summary>
	private static Dictionary<objectType, GameObject> listObject = new Dictionary<objectType, GameObject>();
	/// <summary>
	/// Holds one cloned panel per loadtarget. _Wait_ChangeStatus destroys and removes the old clone
	/// before queueing a new one, because Dictionary.Add in its callback throws if the key is still
	/// present.
	/// </summary>
	private static Dictionary<object, GameObject> CopyPanelStack = new Dictionary<object, GameObject>();

    /// <summary>
    /// Unlike SetMainTarget, the active flag is optional here; with a single field, the object's
    /// active state is left unchanged.
    /// </summary>
    private void SetTarget(VALVORIASendMessageTelegram args) {
		string[] para = args.Parameter.Split(',');
		listObject[MyRefretion.parseEnum<objectType>(para[0])] = args.gameObject;
		if( para.Length > 1 ){
			args.gameObject.SetActive(bool.Parse(para[1]));
		}

        switch (MyRefretion.parseEnum<objectType>(para[0]))
        { 
            case objectType.ListBgcolli:
                setVisibiltyOfBgMask(false);
                break;
        }
	}
	
	/// <summary>
	/// Method names for SendMessage. They must match the private methods below.
	/// </summary>
	public static readonly string methodname_Load_Teamselect 	= "Load_Teamselect";
	public static readonly string methodname_Load_Remunerate 	= "Load_Remunerate";
	public static readonly string methodname_Load_Coop       	= "Load_Coop";
	public static readonly string methodname_Load_Menu       	= "Load_Menu";
	public static readonly string methodname_Load_MenuSub    	= "Load_MenuSub";
	public static readonly string methodname_Load_Confirm    	= "Load_Confirm";
	
	public static readonly string methodname_Load_Remune_Achivement = "Load_Remune_Achivement";
	public static readonly string methodname_Load_Remune_Tresure    = "Load_Remune_Tresure";
	
	
	/// <summary>
	/// Compares index strings against a fresh combine snapshot for each field. The current
	/// category, quest and sub quest must all be set.
	/// </summary>
	private bool isMatchQuest(string map,string part,string quest) {
		return	current_quest_combine.categ.index == map &&
				current_quest_combine.quest.index == part &&
				current_quest_combine.sub.index   == quest; 
	}
	
	/// <summary>
	/// from must be a MonoBehaviour, because its GameObject becomes the list root. The loader is
	/// rebuilt when its last request differs from the current category index. The filter keeps only
	/// rows for the current map, part and quest, read at finish time.
	/// </summary>
	private void Load_Remune_Achivement(object from) {
		GameObject prefab_origin = IAPEvent_Remuneration.getListObject("achievement_bronze");
		_Execute_Load_extraItems_OfGeneric<LoadJsons_QuestRemuneAchivement,QuestRemuneAchivement>(new extraPanel_container<QuestRemuneAchivement>(){
			from = from,apevent = typeof(APEvent_Lobby_DungeonRemu_Achivement),list_root_object = (from as MonoBehaviour).gameObject,
			loaditem = objectType.Remuneration_Achivement, origin_item_object = prefab_origin,
			toReLoad = last => {var last_concrete = (last as LoadJsons_QuestRemuneAchivement);
				return last_concrete.request != current_categ.index;
			},
			getCollection = ()=>
			{
				return ISettingGetter<LitJson.JsonData,QuestRemuneAchivement>.GetAll().Where(c => isMatchQuest(c.Value.mapId,c.Value.partId,c.Value.questId)).ToDictionary(c => c.Key,c => c.Value);
			}
		});
	}
	
	private void Load_Remune_Tresure(object from) {
		GameObject prefab_origin 	= IAPEvent_Remuneration.getListObject(objectType.Treasure_Item.ToString());
		_Execute_Load_extraItems_OfGeneric<LoadJsons_QuestRemuneTresure,QuestRemuneTresure>(new extraPanel_container<QuestRemuneTresure>(){
			from = from,apevent = typeof(APEvent_Lobby_DungeonRemu_Treasure),list_root_object = (from as MonoBehaviour).gameObject,
			loaditem = objectType.Treasure_Item, origin_item_object = prefab_origin,
			toReLoad = last => {var last_concrete = (last as LoadJsons_QuestRemuneTresure);
				return last_concrete.request != current_categ.index;
			},
			getCollection = ()=>
			{
				return ISettingGetter<LitJson.JsonData,QuestRemuneTresure>.GetAll().Where(c => isMatchQuest(c.Value.mapId,c.Value.partId,c.Value.questId)).ToDictionary(c => c.Key,c => c.Value);
			}
		});
	}
	
	/// <summary>
	/// Original and Anime return to the map. When the type actually changes, they switch the text
	/// sprite and background and load user-default category "1" for Original or "2" for Anime.
	/// Every other type opens the menu state, puts in an event placeholder category, hides the map,
	/// and queues the menu build after the quest list loads.
	/// </summary>
	private void Load_Menu(object from,QuestCategList.typeCode current) {
		Type nextstate_type = typeof(LLState_Lobby_DungeonMenu);
		
		if( current == QuestCategList.typeCode.Original || current == QuestCategList.typeCode.Anime) {
			Event_Select_Prev();
			listMainObject[objectMainType.ChangePart].SetActive(true);
			listMainObject[objectMainType.MapAnchor].SetActive(true);
			if( current_categ.type != (int)current ) {
				if( listMainObject.ContainsKey(objectMainType.TextStory) ) {
					UISprite next = listMainObject[APEvent_Lobby_Dungeon.objectMainType.TextStory].GetComponent<UISprite>();
					if( current==QuestCategList.typeCode.Anime ) {
						next.spriteName = "quest_btn_text_storyO";
                    }
                    else {
						next.spriteName = "quest_btn_text_storyA";
					}
				}
				if( listMainObject.ContainsKey(objectMainType.DungeonBG) ) {
					LobbyDungeonBG next = listMainObject[APEvent_Lobby_Dungeon.objectMainType.DungeonBG].GetComponent<LobbyDungeonBG>();
					if( next != null ) {
						if( current==QuestCategList.typeCode.Anime ) {
							next.changeBG( LobbyDungeonBG.QuestType.AnimeQuest );
                        }
                        else {
							next.changeBG( LobbyDungeonBG.QuestType.OriginalQuest );
						}
					}
				}
				Dictionary<string,QuestCategList> categ_list = ILoadJsonUserDefault<QuestCategList>.GetInstance().GetAll();
				if( categ_list.Count > 0 ) {
					int type = 1;
					if( current == QuestCategList.typeCode.Anime ) {
						type=2;
					}
					// If the key is missing, whatever _current_categ_extra already holds is
					// retyped and used.
					if( categ_list.ContainsKey( type.ToString() ) ) {
						_current_categ_extra = categ_list[ type.ToString() ];
					}
					_current_categ_extra.type = (int)current;
					Event_Select_ChangeCategory(_current_categ_extra);
				}
			}
		}else {
			
			if( listMainObject.ContainsKey(objectMainType.DungeonBG) ) {
				LobbyDungeonBG change = listMainObject[APEvent_Lobby_Dungeon.objectMainType.DungeonBG].GetComponent<LobbyDungeonBG>();
				if( change != null ) {
					change.changeBG( LobbyDungeonBG.QuestType.EventQuest );
				}
			}
			
			// The menu state is pushed only when it is not already the current panel, to avoid a
			// duplicate history entry.
			if( nextPanel == null || nextPanel.type != nextstate_type ) {
				changeDungeonState(nextstate_type);
			}
			
			// This placeholder has a type but no index. Load_QuestList compares the loader's
			// target against it, and the change-category coroutine falls back to "1" if it sees
			// it.
			current_categ = new QuestCategList(){type=(int)current};
			listMainObject[objectMainType.ChangePart].SetActive(false);
			listMainObject[objectMainType.MapAnchor].SetActive(false);
			
			SystemBase<AudioManager2>.Instance.ReqBGM("bgm_stageselect_02");
			
			var container = new extraPanel_container(){
				state=nextstate_type,
				loaditem = objectType.Menu_Item,
				loadtarget = objectType.Menu_Window,
				getPanelObject = ()=>{return APEvent_Lobby_DungeonMenu.getListObject(objectType.Menu_Window.ToString());},
			};
			_Wait_ChangeStatus(from,nextstate_type,container,()=>{
				Load_QuestList(()=>{
					Set_Menu(container);
				});
			});
		}
	}
	
	/// <summary>
	/// isSameType compares against prevPanel, so a repeated request for the same state is ignored.
	/// from must implement IAPEvent_Lobby_Dungeon with QuestList data; current_quest is set from it
	/// only once the state is ready.
	/// </summary>
	private void Load_MenuSub(object from) {

		Type nextstate_type = typeof(LLState_Lobby_DungeonSubMenu);
		if(isSameType(nextstate_type)) {
			return;
		}
		
		changeDungeonState(nextstate_type);
        GameObject lobby_dungeon_rank_result = APEvent_Lobby_DungeonSubMenu.getListObject(APEvent_Lobby_DungeonSubMenu.objectType.MenuRank.ToString());
        if (lobby_dungeon_rank_result != null) { lobby_dungeon_rank_result.SetActive(false); }
        GameObject lobby_dungeon_sub = APEvent_Lobby_DungeonSubMenu.getListObject(APEvent_Lobby_DungeonSubMenu.objectType.MenuSub.ToString());
		if( lobby_dungeon_sub != null ){ lobby_dungeon_sub.SetActive(true);}

		if( listMainObject.ContainsKey(objectMainType.DungeonBG) ) {
			LobbyDungeonBG change = listMainObject[APEvent_Lobby_Dungeon.objectMainType.DungeonBG].GetComponent<LobbyDungeonBG>();
			if( change != null ) {
				// The background follows the active category source. Original or Anime extras use
				// their "_Next" background, an event uses the event background, and no source at
				// all uses OriginalQuest_Next.
				if( _current_categ_extra != null ) {
					if (_current_categ_extra.type == (int)QuestCategList.typeCode.Original) {
						change.changeBG( LobbyDungeonBG.QuestType.OriginalQuest_Next );
					}else if(_current_categ_extra.type == (int)QuestCategList.typeCode.Anime) {
						change.changeBG( LobbyDungeonBG.QuestType.AnimeQuest_Next );
					}
                }
                else if( _current_categ_event != null ) {
					change.changeBG( LobbyDungeonBG.QuestType.EventQuest );
                }
                else {
					change.changeBG( LobbyDungeonBG.QuestType.OriginalQuest_Next );
				}
			}
		}
        GameObject lobby_dungeon_sub_label = APEvent_Lobby_DungeonSubMenu.getListObject(objectType.quest_menu_sub_label.ToString());
        // The label is blanked now and filled with current_quest.name in Set_MenuSub, so it shows
        // no stale title while the panel loads.
        if (lobby_dungeon_sub_label != null) { lobby_dungeon_sub_label.GetComponentInChildren<UILabel>().text = string.Empty; }

        var container = new extraPanel_container()
        {
            state = nextstate_type,
            loaditem = objectType.MenuSub_Item,
            loadtarget = objectType.MenuSub_Window,
			getPanelObject = ()=>{return APEvent_Lobby_DungeonSubMenu.getListObject(objectType.MenuSub_Window.ToString());},
		};
		_Wait_ChangeStatus(from,nextstate_type,container,()=>{
			current_quest = (from as IAPEvent_Lobby_Dungeon).currentdata as QuestList;
			Load_QuestListSub(()=>{
				Set_MenuSub(container);
			});
        });
	}
	private void Load_Remunerate(object from) {

		Type nextstate_type = typeof(LLState_Lobby_DungeonRemuneration);
		if(isSameType(nextstate_type)) {
			return;
		}
		
		// from must be an APEvent_Lobby_DungeonSubMenu; its data becomes the current sub quest
		// before the state change.
		current_questsub = (from as APEvent_Lobby_DungeonSubMenu).currentdata as QuestListSub;
		
		changeDungeonState(nextstate_type);
		var container = new extraPanel_container()
		{
			from = from,
			apevent = typeof(APEvent_Lobby_DungeonRemuneration),
			getPanelObject = () => { return IAPEvent_Remuneration.getListObject(objectType.Remuneration_Window.ToString()); },
			getItemObject = () => { return IAPEvent_Remuneration.getListObject(objectType.Remuneration_Item.ToString()); },
			state = nextstate_type,
			loadtarget = objectType.Remuneration_Window,
		};
		_Wait_ChangeStatus(from,nextstate_type,container,()=>{
			// An empty collection is passed, so no items are cloned; the panel only gets its auto
			// components.
			Execute_Load_extraPanel<QuestRemuneration>(container,new Dictionary<string, QuestRemuneration>());
		});
	}
	
	private void Load_Coop(object from) {

		Type nextstate_type = typeof(LLState_Lobby_DungeonCoop);
		if(isSameType(nextstate_type)) {
			return;
		}
		
		changeDungeonState(nextstate_type);
		current_questsub=(from as APEvent_Lobby_DungeonSubMenu).currentdata as QuestListSub;
		var container = new extraPanel_container()
		{
			from = from,
			apevent = typeof(APEvent_Lobby_DungeonCoop),
			getPanelObject = ()=>{return APEvent_Lobby_DungeonCoop.getListObject(objectType.Coop_Window.ToString());},
			getItemObject = () => { return APEvent_Lobby_DungeonCoop.getListObject(objectType.Coop_Item.ToString()); },
			state = nextstate_type,
			loadtarget = objectType.Coop_Window,
			loaditem = objectType.Coop_Item,
		};
		// Item data comes from the QuestCooper loader on the Lobby object, created when it is
		// missing.
		_Wait_ChangeStatus(from,nextstate_type,container,()=>{
			_Execute_load_extraPanel_OfGeneric<LoadJsons_QuestCooper,JsonData_QuestCooper,QuestCooper>(container);
		});
	}
	
	private void Load_Teamselect(object from) {
		Type checkState = typeof(LLState_Lobby_DungeonTeamselect);
		if(isSameType(checkState)) {
			return;
		}
		
		changeDungeonState(checkState);
		
	}
	
	private void Load_Confirm(object from) {
		
		// The first entry of APEvent_Lobby_DungeonCoop.Cooper is used as the chosen partner.
		if( APEvent_Lobby_DungeonCoop.Cooper.Count == 0 ) {
			Debug.LogError("Load_Confirm cooper not found!!!");
			return;
		}
		APEvent_Lobby_DungeonCoop current = APEvent_Lobby_DungeonCoop.Cooper[0];
		QuestCooper conf = current.currentdata as QuestCooper;
		
		string MissionWindow_02_Subtitle = "";
		QuestListSub t = current_questsub;
		if (t != null)
		{
			Debug.Log ("******************** quest name: {0}",t.name);
			MissionWindow_02_Subtitle = t.name;
		}
		
		// mapId, partId and questId must parse as ints. The callback returns to the dungeon lobby
		// state when the check state calls it.
		BackGroundFrame.additive_state = new LLState_QuestCheck(
			int.Parse(current_questsub.mapId),
			int.Parse(current_questsub.partId),
			int.Parse(current_questsub.questId),
			conf,
			MissionWindow_02_Subtitle, current_deck,()=>{
				APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Dungeon));
			});
		
	}
	
	/// <summary>
	/// The lookup key is a type name such as "Coop_Item"; for item clones it is
	/// container.xml_node_string.
	/// </summary>
	private static void AutoComponent(GameObject copy,string paneltype) {
		if (custom_node_string.ContainsKey(paneltype)) {
			LoaderAttatch.CreateAutoComponentObjectFromIndex(copy, custom_node_string[paneltype]);
		} else {
			Debug.LogWarning ("missing of custom_node_string...   {0}", paneltype);
		}
	}

    private void _Wait_ChangeStatus(object from, Type nexttype, extraPanel_container container, Action callback)
    {
        if (CopyPanelStack.ContainsKey(container.loadtarget))
        {
            UnityEngine.Object.Destroy(CopyPanelStack[container.loadtarget]);
            CopyPanelStack.Remove(container.loadtarget);
			NGUITools.SetActive(APEvent_Lobby_DungeonSubMenu.getListObject(APEvent_Lobby_DungeonSubMenu.objectType.MenuSub_Bar),false);
        }
        var callback_1 = new Action(()=>{
			CopyPanelStack.Add(container.loadtarget, FactoryPrefab.Create(container.getPanelObject(), create_extrapanel_name));		

		});
		int nowtime = 0;
		int totime = 2;
		// The queue name combines the callback's hash and the state type, so repeated calls with
		// different callbacks get separate entries.
		var methodname = callback.GetHashCode().ToString()+nexttype.ToString();
		// Because of short-circuit evaluation, the counter only moves once the state exists and
		// its progress has finished. The third such check passes: nowtime becomes 1, then 2, then
		// 3 > 2.
		var callback_2 = new Func<bool>(()=>{
			return LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(nexttype)!=null && LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(nexttype).location_hundler.isProgressFinish && ++nowtime > totime;
		});
		// The combined delegate runs the panel clone first, so CopyPanelStack holds the panel
		// before the caller's callback reads it.
		QueboxCollection.createQueboxAndAddQue(methodname,callback_2,callback_1 + callback);
    }

	private static void _Execute_load_extraPanel_OfGeneric<T,Tdata,Tdatasetting>(extraPanel_container container)
    where T : ILoadJsonUserDefault<Tdata>,new()
		where Tdata : LitJson.JsonData,new()
		where Tdatasetting : ISetting, new()
	{
		var queboxname = typeof(T).ToString()+container.GetHashCode();
		var ready = new Func<bool>(()=>{return ILoadJsonUserDefault<Tdata>.GetInstance()!=null && ILoadJsonUserDefault<Tdata>.GetInstance().isLoaded();});
		var finish = new Action(()=>{
			Execute_Load_extraPanel<Tdatasetting>(container,ISettingGetter<Tdata,Tdatasetting>.GetAll());
		});

		// Keeps one loader component of type T on the Lobby object. An existing one is replaced
		// only when toReLoad says its request is stale; otherwise its loaded data is reused.
		T obj = (LocationEntityBase<Lobby>.getInstance().gameObject).GetComponent<T>();
		if(obj!=null){
			if( container.toReLoad(obj) ) {
				GameObject.Destroy(obj);
				(LocationEntityBase<Lobby>.getInstance().gameObject).AddComponent<T>();
			}
		}else if(obj==null) {
			(LocationEntityBase<Lobby>.getInstance().gameObject).AddComponent<T>();
		}
		// finish runs once the Tdata singleton exists and reports loaded, then fills the panel
		// from all entries.
		QueboxCollection.createQueboxAndAddQue(queboxname,ready,finish);	
	}

	private static void _Execute_Load_extraItems_OfGeneric<T,Tdata>(extraPanel_container<Tdata> container)
		where T : ILoadJsonUserDefault<Tdata>,new()
		where Tdata : ISetting, new()
	{
		var queboxname = typeof(T).ToString()+container.GetHashCode();
		var ready = new Func<bool>(()=>{return ILoadJsonUserDefault<Tdata>.GetInstance()!=null && ILoadJsonUserDefault<Tdata>.GetInstance().isLoaded();});
		var finish = new Action(()=>{
			// getCollection is called at finish time, so its filter sees the quest state as of
			// then.
			Execute_Load_extraItems(container,container.getCollection());
		});

		T obj = (LocationEntityBase<Lobby>.getInstance().gameObject).GetComponent<T>();
		if(obj!=null){
			if( container.toReLoad(obj) ) {
				GameObject.Destroy(obj);
				(LocationEntityBase<Lobby>.getInstance().gameObject).AddComponent<T>();
			}
		}else if(obj==null) {
			(LocationEntityBase<Lobby>.getInstance().gameObject).AddComponent<T>();
		}
		QueboxCollection.createQueboxAndAddQue(queboxname,ready,finish);	
	}

	private static void Execute_Load_extraItems<Tdata>(extraPanel_container container,Dictionary<string,Tdata> Collection) where Tdata : class,new() {
        // Cleared before the empty check, so every call ends the Esc block set by Set_MapIcon,
        // even when there is nothing to show.
        reserve_tap = false;

        if ((Collection != null) && (Collection.Count > 0))
        {
			// The template clone stays inactive under the list root; only the copies made from it
			// below are activated.
			GameObject origin_item = FactoryPrefab.Create(container.origin_item_object,create_extraitem_name);
			origin_item.SetActive(false);
			origin_item.transform.parent = container.list_root_object.transform;
			var callback = new Action(()=>{
				// Scrolling and the scroll bar are enabled from 6 items upward: 5 items show no
				// bar, 6 items do.
				bool scroll = Collection.Count >= 6;
                Debug.Log("Execute_Load_extraItems : Collection {0} scroll {1}",Collection.Count,scroll);

                if (APEvent_Lobby_DungeonSubMenu.getListObject(APEvent_Lobby_DungeonSubMenu.objectType.MenuSub_View) != null)
				{
					UIScrollView scrollView = APEvent_Lobby_DungeonSubMenu.getListObject(APEvent_Lobby_DungeonSubMenu.objectType.MenuSub_View).GetComponent<UIScrollView>();
					if ( scrollView ){
						scrollView.enabled = scroll;
					}
					ECC_ScrollReset ecc = APEvent_Lobby_DungeonSubMenu.getListObject(APEvent_Lobby_DungeonSubMenu.objectType.MenuSub_View).GetComponent<ECC_ScrollReset>();
					if (ecc){
						ecc.enabled = true;
					}
				}
				
				if(APEvent_Lobby_DungeonSubMenu.getListObject(APEvent_Lobby_DungeonSubMenu.objectType.MenuSub_Bar) != null)
                {
					UIScrollBar element = APEvent_Lobby_DungeonSubMenu.getListObject(APEvent_Lobby_DungeonSubMenu.objectType.MenuSub_Bar).GetComponent<UIScrollBar>();
					if (element != null)
					{
						element.value = 0;
					}
				}
				
				NGUITools.SetActive(APEvent_Lobby_DungeonSubMenu.getListObject(APEvent_Lobby_DungeonSubMenu.objectType.MenuSub_Bar), scroll);
				
                List<string> keys = Collection.Keys.ToList();
				// Compare sorts the keys numerically, largest first. Keys must parse as ints.
				keys.Sort(Compare);
				foreach (string key in keys) {
					if(origin_item != null)
					{
						// The clone name ends with the data index padded to three digits, so index
						// "7" gives ".007". Padded names make the grid's name sort follow the
						// numbers.
						GameObject t_obj = FactoryPrefab.Create(origin_item,string.Format("{0}.{1:d3}",origin_item.name,int.Parse((Collection[key] as ISetting).index)));
						t_obj.SetActive(true);
						// An existing component of the apevent type is reused before one is added.
						// The click handler name is "Event_Select_EntryOf_" followed by the
						// container's xml_node_string.
						MonoBehaviour x = (t_obj.GetComponent(container.apevent) as MonoBehaviour) ?? (t_obj.AddComponent(container.apevent) as MonoBehaviour);
						(x as IAPEvent_Lobby_Dungeon).currentdata = Collection[key] as ISetting;
						UIEventTrigger t_btn = t_obj.GetComponent<UIEventTrigger>();
						if (t_btn != null) {
							t_btn.onClick.Add(new EventDelegate(x,"Event_Select_EntryOf_" + container.xml_node_string));
						}
						AutoComponent(t_obj,container.xml_node_string);
						if (container.apevent.ToString() == typeof(APEvent_Lobby_DungeonCoop).ToString()) {
							QuestCooper c = ((x as APEvent_Lobby_DungeonCoop).currentdata as QuestCooper);
							t_obj.name = string.Format("{0}.{1:000}",origin_item.name,int.Parse(c.index));
						}
					}
				}

                if (container.list_root_object != null)
                {
                    UIGrid uigrid = container.list_root_object.GetComponentInChildren<UIGrid>();
                    if (uigrid != null)
                    {
                        Debug.Log("execute .repositionNow {0}", container.list_root_object);
	                    // The UIGrid is replaced by a custom-sort grid that uses the comparison
	                    // chosen by Sort_Factory and repositions at once.
	                    NGUIUtil_UIGrid_CustomSort component = uigrid.gameObject.AddComponent<NGUIUtil_UIGrid_CustomSort>();
	                    component.SetValiable(uigrid);
	                    component.sorted = true;
	                    component.method = Sort_Factory(container.apevent);
	                    component.repositionNow = true;

	                    UnityEngine.Object.Destroy(uigrid);
                    }
                }
			});
			callback();
        }
    }

    /// <summary>
    /// Numeric descending order. "10" against "9" returns -1, so "10" comes first, where plain
    /// string order would put "9" first.
    /// </summary>
    private static int Compare(string x,string y) {
		if( int.Parse(x)>int.Parse(y) ){
			return -1;
		}else if( int.Parse(x)<int.Parse(y) ){
			return 1;
		}
		return 0;
	}
    /// <summary>
    /// Sub menu items are sorted by name in descending order; every other list is sorted in
    /// ascending order.
    /// </summary>
    private static System.Comparison<Transform> Sort_Factory(Type APEvent)
    {
        if (APEvent.ToString() == typeof(APEvent_Lobby_DungeonSubMenu).ToString())
        {
            return Sort_QuestListSub();
        }
        else
        {
            return Sort_Default();
        }
    }
    private static System.Comparison<Transform> Sort_QuestListSub()
    {
        return new System.Comparison<Transform>((a, b) =>
        {
            // With zero-padded names, ".010" sorts before ".002" here.
            return string.Compare(b.name, a.name);
        });
    }
    private static System.Comparison<Transform> Sort_Default()
    {
        return new System.Comparison<Transform>((a, b) =>
        {
            return string.Compare(a.name, b.name);
        });
    }

	public static void Execute_Load_extraPanel<T>(extraPanel_container container,Dictionary<string, T> Collection) where T : ISetting, new()
    {
        // The panel must already be in CopyPanelStack, which the first half of
        // _Wait_ChangeStatus's queued delegate guarantees.
        GameObject paneltarget = CopyPanelStack[container.loadtarget];
		AutoComponent(paneltarget,container.loadtarget.ToString());
        if (container.loaditem.ToString() != objectType.None.ToString())
        {
			container.list_root_object = paneltarget;
			container.origin_item_object = container.getItemObject();
			Execute_Load_extraItems(container,Collection);
		}

    }

	private void Set_Menu(extraPanel_container container) {
		// The name combines this instance's hash with state, target and item, so separate menu
		// builds queue independently.
		string methodname = this.GetHashCode().ToString()+"."+"Set_Menu."+container.state+"."+container.loadtarget+"."+container.loaditem;
		var callback_2 = new Func<bool>(()=>{
			return LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(container.state).location_hundler.isProgressFinish;
		});
		var callback_1 = new Action(()=>{
			GameObject paneltarget = CopyPanelStack[container.loadtarget];
			AutoComponent(paneltarget,container.loadtarget.ToString());
			// Lists every quest of the current category type.
			Execute_Load_extraItems<QuestList>(new extraPanel_container(){apevent=typeof(APEvent_Lobby_DungeonMenu),
				list_root_object=paneltarget,
				origin_item_object=APEvent_Lobby_DungeonMenu.getListObject(container.loaditem.ToString()),
				loaditem=container.loaditem},QuestListTrn.mergeMaster(current_categ.type));
		});
		QueboxCollection.createQueboxAndAddQue(methodname,callback_2,callback_1);
	}
	
	private void Set_MenuSub(extraPanel_container container) {
		string methodname = this.GetHashCode().ToString()+"."+"Set_MenuSub."+container.state+"."+container.loadtarget+"."+container.loaditem;
		var callback_2 = new Func<bool>(()=>{
			return LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(container.state).location_hundler.isProgressFinish;
		});
		var callback_1 = new Action(()=>{
			GameObject paneltarget = CopyPanelStack[container.loadtarget];
			AutoComponent(paneltarget,container.loadtarget.ToString());
			// current_quest was set in Load_MenuSub's ready callback before this build was queued.
			APEvent_Lobby_DungeonSubMenu.getListObject(objectType.quest_menu_sub_label.ToString()).GetComponentInChildren<UILabel>().text = current_quest.name;
			Execute_Load_extraItems<QuestListSub>(new extraPanel_container(){apevent=typeof(APEvent_Lobby_DungeonSubMenu),
				list_root_object=paneltarget,
				origin_item_object=APEvent_Lobby_DungeonSubMenu.getListObject(container.loaditem.ToString()),
				loaditem=container.loaditem},QuestListSubTrn.mergeMaster());
		});
		QueboxCollection.createQueboxAndAddQue(methodname,callback_2,callback_1);
	}

	#region dungeon common
	private void Event_Select_Prev() {
		StaticEvent_Select_Prev();
	}
	public static void StaticEvent_Select_Prev() {
		prevDungeronState();
	}
	public static PanelChangeContainer prevPanel{get{return PanelChangeControllerCollection.prevPanel;}}
	public static PanelChangeContainer nextPanel{get{return PanelChangeControllerCollection.currentPanel;}}
	
	public static void panelReset() {
		PanelChangeControllerCollection.Reset();
	}
	/// <summary>
	/// Only forward moves are pushed onto the panel history. Back moves pass false so that
	/// prevDungeronState does not re-push the panel it returns to.
	/// </summary>
	public static void changeDungeonState(Type t,bool isNextState = true) {
		LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Dungeon>().changeLobbyState(t);
		if( isNextState ) {
			PanelChangeControllerCollection.addPanel(new PanelChangeContainer(){type=t});
		}
	}
	/// <summary>
	/// With no previous panel, the map view returns. The background matches the extra category's
	/// type, the event category is dropped, and the quest list is re-checked for the restored
	/// category. The state then goes to the previous panel's type, or to typeof(object) when the
	/// history is empty, and the last entry is popped.
	/// </summary>
	public static void prevDungeronState() {
		if( prevPanel == null ) {
			listMainObject[objectMainType.ChangePart].SetActive(true);
			listMainObject[objectMainType.MapAnchor].SetActive(true);
			if( listMainObject.ContainsKey(objectMainType.DungeonBG) ) {
				LobbyDungeonBG next = listMainObject[APEvent_Lobby_Dungeon.objectMainType.DungeonBG].GetComponent<LobbyDungeonBG>();
				if( next != null ) {
					if( _current_categ_extra != null && _current_categ_extra.type==(int)QuestCategList.typeCode.Anime ) {
						next.changeBG( LobbyDungeonBG.QuestType.AnimeQuest );
					}else {
						next.changeBG( LobbyDungeonBG.QuestType.OriginalQuest );
					}
				}
			}
			_current_categ_event = null;
			Load_QuestList(()=>{
			});
		}
		if( prevPanel != null ) {
			changeDungeonState(prevPanel.type,false);
		}else {
			changeDungeonState(typeof(object),false);
		}
		PanelChangeControllerCollection.RemovePrev();
	}
	
	/// <summary>
	/// False when the history is empty, since prevPanel is null and callers never pass a null type.
	/// </summary>
	private static bool isSameType(Type next) {
		Type cur = null;
		if( prevPanel!=null ) {
			cur = prevPanel.type;
		}
		return cur==next;
	}

	public static void setVisibiltyOfLobby(bool bl) {
		LobbyFooterController.SetVisibilty(bl);
		ParameterUserProfile.SetVisibilty(bl);
	}
	public static void setVisibiltyOfBgMask(bool bl) {
	}
	#endregion
}
