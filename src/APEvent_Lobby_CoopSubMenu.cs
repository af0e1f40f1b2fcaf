/*
 * Drives one co-op sub-quest entry backed by a QuestListSub. SetTarget_QuestListSub registers each
 * tagged UI object in a static table, fills the stamina, level, name and remaining labels, and
 * toggles the new and clear badges. Choosing the entry computes the stamina cost, halved and
 * rounded up during an AP boost, and compares it with the owner profile. It then either opens a
 * limit, recovery or purchase dialog or sends the host start-check message. Start hands the
 * entry's enabled state to LPDNGUI, and a static IsSelected flag blocks repeated selection until
 * an instance is enabled again.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Collections;

class APEvent_Lobby_CoopSubMenu : IAPEvent_Lobby_Coop
{
	public enum objectType
	{
		quest_menu_sub_label=0,
		MenuSub,					//イベントアドレス
		MenuSub_Window,			    //選択肢
		MenuSub_Item,				//各選択肢
		
		achievement_bronze,
		achievement_gold,
		achievement_silver,
		
		btn_remunerate,
		level,
		LP,
		quest_name,
		remain,
		
		state_new,
		state_clear,
		
	};
	
	
	/// <summary>
	/// Static table shared by all instances, where the last object registered for a key wins. This
	/// is how the state_clear case reaches the state_new badge.
	/// </summary>
	static Dictionary<objectType, GameObject> listObject = new Dictionary<objectType, GameObject>();

	#region UI setter
	
	/// <summary>
	/// Parameter is "name[,active]". For example, "LP,true" registers the object under LP,
	/// activates it and writes quest.stamina into its label. bool.Parse throws on a second field
	/// other than true or false.
	/// </summary>
	void SetTarget_QuestListSub(VALVORIASendMessageTelegram args)
	{
		// The label cases dereference quest, so currentdata must be a QuestListSub by the time
		// those objects register.
		var quest    = currentdata as QuestListSub;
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
		case objectType.MenuSub_Item:
			break;
			
		case objectType.LP:
			target.GetComponentInChildren<UILabel>().text = getValue(quest.stamina).ToString();
			break;
			
		case objectType.level:
			target.GetComponentInChildren<UILabel>().text = getValue(quest.level).ToString();
			break;
		
		case objectType.quest_name:
			target.GetComponentInChildren<UILabel>().text = getValue(quest.name).ToString();
			break;
		
		case objectType.remain:
			target.GetComponentInChildren<UILabel>().text = getValue(quest.remain).ToString();
			break;
			
		case objectType.state_new:
			break;
		
		// Runs when the clear badge registers and needs state_new registered already, and only
		// enabled quests are touched. clear non-zero shows clear and hides new, while clear 0 with
		// playCount 0 shows new and hides clear. clear 0 with playCount 3 leaves both badges as
		// their own registration set them.
		case objectType.state_clear:
			// クエストが有効な場合
			if(quest.isEnabled){
				// 達成率が0以外の時
				if(quest.clear!=0){
					getListObject(objectType.state_new).SetActive(false);
					getListObject(objectType.state_clear).SetActive(true);
				//クエスト回数が0の時
				} else if(quest.playCount==0){
					getListObject(objectType.state_new).SetActive(true);
					getListObject(objectType.state_clear).SetActive(false);
				}
			}
			break;

		case objectType.quest_menu_sub_label:
			// Always blanked, regardless of the quest data.
			target.GetComponentInChildren<UILabel>().text = string.Empty;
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
		// Throws for a name that is not an objectType member.
		var type = (objectType)System.Enum.Parse(typeof(objectType), typename);
		return getListObject(type);
	}
	
	#endregion ユーティリティ関数
	
	/// <summary>
	/// Shared by all entries. It is set only by an affordable selection or a back press and cleared
	/// in OnEnable.
	/// </summary>
	static bool IsSelected = false;
	
	void OnEnable()
	{
		IsSelected = false;
	}
	
	/// <summary>
	/// The stamina checks run before the IsSelected guard, so each tap can reopen the dialogs. Only
	/// a cost within both maxStamina and current stamina sets the flag and moves on.
	/// </summary>
	void Event_Select_EntryOf_MenuSub_Item()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);

		var quest = this.currentdata as QuestListSub;
		var stamina = quest.stamina;
		//APブースト中は消費スタミナ半分
		if(APEvent_Lobby_Coop.current_quest.getBootType == QuestList.boostTypeEnum.ap){
			Debug.Log("************ boostTypeEnum.ap {0}", stamina);
			stamina = (int)Mathf.Ceil(stamina/2f);
			Debug.Log("************                  {0}", stamina);
		}
		
		// A cost above maxStamina cannot be met by recovery, so only the limit dialog is shown.
		if(stamina > ParameterUserProfile.OwnerProfile.maxStamina)
		{
			//げんかい
			CreateSubmitDialog("APEvent_Lobby_CoopSubMenu.Max_Stamina_Not_Enough");
			return;
		}
		
		if(stamina > ParameterUserProfile.OwnerProfile.stamina)
		{
			// Needs four comma-separated fields: two body lines, then the yes and no labels.
			var str = Messages.get(this.transform, "APEvent_Lobby_CoopSubMenu.Event_Select_RecoveryEnergy").Split(',');
			var setting = new Dictionary<DialogController.selector, DialogController.Customize> {
				{DialogController.selector.yes, new DialogController.Customize {text = str[2], action = () => {
						// Runs once the dialog has closed. With no paid points the buy dialog
						// opens after a short delay; otherwise the recovery request is attached
						// and its result comes back to RecoveryEnergyDelegate.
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
			Debug.Log("SetActive APEvent_Lobby_CoopSubMenu.Event_Select_RecoveryEnergy ================================================================");
			
			return;
		}

		if(IsSelected)return;
		IsSelected = true;
		
		//人数指定確認へ
		this.SendMessage(APEvent_Lobby_Coop.methodname_Load_CheckStart_Host, this);
	}
	
	void Start()
	{
		if(currentdata != null)
		{
			// currentdata is non-null here, so the value is this entry's own
			// QuestListSub.isEnabled.
			System.Func<bool> isEnabled = ()=> {
				IAPEvent_Lobby_Coop parentEvent;
				return currentdata != null ? (currentdata as QuestListSub).isEnabled : (parentEvent = this.transform.parent.GetComponent(this.GetType()) as IAPEvent_Lobby_Coop) != null ? (parentEvent.currentdata as QuestListSub).isEnabled : false;
			};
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
	
	
	/// <summary>
	/// A null result changes nothing. Otherwise the returned stamina is written to the profile, the
	/// profile is assigned back and the local push lifetime is zeroed. Then the completion dialog
	/// appears and the owner profile is polled again.
	/// </summary>
	void RecoveryEnergyDelegate(RecoveryEnergy result){
		if(result == null)return;
		var profile = ParameterUserProfile.OwnerProfile; //新しい値を詰めてる
		profile.stamina = result.stamina;
		ParameterUserProfile.OwnerProfile = profile;  //ストリーミング内容を更新（プレゼンテーション用）
		
		LocalPush.maxLifeTime = 0;			//ローカルPush関連をリセット
		
		CreateSubmitDialog("APEvent_Lobby_CoopSubMenu.RecoveryEnergy_Complete");
		
		LoadStreamPolling.Create<LoadJsons_OwnerProfile>(
			ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile
			, 0);
	}
	
	void CreateSubmitDialog(string MessageName)
	{
		// Needs at least three comma-separated fields: two body lines and the submit label, whose
		// button just closes the dialog.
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
		// The dialog opens a tenth of a second after the coroutine starts, which follows the close
		// request of the recovery dialog.
		yield return new WaitForSeconds(0.1f);
		var Message = Messages.get(this.transform, "APEvent_Lobby_CoopSubMenu.Buy_Item").Split(',');
		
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
				
				// Any LLState_Purchase already present gets two changeState calls and is removed,
				// then a fresh one is assigned to BackGroundFrame.additive_state. Its action
				// repeats the same teardown for the purchase state found when it runs.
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
		Debug.Log("SetActive CreateBuyItemDialog : APEvent_Lobby_CoopSubMenu.Buy_Item================================================================");
	}
}
