/*
 * Shows a popup for a gacha bonus reward. awakeControll finds and caches the message label, the
 * character icon and its parent, and a set of reward sprites. It also hides the two side buttons,
 * sets the OK label and the title, and sends OK clicks to the result screen's OnOmakeOk. Each
 * CreateWindow method then uses the reward category to choose which icon SetMedalData shows. It
 * gets a display name from SetMessageData and puts that name into a localized message template.
 * awakeControll has to run before either CreateWindow method, because they use the label and icons
 * it caches.
 */
using UnityEngine;
using System.Linq;

public class GachaResultOmake : UIControllBase
{
	/// <summary>
	/// Set with FindObjectOfType in awakeControll; here it is used only as the target of the OK
	/// button's OnOmakeOk event.
	/// </summary>
	private GachaResult gachaResult;

	//ラベル
	private UILabel mLabel_message;

	//アイコン
	private Transform	micon_item;
	/// <summary>
	/// Parent of micon_item; it is hidden for the medal categories and shown for any other
	/// category.
	/// </summary>
	private Transform micon_item_other;

	//メダルのサムネイル
	private UISprite[] Icon_set;

	/// <summary>
	/// Used only by SetMessageData in category 7, to wrap the master monster record before its name
	/// is read.
	/// </summary>
	private struct ItemListData
	{
		public MonsterJoin mj;
		public int num;
	};

	public GachaResultOmake()
	{
	}

    /// <summary>
    /// 通常報酬表示
    /// </summary>
    /// <param name="extraResult">報酬データ</param>
	public void CreateWindowExtraResultData(GachaResult.ExtraResultData extraResult)
	{
		SetMedalData(extraResult.category,extraResult.itemId);
		string message = SetMessageData(extraResult.category, extraResult.itemId);

		// The reward name from SetMessageData becomes the argument of the "getGachaOmake"
		// template.
		message = Messages.get( LocationEntityBase<Lobby>.getInstance().transform,"GachaResult.getGachaOmake",message );
		mLabel_message.text = message;
	}

    /// <summary>
    /// 追加報酬表示
    /// </summary>
    /// <param name="extraResultInfo">報酬データ</param>
    /// <param name="Flg">報酬を１回だけ表示する場合はtrue</param>
    public void CreateWindowExtraResultInfoData(GachaResult.ExtraResultInfoData extraResultInfo, bool Flg)
	{
		SetMedalData(extraResultInfo.category, extraResultInfo.itemId);
		string message = SetMessageData(extraResultInfo.category, extraResultInfo.itemId);

		// Flg picks between the two "next" templates; both get need_cnt first and the reward name
		// second.
		if(Flg){
			message = Messages.get( LocationEntityBase<Lobby>.getInstance().transform, "GachaResult.getGachaOmakeNextOne", extraResultInfo.need_cnt, message);
		}else{
			message = Messages.get( LocationEntityBase<Lobby>.getInstance().transform, "GachaResult.getGachaOmakeNext", extraResultInfo.need_cnt, message);
		}

		mLabel_message.text = message;
	}

	/// <summary>
	/// Shows or hides the whole popup object.
	/// </summary>
	public void SetVisible(bool visible)
	{
		NGUITools.SetActive(this.gameObject, visible);
	}


    /// <summary>
    /// メダルの絵の設定
    /// </summary>
    /// <param name="category">タイプ</param>
	private void SetMedalData(int category,int itemId)
	{
		//サムネイル一旦OFF
		for(int i=0 ; i<4 ; i++){
			// Hides the first four sprites so that only the one for the category is left visible;
			// entries 4 and 5 of Icon_set are not touched here.
			NGUITools.SetActive(Icon_set[i].gameObject,false);
		}

		switch(category)
		{
		// Categories 1 and 2 both use the gem sprite at index 0.
		case 1:
		case 2:	//ジェム
			NGUITools.SetActive(Icon_set[0].gameObject, true);
			micon_item_other.gameObject.SetActive(false);
			break;
		case 3:	//クレジット
			NGUITools.SetActive(Icon_set[1].gameObject, true);
			micon_item_other.gameObject.SetActive(false);
			break;
		case 5:	//フレンドポイント
			NGUITools.SetActive(Icon_set[2].gameObject, true);
			micon_item_other.gameObject.SetActive(false);
			break;
		case 8:	//ころステ
			NGUITools.SetActive(Icon_set[3].gameObject, true);
			micon_item_other.gameObject.SetActive(false);
			break;
		// Any other category, including 4 and 7, shows the character icon instead, with the
		// BoxCollider on its parent disabled.
		default:
			micon_item_other.gameObject.SetActive(true);
			micon_item_other.GetComponent<BoxCollider>().enabled = false;
			GameObject temp_icon_item = micon_item.gameObject;
			temp_icon_item.SetActive(true);

			// For category 7 the atlas and sprite are chosen from itemId + 2000; for example,
			// itemId 15 gives atlas 2015 and sprite "chara_2015".
			if(category == 7)
			{
				//限界突破のキャラ
				UIAtlas atlas = SystemBase<IconResManager>.Instance.GetChrAtlas( itemId + 2000 );
				temp_icon_item.GetComponent<UISprite>().atlas = atlas;
				temp_icon_item.GetComponent<UISprite>().spriteName = "chara_" + ( itemId + 2000 ).ToString("D4");

			}else{
				//普通の配布キャラ
				UIAtlas atlas = SystemBase<IconResManager>.Instance.GetChrAtlas( itemId );
				temp_icon_item.GetComponent<UISprite>().atlas = atlas;

				// D4 pads the id to four digits; for example, itemId 7 gives "chara_0007".
				string chara_data = "chara_" + itemId.ToString("D4");
				temp_icon_item.GetComponent<UISprite>().spriteName = chara_data;

				// Only this branch also sets the parent button's normal sprite.
				micon_item_other.GetComponent<UIButton>().normalSprite = chara_data;
			}
			break;
		}
	}

    /// <summary>
    /// データに応じてメッセージを作る
    /// </summary>
    /// <param name="category">タイプ</param>
    /// <param name="itemId">アイテムID</param>
    private string SetMessageData(int category, int itemId)
    {
		string name = null;
		
		switch(category)
		{
		case 1:
		case 2:	//ジェム
			name = "ジェム";
			break;
		case 3: //クレジット
			name = "クレジット";
			break;
		case 4: //アイテム
			name = "アイテム";
			break;
		case 5: //フレンドポイント
			name = "フレンドポイント";
			break;	
		case 7: //限界突破
			// Looks up the limit-break material whose materialId equals itemId; First throws if no
			// entry matches. Its img value is then the key into the MstMonster table.
			var its = ISettingGetter<JsonData_GetLimitbreakMaterialInfo, LimitbreakMaterialInfo>.GetAll().Where(c=>c.Value.materialId == itemId );
			var it = its.First();
			//キャラデータから名前取得
			var m = ISettingGetter<LitJson.JsonData, MstMonster>.table(it.Value.img); 
			var itemList = new ItemListData { mj = new MonsterJoin { mst = m }};

			name = itemList.mj.mst.name;
			break;
		case 8: //ころステ
			name = "ころスティック";
			break;
		default:
			//キャラデータから名前取得
			var monster = MonsterManager.getMonster(itemId + "");
			name = monster.name;
			break;
		}
		return name;
    }

	protected override void awakeControll()
	{
		gachaResult = FindObjectOfType<GachaResult>();

		Transform trans_labelMess = gameObject.transform.FindChild("pop_window/window/Label_message");

		// If the label is missing, mLabel_message stays null, and both CreateWindow methods would
		// fail when they set its text.
		if(trans_labelMess)
		{
			mLabel_message = trans_labelMess.GetComponent<UILabel>();
		}

		Transform trans_button = gameObject.transform.FindChild("pop_window/btn_02_left");
		
		if(trans_button)
		{
			NGUITools.SetActive(trans_button.gameObject, false );
		}

		trans_button = gameObject.transform.FindChild("pop_window/btn_02_right");
		
		if(trans_button)
		{
			NGUITools.SetActive(trans_button.gameObject, false );
		}

		trans_button = gameObject.transform.FindChild("pop_window/btn_01/Label");

		if(trans_button)
		{
			UILabel label_button = trans_button.GetComponent<UILabel>();

			label_button.text ="ＯＫ";
		}


		Transform trans_title = gameObject.transform.FindChild("pop_window/window/title_base/title");

		if(trans_title)
		{
			UILabel label_title = trans_title.GetComponent<UILabel>();
			var text = Messages.get( LocationEntityBase<Lobby>.getInstance().transform,"GachaResult.getGachaTitle" );

			// Uses a fixed title if the localized message is not found.
			if(text != null)
			{
				label_title.text = text;
			}
			else
			{
				label_title.text ="ガシャのおまけ";
			}
		}

		// gachaResult was found earlier in this method, so it is already set when the trigger is
		// added.
		UIButton button = getWidgetContainer<UIButton>("btn_01");

		if(button)
		{
			//ＯＫボタンで入る関数　gachaResult.OnOmakeOk

			AddEventTrigger(button.gameObject, gachaResult, "OnOmakeOk", "onClick");
		}

		// Unlike the lookups above, these use Find and are not null-checked.
		micon_item = gameObject.transform.Find("pop_window/offset_grid/item_00/icon_all/icon_other_01/icon_item_01");
		// The order of the Icon_set entries must match the indices in SetMedalData: 0 gem, 1 coin,
		// 2 friend, 3 trade.
		micon_item_other = gameObject.transform.Find("pop_window/offset_grid/item_00/icon_all/icon_other_01");

		//メダル
		Icon_set = new UISprite[]
		{
			gameObject.transform.Find("pop_window/offset_grid/item_00/icon_all/icon_jem").GetComponent<UISprite>(),
			gameObject.transform.Find("pop_window/offset_grid/item_00/icon_all/icon_coin").GetComponent<UISprite>(),
			gameObject.transform.Find("pop_window/offset_grid/item_00/icon_all/icon_friend").GetComponent<UISprite>(),
			gameObject.transform.Find("pop_window/offset_grid/item_00/icon_all/icon_trade").GetComponent<UISprite>(),
			gameObject.transform.Find("pop_window/offset_grid/item_00/icon_all/icon_other_01").GetComponent<UISprite>(),
			gameObject.transform.Find("pop_window/offset_grid/item_00/icon_all/icon_not").GetComponent<UISprite>()
		};
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
	}

	protected override void destroyControll()
	{
	}
}
