using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The team page of the team screen: the leader and eight member slots, the team's totals, the page
/// number and the buttons (pages, bulk pick, auto fill, reset, main team). It sits under the
/// MonsterHensei object and reports to it by message.
/// </summary>
public class MonsterHenseiMenu : UIControllBase
{
	/// <summary>
	/// What the auto fill ranks the cards by: HP + attack + friend power, one element first (then
	/// attack), or friend power.
	/// </summary>
	public enum RandomType
	{
		TotalType,
		SpiritType,
		SkillType,
		BodyType,
		ApType,
	}

	/// <summary>Slot object names, leader first.</summary>
	static readonly string[] slotNames = { "leader", "sub_01", "sub_02", "sub_03", "sub_04", "sub_05", "sub_06", "sub_07", "sub_08" };

	private MonsterHensei henseiRoot;
	private MonsterHenseiRandomDialog randomDialog;
	private MonsterHenseiMenuCard[] cards;

	private UIButton btn_main;
	private UIButton btn_reset;
	private UILabel total_hp;
	private UILabel total_attack;
	private UILabel total_ap;
	private UILabel page_number;

	public void SetView(bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}

	/// <summary>
	/// Shows a team given as nine user inventory ids (0 = empty slot).
	/// </summary>
	public void SetAllCard(int[] deckDataList)
	{
		List<MonsterJoin> having = MonsterManager.JoinOfHaving().ToList();
		for (int i = 0; i < cards.Length; i++)
		{
			int id = deckDataList != null && i < deckDataList.Length ? deckDataList[i] : 0;
			cards[i].monsterJoin = id == 0 ? null : having.FirstOrDefault(c => c.trn.userInventoryId == id);
		}
		UpdateTotalValue();
	}

	public void SetLearderCard(MonsterJoin mj) { cards[0].monsterJoin = mj; }
	public void SetSub01Card(MonsterJoin mj) { cards[1].monsterJoin = mj; }
	public void SetSub02Card(MonsterJoin mj) { cards[2].monsterJoin = mj; }
	public void SetSub03Card(MonsterJoin mj) { cards[3].monsterJoin = mj; }
	public void SetSub04Card(MonsterJoin mj) { cards[4].monsterJoin = mj; }
	public void SetSub05Card(MonsterJoin mj) { cards[5].monsterJoin = mj; }
	public void SetSub06Card(MonsterJoin mj) { cards[6].monsterJoin = mj; }
	public void SetSub07Card(MonsterJoin mj) { cards[7].monsterJoin = mj; }
	public void SetSub08Card(MonsterJoin mj) { cards[8].monsterJoin = mj; }

	public MonsterHenseiMenuCard[] GetHenseiMenuCard()
	{
		return cards;
	}

	/// <summary>
	/// The nine slots' cards, leader first (null = empty slot).
	/// </summary>
	public MonsterJoin[] GetSelectUnit()
	{
		return cards.Select(c => IsEmpty(c.monsterJoin) ? null : c.monsterJoin).ToArray();
	}

	/// <summary>
	/// A team needs a leader, and a card appears in it once.
	/// </summary>
	public bool IsValidMembers()
	{
		MonsterJoin[] units = GetSelectUnit();
		if (units[0] == null)
		{
			return false;
		}
		var ids = units.Where(c => c != null).Select(c => c.trn.userInventoryId).ToList();
		return ids.Distinct().Count() == ids.Count;
	}

	/// <summary>
	/// Hands the team (nine ids, 0 = empty) to the team screen, which saves it when it changed.
	/// </summary>
	public void SendReqSetDeckData()
	{
		int[] ids = GetSelectUnit().Select(c => c == null ? 0 : c.trn.userInventoryId).ToArray();
		if (henseiRoot != null)
		{
			henseiRoot.SendMessage("ReqSetDeckData", ids);
		}
	}

	public void SetMainTeamButtonActive(bool flag)
	{
		if (btn_main != null)
		{
			SetButtonEnagle(btn_main.gameObject, flag);
		}
	}

	public void SetMainTeamButtonEnable(bool flag)
	{
		SetMainTeamButtonActive(flag);
	}

	/// <summary>
	/// Reset is offered only where flag allows it and the team has a card.
	/// </summary>
	public void SetResetButtonEnable(bool flag, int[] deckDataList)
	{
		if (btn_reset != null)
		{
			SetButtonEnagle(btn_reset.gameObject, flag && deckDataList != null && deckDataList.Any(c => c != 0));
		}
	}

	/// <summary>
	/// The team's total HP, attack and friend power.
	/// </summary>
	public void UpdateTotalValue()
	{
		MonsterJoin[] units = GetSelectUnit().Where(c => c != null).ToArray();
		if (total_hp != null)
		{
			total_hp.text = units.Sum(c => c.trn.hitPoint).ToString();
		}
		if (total_attack != null)
		{
			total_attack.text = units.Sum(c => c.trn.attack).ToString();
		}
		if (total_ap != null)
		{
			total_ap.text = units.Sum(c => c.trn.killpower).ToString();
		}
	}

	/// <summary>
	/// Draws the slots again from their cards (a lock or "new" flag changed in the detail view).
	/// </summary>
	public void UpdateCardFavorite()
	{
		foreach (MonsterHenseiMenuCard card in cards)
		{
			card.monsterJoinNotUpdateNew = card.monsterJoin;
		}
	}

	public void SetPageNum(int now, int max)
	{
		if (page_number != null)
		{
			page_number.text = string.Format("{0}/{1}", now, max);
		}
	}

	public void SetRandomDialog(MonsterHenseiRandomDialog dialog)
	{
		randomDialog = dialog;
		if (randomDialog != null)
		{
			randomDialog.SetHenseiMenu(this);
		}
	}

	static bool IsEmpty(MonsterJoin mj)
	{
		return mj == null || mj.trn == null || mj.mst == null;
	}

	/// <summary>
	/// Auto fill: the best character cards by the chosen rank, one of each kind, leader first; the
	/// team is then saved like any edit.
	/// </summary>
	void OnRandomDialogButton(RandomType type)
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		IEnumerable<MonsterJoin> owned = MonsterManager.JoinOfHaving().Where(c => UtilityGame.IsCardTypeNormal(c.mst.card_type));
		IOrderedEnumerable<MonsterJoin> ranked;
		switch (type)
		{
			case RandomType.SpiritType:
			case RandomType.SkillType:
			case RandomType.BodyType:
				int element = (int)(type == RandomType.SpiritType ? ChrDefine.eElement.SPIRIT : type == RandomType.SkillType ? ChrDefine.eElement.SKILL : ChrDefine.eElement.BODY);
				ranked = owned.OrderByDescending(c => c.mst.chara_element == element).ThenByDescending(c => c.trn.attack);
				break;
			case RandomType.ApType:
				ranked = owned.OrderByDescending(c => c.trn.killpower);
				break;
			default:
				ranked = owned.OrderByDescending(c => c.trn.hitPoint + c.trn.attack + c.trn.killpower);
				break;
		}
		List<MonsterJoin> team = ranked.ThenByDescending(c => c.trn.userInventoryId)
			.GroupBy(c => c.mst.index).Select(g => g.First()).Take(cards.Length).ToList();
		for (int i = 0; i < cards.Length; i++)
		{
			cards[i].monsterJoin = i < team.Count ? team[i] : null;
		}
		UpdateTotalValue();
		if (IsValidMembers())
		{
			SendReqSetDeckData();
		}
	}

	void OnNextPage() { Send("OnMenuNextPage"); }
	void OnPrevPage() { Send("OnMenuPrevPage"); }
	void OnBulkButton() { Send("GoToOrganizedTogetherList"); }
	void OnMainTeamButton() { Send("ReqSetNowMainDeck"); }
	void OnResetButton() { Send("ReqResetDeckData"); }

	void OnRandomButton()
	{
		if (randomDialog != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			randomDialog.SetView(true);
		}
	}

	void Send(string method)
	{
		if (henseiRoot != null)
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			henseiRoot.SendMessage(method);
		}
	}

	void Bind(string name, string method)
	{
		UIButton btn = getWidgetContainer<UIButton>(name);
		if (btn != null)
		{
			AddEventTrigger(btn.gameObject, this, method, "onClick");
		}
	}

	protected override void awakeControll()
	{
		henseiRoot = GetComponentInParent<MonsterHensei>();

		cards = new MonsterHenseiMenuCard[slotNames.Length];
		for (int i = 0; i < slotNames.Length; i++)
		{
			Transform slot = transform.Find(slotNames[i]);
			cards[i] = slot.gameObject.AddComponent<MonsterHenseiMenuCard>();
			if (henseiRoot != null)
			{
				cards[i].SetButtonMethod(henseiRoot.gameObject, "OnMenuCardClick", "OnMenuCardLongPress");
			}
		}

		btn_main = getWidgetContainer<UIButton>("main_btn");
		btn_reset = getWidgetContainer<UIButton>("reset_btn");
		total_hp = getWidget<UILabel>("total_hp");
		total_attack = getWidget<UILabel>("total_attack");
		total_ap = getWidget<UILabel>("total_ap");
		page_number = getWidget<UILabel>("page_number");

		Bind("arrow_r", "OnNextPage");
		Bind("arrow_l", "OnPrevPage");
		Bind("bulk_btn", "OnBulkButton");
		Bind("random_btn", "OnRandomButton");
		Bind("main_btn", "OnMainTeamButton");
		Bind("reset_btn", "OnResetButton");

		if (henseiRoot != null)
		{
			henseiRoot.SetHenseiMenu(this);
		}
	}
}
