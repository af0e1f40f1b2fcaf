/*
 * Drives one page of the lottery top screen. Assigning PageData runs Set, which counts owned
 * monsters and shows either the point-priced (normal) or stone-priced (rare) button group. It then
 * writes each visible button's enabled state and label from the page's once and more settings. The
 * shared old_point records the currency last written to the buttons, and UpdateLottery compares it
 * with the profile on each update. A click plays a sound, then isEnoughAndSendMessage either
 * redirects to an inventory-limit, point-shortage or stone-shop message, or the chosen setting is
 * sent to gachaTopMenu as Event_Select_Lottery.
 */
using UnityEngine;

public class GachaTopItem : UIControllBase {
	public GachaTopMenu gachaTopMenu;

	GameObject btn_detail;

	GachaTopMenu.PageData _pageData;


#region Gachasetting
	/// <summary>
	/// Groups the single-draw and multi-draw buttons of one currency with their labels.
	/// awakeControll fills only btn_once for rareGacha, so its btn_more_times stays null, and
	/// updateAllActive checks for that.
	/// </summary>
	struct GachaObject {
		public GameObject btn_once;
		public GameObject btn_more_times;

		public UILabel Label_btn_once;
		public UILabel Label_btn_more_times;
	}
	GachaObject normalGacha, rareGacha;

#endregion

#region Property
	public GachaTopMenu.PageData PageData {
		get{return _pageData;}
		
		// Assigning a page rebuilds the buttons at once through Set.
		set{
			_pageData = value; 

			Set();
		}
	}
#endregion

	/// <summary>
	/// Currency amount last written to the buttons: friendPoint for point and unknown types,
	/// totalPaidPoint for stone. setMoreGacha runs after setOnceGacha, so its value is the one
	/// kept.
	/// </summary>
	int old_point;



	/// <summary>
	/// Owned monster count, taken only when Set runs and compared with maxInventory on each draw
	/// click.
	/// </summary>
	int nowPossess;

	public void UpdateButtonEnable() {
		UpdateLottery (true);
	}

	protected override void awakeControll() {
		var tf_syousai_itiran = getWidgetTransform<UIWidget>("syousai_itiran");

		if (tf_syousai_itiran) {
			btn_detail = tf_syousai_itiran.gameObject;
			// The handler is passed by name as a string, so these strings must keep matching the
			// method names below.
			AddEventTrigger(btn_detail, this, "OnButtonDetail", "onClick");
		}
		// The pay tab has only a single-draw button; the friend tab has both a single and a
		// ten-times button.
		var tf_btn_once = transform.FindChild("tab_pay/pay_button");
		if (tf_btn_once) {
			rareGacha.btn_once = tf_btn_once.gameObject.GetComponent<UIWidget>().gameObject;
			rareGacha.Label_btn_once = (UILabel)tf_btn_once.FindChild("Label").GetComponent<UILabel>();
			
			AddEventTrigger(rareGacha.btn_once, this, "OnButtonOnce", "onClick");
		}
		
		tf_btn_once = transform.FindChild("tab_friend/friend_once_button");
		if (tf_btn_once) {
			normalGacha.btn_once = tf_btn_once.gameObject.GetComponent<UIWidget>().gameObject;
			normalGacha.Label_btn_once = (UILabel)tf_btn_once.FindChild("Label").GetComponent<UILabel>();
			
			AddEventTrigger(normalGacha.btn_once, this, "OnButtonOnce", "onClick");
		}
		
		var tf_btn_ten_times = transform.FindChild("tab_friend/friend_10_button");
		if (tf_btn_ten_times) {
			normalGacha.btn_more_times = tf_btn_ten_times.gameObject.GetComponent<UIWidget>().gameObject;
			normalGacha.Label_btn_more_times = (UILabel)tf_btn_ten_times.FindChild("Label").GetComponent<UILabel>();
			
			AddEventTrigger(normalGacha.btn_more_times, this, "OnButtonMoreTimes", "onClick");
		}
	}

	protected override void startControll() {

	}

	protected override void updateControll() {
		UpdateLottery (false);
	}

	protected override void destroyControll() {

	}

	void Set() {
		// Counted before the null checks, so the inventory limit gets a fresh count even when Set
		// returns early.
		nowPossess = ISettingGetter<JsonData_TrnMonster,TrnMonster>.GetAll().Count;

		var profile = ParameterUserProfile.OwnerProfile;
		if (profile == null) { return; }
		if (_pageData == null) { return; }

		// Point pages show the friend-tab group and hide the pay-tab group; Stone does the
		// reverse.
		if (_pageData.onceGacha != null)
		{			
			// ガシャのタイプで、ボタンの有効表示を切り替え
			switch (_pageData.onceGacha.PriceType)
			{
			case "Point":
				updateAllActive(normalGacha, true);
				updateAllActive(rareGacha, false);
				break;
			case "Stone":
				updateAllActive(normalGacha, false);
				updateAllActive(rareGacha, true);
				break;
			// Any other price type is treated like Stone and shows the pay-tab group.
			default:
				updateAllActive(normalGacha, false);
				updateAllActive(rareGacha, true);
				break;
			}
			// ガシャのタイプで、ボタンの有効表示を切り替え END
		}

		UpdateLottery (true);
	}

	/// <summary>
	/// obj is a copy of the struct, but the GameObjects and labels it holds are shared. Labels are
	/// rewritten only when the group is being shown.
	/// </summary>
	void updateAllActive(GachaObject obj, bool active){
		//ボタンの選択欄
		NGUITools.SetActive (obj.btn_once, active);
		//ボタンの選択欄
		if (obj.btn_more_times != null) {
			NGUITools.SetActive (obj.btn_more_times, active);
		}
	
		//ボタン文字以下を書き換える処理
		if (active){
			setOnceGacha(obj.btn_once, obj.Label_btn_once);
			if (obj.btn_more_times != null) {
				setMoreGacha (obj.btn_more_times, obj.Label_btn_more_times);
			}
		}
	}

	void setOnceGacha(GameObject btn_once, UILabel Label_btn_once){
		
		//ガチャ情報
		var profile = ParameterUserProfile.OwnerProfile;
		if (profile == null) { return; }
		if (_pageData == null) { return; }

		//ボタンの文字をガチャ情報と置き換え
		NGUITools.SetActive (btn_once, _pageData.onceGacha != null);
		if (_pageData.onceGacha != null) {			
			// ガシャのタイプで、ボタンの文字を切り替え
			switch (_pageData.onceGacha.PriceType) {
			default:

				// 一回ガチャが引けるかどうか判定
				bool isPlayable = !isEnough (_pageData.onceGacha);
				SetButtonEnable (btn_once, isPlayable);

				if(Label_btn_once){
					Label_btn_once.text = GetLotteryButtonLabelText (_pageData.onceGacha);
				}

				old_point = profile.friendPoint;
				break;
			case "Point":
				SetButtonEnable (btn_once, true);
				if(Label_btn_once){
					Label_btn_once.text = GetLotteryButtonLabelText (_pageData.onceGacha);
				}

				old_point = profile.friendPoint;
				break;

			case "Stone":
				SetButtonEnable (btn_once, true);
				if(Label_btn_once){
					Label_btn_once.text = GetLotteryButtonLabelText (_pageData.onceGacha);
				}

				old_point = profile.totalPaidPoint;

				break;
			}
			// ガシャのタイプで、ボタンの文字を切り替え END
		}
	}

	void setMoreGacha(GameObject btn_more_times, UILabel Label_btn_more_times){	
		//ガチャ情報
		var profile = ParameterUserProfile.OwnerProfile;
		if (profile == null) { return; }
		if (_pageData == null) { return; }

		NGUITools.SetActive (btn_more_times, _pageData.moreGacha != null);
		if (_pageData.moreGacha != null) {

			switch (_pageData.moreGacha.PriceType) {
			default:
				// As in setOnceGacha, only unknown price types are disabled by cost here.
				SetButtonEnable (btn_more_times, !isEnough (_pageData.moreGacha));
				if(Label_btn_more_times){
					Label_btn_more_times.text = GetLotteryButtonLabelText (_pageData.moreGacha);
				}

				old_point = profile.friendPoint;
				break;

			case "Point":
				// 10回ガチャが引けるかどうか判定
				bool notEnough = isEnough (_pageData.moreGacha);
				SetButtonEnable (btn_more_times, true);
				if (notEnough) {
					if(Label_btn_more_times){
						Label_btn_more_times.text = Messages.get(LocationEntityBase<Lobby_Gasha>.getInstance().transform,"GachaTopItem.setMoreGacha_none");
					}

				} else {
					int enableTimes = 0;
					int price = 0;
					// Shows how many draws the points allow, capped at the full count. Example:
					// Price 500, dischargeNumber 10 gives price 50; friendPoint 230 gives 230/50 =
					// 4, so the label reads 200 points for 4 draws.
					if (_pageData.moreGacha.dischargeNumber > 0) {
						price = _pageData.moreGacha.Price / _pageData.moreGacha.dischargeNumber;
						if (price > 0) {
							enableTimes = System.Math.Min (profile.friendPoint  / price, _pageData.moreGacha.dischargeNumber);
						}
					}
					if(Label_btn_more_times){
						Label_btn_more_times.text = 
							GetLotteryButtonLabelText(_pageData.moreGacha, enableTimes * price, enableTimes);
					}
				}
				
				old_point = profile.friendPoint;
				break;
				
			case "Stone":	
				// The stone multi-draw button is disabled whatever the holdings.
				SetButtonEnable (btn_more_times, false);

				if(Label_btn_more_times){
					Label_btn_more_times.text = GetLotteryButtonLabelText (_pageData.moreGacha);
				}

				old_point = profile.totalPaidPoint;
				
				break;
			}
			// ガシャのタイプで、ボタンの文字を切り替え END
		}
	}

	/// <summary>
	/// Both helpers return true, meaning "cannot pay", when the page or setting is missing.
	/// </summary>
	bool isOnceEnough() {
		if(_pageData != null && _pageData.onceGacha != null)
		{
			return isEnough(_pageData.onceGacha);
		}
		
		return true;
	}

	bool isMoreEnough() {
		if(_pageData != null && _pageData.moreGacha != null)
		{
			return isEnough(_pageData.moreGacha);
		}
		
		return true;
	}
	
	/// <summary>
	/// force skips the comparison; with force false the method returns early unless the currency
	/// changed.
	/// </summary>
	void UpdateLottery(bool force) {
		// 現在のポイントと前回のポイントを比較
		var profile = ParameterUserProfile.OwnerProfile;
		if(profile == null) { return; }
		if (_pageData == null) {
			return;
		}
		
		bool pointChanged = false;
		if (_pageData.onceGacha != null) {
			
			// ガシャのタイプで、ガシャの比較先を切り替え
			switch (_pageData.onceGacha.PriceType) {
			case "Point":
				pointChanged = old_point != profile.friendPoint;
				break;
			case "Stone":
				pointChanged = old_point != profile.totalPaidPoint;
				break;
			}
			// ガシャのタイプで、ガシャの比較先を切り替え　END
		}
		
		if(!pointChanged && !force)
		{ return; }
	}



	void OnButtonDetail() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		gachaTopMenu.SendMessage("OnDetail");	
	}
	void OnButtonBuy() {
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		gachaTopMenu.SendMessage("OnBuy");	
	}

	void OnButtonOnce() {

		// Without a page or a once setting the click is ignored and makes no sound.
		if (_pageData != null && _pageData.onceGacha != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			if (!isEnoughAndSendMessage(_pageData.onceGacha))
			{
				gachaTopMenu.SendMessage ("Event_Select_Lottery",_pageData.onceGacha);
			}
		}
	}
	
	void OnButtonMoreTimes() {
		if (_pageData != null && _pageData.moreGacha != null) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			if (!isEnoughAndSendMessage(_pageData.moreGacha)) {
				gachaTopMenu.SendMessage("Event_Select_Lottery",_pageData.moreGacha);
			}
		}
	}
	
	/// <summary>
	/// Returns true when the draw must not go ahead: inventory full, a shortage after sending its
	/// message, or a missing profile or setting. False lets the caller send Event_Select_Lottery.
	/// Inventory is checked first, so a full inventory hides any shortage.
	/// </summary>
	bool isEnoughAndSendMessage(Gachasetting setting) {
		var player = ParameterUserProfile.OwnerProfile;

		if (player != null && setting != null) {
			// ガチャ上限に達してないかのチェック
			if (nowPossess >= player.maxInventory) {
				gachaTopMenu.SendMessage("Event_Select_Inventory_Limit");
				return true;
			}
			
			// ガシャのタイプで、ボタンの表示有無やイベント振り分けを切り替え
			switch (setting.PriceType) {
			case "Point":
				// 価格に対して、所持しているポイントが足りているかのチェック
				if (isEnough(setting))
				{
					// A dischargeNumber above one selects the multi-draw shortage message.
					if(setting.dischargeNumber>1){
						gachaTopMenu.SendMessage("Event_Select_MoreFriend_Point");
					}
					else{
						gachaTopMenu.SendMessage("Event_Select_Friend_Point");
					}
					
					return true;
					
				}
				// Affordable Point and Stone settings, and any other price type, fall through to
				// false.
				break;

			case "Stone":
				if (isEnough(setting))
				{
					// 不足
					gachaTopMenu.SendMessage("Event_Select_StoneShop");
					return true;
				}
				break;

			}
			// ガシャのタイプで、ボタンの表示有無やイベント振り分けを切り替え END
			return false;
		}
		return true;
	}

	/// <summary>
	/// Toggling every BoxCollider on the object stops or restores clicks. The colour change needs
	/// both a UIWidget and a UIButtonColor and is skipped otherwise.
	/// </summary>
	public static void SetButtonEnable(GameObject gobj, bool value){

		UnityEngine.BoxCollider[] col = gobj.GetComponents<BoxCollider>();
		foreach(UnityEngine.BoxCollider c in col){
			c.enabled = value;		
		}
		
		UIWidget widget = gobj.GetComponent<UIWidget>();
		UIButtonColor btnColor = gobj.GetComponent<UIButtonColor>();
		
		if(widget != null && btnColor != null){
			if(!value){
				widget.color = btnColor.disabledColor;
			}else{
				widget.color = btnColor.defaultColor;
			}	
		}
	}

	/// <summary>
	/// Returns true when the player cannot pay.
	/// </summary>
	public static bool isEnough(Gachasetting setting) {
		var player = ParameterUserProfile.OwnerProfile;
		
		if (player != null && setting != null) {
			switch (setting.PriceType) {
			case "Point":
				int costPerOnce = 0;
				if(setting.dischargeNumber>0){
					costPerOnce = setting.Price / setting.dischargeNumber;
				}
				Debug.Log("**************** isEnough: friendPoint:{0}, oneTimePrice:{1}, dischargeNumber:{2}", player.friendPoint, costPerOnce, setting.dischargeNumber);
				// A per-draw cost of zero or less, from dischargeNumber 0 or Price below
				// dischargeNumber under integer division, is logged and counted as not affordable.
				if(costPerOnce <= 0)
				{
					Debug.LogError("oneTimePrice is {0}", costPerOnce);
					return true;
				}
				// 一回引く場合は一回分があればいいので、価格一回分を消費する↓
				if(setting.dischargeNumber == 1){

					// A single draw needs one cost: Price 50 with friendPoint 50 gives 50 > 50
					// false, so it is affordable.
					return costPerOnce > player.friendPoint;
				}
				// 一回引く場合以外
				return costPerOnce * 2 > player.friendPoint;
			case "Stone":
				return setting.Price > player.totalPaidPoint;
			}
		}
		
		// A missing profile or setting, and price types other than Point and Stone, count as not
		// affordable.
		return true;
	}

	public static string GetLotteryButtonLabelText(Gachasetting setting) {
		// Uses the full price and draw count; setMoreGacha calls the three-argument form to show a
		// partial amount.
		return GetLotteryButtonLabelText(setting, setting.Price, setting.dischargeNumber);
	}
	
	/// <summary>
	/// Point and Stone texts come from Messages by key, with price and times as arguments. Other
	/// types get a formatted fallback, and a null setting gives an empty string.
	/// </summary>
	public static string GetLotteryButtonLabelText(Gachasetting setting, int price, int times) {
		if(setting != null) {
			switch(setting.PriceType) {
				default:
				return string.Format("{0}:{1}で{2}回ガシャる", setting.PriceType.ToString(), price, times);

			case "Point":
				return Messages.get(LocationEntityBase<Lobby_Gasha>.getInstance().transform, "GachaTopItem.setPointGacha", price, times);

			case "Stone":
				return Messages.get(LocationEntityBase<Lobby_Gasha>.getInstance().transform, "GachaTopItem.setStoneGacha", price, times);
			}
		}
		
		return string.Empty;
	}
}
