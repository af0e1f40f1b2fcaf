/*
 * Drives one entry in the co-op room list, backed by a CoopRoomInfo in currentdata.
 * SetTarget_CoopMatching is called once per tagged UI object: it records the object in a static
 * table keyed by objectType and fills its label from the room data. Start gives a queue helper two
 * things: a check that a card object is registered, and a step that attaches CoopRoomItem.
 * Choosing the entry compares its stamina cost with the owner profile and opens a limit, recovery
 * or purchase dialog. If the cost is affordable it records the entry in Cooper and sends the guest
 * start-check message. The table, Cooper and IsSelected are static and shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

class APEvent_Lobby_CoopMatching : IAPEvent_Lobby_Coop
{
	/// <summary>
	/// Holds the entry picked by Event_Select_Coop. It is emptied there and in every
	/// SetTarget_CoopMatching call, so right after a selection it has exactly one element.
	/// </summary>
	static public List<APEvent_Lobby_CoopMatching>  Cooper = new List<APEvent_Lobby_CoopMatching>();

	static public readonly int CooperMax = 1;

	public enum objectType
	{
		Coop=0,
		Coop_Window,
		Coop_Item,

		card,
		friend_name,
		level,
		part_name,
		quest_name,
		cost,

		UI_layout_collection_detail,
		UI_parts_card,
		CharaIcon00,
		Detail,
		
		
	};
	
	/// <summary>
	/// Static, so one table serves all instances. Each objectType key keeps the last GameObject
	/// registered for it, and card, getListObject and the telegram helpers all read from it.
	/// </summary>
	static Dictionary<objectType, GameObject> listObject = new Dictionary<objectType, GameObject>();

	
	
	#region IAPEvent_Lobby_Coop 継承
	
	public QuestListSub quest{ get; set;}
	public CoopRoomInfo member { get; set;}
	
	#endregion IAPEvent_Lobby_Coop 継承
	
	/// <summary>
	/// Reads the shared table, so every instance returns the same card object, or null until one is
	/// registered under objectType.card.
	/// </summary>
	public GameObject card
	{
		get { return listObject.ContainsKey(objectType.card) ? listObject[objectType.card] : null; }
	}
	
	#region UI setter
	
	/// <summary>
	/// Parameter is "name[,active]". For example, "cost,false" registers the object under cost,
	/// deactivates it and writes the room's needStamina into its label. The optional second field
	/// goes through bool.Parse, which throws on anything but true or false.
	/// </summary>
	void SetTarget_CoopMatching(VALVORIASendMessageTelegram args)
	{
		
		// Each registration empties Cooper, so an entry chosen earlier is dropped whenever list UI
		// is set up again.
		Cooper.Clear();
		
		// The label cases below dereference this, so currentdata must already be a CoopRoomInfo
		// when those objects register.
		var frienddata    = currentdata as CoopRoomInfo;
		var target = args.gameObject;
		var split = args.Parameter.Split(',');
		
		// Turns null into an empty string, so a missing field shows blank text instead of failing
		// in ToString.
		System.Func<System.Object,string> getValue = (_inparam) => {
			if(_inparam == null)_inparam = string.Empty;
			return _inparam.ToString();
		};
		
		listObject[MyRefretion.parseEnum<objectType>(split[0])] = args.gameObject;
		if(split.Length > 1)
			args.gameObject.SetActive(bool.Parse(split[1]));
		
		switch (MyRefretion.parseEnum<objectType>(split[0]))
		{
		case objectType.card:
			break;
			
		case objectType.friend_name:
			target.GetComponentInChildren<UILabel>().text = getValue(frienddata.userName).ToString();
			break;
			
		case objectType.level:
			target.GetComponentInChildren<UILabel>().text = getValue(frienddata.userLevel).ToString();
			break;
			
		case objectType.part_name:
			var coQuestNames = ILoadJsonUserDefault<CoopQuestList>.GetInstance().GetAll();
			target.GetComponentInChildren<UILabel>().text = "パート名 ??????";
			// The label gets a fallback text first and is overwritten only when the CoopQuestList
			// table has this partId.
			if(coQuestNames.ContainsKey(frienddata.partId))
			{
				Debug.Log("****************************** part name {0}", coQuestNames[frienddata.partId].name);
				target.GetComponentInChildren<UILabel>().text = coQuestNames[frienddata.partId].name;
			}
			break;
			
		case objectType.quest_name:
			var coQuestNamesSub = ILoadJsonUserDefault<CoopQuestListSub>.GetInstance().GetAll();
			target.GetComponentInChildren<UILabel>().text = "クエスト名 ??????";
			// Scans every sub-quest for a matching partId and questId pair. If several match, the
			// last one visited sets the label.
			foreach(var q in coQuestNamesSub)
			{
				if(q.Value.partId != frienddata.partId || q.Value.questId != frienddata.questId)continue;
				
				Debug.Log("****************************** quest name {0}", q.Value.name);
				target.GetComponentInChildren<UILabel>().text = q.Value.name;
			}
			break;
		
		case objectType.cost:
			target.GetComponentInChildren<UILabel>().text = frienddata.needStamina.ToString();
			break;
			
		
		case objectType.Coop_Item:
			// Coop_Window must be registered before Coop_Item, because getListObject returns null
			// for an unregistered key.
			getListObject("Coop_Window").SetActive(false);
			target.AddComponent<CoopRoomList>();
			break;
			
		case objectType.Detail:
			Debug.Log(".Detail anchor");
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
		// Enum.Parse throws for a name that is not an objectType member.
		var type = (objectType)System.Enum.Parse(typeof(objectType), typename);
		return getListObject(type);
	}
	
	
	/// <summary>
	/// Builds a telegram with only the two prefab objects and no frienddata.
	/// </summary>
	static public RoomItemTelegram getFriendTelegram()
	{
		return new RoomItemTelegram() 
		{ 
			prefabDetail	= 	getListObject("UI_layout_collection_detail"),
			prefabCard 		= 	getListObject("UI_parts_card")
		};
	}
	
	/// <summary>
	/// from must be an APEvent_Lobby_CoopMatching, because the as-cast result is dereferenced for
	/// card. The friend data comes from its currentdata.
	/// </summary>
	static public RoomItemTelegram getFriendTelegram(IAPEvent_Lobby_Coop from)
	{
		return new RoomItemTelegram() 
		{
			frienddata		= from.currentdata as CoopRoomInfo,
			prefabDetail	= 	getListObject("UI_layout_collection_detail"),
			prefabCard 		= 	(from as APEvent_Lobby_CoopMatching).card
		};
	}
	
	#endregion ユーティリティ関数

	void OnEnable()
	{
		IsSelected = false;
	}

	
	/// <summary>
	/// Shared by all instances. The first selection or back press sets it to block repeats, and
	/// enabling any instance clears it.
	/// </summary>
	static bool IsSelected = false;
	/// <summary>
	/// The stamina checks run before the IsSelected guard, so their dialogs can appear on every
	/// tap, and only an affordable entry sets the flag. Example: needStamina 30 with maxStamina 25
	/// shows the limit dialog, while needStamina 20 with maxStamina 25 and stamina 10 offers
	/// recovery.
	/// </summary>
	void Event_Select_EntryOf_Coop_Item()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		var friend = this.currentdata as CoopRoomInfo;
		var stamina = friend.needStamina;
		
		if(stamina > ParameterUserProfile.OwnerProfile.maxStamina)
		{
			//げんかい
			CreateSubmitDialog("APEvent_Lobby_CoopMatching.Max_Stamina_Not_Enough");
			return;
		}
		
		if(stamina > ParameterUserProfile.OwnerProfile.stamina)
		{
			// The message resource splits on commas into two body lines plus the yes and no button
			// labels, so it needs at least four fields.
			var str = Messages.get(this.transform, "APEvent_Lobby_CoopMatching.Event_Select_RecoveryEnergy").Split(',');
			var setting = new Dictionary<DialogController.selector, DialogController.Customize> {
				{DialogController.selector.yes, new DialogController.Customize {text = str[2], action = () => {
						// Runs after the dialog closes. With totalPaidPoint at zero or below, the
						// buy dialog opens. Otherwise a LoadJsons_RecoveryEnergy component is
						// attached and reports back through RecoveryEnergyDelegate.
						System.Action action = () =>
						{
							//購入フィニッシュないき
							if(ParameterUserProfile.OwnerProfile.totalPaidPoint <= 0){
								this.StartCoroutine(CreateBuyItemDialog());
							}else{
								//回復します。
								var loadJson = this.gameObject.AddComponent<LoadJsons_RecoveryEnergy>();
								loadJson.onFinish = RecoveryEnergyDelegate;
							}
						};
						DialogController.setActive(false, action);
				}}},
				{DialogController.selector.no, new DialogController.Customize {text = str[3], action = () => {
						DialogController.setActive(false, false);
				}}}
			};
			
			var messages = new string[] { str[0], str[1] };
			DialogController.setActive(messages, setting);
			Debug.Log("SetActive APEvent_Lobby_CoopMatching.Event_Select_RecoveryEnergy ================================================================");
			
			return;
		}

		if(IsSelected)return;
		IsSelected = true;
		
		//フレンド選択
		Event_Select_Coop();
		
		//開始確認へ
		this.SendMessage(APEvent_Lobby_Coop.methodname_Load_CheckStart_Guest, this);
	}
	
	
	void Event_Select_Coop()
	{
		Cooper.Clear();
		Cooper.Add(this);
	}
	
	
	void Start()
	{
		var friend = this.currentdata as CoopRoomInfo;
		if(friend != null)
		{
			// The queue entry is keyed by this instance's hash code. Its check reads the shared
			// card entry, and its action attaches CoopRoomItem initialized with this entry.
			var GUID = "Start."+this.GetHashCode();
			System.Func<bool> isCardInstantiate = ()=> this.card != null;
			System.Action prepare = ()=> this.gameObject.AddComponent<CoopRoomItem>().Initialize(this);
			QueboxCollection.createQueboxAndAddQue(GUID, isCardInstantiate, prepare);
			return;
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
	
	/// <summary>
	/// A null result changes nothing. Otherwise the returned stamina is copied into the owner
	/// profile, the profile is assigned back and LocalPush.maxLifeTime is zeroed. Then the
	/// completion dialog appears and a polling reload of the owner profile starts.
	/// </summary>
	void RecoveryEnergyDelegate(RecoveryEnergy result){
		if(result == null)return;
		var profile = ParameterUserProfile.OwnerProfile; //新しい値を詰めてる
		profile.stamina = result.stamina;
		ParameterUserProfile.OwnerProfile = profile;  //ストリーミング内容を更新（プレゼンテーション用）
		
		LocalPush.maxLifeTime = 0;			//ローカルPush関連をリセット
		
		CreateSubmitDialog("APEvent_Lobby_CoopMatching.RecoveryEnergy_Complete");
		
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(
			ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile
			, 0);
	}
	
	void CreateSubmitDialog(string MessageName)
	{
		// The resource needs at least three comma-separated fields: two body lines and the submit
		// label, whose button only closes the dialog.
		var str = Messages.get(this.transform, MessageName).Split(',');
		var setting = new Dictionary<DialogController.selector, DialogController.Customize> {
			{DialogController.selector.submit, new DialogController.Customize {text = str[2], action = () => {
				DialogController.setActive(false, false);
			}}}
		};
		
		var messages = new string[] { str[0], str[1]};
		
		DialogController.setActive(messages, setting);
		Debug.Log("SetActive CreateSubmitDialog : {0}================================================================",MessageName);
	}
	
	IEnumerator CreateBuyItemDialog()
	{
		// The dialog opens a tenth of a second after the coroutine starts, which happens after the
		// recovery dialog was asked to close.
		yield return new WaitForSeconds(0.1f);
		var Message = Messages.get(this.transform, "APEvent_Lobby_CoopMatching.Buy_Item").Split(',');
		
		var setting = new Dictionary<DialogController.selector, DialogController.Customize> {
			{DialogController.selector.yes, new DialogController.Customize {text = Message[2], action = () => {
				
				//商品一覧へのLPD要求
				System.Action action = () =>
				{
					var purchase2 = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_Purchase)) as LLState_Purchase;
					purchase2.changeState(typeof(System.Type));
					purchase2.changeState(typeof(System.Type));
					LocationEntityBase<BackGroundFrame>.RemoveLocation(purchase2);
				};
				
				// Any LLState_Purchase already present gets two changeState calls and is removed
				// before a new one is assigned to BackGroundFrame.additive_state. The action
				// handed to the new state repeats that teardown for the purchase state found when
				// it runs.
				var purchase1 = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_Purchase)) as LLState_Purchase;
				if(purchase1 != null)
				{
					purchase1.changeState(typeof(System.Type));
					purchase1.changeState(typeof(System.Type));
					LocationEntityBase<BackGroundFrame>.RemoveLocation(purchase1);
				}

				//購入LOADへ
				BackGroundFrame.additive_state = new LLState_Purchase(action);
				
				//ダイアログ破棄
				DialogController.setActive(false, false);
			}}},
			{DialogController.selector.no, new DialogController.Customize {text = Message[3], action = () => {
				//ダイアログ破棄のみ
				DialogController.setActive(false, false);
			}}}
		};
		
		var messages = new string[] { Message[0], Message[1] };
		DialogController.setActive(messages, setting);
		Debug.Log("SetActive CreateBuyItemDialog : APEvent_Lobby_CoopMatching.Buy_Item================================================================");
	}
}
