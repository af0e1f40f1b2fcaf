/*
 * Plays the strengthening animation. SetMonster fills the parent card and the material icons from
 * owned monsters, and Play shows the view and starts the effect and its sound. Each update then
 * checks the Animator until it reaches its end state, tells the receiver to go to the result, and
 * hides the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MonsterStrengtheningDrama : UIControllBase {
	UISprite card_sprite;
	Animator animator;

	MonsterStrengthening strengtheningRoot;

	[System.Serializable]
	public class MaterialCard{
		public GameObject root;
		public UISprite card_base;
	}

	/// <summary>
	/// Filled in awakeControll with one entry per numbered child found, so it may hold fewer than
	/// material_max slots.
	/// </summary>
	public List<MaterialCard> materialCards = new List<MaterialCard>();

	public int material_max{get{return MonsterStrengthening.material_max;}}
	protected MstDefines mstDefines{ get { return MstDefinesGetter.GetCommon(); } }

	public void SetView(bool flag)
	{
		NGUITools.SetActive( gameObject, flag);
		
	}

	public void SetReceiver(MonsterStrengthening root)
	{
		strengtheningRoot = root;
	}

	public void SetMonster(int base_id, int[] material_ids)
	{
		// Only monsters with inventory data are kept, because the lookups below match on
		// trn.userInventoryId. Single throws if an id matches no entry or several.
		IEnumerable<MonsterJoin> joins = MonsterManager.JoinOfHaving(null, null, true).Where(c=>c.trn != null);

		int i=0;
		// i ends at the number of material ids, so the next loop hides the rest. For 3 ids and 5
		// slots, slots 0-2 show and slots 3-4 hide.
		for(;i<material_ids.Length;++i)
		{
			if(i<materialCards.Count)
			{
				//素材カードを設定
				MonsterJoin materialMonster = joins.Single(c=>c.trn.userInventoryId==material_ids[i]);

				NGUITools.SetActive(materialCards[i].root, true);
				if(null!=materialCards[i].card_base)
				{
					materialCards[i].card_base.atlas = SystemBase<IconResManager>.Instance.GetChrAtlas(int.Parse(materialMonster.mst.index));
					materialCards[i].card_base.spriteName = materialMonster.mst.image;
				}
			}
		}

		for(int j=i;j<materialCards.Count;j++)
		{
			//未使用のは非表示に
			NGUITools.SetActive(materialCards[j].root, false);
		}

		//よほどのことがない限りは居るはず
		MonsterJoin targetMonster = joins.Single(c=>c.trn.userInventoryId == base_id);
		if(null!=targetMonster)
		{
			//親カードを設定
			SystemBase<CardResManager>.Instance.SetupAtlas(int.Parse(targetMonster.mst.index), card_sprite,null, false);
		}

	}

	public void Play()
	{
		SetView(true);
		if (animation != null) {
			animation.Play();
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_syntesis_start", null);
	}

	protected override void awakeControll ()
	{
		card_sprite = getWidget<UISprite>( "card_sprite");

		for(int i=0;i<material_max;i++){
			// Slot names are one-based and two-digit, so i=0 looks for UI_parts_Icon_01.
			Transform card = transform.Find( string.Format("UI_parts_Icon_{0:00}", i+1));
			if( null != card){
				MaterialCard materialCard = new MaterialCard();
				materialCard.root = card.gameObject;
				materialCard.card_base = findMonoBehaviour<UISprite>(card.gameObject, "card_base");
				materialCards.Add( materialCard);
			}
		}

		animator = GetComponent<Animator>();
	}
	
	protected override void startControll ()
	{
	}
	
	protected override void updateControll ()
	{
		if( null != animator ){
			// SetReceiver must have been called before this state is reached.
			if(animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.end")){
				strengtheningRoot.SendMessage("GoToResult");
				SetView(false);
			}
		}
	}
	
	protected override void destroyControll ()
	{
	}
}
