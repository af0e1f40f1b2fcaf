/*
 * Lists the player's monsters for limit breaking and collects, per monster, the data the execution
 * panel needs. CardBaseSetting creates an empty EvolutionConfirmationData per trn.mstId and
 * enables a card only while its limit break count is below the maximum. Clicking a card adds a
 * LoadJsons_GetLimitbreakInfo component. When it finishes, GetLimitbreakInfoResult fills that
 * monster's entry from the LimitbreakInfo table, with up to five material slots, and passes it to
 * MonsterEvolution.SelectUnitEvolution. UpdateCardFavorite refreshes card states and then asks the
 * execution panel to redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

/// <summary>
/// A new instance has no materials, a price of zero and mst_id "0", the same values
/// GetLimitbreakInfoResult resets before refilling.
/// </summary>
public class EvolutionConfirmationData
{
	// 素材/mst_造化素材名
	public struct MaterialItem
	{
		/** mst_造化素材 */
		public string mstId;

		/** mst_造化素材名 */
		public int materialId;
		/** 個数 */
		public int num;
	}

	/// <summary>
	/// Filled by addMaterialids in slot order. Only ids with a matching info entry are added, so
	/// the list can hold fewer than five.
	/// </summary>
	public List<MaterialItem> material;
	public string mst_id;
	/** 造化料金 */
	public int use_price;

	public EvolutionConfirmationData()
	{
		material = new List<MaterialItem>();
		mst_id = "0";
		use_price = 0;
	}
}

//進化実行パネル　モンスターリスト部
public class MonsterEvolutionList : TrnMonsterListBase
{
	/// <summary>
	/// Keyed by trn.mstId. Entries are created empty in CardBaseSetting and filled only after the
	/// info query for a clicked card finishes.
	/// </summary>
	Dictionary<string, EvolutionConfirmationData> evolutionConfirmationData;

	MonsterEvolution evolutionRoot;
	MonsterEvolutionExecution evolutionExecution;


	/// <summary>
	/// Toggles every component in camraList and any UICamera on the same objects, so hiding the
	/// list also stops its NGUI input.
	/// </summary>
	public void SetView(bool flag)
	{
		camraList.ForEach(obj =>
		{
			obj.enabled = flag;
			UICamera c = obj.GetComponent<UICamera>();
			if (c != null)
			{
				c.enabled = flag;
			}
		});
	}
	public void SetReceiver(MonsterEvolution root, MonsterEvolutionExecution execution)
	{
		evolutionRoot = root;
		evolutionExecution = execution;
	}

	public void ListReset()
	{
		if (evolutionConfirmationData != null) { evolutionConfirmationData.Clear(); }
	}

	/// <summary>
	/// Returns null for an mstId that has no entry yet; the dictionary exists only after
	/// awakeControll.
	/// </summary>
	public EvolutionConfirmationData GetEvolutionConfirmationData(string mst_id)
	{
		if (evolutionConfirmationData.ContainsKey(mst_id))
		{
			return evolutionConfirmationData[mst_id];
		}
		return null;
	}


	bool CheckCardType(MonsterJoin mj, ChrDefine.eCardType type1, ChrDefine.eCardType type2)
	{
		if (mj.mst != null)
		{
			return (mj.mst.card_type == (int)type1 || mj.mst.card_type == (int)type2);
		}
		return false;
	}

	//カードの進化情報を作成
	EvolutionConfirmationData CreateEvolutionConfirmationData(string mst_id)
	{
		EvolutionConfirmationData data = new EvolutionConfirmationData();
		data.mst_id = mst_id;
		return data;
	}

	//カードの進化情報を更新
	void UpdateEvolutionConfirmationData()
	{
		// Recomputes the enabled and in-use state of every listed card by the same rules as
		// CardBaseSetting, then redraws the execution panel.
		itemBases.ForEach((ItemObjBase item) =>
		{
			CardObjBase cardBase = item as CardObjBase;

			MonsterJoin mj = cardBase.monsterJoin;

			//使用中かどうか
			bool useflag = false;
			//level最大かどうか
			bool level_max = false;
			bool limitbreakable = false;

			if (mj != null && mj.trn != null)
			{
				useflag = DeckUseInventoryIds.Contains(mj.trn.userInventoryId);
				level_max = mj.trn.level >= UtilityGame.CalcMaxLv(mj.mst.index, mj.trn != null ? mj.trn.limitbreakCount : 0);
				limitbreakable = mj.trn.limitbreakCount < mj.trn.maxLimitbreakCount;
			}
			UICardControll uiCardControll = cardBase.uiCardControll;
			if (uiCardControll != null)
			{
				uiCardControll.StateSprite01 = UICardControll.StateSprite.None;
				uiCardControll.SetButtonEnable(limitbreakable);
				uiCardControll.Use = useflag;
			}
		}

		);
		if (evolutionExecution != null)
		{
			evolutionExecution.UpdateUnitData();
		}
	}

	LoadJsons_GetLimitbreakInfo ljLimitbreakinfo;
	MonsterJoin monster;

	/// <summary>
	/// Runs as the loader's onFinish and reads the monster stored at click time. Its entry must
	/// already exist from CardBaseSetting, or the indexer throws. Each row overwrites mst_id and
	/// price and appends its materials, so with several rows the last price wins and materials
	/// accumulate.
	/// </summary>
	private void GetLimitbreakInfoResult()
	{
		EvolutionConfirmationData ecData = evolutionConfirmationData[monster.trn.mstId];

		ecData.use_price = 0;
		ecData.mst_id = "0";
		ecData.material.Clear();
		foreach (var item in ISettingGetter<JsonData_GetLimitbreakInfo, LimitbreakInfo>.GetAll())
		{
			ecData.mst_id = item.Value.inventoryId;
			ecData.use_price = item.Value.price;
			addMaterialids(monster.trn.mstId, item.Value.limitbreakMaterialId1, item.Value.limitbreakMaterialCount1);
			addMaterialids(monster.trn.mstId, item.Value.limitbreakMaterialId2, item.Value.limitbreakMaterialCount2);
			addMaterialids(monster.trn.mstId, item.Value.limitbreakMaterialId3, item.Value.limitbreakMaterialCount3);
			addMaterialids(monster.trn.mstId, item.Value.limitbreakMaterialId4, item.Value.limitbreakMaterialCount4);
			addMaterialids(monster.trn.mstId, item.Value.limitbreakMaterialId5, item.Value.limitbreakMaterialCount5);
		}
		evolutionRoot.SelectUnitEvolution(monster, ecData);
	}

	/// <summary>
	/// When no material info matches matId, nothing is added. The item's mstId comes from the
	/// info's img field, which SetUnitData uses as the MstMonster key.
	/// </summary>
	private void addMaterialids(string mstId, int matId, int num)
	{
		EvolutionConfirmationData ecData = evolutionConfirmationData[monster.trn.mstId];
		var mats = ISettingGetter<JsonData_GetLimitbreakMaterialInfo, LimitbreakMaterialInfo>.GetAll().Where(c => c.Value.materialId == matId);
		if (mats.Count() > 0)
		{
			EvolutionConfirmationData.MaterialItem materialItem = new EvolutionConfirmationData.MaterialItem();
			materialItem.mstId = mats.First().Value.img;
			materialItem.materialId = mats.First().Value.materialId;
			materialItem.num = num;
			ecData.material.Add(materialItem);
		}
	}

	#region Override

	/// <summary>
	/// Card states are refreshed before the base refresh runs.
	/// </summary>
	public override void UpdateCardFavorite()
	{
		UpdateEvolutionConfirmationData();
		base.UpdateCardFavorite();
	}

	protected override void awakeControll()
	{
		base.awakeControll();
		evolutionConfirmationData = new Dictionary<string, EvolutionConfirmationData>();
	}

	protected override void startControll()
	{
		base.startControll();
	}

	protected override void updateControll()
	{
		base.updateControll();
	}

	protected override void destroyControll()
	{
		base.destroyControll();
	}

	/// <summary>
	/// Any earlier loader is destroyed and replaced, and monster is stored for the callback. A card
	/// without trn data is ignored.
	/// </summary>
	protected override void OnCardClick(UICardControll ucc)
	{
		if (evolutionRoot != null)
		{
			//モンスターリストをクリックしたら、クエリを送信して情報を取得してからコールバックを呼び出す

			if (ucc.monsterJoin != null && ucc.monsterJoin.trn != null)
			{
				if (ljLimitbreakinfo != null)
				{
					UnityEngine.Object.Destroy(ljLimitbreakinfo);
				}
				ljLimitbreakinfo = gameObject.AddComponent<LoadJsons_GetLimitbreakInfo>();
				ljLimitbreakinfo.onFinish = this.GetLimitbreakInfoResult;
				ljLimitbreakinfo.inventory_id = ucc.monsterJoin.trn.inventoryId;
				ljLimitbreakinfo.limitbreak_count = ucc.monsterJoin.trn.limitbreakCount;
				monster = ucc.monsterJoin;
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			}

		}
	}


	protected override void OnCardLongPress(UICardControll ucc)
	{
		Debug.Log("OnCardLongPress");

		if (evolutionRoot != null)
		{
			if (ucc.monsterJoin != null && ucc.monsterJoin.trn != null)
			{
				evolutionRoot.SelectUnitDetail(ucc.monsterJoin);
				//長押しの音を鳴らす
				SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");

				EscKeyController.monsterdetail = true;
			}
		}
	}

	protected override bool CheckFilter(MonsterJoin mj)
	{
		// The base filter runs first; the card-type check can only narrow its result.
		bool flag = base.CheckFilter(mj);

		if (flag && mj.mst != null)
		{
			//弾けるカードの制限はここでやってますよ
			flag = UtilityGame.IsCardTypeEvolutionPossible(mj.mst.card_type);
		}

		return flag;
	}

	protected override void CardBaseSetting(ref CardObjBase cardBase)
	{
		base.CardBaseSetting(ref cardBase);

		MonsterJoin mj = cardBase.monsterJoin;

		//使用中かどうか
		bool useflag = false;
		//level最大かどうか
		bool level_max = false;
		bool limitbreakable = false;

		if (mj != null && mj.mst != null && mj.trn != null)
		{
			useflag = DeckUseInventoryIds.Contains(mj.trn.userInventoryId);

			string key = mj.trn.mstId;
			// One entry per distinct mstId. Cards sharing it share the entry, and an existing
			// entry keeps its filled data.
			if (!evolutionConfirmationData.ContainsKey(key))
			{
				evolutionConfirmationData[key] = CreateEvolutionConfirmationData(key);
			}
			level_max = mj.trn.level >= UtilityGame.CalcMaxLv(mj.mst.index, mj.trn != null ? mj.trn.limitbreakCount : 0);
			limitbreakable = mj.trn.limitbreakCount < mj.trn.maxLimitbreakCount;
		}
		UICardControll uiCardControll = cardBase.uiCardControll;
		if (uiCardControll != null)
		{
			uiCardControll.StateSprite01 = UICardControll.StateSprite.None;
			uiCardControll.SetButtonEnable(limitbreakable);
			uiCardControll.Use = useflag;
		}
	}

	#endregion
}
