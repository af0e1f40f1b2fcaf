/*
 * Drives the card-strengthening confirmation screen: it holds one base card and up to material_max
 * material cards, shows the base card's current stats and previews its level, HP, attack and
 * experience after combining. SetBaseUnitData and SetMaterialUnitData store the selection, and
 * SetView(true) redraws everything through UpdateParam, which also enables the combine button only
 * when there are materials and enough money. The combine button starts a chain through CardCheck:
 * limit-break check (state 0), rare-material confirmation (state 1), then the combine request to
 * the MonsterStrengthening root (state 2). Widget references are built once in awakeControll, so
 * the setters and SetView rely on it having run first.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

public class MonsterStrengtheningExecution : UIControllBase
{
	private UIButton btn_back;
	private UIButton base_change_btn;
	private UIButton synthetic_btn;

	/// <summary>
	/// Widgets of the base card panel, looked up by child name in CreateBaseStatusComponent; the
	/// *_after fields and gauge_after show the predicted values after combining.
	/// </summary>
	protected class BaseStatus
	{
		public	UILabel		Label_name;
		public	UILabel		Label_level_src;
		public	UILabel		Label_level_dst;
		public	UILabel		HP_number;
		public	UILabel		attack_num;
		public	UILabel		empirical_num;
		public  UILabel     next_empirical_num;
		public	UISlider	gauge;
		public	UILabel		HP_number_after;
		public	UILabel		attack_num_after;
		public	UILabel		empirical_num_after;
		public	UISprite	gauge_after;
		public	UICardControll	UI_parts_card;
	};
	private BaseStatus chara_status_base = null;

	/// <summary>
	/// Widgets of the materials panel; marerialCards holds material_max cloned card slots, and
	/// coin_num_def_color keeps the label's original color so it can be restored after being shown
	/// in red.
	/// </summary>
	protected class MaterialStatus
	{
		public	UILabel								coin_num;
		public	Color								coin_num_def_color;
		public	UILabel								empirical_num;
		public	UIGrid								offset_grid;
		public  List<UICardControll>	marerialCards;
	};
	private MaterialStatus chara_status_material = null;
	public enum rebirth_sprite
	{
		icon_rebirth_on,
		icon_rebirth_off,
	};
	public MstDefines mstDefines
	{
		get
		{
			return MstDefinesGetter.GetCommon();
		}
	}
	/// <summary>
	/// Current selection: base_mj is the card being strengthened and material_mjs the cards it will
	/// consume.
	/// </summary>
	private MonsterJoin base_mj = null;
	private List<MonsterJoin> material_mjs = new List<MonsterJoin>();

	public int material_max
	{
		get
		{
			return MonsterStrengthening.material_max;
		}
	}

	/// <summary>
	/// Materials accepted by CheckLimitBreakMaterial for the current base; its Count also decides
	/// which popup the Yes/No handlers hide.
	/// </summary>
	private List<MonsterJoin> limitbreak_mj = new List<MonsterJoin>();
	/// <summary>
	/// Set while a limit-break popup is open and cleared by either popup button; being static it is
	/// shared by every instance.
	/// </summary>
	public	static bool view_limitbreakcheck;
	private GameObject backbuttonTarget;
	private string backbuttonMethod;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
		if (flag)
		{
			UpdateParam();
		}
	}

	public void SetBackButtonMethod(GameObject target, string clickmethod)
	{
		this.backbuttonTarget = target;
		this.backbuttonMethod = clickmethod;
	}

	private MonsterStrengthening strengtheningRoot;
	public void SetReceiver(MonsterStrengthening root)
	{
		this.strengtheningRoot = root;
	}

	public void SetBaseUnitData(MonsterJoin mj)
	{
		base_mj = mj;
	}
	/// <summary>
	/// Rebuilds the material list, skipping null entries and entries lacking mst or trn, and
	/// keeping only the earliest valid entries once material_max is reached.
	/// </summary>
	public void SetMaterialUnitData(MonsterJoin[] mjs)
	{
		material_mjs.Clear();
		if (mjs != null)
		{
			foreach (var mj in mjs)
			{
				if (mj != null && mj.mst != null && mj.trn != null && material_mjs.Count < material_max)
				{
					material_mjs.Add(mj);
				}
			}
		}

		Debug.Log(string.Join(",", material_mjs.Select(c => c.trn.userInventoryId.ToString()).ToArray()));
	}


	//        合成パラメータ設定
	void UpdateParam()
	{
		// isSynthetic ends true only when at least one valid material remains and the owner has
		// enough money.
		bool isSynthetic = true;
		UserProfile	owner_profile = ParameterUserProfile.OwnerProfile;

		int	_rare		= 1;	// レア度
		int	_starExp	= 0;	// 初期経験値
		int _nextexp = 0;		//次レベルに上がるまでの経験値
		int totalExp = 0;
		// ベースカードパラメータ
		if ( base_mj != null && base_mj.mst != null && base_mj.trn != null )
		{
			_rare		= base_mj.mst.chara_rare;
			_starExp	= base_mj.trn.exp;
			var nowLevel = base_mj.trn.level;
			// The cap depends on the limit-break count; once the current level reaches it the
			// remaining-exp label shows "-".
			var maxLevel = UtilityGame.CalcMaxLv(base_mj.mst.index, base_mj.trn != null ? base_mj.trn.limitbreakCount : 0);

			chara_status_base.Label_name.text = base_mj.mst.name;
			chara_status_base.Label_level_src.text = nowLevel.ToString();
			chara_status_base.HP_number.text = base_mj.trn.hitPoint.ToString();
			chara_status_base.attack_num.text = base_mj.trn.attack.ToString();
			chara_status_base.empirical_num.text = base_mj.trn.exp.ToString();

			// totalExp is derived from the stored exp by CalcExpFromTotalExp; the remaining label
			// is _nextexp minus it and the gauge is their ratio, e.g. 40 of 100 shows 60 remaining
			// and a gauge of 0.4.
			_nextexp = UtilityGame.CalcNextLvExp(base_mj.mst.chara_rare, nowLevel);
			totalExp = UtilityGame.CalcExpFromTotalExp(base_mj.mst.chara_rare, base_mj.trn.exp);
			chara_status_base.next_empirical_num.text = (nowLevel < maxLevel) ? (_nextexp - totalExp).ToString() : "-";
			chara_status_base.gauge.value = (float)totalExp / _nextexp;
			chara_status_base.UI_parts_card.monsterJoin = base_mj;
			chara_status_base.UI_parts_card.LabelParam = UICardControll.LabelParamEnum.Level;
			// If the base card is also in the material list (same userInventoryId) it is removed,
			// so it is neither shown nor sent as a material.
			int index = material_mjs.FindIndex((MonsterJoin obj) => { return obj.trn.userInventoryId == base_mj.trn.userInventoryId; });
			if (0 <= index)
			{
				material_mjs.RemoveAt(index);
			}
		}

		//選択した素材の中にロックがしてある素材の情報を削除
		material_mjs.RemoveAll((MonsterJoin obj) => { if (obj != null && obj.trn != null) return obj.trn.locked; else return false; });

		// cnt counts valid materials and doubles as the index of the next card slot to fill.
		int cnt = 0;
		int addition_exp = 0;
		int need_gold = 0;
		foreach( var card in material_mjs )
		{
			if ( card != null && card.mst != null && card.trn != null )
			{
				NGUITools.SetActive(chara_status_material.marerialCards[cnt].gameObject, true);
				chara_status_material.marerialCards[cnt].monsterJoin = card;
				chara_status_material.marerialCards[cnt].LabelParam = UICardControll.LabelParamEnum.Level;
				// Each material's exp depends on its rarity, level and exp_base and on the base
				// and material elements.
				addition_exp += UtilityGame.CalcPowerUpExp(card.mst.chara_rare, card.trn.level, card.mst.exp_base, base_mj.mst.chara_element, card.mst.chara_element);
				++cnt;
			}
		}
		// With no materials the combine button stays disabled.
		isSynthetic = (cnt == 0) ? false : true;

		//選択しているセルが少なければ残りを非アクティブに
		for (int i=cnt; i<material_max; i++)
		{
			// Slots beyond the chosen materials are hidden.
			NGUITools.SetActive(chara_status_material.marerialCards[i].gameObject, false);
		}

		if (base_mj != null && base_mj.trn != null)
		{
			// Cost is the per-material price at the base's current level times the material count,
			// e.g. 100 per material with 3 materials gives 300.
			need_gold = UtilityGame.CalcPowerUpPrice(base_mj.trn.level) * cnt;
		}
		chara_status_material.coin_num.text = need_gold.ToString();
		// Too little money turns the cost red and disables combining; otherwise the default color
		// returns and the &= true keeps the earlier decision.
		if ( owner_profile.money < need_gold )
		{
			chara_status_material.coin_num.color = Color.red;
			isSynthetic = false;
		}else{
			chara_status_material.coin_num.color = chara_status_material.coin_num_def_color;
			isSynthetic &= true;
		}
		chara_status_material.empirical_num.text = (addition_exp).ToString ();

		// 合成後のパラメータ表示
		if (base_mj != null && base_mj.mst != null && base_mj.trn != null)
		{
			// Predicted level is clamped to 1..limitMaxLevel and predicted exp to the total exp at
			// that cap, so excess exp beyond the cap is not shown.
			int limitMaxLevel = UtilityGame.CalcMaxLv(base_mj.mst.index, base_mj.trn.limitbreakCount);//限界突破回数に応じた最大レベル
			int _level	= Mathf.Clamp(UtilityGame.CalcLvFromTotalExp(base_mj.mst.chara_rare, (base_mj.trn.exp) + addition_exp), 1, limitMaxLevel);		//レベル
			int _exp	= Mathf.Clamp((base_mj.trn.exp) + addition_exp, 0, UtilityGame.CalcNowLvTotalExp(base_mj.mst.chara_rare, limitMaxLevel));			//経験値
			// HP and attack are recomputed at the predicted level with the current limit-break
			// count.
			chara_status_base.HP_number_after.text = UtilityGame.CalcHp(
					_level
					, base_mj.mst.chara_mini_hp
					, base_mj.mst.chara_max_hp1
					, base_mj.mst.chara_max_hp2
					, base_mj.mst.chara_rare
					, base_mj.mst.chara_grow_type_id
					, base_mj.trn.limitbreakCount
					).ToString();
			chara_status_base.attack_num_after.text = UtilityGame.CalcAtk(
					_level
					, base_mj.mst.chara_mini_atk
					, base_mj.mst.chara_max_atk1
					, base_mj.mst.chara_max_atk2
					, base_mj.mst.chara_rare
					, base_mj.mst.chara_grow_type_id
					, base_mj.trn.limitbreakCount
					).ToString();
			chara_status_base.empirical_num_after.text = _exp.ToString();
		}

		//合成後の経験値バーの減り具合を合わせる
		if (chara_status_base.gauge_after)
		{
			// The _nextexp check avoids dividing by zero; the fill is capped at 1, so materials
			// crossing a level show a full bar.
			if (_nextexp > 0)
			{
				chara_status_base.gauge_after.fillAmount = Mathf.Clamp((float)(totalExp + addition_exp) / (float)_nextexp, 0f, 1f);
			}
			else
			{
				chara_status_base.gauge_after.fillAmount = 0f;
			}
		}


		// The target level label is the smaller of the level reached by starting exp plus added
		// exp and the cap, e.g. 35 against a cap of 30 shows 30; without a base, _rare is 1 and
		// _starExp 0.
		int maxBase = 1;
		int maxAfter = 1;
		if( base_mj.mst != null )
		{
			maxBase = UtilityGame.CalcMaxLv(base_mj.mst.index, base_mj.trn != null ? base_mj.trn.limitbreakCount : 0);
		}
		maxAfter = UtilityGame.CalcLvFromTotalExp(_rare, (_starExp) + addition_exp);
		chara_status_base.Label_level_dst.text = ((maxAfter < maxBase) ? maxAfter : maxBase).ToString();

		// Repositions the grid so the active slots are laid out after some were hidden.
		chara_status_material.offset_grid.repositionNow = true;

		SetButtonEnagle(synthetic_btn.gameObject, isSynthetic);
	}

	private	void	Update()
	{

	}



#region - OnClick

	void OnBackButton()
	{
		// Does nothing until SetBackButtonMethod has supplied both a target and a method name,
		// which is then invoked by SendMessage.
		if( backbuttonTarget && !string.IsNullOrEmpty(backbuttonMethod) )
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
			backbuttonTarget.SendMessage(backbuttonMethod);
		}
	}

	void OnBaseChangeButton()
	{
		if ( strengtheningRoot != null )
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			strengtheningRoot.SendMessage("GoToCardList02");
		}
	}

	/// <summary>
	/// Step machine of the combine confirmation; states other than 0, 1 and 2 do nothing.
	/// </summary>
	void CardCheck(int state)
	{
		//状態は、限界突破の確認(0)→レアリティの確認(1)→合成(2)

		switch(state)
		{
			case 0:
			{
				LimitBreakCheck();
				break;
			}
			case 1:
			{
				this.RareCheck();
				break;
			}
			case 2:
			{
				this.OnStrengtheningStart();
				break;
			}
		}
	}

	//合成素材にレアカードが混じってないかチェック
	void RareCheck()
	{
		//素材カード内にレアがないかの確認
		if (!material_mjs.TrueForAll ((MonsterJoin obj) => { return obj.mst.chara_rare < ChrDefine.RareThreshold; })) 
		{
			//ダイアログの処理
			var cmd = Messages.get(transform, "MonsterStrengthening.ConfirmationDialog", new object[]{ mstDefines.rare[ChrDefine.RareThreshold] }).Split (',');
			// Reached when any material has chara_rare at or above RareThreshold. The message is
			// split on commas: parts 0 and 1 go to the dialog, 2 and 3 label Yes and No; Yes
			// closes it and proceeds to combine, No only closes it.
			if (cmd != null) {

				Dictionary<DialogController.selector, DialogController.Customize> d = new Dictionary<DialogController.selector, DialogController.Customize> ();
				//ダイアログの「はい」にYesの処理をわたす
				d.Add (DialogController.selector.yes, new DialogController.Customize () {
					text = cmd [2],
					action = (() => 
						{
							DialogController.setActive (false, false);
							CardCheck (2);

							return;
						})
				});
				//ダイアログの「いいえ」にNoの処理をわたす
				d.Add (DialogController.selector.no, new DialogController.Customize () {
					text = cmd [3],
					action = ((()=>
						{
							DialogController.setActive(false,false);
							return;
						}))
				});

				DialogController.setActive (new string[]{ cmd [0], cmd [1]}, d);
			}

		} else {

			// Every material is below the threshold, or the list is empty, so combining starts
			// without asking.
			CardCheck (2);

		}
	}

	//カード合成の素材カードの中に限限界突破素材があるかないかをチェックして、
	//あったら限界突破させるかどうかを確認する。
	void LimitBreakCheck()
	{
		// Collects limit-break materials; limit records whether any were found.
		bool limit = false;
		limitbreak_mj.Clear ();
		foreach (MonsterJoin var in material_mjs) 
		{
			if (UtilityGame.CheckLimitBreakMaterial (base_mj.mst.index, var.mst.index)) 
			{
				limitbreak_mj.Add (var);
				limit = true;
			}
		}

		// A popup is shown only when some material qualifies and the base is still below its
		// rarity's limit-break maximum; otherwise the chain moves on to the rarity check. Over 8
		// qualifying materials use popup3, 5 to 8 popup2, 1 to 4 popup1, each found under the
		// parent by clone name, and the chain resumes only from LimitBreakButtonYes.
		if (limit && base_mj.trn.limitbreakCount < UtilityGame.GetLimitBreakMax (base_mj.mst.chara_rare)) 
		{
			view_limitbreakcheck = true;
			if (8 < limitbreak_mj.Count) 
			{
				Execution limitbreakCheck3 = this.gameObject.transform.parent.Find("UI_layout_card_popup3(Clone)").GetComponent<Execution>();
				limitbreakCheck3.SetView(true);
				limitbreakCheck3.SetSalelUnit(limitbreak_mj);
			}
			else if(4 < limitbreak_mj.Count)
			{
				Execution limitbreakCheck2 = this.gameObject.transform.parent.Find("UI_layout_card_popup2(Clone)").GetComponent<Execution>();
				limitbreakCheck2.SetView(true);
				limitbreakCheck2.SetSalelUnit(limitbreak_mj);
			}
			else if(0 < limitbreak_mj.Count)
			{
				Execution limitbreakCheck1 = this.gameObject.transform.parent.Find("UI_layout_card_popup1(Clone)").GetComponent<Execution>();
				limitbreakCheck1.SetView(true);
				limitbreakCheck1.SetSalelUnit(limitbreak_mj);
			}
		} 
		else 
		{
			CardCheck (1);
		}

	}

	public void LimitBreakButtonYes()
	{
		// Hides the popup picked by the same count thresholds as LimitBreakCheck, then continues
		// to the rarity check.
		view_limitbreakcheck = false;

		if (8 < limitbreak_mj.Count) 
		{
			Execution limitbreakCheck3 = this.gameObject.transform.parent.Find("UI_layout_card_popup3(Clone)").GetComponent<Execution>();
			limitbreakCheck3.SetView(false);
		}
		else if(4 < limitbreak_mj.Count)
		{
			Execution limitbreakCheck2 = this.gameObject.transform.parent.Find("UI_layout_card_popup2(Clone)").GetComponent<Execution>();
			limitbreakCheck2.SetView(false);
		}
		else if(0 < limitbreak_mj.Count)
		{
			Execution limitbreakCheck1 = this.gameObject.transform.parent.Find("UI_layout_card_popup1(Clone)").GetComponent<Execution>();
			limitbreakCheck1.SetView(false);
		}

		CardCheck(1);
	}

	public void LimitBreakButtonNo()
	{
		// Hides the popup and stops the chain, so no combine request is sent.
		view_limitbreakcheck = false;

		if (8 < limitbreak_mj.Count) 
		{
			Execution limitbreakCheck3 = this.gameObject.transform.parent.Find("UI_layout_card_popup3(Clone)").GetComponent<Execution>();
			limitbreakCheck3.SetView(false);
		}
		else if(4 < limitbreak_mj.Count)
		{
			Execution limitbreakCheck2 = this.gameObject.transform.parent.Find("UI_layout_card_popup2(Clone)").GetComponent<Execution>();
			limitbreakCheck2.SetView(false);
		}
		else if(0 < limitbreak_mj.Count)
		{
			Execution limitbreakCheck1 = this.gameObject.transform.parent.Find("UI_layout_card_popup1(Clone)").GetComponent<Execution>();
			limitbreakCheck1.SetView(false);
		}
	}

	void OnStrengtheningStartButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		// Starts the confirmation chain at the limit-break check.
		CardCheck (0);
	}
	void OnStrengtheningStart()
	{
		if ( strengtheningRoot != null )
		{
			// Reached only through CardCheck(2), after both checks; sends the base id and all
			// material inventory ids to the root.
			int baseId = base_mj.trn.userInventoryId;
			int[] materialIds = material_mjs.Select(c => c.trn.userInventoryId).ToArray();
			strengtheningRoot.ReqCombineInventory(baseId, materialIds);
		}
	}

	void OnBaseCardClick(UICardControll ucc)
	{
		if ( strengtheningRoot != null )
		{
			SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept", null);
			strengtheningRoot.SendMessage ("GoToCardList02");
		}
	}

	void OnBaseCardLongPress(UICardControll ucc)
	{
		if ( strengtheningRoot != null )
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			// Long press opens the detail view of the pressed card instead of changing the
			// selection.
			strengtheningRoot.SelectUnitDetail (ucc.monsterJoin);
		}
	}

	void OnMaterialCardClick(UICardControll ucc)
	{
		if ( strengtheningRoot != null )
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			// A tap on any material slot returns to the material list.
			strengtheningRoot.SendMessage ("GoToMaterialList02");
		}
	}

	void OnMaterialCardLongPress(UICardControll ucc)
	{
		if ( strengtheningRoot != null )
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
			strengtheningRoot.SelectUnitDetail (ucc.monsterJoin);
		}
	}

#endregion


	private BaseStatus CreateBaseStatusComponent(GameObject gobj)
	{
		// Returns null for a missing panel, so UpdateParam would then have no base widgets to
		// fill.
		if (gobj == null)
		{
			return (null);
		}

		BaseStatus _bs = new BaseStatus ();
		_bs.Label_name			= findMonoBehaviour<UILabel>(gobj, "name");
		_bs.Label_level_src		= findMonoBehaviour<UILabel>(gobj, "Label_level_src");
		_bs.Label_level_dst		= findMonoBehaviour<UILabel>(gobj, "Label_level_dst");
		_bs.HP_number			= findMonoBehaviour<UILabel>(gobj, "HP_number");
		_bs.attack_num			= findMonoBehaviour<UILabel>(gobj, "attack_num");
		_bs.empirical_num		= findMonoBehaviour<UILabel>(gobj, "empirical_num");
		_bs.next_empirical_num	= findMonoBehaviour<UILabel>(gobj, "next_empirical_num");
		_bs.gauge				= findMonoBehaviour<UISlider>(gobj, "gauge");
		// The after-combine widgets live under children suffixed _2 and the predicted gauge under
		// Foreground_predict.
		_bs.HP_number_after		= findMonoBehaviour<UILabel>(gobj, "HP_number_2");
		_bs.attack_num_after	= findMonoBehaviour<UILabel>(gobj, "attack_num_2");
		_bs.empirical_num_after	= findMonoBehaviour<UILabel>(gobj, "empirical_num_2");
		_bs.gauge_after			= findMonoBehaviour<UISprite>(gobj, "Foreground_predict");

		UIButton	ui_parts_card	= findMonoBehaviour<UIButton>(gobj, "UI_parts_card");
		if (ui_parts_card != null)
		{
		   // The card button gets a UICardControll whose tap and long press call OnBaseCardClick
		   // and OnBaseCardLongPress on this object.
		   _bs.UI_parts_card		= ui_parts_card.gameObject.AddComponent<UICardControll>();
		   _bs.UI_parts_card.SetButtonMethod (gameObject, "OnBaseCardClick", "OnBaseCardLongPress");
		}

		// 表示する必要がないので非活性にしておく
		Transform trans = gobj.transform.FindChild("category/level_base");
		if ( trans != null )
		{
			trans.gameObject.SetActive(false);
		}
		return ( _bs );
	}

	private MaterialStatus CreateMaterialStatusComponent(GameObject gobj)
	{
		if (gobj == null)
		{
			return (null);
		}

		MaterialStatus _ms = new MaterialStatus ();
		_ms.coin_num		= findMonoBehaviour<UILabel>(gobj, "coin_num");
		// Saves the default cost color before UpdateParam can change it.
		if( _ms.coin_num != null ) _ms.coin_num_def_color = _ms.coin_num.color;

		_ms.empirical_num	= findMonoBehaviour<UILabel>(gobj, "empirical_num");
		_ms.offset_grid		= findMonoBehaviour<UIGrid> (gobj, "offset_grid");
		UIButton	ui_parts_card	= findMonoBehaviour<UIButton>(gobj, "UI_parts_card");
		if (ui_parts_card != null)
		{
			// The template card is hidden and cloned material_max times as name_00, name_01 and so
			// on under offset_grid; the clones start inactive like the template and UpdateParam
			// shows only the used slots.
			NGUITools.SetActive (ui_parts_card.gameObject, false);

			_ms.marerialCards = new List<UICardControll> ();
			for(int i = 0; i < material_max; ++i)
			{
				var	wk_gobj = Instantiate(ui_parts_card.gameObject) as GameObject;
				wk_gobj.name = string.Format("{0}_{1:00}", ui_parts_card.name, i);
				SetParent(wk_gobj, _ms.offset_grid.transform);
				var ucc = wk_gobj.AddComponent<UICardControll> ();
				// Each slot routes taps and long presses to the material handlers on this object.
				ucc.SetButtonMethod (gameObject, "OnMaterialCardClick", "OnMaterialCardLongPress");
				_ms.marerialCards.Add ( ucc );
			}
		}
		return ( _ms );
	}

	private bool CheckCardType(MonsterJoin mj, ChrDefine.eCardType type)
	{
		// A card without master data never matches any type.
		if ( mj.mst != null )
		{
			return ( mj.mst.card_type == (int)type );
		}
		return ( false );
	}

	private string GetRebirthSpriteName(bool flag)
	{
		if ( flag )
		{
			return ( rebirth_sprite.icon_rebirth_on.ToString() );
		}
		return ( rebirth_sprite.icon_rebirth_off.ToString() );
	}

#region - UIControllBase

	protected override void awakeControll()
	{
		// Buttons are wired by event trigger to the handlers in the OnClick region; then both
		// panels are built from their container widgets.
		btn_back = getWidgetContainer<UIButton>("btn_back");
		if ( btn_back != null )
		{
			AddEventTrigger(btn_back.gameObject, this, "OnBackButton", "onClick");
			btn_back.isEnabled = true;
		}

		base_change_btn = getWidgetContainer<UIButton>("base_change_btn");
		if ( base_change_btn != null )
		{
			AddEventTrigger(base_change_btn.gameObject, this, "OnBaseChangeButton", "onClick");
		}
		synthetic_btn = getWidgetContainer<UIButton>("synthetic_btn");
		if ( synthetic_btn != null )
		{
			AddEventTrigger(synthetic_btn.gameObject, this, "OnStrengtheningStartButton", "onClick");
		}

		UISprite obj = getWidget<UISprite>("chara_status_base");
		chara_status_base = CreateBaseStatusComponent(obj.gameObject);

		obj = getWidget<UISprite>("chara_status_material");
		chara_status_material = CreateMaterialStatusComponent(obj.gameObject);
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
