/*
 * Builds the login bonus stamp sheet right after the base PostAction. The item01 to item05 slots
 * in the parent's UIGrid are hidden, and one prize object is created per stamp group, with an icon
 * chosen by prize category. Each prize is then marked as the current, next or an already pressed
 * stamp and numbered, and the grid is repositioned.
 */
using UnityEngine;
using System.Linq;

using ActionsOfVALVORIA;

public class VALVORIALoginBonus : VALVORIADefault
{
	public VALVORIALoginBonus():base(){}

	public override void PostAction ()
	{
		base.PostAction ();
		callGetLoginBonus(newpref);
	}

	void callGetLoginBonus(GameObject obj)
	{
		System.Action actionRepos = (() => {
			// 表示を全て非表示
			var hideItem01 = FindChildObject(parent_transform.GetComponentInChildren<UIGrid>().transform, "item01");
			var hideItem02 = FindChildObject(parent_transform.GetComponentInChildren<UIGrid>().transform, "item02");
			var hideItem03 = FindChildObject(parent_transform.GetComponentInChildren<UIGrid>().transform, "item03");
			var hideItem04 = FindChildObject(parent_transform.GetComponentInChildren<UIGrid>().transform, "item04");
			var hideItem05 = FindChildObject(parent_transform.GetComponentInChildren<UIGrid>().transform, "item05");
			if( hideItem01 != null ) { hideItem01.SetActive (false); }
			if( hideItem02 != null ) { hideItem02.SetActive (false); }
			if( hideItem03 != null ) { hideItem03.SetActive (false); }
			if( hideItem04 != null ) { hideItem04.SetActive (false); }
			if( hideItem05 != null ) { hideItem05.SetActive (false); }

			// With no LoginBonus instance or no sheet, the slots stay hidden and the grid is not
			// repositioned.
			if(LocationEntityBase<LoginBonus>.getInstance() == null) { return; }
			LoginBonusSeet data = LocationEntityBase<LoginBonus>.getInstance().GetSeet();
			if( data == null ) { return; }
			var cnt = data.bonus_prize_list.Length;
			// 今回貰ったスタンプ
			var now_stamp = data.now_stamp_number;
			// 次に貰えるスタンプ
			var next_stamp = data.next_stamp_number;
			var before_stamp = -1;
			int count = 1;
			for (var i = 0; i < cnt; i++) {
				// An entry sharing its stamp with the entry before it belongs to the same prize
				// object and is skipped here. For stamps 1,1,2, only bonus_1 and bonus_2 are
				// created.
				if (before_stamp == data.bonus_prize_list [i].stamp) {
					continue;
				}
				before_stamp = data.bonus_prize_list [i].stamp;
				GameObject prizeObj;
				// Category 0 and 7 prizes are created from the item02 slot, even though it was
				// just hidden. All other categories are created from newpref.
				if (data.bonus_prize_list [i].category != 0 && data.bonus_prize_list [i].category != 7) {
					//プライズ種別がカードではない場合
					prizeObj = FactoryPrefab.Create(newpref, "bonus_" + before_stamp.ToString());
				} else {
					//プライズがカードの場合
					prizeObj = FactoryPrefab.Create(hideItem02, "bonus_" + before_stamp.ToString());
				}
				UISprite prizeImgSprite = prizeObj.transform.GetComponent<UISprite> ();
				switch (data.bonus_prize_list [i].category) {
				case 1:
				case 2:
					prizeImgSprite.spriteName = "loginbonus_icon_gekitotsuball";
					break;
				case 5: //■■■■■■■■■■■■■■■■■■■■■■■フレンドポイント■■■■■■■■■■■■■■■■
					prizeImgSprite.spriteName = "loginbonus_icon_friendP";
					break;
				case 3:
					prizeImgSprite.spriteName = "loginbonus_icon_coin";
					break;
				case 0: //■■■■■■■■■■■■■■■■■■■■■■■キャラカード■■■■■■■■■■■■■■■■■
					prizeImgSprite.atlas = newpref.GetComponent<UISprite>().atlas;
					prizeImgSprite.spriteName = "loginbonus_icon_characard";
					var charaImgObj = prizeObj.transform.Find("card_base");
					if( charaImgObj)
					{
						// The card art atlas is chosen by the monster's index field and the sprite
						// by its image name. A missing monster or sprite leaves only the card base
						// icon.
						MstMonster mdata = MonsterManager.getMonster(data.bonus_prize_list[i].itemId.ToString());
						UISprite charaImgSprite = charaImgObj.GetComponent<UISprite>();
						if( mdata != null && charaImgSprite != null )
						{
							charaImgSprite.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mdata.index));
							charaImgSprite.spriteName = mdata.image;
						}
					}
					break;
				case 7: //■■■■■■■■■■■■■■■■■■■■■■■限界突破用素材■■■■■■■■■■■■■■■■
					prizeImgSprite.atlas = newpref.GetComponent<UISprite>().atlas;
					prizeImgSprite.spriteName = "loginbonus_icon_characard";
					var charaImgObj2 = prizeObj.transform.Find ("card_base");
					if( charaImgObj2)
					{
						// The material is matched by materialId, and the first match's img value
						// is used as the MstMonster key whose art is shown.
						var ItemData = ISettingGetter<JsonData_GetLimitbreakMaterialInfo,LimitbreakMaterialInfo>.GetAll().Where (n_c => n_c.Value.materialId == data.bonus_prize_list[i].itemId);
						if(ItemData.Count() > 0) {
							var mdata = ISettingGetter<LitJson.JsonData,MstMonster>.table(ItemData.First ().Value.img);
							UISprite charaImgSprite2 = charaImgObj2.GetComponent<UISprite> ();
							if( mdata != null && charaImgSprite2 != null )
							{
								charaImgSprite2.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(mdata.index));
								charaImgSprite2.spriteName = mdata.image;
							}
						}
					}
					break;
					//■■■■■■■■■■■■■■■■■■■■■■■トレード優先チケット■■■■■■■■■■■■■■■■
				case 8:
					prizeImgSprite.spriteName = "loginbonus_icon_trade";
					break;
				}

				// 今回貰ったスタンプの部分
				if (before_stamp == now_stamp) {
					// 自分のスタンプ
					SetBonusData(data.bonus_prize_list, prizeObj, now_stamp, i);
					APEvent_LoginBonus.SetNowTarget(prizeObj, before_stamp);
				} else if (before_stamp == next_stamp) {
					// 次対象スタンプ
					SetBonusData(data.bonus_prize_list, prizeObj, next_stamp, i);
					APEvent_LoginBonus.SetNextTarget(prizeObj);
				} else if (before_stamp < now_stamp) {
					// 押されたボタン
					prizeObj.transform.GetChild(0).gameObject.SetActive(true);
				}
				
				// ラベルセット
				var label_num = prizeObj.transform.FindChild("Label_num");
				if ( label_num != null) { label_num.GetComponent<UILabel>().text = count.ToString(); }
				// count rises once per stamp group, not once per entry, so the label numbers run
				// 1, 2, 3 with no gaps.
				count++;
				
				// 最終スタンプ(背景画像変更)
				if ((i+1) == cnt) {
					// This only fires when the list's last entry starts its own stamp group. A
					// last entry that repeats the previous stamp was already skipped by the
					// continue above.
					var bg = prizeObj.transform.FindChild("bg");
					if (bg != null) { bg.GetComponent<UISprite>().spriteName = "loginbonus_frame_final"; }
				}
			}
			parent_transform.GetComponentInChildren<UIGrid>().Reposition();
		});
		actionRepos();
		// obj is newpref, the object passed to FactoryPrefab.Create for non-card prizes. It is
		// deactivated only after all prizes are created.
		obj.SetActive(false);
	}

	private GameObject FindChildObject(Transform parent, string name)
	{
		Transform child = parent.Find(name);
		return child != null ? child.gameObject : null;
	}

	void SetBonusData(StampData[] stamp_data, GameObject obj, int stamp_number, int count = 0)
	{
		BonusData bonus_data = obj.AddComponent<BonusData>();
		
		// Scans from count to the end, so every later entry with the same stamp number joins this
		// one BonusData. For example, stamps 2,2,3 from index 0 give two entries.
		for (int i = count; i < stamp_data.Length; i++) {
			if (stamp_data [i].stamp == stamp_number) {
				bonus_data.Add (stamp_data [i]);
			}
		}
	}
}
