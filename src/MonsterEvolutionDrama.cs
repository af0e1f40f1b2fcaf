/*
 * Plays the monster evolution cut-in and hands control back once it finishes. awakeControll
 * collects the material card slots by child path and caches the card sprite and Animator.
 * SetMonster fills the slots from master ids, hides unused ones, then sets up the base card art
 * from the owned monster whose inventory id matches. Play shows the view, starts the legacy
 * animation and a start sound. updateControll watches the Animator until the end state is reached,
 * then plays a sound, sends GoToResult to the receiver set by SetReceiver, and hides itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MonsterEvolutionDrama : UIControllBase {
	[Serializable]
	public class MaterialCard {
		public GameObject root;
		public UISprite card_base;
	}

	public List<MonsterEvolutionDrama.MaterialCard> materialCards = new List<MonsterEvolutionDrama.MaterialCard>();

	private UISprite card_sprite;

	private Animator animator;

	private MonsterEvolution evolutionRoot;

	protected MstDefines mstDefines {
		get {
			return MstDefinesGetter.GetCommon();
		}
	}

	public void SetView(bool flag)
	{
		NGUITools.SetActive(base.gameObject, flag);
	}

	public void SetReceiver(MonsterEvolution root)
	{
		this.evolutionRoot = root;
	}

	public void SetMonster(int base_id, string[] material_ids)
	{
		IEnumerable<MonsterJoin> source = from c in MonsterManager.JoinOfHaving(null, null, true)
		where c.trn != null
		select c;
		int i;
		// Ids beyond the slot count are skipped, but i still ends at material_ids.Length. With 5
		// ids and 3 slots, the hiding loop starts at 5 and hides nothing.
		for (i = 0; i < material_ids.Length; i++) {
			if (i < this.materialCards.Count) {
				MstMonster table = ISettingGetter<LitJson.JsonData, MstMonster>.table(material_ids[i]);
				MonsterJoin monsterJoin = new MonsterJoin {
					mst = table
				};
				NGUITools.SetActive(this.materialCards[i].root, true);
				if (this.materialCards[i].card_base != null) {
					this.materialCards[i].card_base.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(monsterJoin.mst.index));
					this.materialCards[i].card_base.spriteName = monsterJoin.mst.image;
				}
			}
		}
		for (int j = i; j < this.materialCards.Count; j++) {
			NGUITools.SetActive(this.materialCards[j].root, false);
		}
		// Single throws unless exactly one owned monster has this inventory id.
		MonsterJoin monsterJoin2 = (from c in source
		where c.trn.userInventoryId == base_id
		select c).Single<MonsterJoin>();
		if (monsterJoin2 != null) {
			SystemBase<CardResManager>.Instance.SetupAtlas(int.Parse(monsterJoin2.mst.index), this.card_sprite, null, false);
		}
	}

	public void Play()
	{
		this.SetView(true);
		if (base.animation != null) {
			base.animation.Play();
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_syntesis_start", null);
	}

	protected override void awakeControll()
	{
		this.card_sprite = base.getWidget<UISprite>("card_sprite");
		for (int i = 0; i < Define._evolution_material_max; i++) {
			// "{0:00}" pads to two digits, so i = 0 finds UI_parts_Icon_01. Missing children are
			// skipped, so the list may be shorter than the maximum.
			Transform transform = base.transform.Find(string.Format("cut_in_hand/UI_parts_Icon_{0:00}", i + 1));
			if (transform != null) {
				MonsterEvolutionDrama.MaterialCard item = new MonsterEvolutionDrama.MaterialCard {
					root = transform.gameObject,
					card_base = this.findMonoBehaviour<UISprite>(transform.gameObject, "card_base")
				};
				this.materialCards.Add(item);
			}
		}
		this.animator = base.GetComponent<Animator>();
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
		// The state name must include the layer prefix. SetReceiver must have been called before
		// this point.
		if (this.animator != null && this.animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.end")) {
			SystemBase<AudioManager2>.Instance.ReqSE("se_MixEvo", null);
			this.evolutionRoot.SendMessage("GoToResult");
			this.SetView(false);
		}
	}

	protected override void destroyControll()
	{
	}
}
