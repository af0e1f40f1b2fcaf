/*
 * Drives the panel that shows one selected monster before a limit break: its stats, the level cap
 * before and after the break, the required material items with held counts, the coin price and up
 * to three attention lines. awakeControll finds the widgets and builds the material slots, so it
 * must run before SetUnitData. SetUnitData fills everything from a MonsterJoin and an
 * EvolutionConfirmationData, and enables the start button only when every condition passes. The
 * start button opens a yes/no dialog whose yes branch sends the base inventory id and the material
 * ids to MonsterEvolution.ReqEvolveInventory. Back and card taps go by SendMessage to the target
 * set in SetBackButtonMethod.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;


//進化実行パネル（ベース側のみ）
public class MonsterEvolutionExecution : UIControllBase
{

	/** 戻るボタン */
	UIButton btn_back;

	/** 進化実行ボタン */
	UIButton evolution_start_btn;

	/** キャラのステータス */
	public class CharaStatus
	{
		public UILabel HP_num;
		public UILabel attack_num;
		public UILabel level_number;
		public UILabel level_next_number;
		public UILabel Label_name;

		/// <summary>
		/// On the base block this card holds the MonsterJoin that UpdateUnitData reads back, so it
		/// doubles as the record of the current selection.
		/// </summary>
		public UICardControll UI_parts_card;
	}

	struct IdList
	{
		public string mst_id;
		public int inventory_id;
	}

	CharaStatus chara_status_base;
	CharaStatus chara_status_evolution;


	/** コインの数 */
	UILabel coin_num;

	/// <summary>
	/// Holds the labels named attention_blank_1 to attention_blank_3 that awakeControll found, so
	/// the count can be below three.
	/// </summary>
	List<UILabel> attention;

	/** 素材カード&素材アイテム */
	struct MaterialCard
	{
		public MonsterEvolutionMaterialCard card;
		public Transform item;
	}
	/// <summary>
	/// One entry per material slot, in slot order; slot i displays material i of the current data.
	/// </summary>
	List<MaterialCard> marerialCards;

	/** ベースキャラのユーザーインベントリーID */
	int base_user_inventory_id = 0;

	/** 素材キャラのユーザーインベントリーID */
	List<string> material_inventory_ids = new List<string>();
	List<int> MaterialInventoryIdList = new List<int>();

	List<MonsterJoin> havingMaterials;

	//リボーンのスプライトフラグ（TextureSwichにて切り替え）
	public enum rebirth_sprite
	{
		icon_rebirth_on,
		icon_rebirth_off
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	/// <summary>
	/// OnBackButton and both OnCardClick overloads invoke this method name on the target with
	/// SendMessage, and do nothing while either is unset.
	/// </summary>
	GameObject backbuttonTarget = null;
	string backbuttonMethod = null;
	public void SetBackButtonMethod(GameObject target, string clickmethod)
	{
		backbuttonTarget = target;
		backbuttonMethod = clickmethod;
	}

	MonsterEvolution evolutionRoot;
	MonsterEvolutionList evolutionList;
	public void SetReceiver(MonsterEvolution root, MonsterEvolutionList list)
	{
		evolutionRoot = root;
		evolutionList = list;

	}

	/// <summary>
	/// Fills both status blocks, the material slots and the price, and recomputes the start button
	/// and the attention texts. mj.trn must be non-null because its fields are read first.
	/// </summary>
	public void SetUnitData(MonsterJoin mj, EvolutionConfirmationData data)
	{
		UserProfile user_profile = ParameterUserProfile.OwnerProfile;
		base_user_inventory_id = mj.trn.userInventoryId;
		chara_status_base.HP_num.text = mj.trn.hitPoint.ToString();
		chara_status_base.attack_num.text = mj.trn.attack.ToString();
		chara_status_base.level_number.text = mj.trn.exp.ToString();
		chara_status_base.Label_name.text = mj.mst.name;

		chara_status_base.UI_parts_card.monsterJoin = mj;
		chara_status_base.UI_parts_card.LabelParam = UICardControll.LabelParamEnum.Level;

		if (evolution_start_btn != null)
		{
			// Four gates: level at the cap for the current limit break count; owner money at least
			// the price (money_lack is true when affordable); every material held in enough
			// quantity (token_lack is true in that case); a limit break still left.
			bool lv_max = mj.trn.level >= UtilityGame.CalcMaxLv(mj.mst.index, mj.trn.limitbreakCount);
			bool money_lack = user_profile.money >= data.use_price;
			bool token_lack = true;
			// Stops at the first material with no held entry or too few; for example, needing 5
			// while holding 3 sets token_lack to false.
			foreach (var mat in data.material)
			{
				System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, LimitbreakMaterialUserData>> item;
				item = ISettingGetter<JsonData_GetLimitbreakMaterialUserData, LimitbreakMaterialUserData>.GetAll().Where(c => c.Value.limitbreakMaterialId == mat.materialId);
				if (item.Count() <= 0)
				{
					token_lack = false;
					break;
				}
				var it = item.First();
				if (it.Value.num < mat.num)
				{
					token_lack = false;
					break;
				}
			}
			bool limitbreakable = mj.trn.limitbreakCount < mj.trn.maxLimitbreakCount;
			SetButtonEnagle(evolution_start_btn.gameObject, lv_max && money_lack && token_lack && limitbreakable);
			// Labels are cleared first because the branches below append with +=.
			foreach (var att in attention)
			{
				att.text = string.Empty;
			}
			if (attention.Count > 0)
			{
				if (lv_max && money_lack && token_lack && limitbreakable)
				{
					attention.ElementAt(0).text = Messages.get(transform, "MonsterEvolution.AttentionOK");
				}
				else if (!limitbreakable)
				{
					// When no limit break remains, only this message is shown, even if other gates
					// also fail.
					attention.ElementAt(0).text += Messages.get(transform, "MonsterEvolution.AttentionLimitBreak");
				}
				else
				{
					// Each failing gate takes the next free label in the order level, material,
					// money. Level below cap and money short, with materials fine, puts the level
					// text on label 0 and the money text on label 1, and leaves label 2 empty.
					// Messages beyond the available labels are dropped.
					int idx = 0;
					if (!lv_max && attention.Count > idx)
					{
						attention.ElementAt(idx).text += Messages.get(transform, "MonsterEvolution.AttentionLevel");
						++idx;
					}
					if (!token_lack && attention.Count > idx)
					{
						attention.ElementAt(idx).text += Messages.get(transform, "MonsterEvolution.AttentionMaterial");
						++idx;
					}
					if (!money_lack && attention.Count > idx)
					{
						attention.ElementAt(idx).text += Messages.get(transform, "MonsterEvolution.AttentionMoney");
					}
				}
			}
		}

		// The result block shows the level cap at the current limit break count, and the next line
		// shows the cap one break later.
		chara_status_evolution.level_number.text = UtilityGame.CalcMaxLv(mj.mst.index, mj.trn != null ? mj.trn.limitbreakCount : 0).ToString();
		chara_status_evolution.level_next_number.text = UtilityGame.CalcMaxLv(mj.mst.index, mj.trn != null ? mj.trn.limitbreakCount + 1 : 0).ToString();

		int count = 0;
		// count always equals i, so with two materials slots 0 and 1 are shown and every later
		// slot is hidden.
		for (int i = 0; i < marerialCards.Count; ++i)
		{
			Transform item = marerialCards[i].item;
			MonsterEvolutionMaterialCard monev_card = marerialCards[i].card;
			if (count < data.material.Count)
			{
				NGUITools.SetActive(item.gameObject, true);
				NGUITools.SetActive(monev_card.gameObject, true);
				// The card shows how many of this material the user holds and is enabled only when
				// that covers the required num. item_num shows the required num.
				var mate = ISettingGetter<JsonData_GetLimitbreakMaterialUserData, LimitbreakMaterialUserData>.GetAll().Where(c => c.Value.limitbreakMaterialId == data.material[count].materialId);
				if (mate.Count() > 0)
				{
					EvolutionConfirmationData.MaterialItem materialItem = data.material[count];
					MstMonster unitdata = ISettingGetter<LitJson.JsonData, MstMonster>.table(materialItem.mstId);
					monev_card.SetViewMode(UICardControll.ViewMode.Normal);
					// The card gets a MonsterJoin with only mst set, looked up by the material's
					// mstId, so it carries no trn data.
					monev_card.monsterJoin = new MonsterJoin { mst = unitdata };
					monev_card.Num = mate.First().Value.num;
					if (mate.First().Value.num >= data.material[count].num)
						monev_card.SetButtonEnable(true);
					else
						monev_card.SetButtonEnable(false);
				}
				else
				{
					// With no held entry the card shows zero and is disabled.
					monev_card.Num = 0;
					monev_card.SetButtonEnable(false);
				}

				monev_card.LabelParam = UICardControll.LabelParamEnum.Item;


				UILabel item_num = item.Find("item_num").GetComponent<UILabel>();
				EvolutionConfirmationData.MaterialItem mts = data.material[count];
				item_num.text = mts.num.ToString();

			}
			else
			{
				NGUITools.SetActive(item.gameObject, false);
				NGUITools.SetActive(monev_card.gameObject, false);
			}

			++count;
		}

		// Rebuilt on every call so the ids sent by OnEvolutionStart match the displayed materials
		// in the same order.
		material_inventory_ids.Clear();			// 初期化
		foreach (EvolutionConfirmationData.MaterialItem mat in data.material)
		{
			material_inventory_ids.Add(mat.mstId);
		}
		coin_num.text = data.use_price.ToString();

	}

	/// <summary>
	/// Re-reads the data for the base card's mstId from the list and redraws. It returns quietly
	/// while no base monster or list is set, or while the data or atlas is missing. The list calls
	/// it after refreshing its cards.
	/// </summary>
	public void UpdateUnitData()
	{
		if (chara_status_base == null ||
			chara_status_base.UI_parts_card == null ||
			chara_status_base.UI_parts_card.monsterJoin == null ||
			chara_status_base.UI_parts_card.monsterJoin.trn == null)
			return;
		if (evolutionList == null)
			return;
		MonsterJoin mj = chara_status_base.UI_parts_card.monsterJoin;
		EvolutionConfirmationData data = evolutionList.GetEvolutionConfirmationData(mj.trn.mstId);
		UIAtlas atlas = chara_status_base.UI_parts_card.Atlas;
		Debug.Log("mj={0},data={1},atlas={2}", mj, data, atlas);
		if (mj != null && data != null && atlas != null)
			SetUnitData(mj, data);
	}
	/// <summary>
	/// Clearing the MonsterJoin makes UpdateUnitData return early until SetUnitData runs again.
	/// </summary>
	public void ResetUnitData()
	{
		chara_status_base.UI_parts_card.monsterJoin = null;
	}

	void OnBackButton()
	{
		if (backbuttonTarget && !string.IsNullOrEmpty(backbuttonMethod))
		{
			//進化キャンセルを鳴らさせる
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
			backbuttonTarget.SendMessage(backbuttonMethod);
		}
	}

	/// <summary>
	/// The message is split on commas and must yield at least four parts. Parts 0 and 1 go to the
	/// dialog, part 2 labels yes and part 3 labels no; fewer parts throw when indexed.
	/// </summary>
	void OnEvolutionStartButton()
	{

		string[] texts = null;
		texts = Messages.get(transform, "MonsterEvolution.ConfirmationDialog", chara_status_base.Label_name.text).Split(',');

		//進化実行ボタンを押した音を鳴らさせる
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

		if (texts != null)
		{
			Dictionary<DialogController.selector, DialogController.Customize> custom_list = new Dictionary<DialogController.selector, DialogController.Customize>();


			custom_list.Add(DialogController.selector.yes,
				new DialogController.Customize()
				{
					text = texts[2],
					action = () =>
					{
						System.Action RequestEvolutionStart = () =>
						{
							OnEvolutionStart();
							DialogController.setActive(false);
						};
						RequestEvolutionStart();
					}
				});
			custom_list.Add(DialogController.selector.no,
				new DialogController.Customize()
				{
					text = texts[3],
					action = () =>
					{
						DialogController.setActive(false);
					}
				});

			DialogController.setActive(new string[] { texts[0], texts[1] }, custom_list);
		}
	}

	/// <summary>
	/// Sends the inventory id stored by SetUnitData and the material ids collected there; does
	/// nothing until SetReceiver has supplied the root.
	/// </summary>
	void OnEvolutionStart()
	{
		if (evolutionRoot != null)
		{
			evolutionRoot.ReqEvolveInventory(base_user_inventory_id, material_inventory_ids.ToArray());
		}
	}


	/// <summary>
	/// The parameterless overload is the target of the base_change_btn trigger set in
	/// awakeControll; the other overload serves the base card. Both behave the same.
	/// </summary>
	void OnCardClick()
	{
		if (backbuttonTarget && !string.IsNullOrEmpty(backbuttonMethod))
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			backbuttonTarget.SendMessage(backbuttonMethod);
		}
	}

	void OnCardClick(UICardControll ucc)
	{
		if (backbuttonTarget && !string.IsNullOrEmpty(backbuttonMethod))
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			backbuttonTarget.SendMessage(backbuttonMethod);
		}
	}

	/// <summary>
	/// Opens the detail view for the long-pressed base card and raises
	/// EscKeyController.monsterdetail.
	/// </summary>
	void OnCardLongPress(UICardControll ucc)
	{
		if (evolutionRoot != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			evolutionRoot.SelectUnitDetail(ucc.monsterJoin);
			EscKeyController.monsterdetail = true;
		}
	}


	/// <summary>
	/// Taps on material cards are ignored; only a long press opens details.
	/// </summary>
	void OnMaterialCardClick(UICardControll ucc)
	{
	}

	void OnMaterialCardLongPress(UICardControll ucc)
	{
		if (evolutionRoot != null)
		{
			evolutionRoot.SelectUnitDetail(ucc.monsterJoin);
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		}
	}

	// キャラステータスをコンポーネントにセットする
	void GetCharaStatusComponent(ref CharaStatus charaStatus, GameObject gobj)
	{
		// On null input it returns without change, leaving the fields null.
		if (charaStatus == null)
			return;
		if (gobj == null)
			return;
		charaStatus.HP_num = this.findMonoBehaviour<UILabel>(gobj, "HP_number");
		charaStatus.attack_num = this.findMonoBehaviour<UILabel>(gobj, "attack_num");
		charaStatus.level_number = this.findMonoBehaviour<UILabel>(gobj, "level_number");
		charaStatus.level_next_number = this.findMonoBehaviour<UILabel>(gobj, "level_next_number");
		charaStatus.Label_name = this.findMonoBehaviour<UILabel>(gobj, "name");

		// The card object gets a new UICardControll whose taps and long presses call this panel's
		// OnCardClick and OnCardLongPress by name.
		UIButton uibutton_card = this.findMonoBehaviour<UIButton>(gobj, "UI_parts_card");
		if (uibutton_card != null)
		{
			charaStatus.UI_parts_card = uibutton_card.gameObject.AddComponent<UICardControll>();
			charaStatus.UI_parts_card.SetButtonMethod(this.gameObject, "OnCardClick", "OnCardLongPress");
		}
	}

	// キャラのカードタイプの比較
	bool CheckCardType(MonsterJoin mj, ChrDefine.eCardType type1, ChrDefine.eCardType type2)
	{
		if (mj.mst != null)
		{
			return (mj.mst.card_type == (int)type1 || mj.mst.card_type == (int)type2);
		}
		return false;
	}

	// リボーンアイコンのスプライト名を取得
	string GetRebirthSpriteName(bool flag)
	{
		if (flag)
		{
			return rebirth_sprite.icon_rebirth_on.ToString();
		}
		else
		{
			return rebirth_sprite.icon_rebirth_off.ToString();
		}
	}

	/// <summary>
	/// Re-applies the start button's current enabled state through SetButtonEnagle each time the
	/// panel becomes active.
	/// </summary>
	void OnEnable()
	{
		if (evolution_start_btn != null)
		{
			SetButtonEnagle(evolution_start_btn.gameObject, evolution_start_btn.isEnabled);
		}
	}


	#region implemented abstract members of UIControllBase


	/// <summary>
	/// Creates the status blocks, the slot list and the attention list that SetUnitData
	/// dereferences. The start button begins disabled.
	/// </summary>
	protected override void awakeControll()
	{
		btn_back = getWidgetContainer<UIButton>("btn_back");
		if (btn_back != null)
		{
			AddEventTrigger(btn_back.gameObject, this, "OnBackButton");
			btn_back.isEnabled = true;
		}

		evolution_start_btn = getWidgetContainer<UIButton>("evolution_start_btn");
		if (evolution_start_btn != null)
		{
			AddEventTrigger(evolution_start_btn.gameObject, this, "OnEvolutionStartButton");
			SetButtonEnagle(evolution_start_btn.gameObject, false);
		}

		//ベースキャラ
		chara_status_base = new CharaStatus();
		chara_status_evolution = new CharaStatus();
		marerialCards = new List<MaterialCard>();
		UISprite widget = getWidget<UISprite>("chara_status_base");
		GetCharaStatusComponent(ref chara_status_base, widget.gameObject);

		//進化結果
		widget = getWidget<UISprite>("chara_status_evolution");
		GetCharaStatusComponent(ref chara_status_evolution, widget.gameObject);

		//コインの数を取得
		coin_num = getWidget<UILabel>("coin_num");
		//素材キャラ
		for (int i = 0; i < Define._evolution_material_max; ++i)
		{
			MaterialCard card = new MaterialCard();
			// Slot names use a 1-based two-digit suffix: i = 0 gives UI_parts_card_01 and
			// chara_status_material/item_01.
			UIButton uibutton_card = getWidgetContainer<UIButton>(string.Format("UI_parts_card_{0:00}", i + 1));
			if (uibutton_card)
			{
				card.card = uibutton_card.gameObject.AddComponent<MonsterEvolutionMaterialCard>();
				card.card.SetButtonMethod(this.gameObject, "OnMaterialCardClick", "OnMaterialCardLongPress");
			}
			card.item = transform.FindChild(string.Format("chara_status_material/item_{0:00}", i + 1));
			marerialCards.Add(card);
		}

		//進化結果
		UISprite result = getWidget<UISprite>("base_change_btn");
		// Taps on base_change_btn reach the parameterless OnCardClick.
		if (result)
		{
			AddEventTrigger(result.gameObject, this, "OnCardClick", "onClick");
		}

		attention = new List<UILabel> { };
		for (int i = 0; i < 3; ++i)
		{
			UILabel att = getWidget<UILabel>(string.Format("attention_blank_{0}", i + 1));
			if (att)
			{
				att.text = string.Empty;
				attention.Add(att);
			}
		}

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

	#endregion
}
