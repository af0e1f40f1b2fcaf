/*
 * Fills one row of the ranking reward screen from one of two inputs. The first is a rank bracket
 * box, whose rewards go into five icon slots. The second is a single score reward, with its
 * threshold score and its obtained state. awakeControll must run first: it looks up every child
 * label, icon and sprite array by hierarchy path, and both fill methods only read those cached
 * references. Each reward's category picks the preset icon, the name text and the count suffix.
 * Other categories draw a character sprite from the reward id, and ids below 2000 become card
 * buttons whose long press opens the unit detail view.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// ランキング報酬
/// </summary>
public class RankingRewardItem : UIControllBase
{
	UIButton[] btn_release;

	//スコア
	private UILabel mLabel_item;
	private UILabel mLabel_item_num;
	/// <summary>
	/// Shows the threshold score of a score reward.
	/// </summary>
	private UILabel mLabel_score_num;
	/// <summary>
	/// Shown together with micon_clear when SetRankingScoreRewardItem gets get_flg true, hidden
	/// together otherwise.
	/// </summary>
	private Transform micon_get_not;
	private Transform micon_clear;
	private Transform micon_all;
	private Transform micon_item;
	
	//ランク
	private UILabel mLabel_name_01;
	private UILabel mLabel_name_02;
	private UILabel mLabel_name_03;
	private UILabel mLabel_name_04;
	private UILabel mLabel_name_05;
	private UILabel mLabel_name_num_01;
	private UILabel mLabel_name_num_02;
	private UILabel mLabel_name_num_03;
	private UILabel mLabel_name_num_04;
	private UILabel mLabel_name_num_05;

	/// <summary>
	/// Root of the five rank slots; if it is missing, SetRankingRankRewardItem stops right after
	/// writing the bracket text.
	/// </summary>
	private Transform micon_bg_all;
	private Transform mLabel_name_all;
	private Transform mLabel_name_num_all;
	
	/// <summary>
	/// Container of each slot's icons; all five are switched on before any rewards are placed.
	/// </summary>
	private Transform micon_all_01;
	private Transform micon_all_02;
	private Transform micon_all_03;
	private Transform micon_all_04;
	private Transform micon_all_05;
	
	/// <summary>
	/// Sprite that receives the character atlas and sprite name for categories without a preset
	/// icon.
	/// </summary>
	private Transform micon_item_01;
	private Transform micon_item_02;
	private Transform micon_item_03;
	private Transform micon_item_04;
	private Transform micon_item_05;
	
	/// <summary>
	/// Button parent of the matching micon_item_0x; hidden unless the slot's reward takes the
	/// other-category branch.
	/// </summary>
	private Transform micon_item_other_01;
	private Transform micon_item_other_02;
	private Transform micon_item_other_03;
	private Transform micon_item_other_04;
	private Transform micon_item_other_05;
	
	/// <summary>
	/// Score layout icons in the order gem, coin, friend, trade, other; the array is built only
	/// when score/icon_all exists.
	/// </summary>
	private UISprite[] Icon_set;
	
	/// <summary>
	/// Per-slot sprites: index 0 gem, 1 coin, 2 friend, 3 trade, 4 other, 5 the placeholder shown
	/// for an empty slot.
	/// </summary>
	private UISprite[] Icon_set_01;
	private UISprite[] Icon_set_02;
	private UISprite[] Icon_set_03;
	private UISprite[] Icon_set_04;
	private UISprite[] Icon_set_05;

	private RankingRankRewardBox _rankingRankRewardBox;
	private RankingScoreReward	 _rankingScoreReward;

	/// <summary>
	/// Holds the most recently awakened instance.
	/// </summary>
	private static RankingRewardItem mInstance;

	private UILabel mLabel_not;	//注意書き用ラベル

	/// <summary>
	/// 指定したIDのスプライトへ差し替え
	/// </summary>
	/// <param name="index">
	/// モンスターID
	/// </param>
	private void SetIcon(int index) 
	{
		// Looks up the master record using the id as text and gets the atlas from its index field;
		// Int32.Parse throws if that field is not a whole number. Nothing changes when no
		// icon_item widget is found.
		UISprite icon = getWidget<UISprite>("icon_item");
		
		if(icon)
		{
			MstMonster mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(index.ToString());
			icon.atlas = IconResManager.Instance.GetChrAtlas(Int32.Parse(mst.index));
			
			icon.spriteName = mst.image;
		}
	}
	
	//ランキング報酬リストの作成
	public void SetRankingRankRewardItem(RankingRankRewardBox rankingRankRewardBox)
	{
		// Stored even when null; a null box leaves the row untouched.
		_rankingRankRewardBox = rankingRankRewardBox;

		if (_rankingRankRewardBox != null) 
		{
			int idx = 0;

			// Returning here leaves every slot as an earlier call set it.
			if (mLabel_item == null) {
				Debug.LogError("Label_item is NotFound -------------------");
				return;
			}

			// Equality is tested first, so 3 to 3 gives "3位". A rank_to of 0 is open-ended: 11 to
			// 0 gives "11位～". Otherwise 4 to 10 gives "4位～10位".
			if (_rankingRankRewardBox.rank_from == _rankingRankRewardBox.rank_to) {
				mLabel_item.text = _rankingRankRewardBox.rank_from + "位";
			} else if (_rankingRankRewardBox.rank_to == 0) {
				mLabel_item.text = _rankingRankRewardBox.rank_from + "位～";
			} else {
				mLabel_item.text = _rankingRankRewardBox.rank_from + "位～" + _rankingRankRewardBox.rank_to + "位";
			}

			if (micon_bg_all == null) {
				Debug.LogError("icon_bg_all is NotFound -------------------");
				return;
			}
			
			// Resets all five slots: containers on, preset icons 0 to 3 off, placeholder 5 on and
			// other buttons off, so a slot left without a reward shows only the placeholder. Index
			// 4 of each set is not changed here.
			NGUITools.SetActive(micon_bg_all.gameObject, true );
			NGUITools.SetActive(micon_all_01.gameObject, true );
			NGUITools.SetActive(micon_all_02.gameObject, true );
			NGUITools.SetActive(micon_all_03.gameObject, true );
			NGUITools.SetActive(micon_all_04.gameObject, true );
			NGUITools.SetActive(micon_all_05.gameObject, true );

			for(int i=0;i<4;i++){
				NGUITools.SetActive(Icon_set_01[i].gameObject, false );
				NGUITools.SetActive(Icon_set_02[i].gameObject, false );
				NGUITools.SetActive(Icon_set_03[i].gameObject, false );
				NGUITools.SetActive(Icon_set_04[i].gameObject, false );
				NGUITools.SetActive(Icon_set_05[i].gameObject, false );
			}
			NGUITools.SetActive(Icon_set_01[5].gameObject, true );
			NGUITools.SetActive(Icon_set_02[5].gameObject, true );
			NGUITools.SetActive(Icon_set_03[5].gameObject, true );
			NGUITools.SetActive(Icon_set_04[5].gameObject, true );
			NGUITools.SetActive(Icon_set_05[5].gameObject, true );

			micon_item_other_01.gameObject.SetActive(false);
			micon_item_other_02.gameObject.SetActive(false);
			micon_item_other_03.gameObject.SetActive(false);
			micon_item_other_04.gameObject.SetActive(false);
			micon_item_other_05.gameObject.SetActive(false);

			// Rewards fill slots 1 to 5 in list order through idx; a sixth or later reward falls
			// to the default case and overwrites slot 1.
			foreach(RankingRankRewardBoxItem item in _rankingRankRewardBox.reward_item_list)
			{
				// Copy of the chosen slot's six sprite references, so the code below handles any
				// slot the same way.
				UISprite[] Icon_set_buf = new UISprite[6];
				Transform icon_item;
				Transform icon_item_other;
				Transform icon_all;
				UILabel label_name;
				UILabel label_name_num;

				switch(idx){
				case 0:
				default:
					icon_item = micon_item_01;
					icon_item_other = micon_item_other_01;
					icon_all = micon_all_01;
					for(int j=0;j<6;j++){
						Icon_set_buf[j] = Icon_set_01[j];
					}
					label_name = mLabel_name_01;
					label_name_num = mLabel_name_num_01;
					break;
				case 1:
					icon_item = micon_item_02;
					icon_item_other = micon_item_other_02;
					icon_all = micon_all_02;
					for(int j=0;j<6;j++){
						Icon_set_buf[j] = Icon_set_02[j];
					}
					label_name = mLabel_name_02;
					label_name_num = mLabel_name_num_02;
					break;
				case 2:
					icon_item = micon_item_03;
					icon_item_other = micon_item_other_03;
					icon_all = micon_all_03;
					for(int j=0;j<6;j++){
						Icon_set_buf[j] = Icon_set_03[j];
					}
					label_name = mLabel_name_03;
					label_name_num = mLabel_name_num_03;
					break;
				case 3:
					icon_item = micon_item_04;
					icon_item_other = micon_item_other_04;
					icon_all = micon_all_04;
					for(int j=0;j<6;j++){
						Icon_set_buf[j] = Icon_set_04[j];
					}
					label_name = mLabel_name_04;
					label_name_num = mLabel_name_num_04;
					break;
				case 4:
					icon_item = micon_item_05;
					icon_item_other = micon_item_other_05;
					icon_all = micon_all_05;
					for(int j=0;j<6;j++){
						Icon_set_buf[j] = Icon_set_05[j];
					}
					label_name = mLabel_name_05;
					label_name_num = mLabel_name_num_05;
					break;
				}
				idx++;
				
				// A return here ends the whole method, so later rewards are not placed.
				if (icon_all == null) {
					Debug.LogError("icon_all is NotFound -------------------");
					return;
				}
				
				NGUITools.SetActive(icon_all.gameObject, true );

				// Hides the placeholder, since this slot now holds a reward.
				NGUITools.SetActive(Icon_set_buf[5].gameObject, false );
				
				// Categories 1 and 2 share the gem icon, 3 uses coin, 5 friend and 8 trade; any
				// other category, including 4 and 7, shows the other button with a character
				// sprite.
				switch(item.reward_category){
				case 1: //ジェム  
				case 2: //PREMIUM(継続日数リセット) 
					NGUITools.SetActive(Icon_set_buf[0].gameObject, true );
					icon_item_other.gameObject.SetActive(false);
					break;
				case 3: //クレジット 
					NGUITools.SetActive(Icon_set_buf[1].gameObject, true );
					icon_item_other.gameObject.SetActive(false);
					break;
				case 5: //フレンドポイント 
					NGUITools.SetActive(Icon_set_buf[2].gameObject, true );
					icon_item_other.gameObject.SetActive(false);
					break;
				case 8: //ころスティック 
					NGUITools.SetActive(Icon_set_buf[3].gameObject, true );
					icon_item_other.gameObject.SetActive(false);
					break;
				default:
						//その他
						icon_item_other.gameObject.SetActive(true);
						// Switching the button off and then on leaves it enabled, which is the
						// state before the branches below may disable it.
						icon_item_other.GetComponent<UIButton>().enabled = false;
						icon_item_other.GetComponent<UIButton>().enabled = true;

						{					
							GameObject _micon_item = icon_item.gameObject;
							_micon_item.SetActive(true);
							UIAtlas iconAtlas = null;
							
							// Category 7 draws the sprite 2000 above the id: reward_id 15 gives
							// the atlas for 2015 and the sprite "chara_2015".
							if(item.reward_category == 7) //キャラ完成素材
							{
								iconAtlas = IconResManager.Instance.GetChrAtlas(item.reward_id + 2000);
								_micon_item.GetComponent<UISprite>().atlas = iconAtlas;
								_micon_item.GetComponent<UISprite>().spriteName = "chara_" + (item.reward_id + 2000).ToString("D4");
								
								// With the collider off and the button left disabled, this icon
								// takes no taps.
								icon_item_other.GetComponent<BoxCollider>().enabled = false;
								icon_item_other.GetComponent<UIButton>().enabled = true;
								icon_item_other.GetComponent<UIButton>().enabled = false;
							}
							else
							{
								iconAtlas = IconResManager.Instance.GetChrAtlas(item.reward_id);
								_micon_item.GetComponent<UISprite>().atlas = iconAtlas;
								// D4 pads the id to four digits: reward_id 7 gives "chara_0007".
								String file_name = "chara_" + item.reward_id.ToString("D4");
								_micon_item.GetComponent<UISprite>().spriteName = file_name;

								// Also set as the button's normal sprite, so its idle look matches
								// the icon.
								icon_item_other.GetComponent<UIButton>().normalSprite = file_name;
								//キャラクターはカード選択ボタンにする
								if(item.reward_id<2000) {
									UIButton _bt = icon_item_other.GetComponent<UIButton>();
									if (_bt != null) {
										// An existing controller is reused, so filling the same
										// row again adds no second controller.
										UICardControllRanking _ucc = _bt.gameObject.GetComponent<UICardControllRanking>();
										if (_ucc == null) {
											_ucc = _bt.gameObject.AddComponent<UICardControllRanking>();
										}
										MstMonster mst                      =  MonsterManager.getMonster(item.reward_id.ToString());
										// Only the master record is set; trn and lib stay null,
										// with no owned-unit or library data attached.
										_ucc.monsterJoin = new MonsterJoin()
										{
											mst = mst,
											trn = null,
											lib = null
										};
										// Taps and long presses are routed by method name to
										// OnCardClick and OnCardLongPress on this object.
										_ucc.SetButtonMethod(this.gameObject, "OnCardClick", "OnCardLongPress");
									}
								} else {
									icon_item_other.GetComponent<BoxCollider>().enabled = false;
									icon_item_other.GetComponent<UIButton>().enabled = true;
									icon_item_other.GetComponent<UIButton>().enabled = false;
								}
							}
						}
					break;
				}
				
				if (icon_all == null) {
					Debug.LogError("icon_all is NotFound -------------------");
					return;
				}
				
				NGUITools.SetActive(icon_all.gameObject, true );
				// Name text: fixed words for categories 1, 2, 3, 4, 5 and 8, a material name for
				// 7, and the monster master name for anything else.
				switch(item.reward_category){
				case 1:	//ジェム  
				case 2://PREMIUM(継続日数リセット) 
					label_name.text = "ジェム";
					break;
				case 3:	//クレジット 
					label_name.text = "クレジット";
					break;
				case 4:	//アイテム 
					label_name.text = "アイテム";
					break;
				case 5:	//フレンドポイント 
					label_name.text = "フレンドポイント";
					break;
				case 7:	//キャラ完成素材 
					// Finds the limit-break material entries whose materialId equals reward_id.
					// First throws if none match. The matching entry's img is the key to the
					// monster record that supplies the displayed name.
					var infos = System.Linq.Enumerable.Where(ISettingGetter<JsonData_GetLimitbreakMaterialInfo, LimitbreakMaterialInfo>.GetAll(), c => c.Value.materialId == item.reward_id);
					var pairOfKeyValue = System.Linq.Enumerable.First(infos);
					MstMonster limitMstEvoMaterial = ISettingGetter<LitJson.JsonData, MstMonster>.table(pairOfKeyValue.Value.img);
					ItemListData itemListData;
					itemListData.mj                                 = new MonsterJoin();
					itemListData.mj.mst = limitMstEvoMaterial;
					label_name.text = itemListData.mj.mst.name;
					break;
				case 8:	//ころスティック 
					label_name.text = "ころスティック";
					break;
				default:
					// getMonster gets the id as text, and the record's name becomes the label.
					MstMonster mst = MonsterManager.getMonster(item.reward_id.ToString());
					label_name.text = mst.name;
					break;
				}

				if (label_name_num == null) {
					Debug.LogError("Label_item_num is NotFound -------------------");
					return;
				}

				// Count suffix for a count of 300: categories 1 and 2 give "300個"; 3, 4, 5 and 7
				// give "×300"; 8 gives "300本"; any other category gives "300枚".
				switch(item.reward_category){
				case 1:			//ジェム  
				case 2://PREMIUM(継続日数リセット) 
					label_name_num.text = item.reward_count + "個";
					break;
				case 3:	//クレジット 
				case 4:	//アイテム 
				case 5:	//フレンドポイント 
				case 7://キャラ完成素材 
					label_name_num.text = "×" + item.reward_count;
					break;
				case 8:	//ころスティック 
					label_name_num.text = item.reward_count + "本";
					break;
				default:
					label_name_num.text = item.reward_count + "枚";
					break;
				}	
				
			}
		}
	}
	
	/// <summary>
	/// Fills the single score reward row; get_flg true marks the reward as obtained.
	/// </summary>
	public void SetRankingScoreRewardItem(RankingScoreReward rankingScoreReward,bool get_flg = false)
	{
		_rankingScoreReward = rankingScoreReward;

		// A null reward leaves the row as it was.
		if (_rankingScoreReward != null) 
		{			
			// Same category-to-icon mapping as the rank slots, but with one Icon_set. Icons are
			// only switched on here, so a row refilled with a different category keeps the earlier
			// icon active.
			switch(_rankingScoreReward.reward_category){
			case 1:	//ジェム  
			case 2://PREMIUM(継続日数リセット) 
				NGUITools.SetActive(Icon_set[0].gameObject, true );
				break;
			case 3:	//クレジット 
				NGUITools.SetActive(Icon_set[1].gameObject, true );
				break;
			case 5:	//フレンドポイント 
				NGUITools.SetActive(Icon_set[2].gameObject, true );
				break;
			case 8:	//ころスティック
				NGUITools.SetActive(Icon_set[3].gameObject, true );
				break;
			default:
				// The other icon and micon_item show the character sprite; category 7 adds 2000 to
				// the id, as the rank path does.
				NGUITools.SetActive(Icon_set[4].gameObject, true );
				{					
					GameObject _micon_item = micon_item.gameObject;
					UIAtlas iconAtlas;
					if(_rankingScoreReward.reward_category == 7) //キャラ完成素材
					{
						iconAtlas = IconResManager.Instance.GetChrAtlas(_rankingScoreReward.reward_id + 2000);
						_micon_item.GetComponent<UISprite>().atlas = iconAtlas;
						_micon_item.GetComponent<UISprite>().spriteName = "chara_" + (_rankingScoreReward.reward_id + 2000).ToString("D4");

						Icon_set[4].GetComponent<BoxCollider>().enabled = false;
						Icon_set[4].GetComponent<UIButton>().enabled = true;
						Icon_set[4].GetComponent<UIButton>().enabled = false;
					}
					else
					{
						iconAtlas = IconResManager.Instance.GetChrAtlas(_rankingScoreReward.reward_id);
						_micon_item.GetComponent<UISprite>().atlas = iconAtlas;
						_micon_item.GetComponent<UISprite>().spriteName = "chara_" + _rankingScoreReward.reward_id.ToString("D4");
						
						//キャラクターはカード選択ボタンにする
						if(_rankingScoreReward.reward_id<2000) {
							UIButton _bt = Icon_set[4].gameObject.GetComponent<UIButton>();
							if (_bt != null) {
								UICardControllRanking _ucc = _bt.gameObject.GetComponent<UICardControllRanking>();
								if (_ucc == null) {
									_ucc = _bt.gameObject.AddComponent<UICardControllRanking>();
								}
								MstMonster mst                      =  MonsterManager.getMonster(_rankingScoreReward.reward_id.ToString());
								_ucc.monsterJoin = new MonsterJoin()
								{
									mst = mst,
									trn = null,
									lib = null
								};
								_ucc.SetButtonMethod(this.gameObject, "OnCardClick", "OnCardLongPress");
							}
						} else {
							Icon_set[4].GetComponent<BoxCollider>().enabled = false;
							Icon_set[4].GetComponent<UIButton>().enabled = true;
							Icon_set[4].GetComponent<UIButton>().enabled = false;
						}
					}
				}
				break;
			}
			
			
			if (micon_all == null) {
				Debug.LogError("icon_all is NotFound -------------------");
				return;
			}

			NGUITools.SetActive(micon_all.gameObject, true );
			switch(_rankingScoreReward.reward_category){
			case 1:	//ジェム  
			case 2://PREMIUM(継続日数リセット) 
				mLabel_item.text = "ジェム";
				break;
			case 3:	//クレジット 
				mLabel_item.text = "クレジット";
				break;
			case 4:	//アイテム 
				mLabel_item.text = "アイテム";
				break;
			case 5:	//フレンドポイント 
				mLabel_item.text = "フレンドポイント";
				break;
			case 7://キャラ完成素材 
				// Same material name lookup as the rank path; First throws when no entry matches
				// reward_id.
				var infos = System.Linq.Enumerable.Where(ISettingGetter<JsonData_GetLimitbreakMaterialInfo, LimitbreakMaterialInfo>.GetAll(), c => c.Value.materialId == _rankingScoreReward.reward_id);
				var pairOfKeyValue = System.Linq.Enumerable.First(infos);
				MstMonster limitMstEvoMaterial = ISettingGetter<LitJson.JsonData, MstMonster>.table(pairOfKeyValue.Value.img);
				ItemListData itemListData;
				itemListData.mj                                 = new MonsterJoin();
				itemListData.mj.mst = limitMstEvoMaterial;
				mLabel_item.text = itemListData.mj.mst.name;
				break;
			case 8:	//ころスティック 
				mLabel_item.text = "ころスティック";
				break;
			default:
				MstMonster mst = MonsterManager.getMonster(_rankingScoreReward.reward_id.ToString());
				mLabel_item.text = mst.name;
				break;
			}

			if (mLabel_item_num == null) {
				Debug.LogError("Label_item_num is NotFound -------------------");
				return;
			}

			switch(_rankingScoreReward.reward_category){
			case 1:			//ジェム  
			case 2://PREMIUM(継続日数リセット) 
				mLabel_item_num.text = _rankingScoreReward.reward_count + "個";
				break;
			case 3:	//クレジット 
			case 4:	//アイテム 
			case 5:	//フレンドポイント 
			case 7://キャラ完成素材 
				mLabel_item_num.text = "×" + _rankingScoreReward.reward_count;
				break;
			case 8:	//ころスティック 
				mLabel_item_num.text = _rankingScoreReward.reward_count + "本";
				break;
			default:
				mLabel_item_num.text = _rankingScoreReward.reward_count + "枚";
				break;
			}	
			
			if (mLabel_score_num == null) {
				Debug.LogError("Label_score_num is NotFound -------------------");
				return;
			}
			
			// The threshold total score is shown as a plain number.
			mLabel_score_num.text = _rankingScoreReward.reward_total_score.ToString();
			// Both markers follow get_flg together.
			if(get_flg){
				NGUITools.SetActive(micon_get_not.gameObject, true );
				NGUITools.SetActive(micon_clear.gameObject, true );
			}
			else{
				NGUITools.SetActive(micon_get_not.gameObject, false );
				NGUITools.SetActive(micon_clear.gameObject, false );
			}
		}
	}
	// スコア報酬と称号報酬の対象外表記
	public void SetRankingScoreRewardItemAvailable(bool get_flg = false)
	{
		// The note label needs the Label_not child; without it only an error is logged.
		if (mLabel_not == null) {
			Debug.LogError("Label_not is NotFound -------------------");
			return;
		}
		// True selects the total-score message key and false the high-score one; both are read
		// through the lobby instance's transform.
		if(get_flg){
			mLabel_not.text = Messages.get(LocationEntityBase<Lobby>.getInstance().transform,"Ranking.Event_Total_Score_Available_Order");
		}
		else{
			mLabel_not.text = Messages.get(LocationEntityBase<Lobby>.getInstance().transform,"Ranking.Event_High_Score_Available_Order");
		}
	}

	// 初期化
	protected override void awakeControll()
	{
		// Paths are looked up once here, and both fill methods depend on this having run.
		mInstance = this;

		Transform trans;
		// Children of the score layout are looked up first.
		trans = transform.Find("score/Label_item");
		if (trans) {
			mLabel_item = trans.GetComponent<UILabel>();
		}
		trans = transform.Find("score/Label_item_num");
		if (trans) {
			mLabel_item_num = trans.GetComponent<UILabel>();
		}
		trans = transform.Find("score/Label_score_num");
		if (trans) {
			mLabel_score_num = trans.GetComponent<UILabel>();
		}
		micon_get_not	= transform.Find("score/icon_get_not");
		micon_clear	= transform.Find("score/icon_clear");
		micon_all	= transform.Find("score/icon_all");
		micon_item	= transform.Find("score/icon_all/icon_other/icon_item");
		if (micon_all) {
			Icon_set = new UISprite[5] { 
				getWidget<UISprite>("icon_jem"),
				getWidget<UISprite>("icon_coin"),
				getWidget<UISprite>("icon_friend"),
				getWidget<UISprite>("icon_trade"),
				getWidget<UISprite>("icon_other")
			};
		}

		// When the high layout has its own Label_item, it replaces the score one found above.
		trans = transform.Find("high/Label_item");
		if (trans) {
			mLabel_item = trans.GetComponent<UILabel>();
		}
		trans = transform.Find("high/Label_name_all/Label_name_01");
		if (trans) {
			mLabel_name_01 = trans.GetComponent<UILabel>();
		}
		trans = transform.Find("high/Label_name_all/Label_name_02");
		if (trans) {
			mLabel_name_02 = trans.GetComponent<UILabel>();
		}
		trans = transform.Find("high/Label_name_all/Label_name_03");
		if (trans) {
			mLabel_name_03 = trans.GetComponent<UILabel>();
		}
		trans = transform.Find("high/Label_name_all/Label_name_04");
		if (trans) {
			mLabel_name_04 = trans.GetComponent<UILabel>();
		}
		trans = transform.Find("high/Label_name_all/Label_name_05");
		if (trans) {
			mLabel_name_05 = trans.GetComponent<UILabel>();
		}
		trans = transform.Find("high/Label_name_num_all/Label_name_num_01");
		if (trans) {
			mLabel_name_num_01 = trans.GetComponent<UILabel>();
		}
		trans = transform.Find("high/Label_name_num_all/Label_name_num_02");
		if (trans) {
			mLabel_name_num_02 = trans.GetComponent<UILabel>();
		}
		trans = transform.Find("high/Label_name_num_all/Label_name_num_03");
		if (trans) {
			mLabel_name_num_03 = trans.GetComponent<UILabel>();
		}
		trans = transform.Find("high/Label_name_num_all/Label_name_num_04");
		if (trans) {
			mLabel_name_num_04 = trans.GetComponent<UILabel>();
		}
		trans = transform.Find("high/Label_name_num_all/Label_name_num_05");
		if (trans) {
			mLabel_name_num_05 = trans.GetComponent<UILabel>();
		}
		micon_bg_all		= transform.Find("high/icon_bg_all");
		mLabel_name_all		= transform.Find("high/Label_name_all");
		mLabel_name_num_all	= transform.Find("high/Label_name_num_all");
		// Slot children are looked up only when the high icon background exists; otherwise the
		// slot fields stay null.
		if (micon_bg_all) {
			micon_all_01	= transform.Find("high/icon_bg_all/icon_01/icon_all");
			micon_all_02	= transform.Find("high/icon_bg_all/icon_02/icon_all");
			micon_all_03	= transform.Find("high/icon_bg_all/icon_03/icon_all");
			micon_all_04	= transform.Find("high/icon_bg_all/icon_04/icon_all");
			micon_all_05	= transform.Find("high/icon_bg_all/icon_05/icon_all");
			micon_item_01	= transform.Find("high/icon_bg_all/icon_01/icon_all/icon_other_01/icon_item_01");
			micon_item_02	= transform.Find("high/icon_bg_all/icon_02/icon_all/icon_other_02/icon_item_02");
			micon_item_03	= transform.Find("high/icon_bg_all/icon_03/icon_all/icon_other_03/icon_item_03");
			micon_item_04	= transform.Find("high/icon_bg_all/icon_04/icon_all/icon_other_04/icon_item_04");
			micon_item_05	= transform.Find("high/icon_bg_all/icon_05/icon_all/icon_other_05/icon_item_05");
			micon_item_other_01	= transform.Find("high/icon_bg_all/icon_01/icon_all/icon_other_01");
			micon_item_other_02	= transform.Find("high/icon_bg_all/icon_02/icon_all/icon_other_02");
			micon_item_other_03	= transform.Find("high/icon_bg_all/icon_03/icon_all/icon_other_03");
			micon_item_other_04	= transform.Find("high/icon_bg_all/icon_04/icon_all/icon_other_04");
			micon_item_other_05	= transform.Find("high/icon_bg_all/icon_05/icon_all/icon_other_05");

			// Every path listed must exist, because Find returns null for a missing child and
			// calling GetComponent on that null throws. The index order here is the one the
			// category switch in SetRankingRankRewardItem relies on.
			Icon_set_01 = new UISprite[6] 
			{ 
				transform.Find("high/icon_bg_all/icon_01/icon_all/icon_jem").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_01/icon_all/icon_coin").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_01/icon_all/icon_friend").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_01/icon_all/icon_trade").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_01/icon_all/icon_other_01").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_01/icon_all/icon_not").GetComponent<UISprite>()
			};
			Icon_set_02 = new UISprite[6] 
			{ 
				transform.Find("high/icon_bg_all/icon_02/icon_all/icon_jem").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_02/icon_all/icon_coin").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_02/icon_all/icon_friend").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_02/icon_all/icon_trade").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_02/icon_all/icon_other_02").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_02/icon_all/icon_not").GetComponent<UISprite>()
			};
			Icon_set_03 = new UISprite[6] 
			{ 
				transform.Find("high/icon_bg_all/icon_03/icon_all/icon_jem").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_03/icon_all/icon_coin").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_03/icon_all/icon_friend").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_03/icon_all/icon_trade").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_03/icon_all/icon_other_03").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_03/icon_all/icon_not").GetComponent<UISprite>()
			};
			Icon_set_04 = new UISprite[6] 
			{ 
				transform.Find("high/icon_bg_all/icon_04/icon_all/icon_jem").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_04/icon_all/icon_coin").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_04/icon_all/icon_friend").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_04/icon_all/icon_trade").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_04/icon_all/icon_other_04").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_04/icon_all/icon_not").GetComponent<UISprite>()
			};
			Icon_set_05 = new UISprite[6] 
			{ 
				transform.Find("high/icon_bg_all/icon_05/icon_all/icon_jem").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_05/icon_all/icon_coin").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_05/icon_all/icon_friend").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_05/icon_all/icon_trade").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_05/icon_all/icon_other_05").GetComponent<UISprite>(),
				transform.Find("high/icon_bg_all/icon_05/icon_all/icon_not").GetComponent<UISprite>()
			};
		}
		// Note label used by SetRankingScoreRewardItemAvailable.
		trans = transform.Find("Label_not");
		if (trans) {
			mLabel_not = trans.GetComponent<UILabel>();
		}
	}

	// 開始
	protected override void startControll()
	{

	}

	// 更新
	protected override void updateControll()
	{

	}

	/// <summary>
	/// Holds a unit join and a count; the fill methods set only mj, which carries the material's
	/// master record.
	/// </summary>
	private struct ItemListData
	{
		public MonsterJoin                mj;
		public int                        num;
	}
	
	/// <summary>
	/// Returns false when mj or its trn is null; otherwise compares the owned unit's inventory id
	/// with the given one.
	/// </summary>
	bool CheckUserInventoryId(MonsterJoin mj, int user_inventory_id)
	{
		if (mj == null || mj.trn == null) {
			return false;
		}
		
		return (mj.trn.userInventoryId == user_inventory_id);
	}

	/// <summary>
	/// デストロイ
	/// </summary>
	protected override void destroyControll()
	{

	}
	
	/// <summary>
	/// カードクリック
	/// </summary>
	/// <param name="ucc">UIキャラクターカードコントローラー</param>
	protected void OnCardClick(UICardControllRanking ucc)
	{
	}
	
	/// <summary>
	/// カード長押し
	/// </summary>
	/// <param name="ucc">UIキャラクターカードコントローラー</param>
	protected void OnCardLongPress(UICardControllRanking ucc)
	{
        // Without a library instance, the long press does nothing.
        if (RankingRewardLibrary.GetInstance() == null)
        {
            return;
        }

		LLState_Lobby_RankingReward cpr = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_RankingReward>();

        // Controllers set up by the fill methods carry a monsterJoin holding the reward's master
        // record; for those, a long press plays the accept sound and opens that unit's detail.
        if (ucc.monsterJoin != null)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept",null);
			RankingRewardLibrary.GetInstance().SelectUnitDetail(ucc.monsterJoin);
        }
	}
} // end of class RankingRewardItem

// end of file
