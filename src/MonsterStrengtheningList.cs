/*
 * Drives the monster-strengthening card list in two modes: picking one base monster, or filling up
 * to material_max numbered select marks with material monsters. Clicks and long presses go to the
 * MonsterStrengthening root given to SetReceiver. Each change to the material selection is
 * followed by UpdateBottomMenu, which compacts the marks and recomputes the price, selection count
 * and resulting level on the bottom menu. SetSelectMode stores the mode that CheckFilter and
 * CardBaseSetting branch on. CreateSelectMark must run before material selection, because until
 * then selectMark is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*==========================================================================================================
// モンスター強化リスト
//========================================================================================================*/
public class MonsterStrengtheningList : TrnMonsterListBase
{
	/*==========================================================================================================
	// select mode
	//========================================================================================================*/
	public enum SelectMode
	{
		BaseSelect,
		MaterialSelect,
	};



	/// <summary>
	/// The base monster, set by a click in BaseSelect mode or by SetBaseUnitData; its element,
	/// level, experience and limit-break count feed the material totals.
	/// </summary>
	private MonsterJoin base_mj;
	private SelectMode listMode;
    private MonsterStrengthening strengtheningRoot = null;
	private MonsterStrengtheningListBottomMenu strengtheningListBottomMenu = null;

	/// <summary>
	/// One mark per material slot, in slot order; a mark whose uiCardControll is null is an empty
	/// slot.
	/// </summary>
	private List<MonsterStrengthSelectCard> selectMark;

	public int material_max		{ get { return MonsterStrengthening.material_max; } }
	public SelectMode ListMode	{ get { return listMode; } }



    /*==========================================================================================================
    // Camera
    //========================================================================================================*/
    public void	SetView( bool flag )
    {
		SetCameraEnable( flag );
		// The bottom menu is recomputed from the current marks only when the view is being shown.
		if( flag ) {
			UpdateBottomMenu();
		}
    }



    /*==========================================================================================================
    // Receiver
    //========================================================================================================*/
    public void	SetReceiver( MonsterStrengthening root, MonsterStrengtheningListBottomMenu bottomMenu )
    {
		strengtheningRoot = root;
		strengtheningListBottomMenu = bottomMenu;

		if( strengtheningListBottomMenu != null &&
			strengtheningListBottomMenu.btn_ok != null )
		{
			// The handler is bound by its method name as a string, so renaming OnOkButton stops
			// the OK button from reaching it.
			AddEventTrigger( strengtheningListBottomMenu.btn_ok.gameObject, this, "OnOkButton", "onClick" );
		}
    }

	/*==========================================================================================================
	// SelectMode
	//========================================================================================================*/
	public void	SetSelectMode( SelectMode mode, UnityEngine.Object prefabCard )
	{
		// The mode is stored before the view is rebuilt because CheckFilter and CardBaseSetting
		// pick their rules from it; material mode gets the Short scroll area, base mode the Normal
		// one.
		listMode = mode;
		switch( listMode ) {
		case SelectMode.BaseSelect:
			SetScrollArea( ScrollArea.Normal );
			break;
		case SelectMode.MaterialSelect:
			SetScrollArea( ScrollArea.Short );
			break;
		}

		ChangeViewItem( prefabCard );
	}

	/*==========================================================================================================
	// SelectCardMaker
	//========================================================================================================*/
	public void	CreateSelectMark( UnityEngine.Object prefabSelect )
	{
		// With a null prefab no marks are created and selectMark keeps its old value, null at
		// first, which the null checks in ResetMultiSelect and UpdateBottomMenu allow for.
		if( prefabSelect ) {
			selectMark = new List<MonsterStrengthSelectCard>();

			for( int i = 0; i < material_max; ++i ) {
				GameObject select = Instantiate( prefabSelect ) as GameObject;
				SetParent( select, uiGrid.transform );
				MonsterStrengthSelectCard	card = select.AddComponent<MonsterStrengthSelectCard>();
				selectMark.Add( card );
			}

			for( int i = 0; i < selectMark.Count; ++i ) {
				// Slots are labelled from 1, so with material_max 5 the marks read "1" to "5"; all
				// start hidden.
				selectMark[i].SetValue( ( i + 1 ).ToString(), SelectCardBase.SpriteName.select_base_01 );
				selectMark[i].SetView( false );
			}
		}
	}

	/*==========================================================================================================
	// Reset
	//========================================================================================================*/
	public void ResetMultiSelect()
	{
		if( selectMark != null ) {
			foreach( var mark in selectMark ) {
				// Empties every slot but does not refresh the bottom menu, so callers follow it
				// with UpdateBottomMenu.
				mark.SetCardControll( null );
			}
		}
	}

	/*==========================================================================================================
	// UnitData
	//========================================================================================================*/
	public void	SetBaseUnitData( MonsterJoin mj ) { base_mj = mj; }



	/*==========================================================================================================
	// Camera Control
	//========================================================================================================*/
	private void SetCameraEnable( bool flag )
	{
		// Turns each listed camera and, when present, its UICamera component on or off together,
		// so touch handling follows rendering.
		camraList.ForEach( ( obj ) => {
			obj.enabled = flag;
			UICamera	uiCamera = obj.GetComponent<UICamera>();
			if( uiCamera != null ) {
				uiCamera.enabled = flag;
			}
		} );
	}

	/*==========================================================================================================
	// BottomMenu Control
	//========================================================================================================*/
	private void UpdateBottomMenu()
	{
		if( selectMark == null ) {
			return;
		}

		// A snapshot of the slot contents, so that overwriting marks below doesn't change what is
		// being read.
		List<UICardControll>	listUCC = selectMark.Select( c => c.uiCardControll ).ToList();

		int	idx = 0;
		// Compacts the slots: unlocked cards with data move to the front in their current order,
		// and empty slots, cards without data, or cards locked since selection are dropped. For
		// example, marks [A, locked B, C] become [A, C, empty].
		foreach( var ucc in listUCC ) {
			if( ucc == null || ucc.monsterJoin == null || ucc.monsterJoin.trn == null ) {
				continue;
			}
			if( !ucc.monsterJoin.trn.locked ) {
				selectMark[idx].SetCardControll( ucc );
				idx += 1;
			}
		}

		// Clears the slots left over after compaction.
		while( idx < selectMark.Count ) {
			selectMark[idx].SetCardControll( null );
			idx += 1;
		}
		

		// These defaults make the menu show a price of 0 and "1→1" when no base is set.
		int	point = 0;
		int	exp = 0;
		int	count = 0;
		int	srcLv = 1;
		int	dstLv = 1;
		int	dstLvMax = 1;
		int	limitBreakCount = 0;
		foreach( var mark in selectMark ) {
			if( mark.uiCardControll == null || mark.uiCardControll.monsterJoin == null ) {
				continue;
			}
			MonsterJoin mj = mark.uiCardControll.monsterJoin;
			if( mj.trn == null ) {
				continue;
			}
			// Each material's experience comes from its rarity, level and base experience,
			// compared against the base's element, which is -1 when there is no base.
			exp += UtilityGame.CalcPowerUpExp( mj.mst.chara_rare, mj.trn.level, mj.mst.exp_base, 
													base_mj != null ? base_mj.mst.chara_element : -1, mj.mst.chara_element );

			if( UtilityGame.CheckLimitBreakMaterial( base_mj.mst.index, mj.mst.index ) )
				limitBreakCount++;

			count++;
		}
		if( base_mj != null && base_mj.trn != null )
		{
			// The price is per material at the base's level, e.g. 100 per material with 3
			// materials gives 300.
			point = UtilityGame.CalcPowerUpPrice( base_mj.trn.level ) * count;
			srcLv = base_mj.trn.level;
			dstLv = UtilityGame.CalcLvFromTotalExp( base_mj.mst.chara_rare, exp + base_mj.trn.exp );
			dstLvMax = UtilityGame.CalcMaxLv(base_mj.mst.index, base_mj.trn != null ? base_mj.trn.limitbreakCount : 0);
			// The level reached by the combined experience is held between the current level and
			// the cap for the base's limit-break count, e.g. current 20, computed 45, cap 40 gives
			// 40.
			dstLv = Mathf.Clamp( dstLv, srcLv, dstLvMax );
		}
		// OK stays disabled until at least one material is in a slot.
		strengtheningListBottomMenu.SetOkButtonEnable( 0 < count );
		if( strengtheningListBottomMenu.coin_number != null ) {
			UserProfile	profile = ParameterUserProfile.OwnerProfile;
			strengtheningListBottomMenu.coin_number.text = string.Format( "{0}", point );
			// The price turns red when the owner can't afford it, otherwise it returns to the
			// colour the bottom menu saved in awakeControll.
			if( profile.money < point ) {
				strengtheningListBottomMenu.coin_number.color = Color.red;
			}
			else {
				strengtheningListBottomMenu.coin_number.color = strengtheningListBottomMenu.coin_number_def_color;
			}
		}
		if( strengtheningListBottomMenu.select_number != null ) {
			// Shown as selected/maximum, e.g. "3/5".
			strengtheningListBottomMenu.select_number.text = string.Format( "{0}/{1}", count, material_max );
		}
		if( strengtheningListBottomMenu.level_number != null ) {
			// Shown as current→resulting level, e.g. "20→40".
			strengtheningListBottomMenu.level_number.text = string.Format( "{0}→{1}", srcLv, dstLv );
		}
	}



	/*==========================================================================================================
	// List Content Sync
	//========================================================================================================*/
	private void ChangeViewItem( UnityEngine.Object prefabCard )
	{
		UpdateHavingCardInfo( prefabCard );
	}

	/*==========================================================================================================
	// CardType Check
	//========================================================================================================*/
	private bool	CheckCardType( MonsterJoin mj, ChrDefine.eCardType type )
	{
		if( mj.mst != null ) {
			// Compares the enum's numeric value with the master card type; without master data the
			// answer is false.
			return (int)type == mj.mst.card_type;
		}
		return false;
	}



	/*==========================================================================================================
	// Input.
	//========================================================================================================*/
	private void	OnResetButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Click" );

		ResetMultiSelect();
		UpdateBottomMenu();
	}

	private void	OnOkButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );

		List<MonsterJoin>	listMJ = new List<MonsterJoin>();

		// Gathers the materials in slot order, skipping empty slots, for the root to consume.
		foreach( var mark in selectMark ) {
			if( mark.uiCardControll != null &&
				mark.uiCardControll.monsterJoin != null ) {
				listMJ.Add( mark.uiCardControll.monsterJoin );
			}
		}

		if( listMJ.Count <= selectMark.Count ) {
			strengtheningRoot.SelectMaterialUnit( listMJ.ToArray() );
		}
	}

	private void	SetStrengtheningEnableCard( CardObjBase card )
	{
		if( card == null ) {
			return;
		}

		bool	enable = false;
		if( card.monsterJoin != null &&
			card.monsterJoin.trn != null &&
			card.monsterJoin.mst != null ) {
			//スキルのlvupも目的となり得るため
			int	nextlv = ChrDefine.limitTable[card.monsterJoin.trn.limitbreakCount];
			// A card is enabled if it is below the level cap for its limit-break count, or if its
			// skill level, stored as a string, is below MAXSKILLLEVEL and it has a special skill
			// other than "so_skill_none". So a card already at its level cap still qualifies while
			// its skill can rise.
			if( card.monsterJoin.trn.level < nextlv || (int.Parse(card.monsterJoin.trn.skillLevel) < ChrDefine.MAXSKILLLEVEL && card.monsterJoin.mst.chara_sp_s_id != "so_skill_none") ) {
				enable = true;
			}
		}
		card.SetButtonEnable( enable );
	}
	
	protected override void awakeControll()
	{
		base.awakeControll();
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

	/*==========================================================================================================
	// Override Input
	//========================================================================================================*/
	protected override void OnCardClick( UICardControll ucc )
	{
		// Clicks are ignored until the owned-card list has finished updating.
		if( isUpdateHavingCardEnd == false ) return;

		if( strengtheningRoot != null &&
			ucc.monsterJoin != null &&  
			ucc.monsterJoin.trn != null )
		{
			// In BaseSelect the clicked card becomes base_mj, is shown on the bottom menu icon and
			// is passed to the root.
			switch( listMode ) {
			case SelectMode.BaseSelect:
				// ベースモンスター選択
				base_mj = ucc.monsterJoin;
				strengtheningListBottomMenu.SetBaseIcon( ucc );
				strengtheningRoot.SelectBaseUnit( ucc.monsterJoin );
				
				SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );
				break;
			case SelectMode.MaterialSelect:
				// 材料モンスター選択

				// 同じモンスターが指定されていないか調べ、先にあれば外す
				List<UICardControll>	listUCC = selectMark.Select( c => c.uiCardControll ).ToList();

				// Clicking a selected card deselects it: removing it from the snapshot shifts
				// later entries forward, and rewriting the marks from it closes the gap, e.g. [A,
				// B, C, empty] with B clicked becomes [A, C, empty, empty].
				if( listUCC.Remove( ucc ) ) {
					// 消した
					SystemBase<AudioManager2>.Instance.ReqSE( "se_Cancel" );

					var idx = 0;
					for( ; idx < listUCC.Count ; ++idx ) {
						selectMark[idx].SetCardControll( listUCC[idx] );
					}

					for( ; idx < selectMark.Count ; ++idx ) {
						selectMark[idx].SetCardControll( null );
					}
				}
				else {
					// 差し込む
					SystemBase<AudioManager2>.Instance.ReqSE( "se_Click" );

					// A new card goes into the first empty slot; when every slot is full nothing
					// is assigned, though the click sound has already played.
					for( int i = 0; i < selectMark.Count; ++i ) {
						if( selectMark[i].uiCardControll == null ) {
							selectMark[i].SetCardControll( ucc );
							break;
						}
					}
				}

				UpdateBottomMenu();
				break;
			}
		}
	}

    protected override void OnCardLongPress( UICardControll ucc )
    {
        if ( isUpdateHavingCardEnd == false ) return;

        if ( strengtheningRoot != null &&
             ucc.monsterJoin != null &&
             ucc.monsterJoin.trn != null ) {
            SystemBase < AudioManager2 >.Instance.ReqSE( "se_Accept" );
            // A long press opens the detail view in either mode, without touching the selection.
            strengtheningRoot.SelectUnitDetail( ucc.monsterJoin );
        }
    }

    /*==========================================================================================================
    // Override Filter
    //========================================================================================================*/
    protected override bool CheckFilter( MonsterJoin mj )
	{
		// The base filter runs first; the mode only narrows cards that pass it and have master
		// data.
		bool	flag = base.CheckFilter( mj );
		if( flag && mj.mst != null ) {
			switch( listMode ) {
			case SelectMode.BaseSelect:
				flag = UtilityGame.IsCardTypeNormal( mj.mst.card_type );
				break;
			case SelectMode.MaterialSelect:
				// Materials also accept BREAK cards, while base selection accepts only normal card
				// types.
				flag = UtilityGame.IsCardTypeNormal( mj.mst.card_type ) || mj.mst.card_type == (int)ChrDefine.eCardType.BREAK;
				break;
			}
		}
		return flag;
	}

	protected override void CardBaseSetting( ref CardObjBase cardBase )
	{
		base.CardBaseSetting( ref cardBase );

		MonsterJoin	mj = cardBase.monsterJoin;

		switch( listMode ) {
		case SelectMode.BaseSelect:
			bool	levelMax = false;
			bool	use = false;
			bool	maxLimitBreak = false;
			if( mj != null && mj.mst != null && mj.trn != null ) {
				// Max level means reaching the cap for the card's current limit-break count.
				levelMax = mj.trn.level >= UtilityGame.CalcMaxLv( mj.mst.index , mj.trn != null ? mj.trn.limitbreakCount : 0 );
				use = DeckUseInventoryIds.Contains( mj.trn.userInventoryId );
				maxLimitBreak = mj.trn.limitbreakCount >= mj.trn.maxLimitbreakCount;
			}
			var	ucc = cardBase.uiCardControll;
			if( ucc != null ) {
				// A card at max level stays selectable as a base only while it can still
				// limit-break; below max level it is always enabled here.
				if( levelMax ) {
					ucc.SetButtonEnable( !maxLimitBreak );
				}
				else {
					ucc.SetButtonEnable( true );
				}
				ucc.Use = use;
			}

			// SetStrengtheningEnableCard then applies its own level and skill rule to the card.
			SetStrengtheningEnableCard( cardBase );
			break;
		case SelectMode.MaterialSelect:
			bool	same = false, useInDeck = false, locked = false;
			if( mj != null && mj.mst != null && mj.trn != null ) {
				// Marks the base monster itself, so it can't be used as its own material.
				same = mj.trn.userInventoryId == base_mj.trn.userInventoryId;
				useInDeck = DeckUseInventoryIds.Contains( mj.trn.userInventoryId );
				locked = mj.trn.locked;
			}
			var	_ucc = cardBase.uiCardControll;
			if( _ucc != null ) {
				// A material is disabled if it is the base, in a deck, or locked.
				_ucc.SetButtonEnable( false == ( same || useInDeck || locked ) );
				_ucc.Use = useInDeck;
			}
			break;
		}
	}

	/*==========================================================================================================
	// Override Sort & Filter
	//========================================================================================================*/
	protected override void SortList( int type )
	{
		// Sorting or filtering reorders the cards, so the selection is cleared and the totals
		// reset before the base class rebuilds the list.
		ResetMultiSelect();
		UpdateBottomMenu();

		base.SortList( type );
	}

	protected override void FilterList( bool[] flags )
	{
		ResetMultiSelect();
		UpdateBottomMenu();

		base.FilterList( flags );
	}
}
