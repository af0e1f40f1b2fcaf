/*
 * Resolves a character's special and team skills in battle as Unity coroutines, each of which ends
 * by clearing the BattleSystem IsMoveSkillAction flag. ActionTeamSkill sets that flag, parses the
 * team skill category from its setting text, and starts the damage, condition or recovery
 * coroutine; the four SP skill coroutines instead branch on this character's mSPSkill field.
 * Party-wide effects walk BattleSystem.PlListEntry and team attacks or conditions walk
 * EmEntryList, with every change made through the shared BattleSystem, AudioManager2 and
 * EffectControlSystem singletons. Most coroutines keep the flag set through a timed wait or an
 * animation loop driven by DeltaTime before releasing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AppCharacter : MonoBehaviour
{
	//================================================================================
	// SPスキル
	//================================================================================
	private IEnumerator SkillStatusAll()
	{
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL) {	// 仲間全体の攻撃力.[mSPSkillValue+mSPSkillKeepTurn]
			// Collects each member that actually received the buff, so the attack power label
			// update after the loop covers only those members.
			List<AppCharacter> work = new List<AppCharacter>();
			// Every party member is a candidate. The duplicate check below keeps one attack-up
			// entry per member, so a second cast neither stacks nor refreshes the turn count of an
			// existing one.
			foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlListEntry) {
				// List.Find returns null when no entry matches, so an existing ATK_UP entry of any
				// rate or remaining turns blocks the new one.
				if (chr.mBufStatusList.Find((CharaStatus x) => 
					{ return x.mBufStatus == ChrDefine.eStatus.ATK_UP; } ) != null) 
				{
					Debug.Log("find same status...");
					continue;
				}
				// Sound and effect are requested per buffed member, so three eligible members play
				// the sound three times, and skipped members get neither.
				SystemBase<AudioManager2>.Instance.ReqSE("se_st_up", null);
				CreateEffectOne(chr, "eff_cm_3000_00", 0f);
				// The buff lasts mSPSkillKeepTurn turns at rate mSPSkillValue02. It is added to
				// the list before CalcAtkUp runs with the same rate, so the stored entry and the
				// raised attack stay paired.
				CharaStatus st = new CharaStatus();
				st.mBufStatus = ChrDefine.eStatus.ATK_UP;
				st.mBufTurn = mSPSkillKeepTurn;
				st.mRate = mSPSkillValue02;
				chr.mBufStatusList.Add(st);
				chr.ReqShowStatusIcon(ChrDefine.eStatus.ATK_UP);
				chr.CalcAtkUp(st.mRate);
				work.Add(chr);
			}
			// Started once after the loop with the whole list; the list is still passed when
			// empty, which happens when every member already had the buff.
			StartCoroutine(SystemBase<BattleSystem>.Instance.UpdateAtkPowerLabel(work, false));
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_SPIRIT ||	// 魂属性全体の攻撃力.[mSPSkillValue02+mSPSkillKeepTurn]
			mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_SKILL ||		// 技属性全体の攻撃力.[mSPSkillValue02+mSPSkillKeepTurn]
			mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_BODY ) 		// 体属性全体の攻撃力.[mSPSkillValue02+mSPSkillKeepTurn]
		{
			// Same flow as the party-wide attack-up, limited to members of one element.
			List<AppCharacter> work = new List<AppCharacter>();
			foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlListEntry) {
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_SPIRIT) {
					// At most one of these three checks matches a given mSPSkill. A member outside
					// the chosen element is skipped before the duplicate check, so it gets no
					// sound, effect or buff.
					if (chr.mElement != ChrDefine.eElement.SPIRIT) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_SKILL) {
					if (chr.mElement != ChrDefine.eElement.SKILL) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_BODY) {
					if (chr.mElement != ChrDefine.eElement.BODY) continue;
				}
				// An ATK_UP entry from any attack-up branch blocks this one too, since the check
				// looks only at the status kind.
				if (chr.mBufStatusList.Find((CharaStatus x) => 
					{ return x.mBufStatus == ChrDefine.eStatus.ATK_UP; } ) != null) 
				{
					Debug.Log("find same status...");
					continue;
				}
				SystemBase<AudioManager2>.Instance.ReqSE("se_st_up", null);
				CreateEffectOne(chr, "eff_cm_3000_00", 0f);
				CharaStatus st = new CharaStatus();
				st.mBufStatus = ChrDefine.eStatus.ATK_UP;
				st.mBufTurn = mSPSkillKeepTurn;
				st.mRate = mSPSkillValue02;
				chr.mBufStatusList.Add(st);
				chr.ReqShowStatusIcon(ChrDefine.eStatus.ATK_UP);
				chr.CalcAtkUp(st.mRate);
				work.Add(chr);
			}
			// Label update covers only the members buffed by this element branch.
			StartCoroutine(SystemBase<BattleSystem>.Instance.UpdateAtkPowerLabel(work, false));
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_KNIFE ||	// ナイフ属性全体の攻撃力.[mSPSkillValue02+mSPSkillKeepTurn]
			mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_GUN ||		// 銃属性全体の攻撃力.[mSPSkillValue02+mSPSkillKeepTurn]
			mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_BOMB ||	// 爆発属性全体の攻撃力.[mSPSkillValue02+mSPSkillKeepTurn]
			mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_CHEMICAL ||// 劇物属性全体の攻撃力.[mSPSkillValue02+mSPSkillKeepTurn]
			mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_TRAP ||	// 罠属性全体の攻撃力.[mSPSkillValue02+mSPSkillKeepTurn]
			mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_HEAL )		// 回復属性全体の攻撃力.[mSPSkillValue02+mSPSkillKeepTurn]
		{
			// Same flow again, filtered by mAttackType instead of mElement; for example
			// STATE_ATKUP_ALL_GUN over members typed GUN, KNIFE, GUN buffs only the first and
			// third.
			List<AppCharacter> work = new List<AppCharacter>();
			foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlListEntry) {
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_KNIFE) {
					if (chr.mAttackType != ChrDefine.eAttackType.KNIFE) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_GUN) {
					if (chr.mAttackType != ChrDefine.eAttackType.GUN) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_BOMB) {
					if (chr.mAttackType != ChrDefine.eAttackType.BOMB) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_CHEMICAL) {
					if (chr.mAttackType != ChrDefine.eAttackType.CHEMICAL) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_TRAP) {
					if (chr.mAttackType != ChrDefine.eAttackType.TRAP) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP_ALL_HEAL) {
					if (chr.mAttackType != ChrDefine.eAttackType.HEAL) continue;
				}
				if (chr.mBufStatusList.Find((CharaStatus x) => 
					{ return x.mBufStatus == ChrDefine.eStatus.ATK_UP; } ) != null) 
				{
					Debug.Log("find same status...");
					continue;
				}
				SystemBase<AudioManager2>.Instance.ReqSE("se_st_up", null);
				CreateEffectOne(chr, "eff_cm_3000_00", 0f);
				CharaStatus st = new CharaStatus();
				st.mBufStatus = ChrDefine.eStatus.ATK_UP;
				st.mBufTurn = mSPSkillKeepTurn;
				st.mRate = mSPSkillValue02;
				chr.mBufStatusList.Add(st);
				chr.ReqShowStatusIcon(ChrDefine.eStatus.ATK_UP);
				chr.CalcAtkUp(st.mRate);
				work.Add(chr);
			}
			// Started once per cast after all matching members are handled.
			StartCoroutine(SystemBase<BattleSystem>.Instance.UpdateAtkPowerLabel(work, false));
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL) {	// 仲間全体が確定クリティカル.[なし]
			// Forced critical has no duplicate check and no turn count here; the flag is simply
			// set to true, so casting twice leaves the same state.
			foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlListEntry) {
				CreateEffectOne(chr, "eff_cm_3002_00", 0f);
				chr.mFlgCriticalForce = true;
			}
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_SPIRIT ||	// 魂属性全体が確定クリティカル.[なし]
			mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_SKILL ||	// 技属性全体が確定クリティカル.[なし]
			mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_BODY ) {	// 体属性全体が確定クリティカル.[なし]
			// Element-filtered forced critical; members of other elements keep whatever flag they
			// already had.
			foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlListEntry) {
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_SPIRIT) {
					if (chr.mElement != ChrDefine.eElement.SPIRIT) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_SKILL) {
					if (chr.mElement != ChrDefine.eElement.SKILL) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_BODY) {
					if (chr.mElement != ChrDefine.eElement.BODY) continue;
				}
				// Effect and flag are applied together, only to members that passed the filter.
				CreateEffectOne(chr, "eff_cm_3002_00", 0f);
				chr.mFlgCriticalForce = true;
			}
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_KNIFE ||	// ナイフ属性全体が確定クリティカル.[なし]
			mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_GUN ||		// 銃属性全体が確定クリティカル.[なし]
			mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_BOMB ||	// 爆発属性全体が確定クリティカル.[なし]
			mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_CHEMICAL ||// 劇物属性全体が確定クリティカル.[なし]
			mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_TRAP ||	// 罠属性全体が確定クリティカル.[なし]
			mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_HEAL) {	// 回復属性全体が確定クリティカル.[なし]
			// Attack-type filtered forced critical; six skill kinds share this loop, and at most
			// one filter applies to a given kind.
			foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlListEntry) {
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_KNIFE) {
					if (chr.mAttackType != ChrDefine.eAttackType.KNIFE) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_GUN) {
					if (chr.mAttackType != ChrDefine.eAttackType.GUN) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_BOMB) {
					if (chr.mAttackType != ChrDefine.eAttackType.BOMB) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_CHEMICAL) {
					if (chr.mAttackType != ChrDefine.eAttackType.CHEMICAL) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_TRAP) {
					if (chr.mAttackType != ChrDefine.eAttackType.TRAP) continue;
				}
				//-------------------------------------------------------------------------------------
				if (mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL_ALL_HEAL) {
					if (chr.mAttackType != ChrDefine.eAttackType.HEAL) continue;
				}
				CreateEffectOne(chr, "eff_cm_3002_00", 0f);
				chr.mFlgCriticalForce = true;
			}
		}
		//-------------------------------------------------------------------------------------
		if (	mSPSkill == ChrDefine.eSPSkill.PLAYER_STATE_DMG_CUT_ALL_TURN ||	// プレイヤー被ダメ元減少（ターン）.[mSPSkillValue02:mSPSkillKeepTurn]
				mSPSkill == ChrDefine.eSPSkill.PLAYER_STATE_DMG_CUT_ALL_CNT) {	// プレイヤー被ダメ元減少（回数）.[mSPSkillValue02:mSPSkillKeepTurn]
			// Both kinds use the same cut value. The turn kind passes mSPSkillKeepTurn as the
			// second argument and -1 as the third, the count kind swaps them, so -1 fills the
			// limit that kind does not use.
			if (mSPSkill == ChrDefine.eSPSkill.PLAYER_STATE_DMG_CUT_ALL_TURN) {
				SystemBase<BattleSystem>.Instance.setPlayerDamageCut(mSPSkillValue02, mSPSkillKeepTurn, -1);
			} else {
				SystemBase<BattleSystem>.Instance.setPlayerDamageCut(mSPSkillValue02, -1, mSPSkillKeepTurn);
			}
			// The cut is stored on BattleSystem for the player, so party members only get the
			// visual effect here.
			foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.PlListEntry) {
				CreateEffectOne(chr, "eff_cm_0008_00", 0f);
			}
		}
		//-------------------------------------------------------------------------------------
		float animtime = 0f;
		// Holds IsMoveSkillAction for SKILL_WAIT_TIME of accumulated DeltaTime, tested once per
		// frame; with a limit of 1 and DeltaTime of 0.25 each frame, animtime goes 0.25, 0.5,
		// 0.75, 1.0 and the loop yields four times.
		while (animtime < SKILL_WAIT_TIME) {
			animtime += DeltaTime;
			yield return new WaitForEndOfFrame();
		}
		// Cleared only after the wait, so the flag stays true for the whole wait.
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		yield break;
	}

	//================================================================================
	// SPスキル
	//================================================================================
	private IEnumerator SkillChangeCondition(List<AppCharacter> _chrlist )
	{
		// An empty target list ends the skill at once, after the flag is cleared.
		if(_chrlist.Count <= 0) {
			SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
			yield break;
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.CON_POISON ) {	// 毒.[mSPSkillValue02:mSPSkillKeepTurn]
			// Each target gets poison with mSPSkillKeepTurn in the second argument and
			// mSPSkillValue02 in the third; the order is turns, then value.
			foreach (AppCharacter chr in _chrlist) {
				chr.ReqChangeCondition(ChrDefine.eCondition.POISON, mSPSkillKeepTurn, mSPSkillValue02);
			}
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.CON_BIND ) {	// 拘束.[5:mSPSkillKeepTurn]
			foreach (AppCharacter chr in _chrlist) {
				// Bind passes a fixed 5 as the third argument in place of a skill value.
				chr.ReqChangeCondition(ChrDefine.eCondition.BIND, mSPSkillKeepTurn, 5);
			}
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.CON_PARALYSIS ) {	// 麻痺.[5:mSPSkillKeepTurn]
			foreach (AppCharacter chr in _chrlist) {
				// Paralysis uses the same fixed 5 as bind.
				chr.ReqChangeCondition(ChrDefine.eCondition.PARALYSIS, mSPSkillKeepTurn, 5);
			}
		}
		//-------------------------------------------------------------------------------------
		float animtime = 0f;
		// Same timed wait as SkillStatusAll; the conditions are already requested, so only the
		// release of IsMoveSkillAction is delayed.
		while (animtime < SKILL_WAIT_TIME) {
			animtime += DeltaTime;
			yield return new WaitForEndOfFrame();
		}
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		yield break;
	}

	//================================================================================
	// SPスキル
	//================================================================================
	private IEnumerator SkillItemCreate()
	{
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.ITEM_CREATE_KNIFE ) {	// ナイフ作成.[攻撃力*mSPSkillValue:mSPSkillValue02]
			// Item strength scales with base attack: mAttackOrigin 200 times mSPSkillValue03 1.5
			// gives 300. mSPSkillValue02 is truncated to int, so 2.9 becomes 2, and the last
			// argument is 1 for this kind.
			SystemBase<BattleSystem>.Instance.CreateItem(this, ChrDefine.eItemType.KNIFE, (mAttackOrigin * mSPSkillValue03), (int)mSPSkillValue02, 1);
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.ITEM_CREATE_GUN ) {	// 銃作成.[攻撃力*mSPSkillValue:mSPSkillValue02]
			// Gun item uses the same attack-scaled formula as the knife.
			SystemBase<BattleSystem>.Instance.CreateItem(this, ChrDefine.eItemType.AIRGUN, (mAttackOrigin * mSPSkillValue03), (int)mSPSkillValue02, 1);
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.ITEM_CREATE_BOMB ) {	// 爆弾作成.[攻撃力*mSPSkillValue:mSPSkillValue02]
			SystemBase<BattleSystem>.Instance.CreateItem(this, ChrDefine.eItemType.GRENADE, (mAttackOrigin * mSPSkillValue03), (int)mSPSkillValue02, 1);
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.ITEM_CREATE_CHEMICAL ) {	// 毒作成.[mSPSkillValue02:mSPSkillKeepTurn]
			// Poison ignores attack: it passes a fixed 5f in the third place and mSPSkillKeepTurn,
			// truncated to int, as the last argument where the attack-scaled kinds pass 1.
			SystemBase<BattleSystem>.Instance.CreateItem(this, ChrDefine.eItemType.POISON, 5f, (int)mSPSkillValue02, (int)mSPSkillKeepTurn);
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.ITEM_CREATE_TRAP ) {	// 罠作成.[mSPSkillValue02:mSPSkillKeepTurn]
			// Trap follows the poison pattern with a fixed 1f in the third place.
			SystemBase<BattleSystem>.Instance.CreateItem(this, ChrDefine.eItemType.ROPE, 1f, (int)mSPSkillValue02, (int)mSPSkillKeepTurn);
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.ITEM_CREATE_HEAL ) {	// 回復アイテム作成.[攻撃力*mSPSkillValue:mSPSkillValue02]
			// Heal item uses the same attack-scaled formula as knife, gun and bomb.
			SystemBase<BattleSystem>.Instance.CreateItem(this, ChrDefine.eItemType.LUNCHBOX, (mAttackOrigin * mSPSkillValue03), (int)mSPSkillValue02, 1);
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.ITEM_CREATE_BOOK ) {	// 本作成.[mSPSkillValue02]
			// Book and puddle pass a fixed 1f and 1, so only mSPSkillValue02 varies between casts.
			SystemBase<BattleSystem>.Instance.CreateItem(this, ChrDefine.eItemType.BOOK, 1f, (int)mSPSkillValue02, 1);
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.ITEM_CREATE_PUDDLE ) {	// 水たまり作成.[mSPSkillValue02]
			SystemBase<BattleSystem>.Instance.CreateItem(this, ChrDefine.eItemType.PUDDLE, 1f, (int)mSPSkillValue02, 1);
		}
		//-------------------------------------------------------------------------------------
		float animtime = 0f;
		// Same timed wait before releasing IsMoveSkillAction; the item is already created when the
		// wait starts.
		while (animtime < SKILL_WAIT_TIME) {
			animtime += DeltaTime;
			yield return new WaitForEndOfFrame();
		}
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		yield break;
	}
			
	//================================================================================
	// SPスキル
	//================================================================================
	private IEnumerator SkillOther()
	{
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.START_COMBO_PLUS ) {	// 戦闘開始時のコンボ数追加.[なし:mSPSkillValue02:なし]
			// mSPSkillValue02 is truncated before it is added, so 2.5 adds 2 combos.
			SystemBase<BattleSystem>.Instance.AddCombo((int)mSPSkillValue02);
		}
		//-------------------------------------------------------------------------------------
		if (mSPSkill == ChrDefine.eSPSkill.FEVER_POINT_UP ) {	// フィーバーポイント増加.[なし:mSPSkillValue02:なし]
			// The effect plays only on the caster, not on the party.
			CreateEffectOne(this, "eff_cm_3002_00", 0f);
			int fpoint = SystemBase<BattleSystem>.Instance.mFeverPoint;
			// mSPSkillValue02 is a percent of mFeverPointMax: max 1000 and value 25 add
			// 1000*25*0.01 = 250. The product is truncated, so max 1000 and value 0.15 add 1.
			fpoint += (int)((float)SystemBase<BattleSystem>.Instance.mFeverPointMax * mSPSkillValue02 * 0.01f);
			SystemBase<BattleSystem>.Instance.mFeverPoint = fpoint;
		}
		//-------------------------------------------------------------------------------------
		float animtime = 0f;
		while (animtime < SKILL_WAIT_TIME) {
			animtime += DeltaTime;
			yield return new WaitForEndOfFrame();
		}
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		yield break;
	}

	//================================================================================
	//!< チームスキル発動.
	//================================================================================
	public void ActionTeamSkill(BattleSystem.SkillInfo _info)
	{
		// Set before parsing and dispatch; each coroutine started below clears it when it
		// finishes.
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = true;
		//================================================================================
		ChrDefine.eSPSkill kind = (ChrDefine.eSPSkill)Enum.Parse(typeof(ChrDefine.eSPSkill), _info.mSkill.team_skill_categoly);
		//-------------------------------------------------------------------------------------
		if (kind == ChrDefine.eSPSkill.DMG_ALL_NORMAL ||// 通常属性全体へのダメージ.←エフェクト有り
			kind == ChrDefine.eSPSkill.DMG_ALL_KNIFE ||	// ナイフ属性全体へのダメージ.←エフェクト有り
			kind == ChrDefine.eSPSkill.DMG_ALL_GUN ||	// 銃属性全体へのダメージ.←エフェクト有り
			kind == ChrDefine.eSPSkill.DMG_ALL_BOMB ||	// 爆発属性全体へのダメージ.←エフェクト有り
			kind == ChrDefine.eSPSkill.DMG_ALL_CHEMICAL ||// 劇物属性全体へのダメージ.←エフェクト有り
			kind == ChrDefine.eSPSkill.DMG_ALL_TRAP )	// 罠属性全体へのダメージ.←エフェクト有り
		{
			// Six damage kinds share one coroutine; the attack type used for its animation comes
			// from the setting's attack type text, not from this kind.
			StartCoroutine(TeamSkillDmgAll(_info.mSkill));
		}
		//-------------------------------------------------------------------------------------
		if (kind == ChrDefine.eSPSkill.CON_ALL_POISON) {	// 毒状態付与.
			// Only the poison category maps to a condition inside TeamSkillConAll.
			StartCoroutine(TeamSkillConAll(_info.mSkill));
		}
		//-------------------------------------------------------------------------------------
		if (kind == ChrDefine.eSPSkill.HEAL_POINT ||	// 体力回復.
			kind == ChrDefine.eSPSkill.HEAL_CONF) 		// コンディションゲージ回復.
		{
			// Both recovery kinds share one coroutine, which picks its formula by parsing the same
			// category again.
			StartCoroutine(SPSkillCureAll(_info.mSkill));
		}
	}

	//================================================================================
	//!< 「チームスキル」全体ダメージ.
	//================================================================================
	private IEnumerator TeamSkillDmgAll(TeamSkillSetting _skillinfo)
	{
		//---------------------------------------------------------------------------------------------------
		// エフェクト.
		//---------------------------------------------------------------------------------------------------
		GameObject obj1 = new GameObject("eft");
		// The two holder objects carry the opening effects; they stay alive through the animation
		// and are destroyed after damage is dealt.
		obj1.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		obj1.layer = LayerMask.NameToLayer("Layer3D");
		Vector3 rot = new Vector3(0, -75f, 0);
		SystemBase<EffectControlSystem>.Instance.CreateEft(obj1, "eff_cm_2003_00", "Joint", rot, Vector3.zero);
		//---------------------------------------------------------------------------------------------------
		// エフェクト.
		//---------------------------------------------------------------------------------------------------
		GameObject obj2 = new GameObject("eft");
		obj2.transform.position = new Vector3(0.0f, 40f, 0.0f);
		obj2.layer = LayerMask.NameToLayer("Layer3D");
		Vector3 rot2 = new Vector3(0, -100f, 0);
		SystemBase<EffectControlSystem>.Instance.CreateEft(obj2, "eff_cm_2004_00", "Joint", rot2, Vector3.zero);
		//---------------------------------------------------------------------------------------------------
		ChrDefine.eAttackType type = (ChrDefine.eAttackType)Enum.Parse(typeof(ChrDefine.eAttackType), _skillinfo.team_skill_attack_type);
		// frame is the number of counted frames between effect bursts, looked up from the attack
		// type.
		int frame = ChrDefine.GetCmnTeamSkillFrame(type);
		// Unity defers Destroy to the end of the frame, so the holder still exists while CreateEft
		// runs for the water effect.
		if (type == ChrDefine.eAttackType.WATER) {
			GameObject obj = new GameObject("water");
			obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
			obj.layer = LayerMask.NameToLayer("Layer3D");
			SystemBase<EffectControlSystem>.Instance.CreateEft(obj, "eff_cm_2521_00", "Joint", Vector3.up, Vector3.zero);
			Destroy(obj);
		}
		//---------------------------------------------------------------------------------------------------
		// ●インターバルフレームで分岐.
		//---------------------------------------------------------------------------------------------------
		float animtime = 0.0f;
		int cnt = 0;
		// Runs until animtime passes 1.0; a left mouse press on any frame adds 1.0 and ends the
		// loop after that frame. With frame 3, bursts of two effects spawn on counts 0, 3, 6 and
		// so on.
		while (animtime <= 1.0f) {
			if (cnt % frame == 0) {
				CreateTeamSkillEffect(type);
				CreateTeamSkillEffect(type);
			}
			animtime += 1.0f * DeltaTime;
			if (Input.GetMouseButtonDown(0)) animtime += 1.0f;
			cnt++;
			yield return new WaitForEndOfFrame();
		}		
		//================================================================================
		foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.EmEntryList) {
			if(chr == null) continue;
			// CalcSkillDmg runs once per enemy with this character as the source, so each enemy
			// gets its own computed value.
			int dmg = CalcSkillDmg(this);
			chr.AddDamage(dmg, false);
		}
		// Holders are destroyed after damage, so the opening effects last through the whole
		// animation.
		Destroy(obj1);
		Destroy(obj2);
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		yield break;
	}	

	//================================================================================
	//!< 「チームスキル」全体付与.
	//================================================================================
	private IEnumerator TeamSkillConAll(TeamSkillSetting _skillinfo)
	{
		//---------------------------------------------------------------------------------------------------
		// エフェクト.
		//---------------------------------------------------------------------------------------------------
		GameObject obj1 = new GameObject("eft");
		obj1.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		obj1.layer = LayerMask.NameToLayer("Layer3D");
		Vector3 rot = new Vector3(0, -75f, 0);
		SystemBase<EffectControlSystem>.Instance.CreateEft(obj1, "eff_cm_2003_00", "Joint", rot, Vector3.zero);
		//---------------------------------------------------------------------------------------------------
		// エフェクト.
		//---------------------------------------------------------------------------------------------------
		GameObject obj2 = new GameObject("eft");
		obj2.transform.position = new Vector3(0.0f, 40f, 0.0f);
		obj2.layer = LayerMask.NameToLayer("Layer3D");
		Vector3 rot2 = new Vector3(0, -100f, 0);
		SystemBase<EffectControlSystem>.Instance.CreateEft(obj2, "eff_cm_2004_00", "Joint", rot2, Vector3.zero);
		//---------------------------------------------------------------------------------------------------
		ChrDefine.eAttackType type = (ChrDefine.eAttackType)Enum.Parse(typeof(ChrDefine.eAttackType), _skillinfo.team_skill_attack_type);
		int frame = ChrDefine.GetCmnTeamSkillFrame(type);
		// con stays NONE for any category other than CON_ALL_POISON, since the switch maps only
		// that one.
		ChrDefine.eCondition con = ChrDefine.eCondition.NONE;
		ChrDefine.eSPSkill skill_ctg = (ChrDefine.eSPSkill)Enum.Parse(typeof(ChrDefine.eSPSkill), _skillinfo.team_skill_categoly);
		switch (skill_ctg) {
			case ChrDefine.eSPSkill.CON_ALL_POISON:	// 毒状態付与.
				con = ChrDefine.eCondition.POISON;
				break;
		}
		//---------------------------------------------------------------------------------------------------
		// ●インターバルフレームで分岐.
		//---------------------------------------------------------------------------------------------------
		float animtime = 0.0f;
		int cnt = 0;
		// Same skippable burst loop as the damage coroutine, with the same interval lookup.
		while (animtime <= 1.0f) {
			if (cnt % frame == 0) {
				CreateTeamSkillEffect(type);
				CreateTeamSkillEffect(type);
			}
			animtime += 1.0f * DeltaTime;
			if (Input.GetMouseButtonDown(0)) animtime += 1.0f;
			cnt++;
			yield return new WaitForEndOfFrame();
		}		
		//================================================================================
		foreach (AppCharacter chr in SystemBase<BattleSystem>.Instance.EmEntryList) {
			if(chr == null) continue;
			// Both setting values are parsed from text for each enemy; int.Parse throws a
			// FormatException on non-numeric text. value_2 fills the turn slot and value_3 the
			// value slot, the same order SkillChangeCondition uses.
			chr.ReqChangeCondition(con, int.Parse(_skillinfo.team_skill_value_2), int.Parse(_skillinfo.team_skill_value_3));
		}
		Destroy(obj1);
		Destroy(obj2);
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		yield break;
	}
	
	//================================================================================
	//!< 「チームスキル」回復.
	//================================================================================
	private IEnumerator SPSkillCureAll(TeamSkillSetting _skillinfo)
	{
		// There is no wait loop: the whole body runs before its first yield, so StartCoroutine
		// returns with recovery applied and IsMoveSkillAction already false.
		CreateTeamSkillEffect(ChrDefine.eAttackType.HEAL);
		int recovery = 0;
		// This branch reads the category passed in _skillinfo, not this character's mSPSkill.
		ChrDefine.eSPSkill heal_ctg = (ChrDefine.eSPSkill)Enum.Parse(typeof(ChrDefine.eSPSkill), _skillinfo.team_skill_categoly);
		if (heal_ctg == ChrDefine.eSPSkill.HEAL_POINT) {		// 体力回復.[mSPSkillValue02:なし:なし]
			// Both formulas read this character's mSPSkillValue02, not a value from _skillinfo;
			// HEAL_POINT adds it as a flat amount.
			recovery = (int)mSPSkillValue02;
		} else
			if (heal_ctg == ChrDefine.eSPSkill.HEAL_CONF) {		// コンディションゲージ回復.[mSPSkillValue02:なし:なし]
			// HEAL_CONF treats mSPSkillValue02 as a percent of max hit points: max 500 and value
			// 20 give 100.
			recovery = (int)((float)SystemBase<BattleSystem>.Instance.mPlayerHitPointMax * 0.01f * mSPSkillValue02);
		}
		SystemBase<BattleSystem>.Instance.mPlayerHitPoint += recovery;
		// Clamped to max: 450 plus 100 reaches 550 and is set back to 500. For any other category
		// recovery stays 0 and only this clamp applies.
		if (SystemBase<BattleSystem>.Instance.mPlayerHitPoint >= SystemBase<BattleSystem>.Instance.mPlayerHitPointMax) {
			SystemBase<BattleSystem>.Instance.mPlayerHitPoint = SystemBase<BattleSystem>.Instance.mPlayerHitPointMax;
		}
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		yield break;
	}
}
