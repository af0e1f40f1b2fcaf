/*
 * Shows a quest companion's profile as a yes/no friend-request dialog. setActive activates the
 * instance registered in Awake, caches the window's buttons, cards and labels in static fields,
 * and installs the yes and no callbacks. It then fills both cards and the player labels from the
 * quest telegram's friend data. FriendRequestActionYes and FriendRequestActionNo run those
 * callbacks: yes queues a friend request and closes when it loads, and no closes at once. Both
 * close paths set the flag read by IsClose.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendRequestDialogController : DialogController
{
	/// <summary>
	/// Cached again on each setActive call; the Create methods and the later lookups read them, so
	/// setActive must run first.
	/// </summary>
	static Transform mSkillWindow;
	static Transform mYesBtn;
	static Transform mNoBtn;
	static Transform mCard;
	static Transform mCard02;
	static UILabel mPlayerNameLabel;
	static UILabel mLoginLabel;
	static UILabel mPlayerLevelLabel;
	static UILabel mGetFriendPointLabel;

	/// <summary>
	/// Cleared when the dialog opens and set by either close path; callers read it through IsClose.
	/// </summary>
	static bool mIsClose;
	static FriendRequestDialogController mInstance;
	void Awake()
	{
		// The latest instance to wake becomes the target of every static method.
		mInstance = this;
	}
	void Start()
	{

	}

	public static FriendRequestDialogController getInstance()
	{
		return mInstance;
	}

	public static void FriendRequestActionYes()
	{
		// Runs the yes callback stored by CreateActionYes during setActive; nothing happens before
		// an instance has woken.
		if(mInstance == null)
			return;
		
		System.Action action = mInstance.callbacks[DialogController.selector.yes];
		if(action != null)
			action();
	}

	public static void FriendRequestActionNo()
	{ 
		if(mInstance == null)
			return;
		System.Action action = mInstance.callbacks[DialogController.selector.no];
		if(action != null)
			action();
	}

	public static void setActive()
	{
		if(mInstance == null)
			return;

		mInstance.gameObject.SetActive(true);
		// The dialog is already active here. If one of the four labels lacks a UILabel, an error
		// is logged and setup stops before the callbacks are installed and the cards are filled.
		mSkillWindow = mInstance.gameObject.transform.Find("UI_layout_quest_friend");
		
		mYesBtn = mSkillWindow.Find("window/ok_btn");
		mNoBtn = mSkillWindow.Find("window/cancel_btn");
		mCard = mSkillWindow.Find("window/card");
		mCard02 = mSkillWindow.Find("window/card_02");
		mPlayerNameLabel = mSkillWindow.Find("window/player_base/text_player").GetComponent<UILabel>();
		
		if(mPlayerNameLabel == null)
		{
			Debug.LogError("window/player_base/text_player is NotFound -------------------");
			return;
		}
		mLoginLabel = mSkillWindow.Find("window/login_base/num_login").GetComponent<UILabel>();
		
		if(mLoginLabel == null)
		{
			Debug.LogError("window/login_base/num_login is NotFound -------------------");
			return;
		}

		mPlayerLevelLabel = mSkillWindow.Find("window/level_base/num_level").GetComponent<UILabel>();
		
		if(mPlayerLevelLabel == null)
		{
			Debug.LogError("window/level_base/num_level is NotFound -------------------");
			return;
		}

		mGetFriendPointLabel = mSkillWindow.Find("window/point_base/num_point").GetComponent<UILabel>();
		
		if(mGetFriendPointLabel == null)
		{
			Debug.LogError("window/point_base/num_point is NotFound -------------------");
			return;
		}

		CreateActionYes();
		CreateActionNo();

		// The friend comes from the current Quest's telegram, and monster master data is keyed by
		// inventory id as a string.
		QuestCooper friend = LocationEntityBase<Quest>.getInstance().questtelegram.friend;
		Dictionary<string, MstMonster> monsterDictionary = ISettingGetter<LitJson.JsonData, MstMonster>.GetAll();


		//--- カード情報
		TrnMonster card = friend.inventoryLeader;

		MstMonster monsterData = monsterDictionary[ card.inventoryId.ToString() ];

		// Icon names pad the id to four digits, so inventoryId 12 gives chara_0012; rarity pads to
		// two digits, so rare 3 gives rare_03.
		string strIcon = string.Format( "chara_{0:0000}",  card.inventoryId );
		UIAtlas atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>(LoaderSetting.menuicon_asset, "CharaIcon00");
		UISprite icon = mCard.transform.Find( "card_base" ).GetComponent<UISprite>();
		icon.atlas = atlas;
		icon.spriteName = strIcon;

		UISprite cardFrame = mCard.transform.Find( "card_frame" ).GetComponent<UISprite>();
		// Frame and type sprites change only when the common definitions contain that element or
		// card type; otherwise the prefab's sprite stays.
		if( MstDefinesGetter.GetCommon().attribute_sprite.ContainsKey( monsterData.chara_element )){
			cardFrame.spriteName = MstDefinesGetter.GetCommon().attribute_sprite[ monsterData.chara_element ];
		}

		UISprite rare = mCard.transform.Find( "rare" ).GetComponent<UISprite>();
		rare.spriteName = string.Format("rare_{0:00}", monsterData.chara_rare);

		UISprite type = mCard.transform.Find( "type" ).GetComponent<UISprite>();
		if( MstDefinesGetter.GetCommon().card_type_sprite.ContainsKey( monsterData.card_type ) ){
			type.spriteName = MstDefinesGetter.GetCommon().card_type_sprite[ monsterData.card_type ];
		}

		UILabel label = mCard.transform.Find( "Label" ).GetComponent<UILabel>();
		label.text = string.Format( "{0}" , card.level );

		//-- NewPresentなどの非表示
		mCard.transform.Find("state_01").gameObject.SetActive( false );
		mCard.transform.Find("state_02").gameObject.SetActive( false );

		//--- チェック判定も非表示 
		mCard.GetComponent<BoxCollider>().enabled = false;


		//--- カード情報
		TrnMonster friendCard = friend.inventorySubLeader;
		// An inventoryId of 0 leads to the else branch: the second card then shows rare_01, hides
		// its type sprite, and shows ? as its level with an empty base text.
		if( friendCard.inventoryId != 0 ){
			MstMonster friendMonsterData = monsterDictionary[ friendCard.inventoryId.ToString() ];

			string strFriendIcon = string.Format( "chara_{0:0000}",  friendCard.inventoryId );

			UISprite friendIcon = mCard02.transform.Find( "card_base" ).GetComponent<UISprite>();
			// Reuses the atlas loaded for the leader card.
			friendIcon.atlas = atlas;
			friendIcon.spriteName = strFriendIcon;

			UISprite friendCardFrame = mCard02.transform.Find( "card_frame" ).GetComponent<UISprite>();
			if( MstDefinesGetter.GetCommon().attribute_sprite.ContainsKey( friendMonsterData.chara_element )){
				friendCardFrame.spriteName = MstDefinesGetter.GetCommon().attribute_sprite[ friendMonsterData.chara_element ];
			}

			UISprite friendRare = mCard02.transform.Find( "rare" ).GetComponent<UISprite>();
			friendRare.spriteName = string.Format("rare_{0:00}", friendMonsterData.chara_rare);

			UISprite friendType = mCard02.transform.Find( "type" ).GetComponent<UISprite>();
			if( MstDefinesGetter.GetCommon().card_type_sprite.ContainsKey( friendMonsterData.card_type ) ){
				friendType.spriteName = MstDefinesGetter.GetCommon().card_type_sprite[ friendMonsterData.card_type ];
			}

			UILabel friendLabel = mCard02.transform.Find( "Label" ).GetComponent<UILabel>();
			friendLabel.text = string.Format( "{0}" , friendCard.level );
		} else {
			UISprite friendRare = mCard02.transform.Find( "rare" ).GetComponent<UISprite>();
			friendRare.spriteName = "rare_01";

			UISprite friendType = mCard02.transform.Find( "type" ).GetComponent<UISprite>();
			friendType.enabled = false;

			UILabel friendLabel = mCard02.transform.Find( "Label" ).GetComponent<UILabel>();
			friendLabel.text = "?";
			
			UILabel friendBaseLabel = mCard02.transform.Find("Label/base_text").GetComponent<UILabel>();
			friendBaseLabel.text = string.Empty;
		}

		//-- NewPresentなどの非表示
		mCard02.transform.Find("state_01").gameObject.SetActive( false );
		mCard02.transform.Find("state_02").gameObject.SetActive( false );

		//--- チェック判定も非表示 
		mCard02.GetComponent<BoxCollider>().enabled = false;

		//--- プレイヤー情報
		mPlayerNameLabel.text = string.Format( "{0}" , friend.nickname );

		string strWhen = string.Empty;

		// Picks the largest non-zero unit since the last login; for example, 0 days, 3 hours and
		// 20 minutes shows 3時間前. If every unit is zero or the date is null, the label is empty.
		if(friend.lastLoginDate != null)
		{
			if( friend.lastLoginDate.elapsedTime.Days > 0 ){
				strWhen = string.Format( "{0}日前", friend.lastLoginDate.elapsedTime.Days );
			} else if( friend.lastLoginDate.elapsedTime.Hours > 0  ){
				strWhen = string.Format( "{0}時間前", friend.lastLoginDate.elapsedTime.Hours );
			} else if( friend.lastLoginDate.elapsedTime.Minutes > 0  ){
				strWhen = string.Format( "{0}分前", friend.lastLoginDate.elapsedTime.Minutes );
			} else if( friend.lastLoginDate.elapsedTime.Seconds > 0  ){
				strWhen = string.Format( "{0}秒前", friend.lastLoginDate.elapsedTime.Seconds );
			}
		}
		mLoginLabel.text = strWhen;
		mPlayerLevelLabel.text = string.Format( "{0}", friend.level );
		mGetFriendPointLabel.text = string.Format( "{0}", friend.point );

		// Reset here so a reopened dialog reports open until a button closes it.
		mIsClose = false;
	}

	static void CreateActionYes()
	{
		System.Action action = ()=>
		{	
			// Requests are queued under a key built from the object's name and hash code, and the
			// dialog hides only once the RequestFriend data reports loaded, not at tap time.
			var questKeyName = mInstance.gameObject.ToString() + mInstance.gameObject.GetHashCode();
			System.Func<bool> isLoaded = () => ILoadJsonUserDefault<JsonData_RequestFriend>.GetInstance() != null && ILoadJsonUserDefault<JsonData_RequestFriend>.GetInstance().isLoaded();
			System.Action callback = () =>{
				mIsClose = true;
				mInstance.gameObject.SetActive(false); 
			};

			// The loader is attached to the QuestResult entity and targets the companion's
			// gameuserId.
			var loader = LocationEntityBase<QuestResult>.getInstance().gameObject.AddComponent<LoadJsons_RequestFriend>();
			loader.gameuser_id = LocationEntityBase<Quest>.getInstance().questtelegram.friend.gameuserId;
			QueboxCollection.createQueboxAndAddQue(questKeyName, isLoaded, callback);
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		};

		// The dictionary also takes the yes button's label text, but only its action is stored
		// into callbacks.
		var option = new Dictionary<DialogController.selector , DialogController.Customize>
		{
			{ DialogController.selector.yes , new DialogController.Customize{ action = action , text = mYesBtn.Find( "Label" ).GetComponent<UILabel>().text } }
		};

		mInstance.callbacks[DialogController.selector.yes] = option[DialogController.selector.yes].action;
	}
	
	static void CreateActionNo()
	{
		System.Action action = ()=>
		{
			// No sends nothing; it closes at once and plays the accept sound.
			mIsClose = true;
			mInstance.gameObject.SetActive(false);
			
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		};
		var option = new Dictionary<DialogController.selector, DialogController.Customize>
		{
			{ DialogController.selector.no , new DialogController.Customize{ action = action , text = mNoBtn.Find( "Label" ).GetComponent<UILabel>().text } }
		};

		mInstance.callbacks[DialogController.selector.no] = option[DialogController.selector.no].action;

	}

	public static bool IsClose()
	{
		return mIsClose;
	}

	void Initialize()
	{
		// Hides the inherited dialoginstance object.
		dialoginstance.SetActive (false);
	}
}
