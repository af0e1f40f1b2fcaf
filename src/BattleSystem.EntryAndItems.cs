/*
 * Runs the start-of-battle entry sequence, the pickup items that appear on the field, and the
 * bookkeeping for the player character lists. MstepPlEntry is a sub-step state machine driven by
 * mMainStepSub: initEntryBefore fills the deck, characters then enter one at a time, play a
 * pre-battle pose, and initEntryAfter hands over to wave setup. MstepUseItem is a second state
 * machine: for each attack triangle it looks for items enclosed by a team of three, fires each
 * item in turn, then clears finished triangles and sets OrderMainStep. Items live in mItemList
 * from CreateItem until ItemDestroy or ItemDestroyOver removes them and a coroutine plays their
 * exit animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class BattleSystem : SystemBase<BattleSystem>
{
	//---------------------------------------------------
	// リーダースキル：囲んだ時にHP回復
	//---------------------------------------------------
	private void CheckLeaderSkill_HealEnClose()
	{
		// Leader and friend skills are checked separately, so with both set to HEAL_ENCLOSE the
		// heal applies twice, and the sound and effect still play only once.
		bool healed = false;
		if (mLeaderSkill == ChrDefine.ePassiveSkill.HEAL_ENCLOSE) {
			// Heal is a percentage of max HP, truncated to int: max 1000 and value 10 give 100 per
			// matching skill, so 200 with both, capped at the max.
			int heal = (int)(mPlayerHitPointMax * mLeaderSkillValue01 * 0.01f);
			mPlayerHitPoint += heal;
			if (mPlayerHitPoint > mPlayerHitPointMax)
				mPlayerHitPoint = mPlayerHitPointMax;
			healed = true;
		}
		if (mFriendSkill == ChrDefine.ePassiveSkill.HEAL_ENCLOSE) {
			int heal = (int)(mPlayerHitPointMax * mLeaderSkillValue01 * 0.01f);
			mPlayerHitPoint += heal;
			if (mPlayerHitPoint > mPlayerHitPointMax)
				mPlayerHitPoint = mPlayerHitPointMax;
			healed = true;
		}
		// The sound plays once, and each entered character gets one heal effect, whether one or
		// both skills matched.
		if (healed) {
			SystemBase<AudioManager2>.Instance.ReqSE(ChrDefine.GetAttackSEName(ChrDefine.eAttackType.HEAL), null);
			foreach (AppCharacter chr in mPlListEntry) {
				chr.CreateEffectOne(chr, ChrDefine.GetAttackEftName(ChrDefine.eAttackType.HEAL), 0);
			}
		}
	}

	//---------------------------------------------------
	// ACスキルの使用状態を初期化
	//---------------------------------------------------
	public void InitACSkillUseStatus()
	{
		// Clears the AC skill flags on leader, sub leader and friend together with the system-wide
		// flag.
		mFlgExecACSkill = false;
		mLeaderChr.mIsUseACSkill = false;
		mSubLeaderChr.mIsUseACSkill = false;
		mFriendChr.mIsUseACSkill = false;
	}

	#region -- main step -- //

	//---------------------------------------------------
	// 主人公エントリー
	//---------------------------------------------------
	private void MstepPlEntry()
	{
		// Sub-steps run in order 0 to 5, one per frame or timer expiry; every case except 5
		// advances mMainStepSub itself.
		switch (mMainStepSub) {
		case 0:
			initEntryBefore();
			mMainStepSub++;

			// チュートリアルの時は主人公エントリー強制3にしておく
			//
			if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
				mEntryMax = 3;
			// Tutorial stages always bring in three characters, whatever mEntryMax was before.
			break;

		case 1:
			//主人公
			mPlayerMoveWait -= Time.deltaTime;
			// Enters one character each time the 0.15 s timer runs out, until mPlayerEntryCount
			// reaches mEntryMax.
			if (mPlayerEntryCount < mEntryMax) {
				if (mPlayerMoveWait <= 0) {
					//キャラ配置
					int idx = GetRandRange(0, PlListDeck.Count);

					// チュートリアルの時は必ず最初のキャラから出すようにする
					//
					if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
						idx = 0;

					// In the tutorial, index 0 combined with the fixed deck order from
					// initEntryBefore brings characters in as 0, 1, 2.
					AppCharacter chr = PlListDeck[idx];
					if (chr) {
						mPlayerEntryCount++;
						chr.ReqEntryPlayer(0, 0);

						// Moving the character from deck to entry list removes it from later
						// random picks.
						PlListEntry.Add(chr);
						PlListDeck.Remove(chr);

						chr.mStatusBaseObj.SetActive(true);
					}
					// The timer is reset even when the picked slot is empty, so a null pick just
					// costs one more wait.
					mPlayerMoveWait = 0.15f;
				}
			} else {
				mMainStepSub++;
			}
			break;

		case 2:
			// A 0.75 s pause before the pre-battle pose starts.
			mPlayerMoveWait = 0.75f;
			mMainStepSub++;
			break;

		case 3:
			// キャラ戦闘前ポーズ開始
			mPlayerMoveWait -= Time.deltaTime;
			if (mPlayerMoveWait <= 0) {
				foreach(AppCharacter chr in mPlListEntry) {
					if (!chr)
						continue;
					// 戦闘前のアニメーション開始
					chr.mStandObj.SetActive(true);
					// Position stays frozen while the pose animation plays; sub-step 4 releases
					// it.
					chr.FlgFreezePosition = true;
					Animator anim = chr.mStandObj.GetComponent<Animator>();
					// A character without an Animator is logged and skipped, but still stays in
					// the entry list.
					if (!anim) {
						Debug.Log("animator null");
						continue;
					}

					anim.enabled = true;
					anim.Play("Base Layer.chara_stand_gamestart");

					// medalを表示
					StartCoroutine(chr.ShowBlankMedal2(true));
				}
				mMainStepSub++;
			}
			break;

		case 4:
			bool end = true;
			foreach(AppCharacter chr in mPlListEntry) {
				// 戦闘前ポーズが終了したか
				Animator anim = chr.mStandObj.GetComponent<Animator>();
				// normalizedTime passes 1.0 once the first loop of the clip is over; one character
				// still within it keeps the whole group waiting.
				if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f) {
					end = false;
					break;
				}
			}
			if (end) {
				// 戦闘前ポーズが終了したので止める
				foreach(AppCharacter chr in mPlListEntry) {
					// Each entered character's pose object, Animator, colour and freeze flag are
					// restored in one pass, after all of them have finished.
					chr.mStandObj.SetActive(false);
					Animator anim = chr.mStandObj.GetComponent<Animator>();
					anim.enabled = false;
					chr.ReturnStandColor();
					chr.FlgFreezePosition = false;

					// medalを非表示
					StartCoroutine(chr.ShowBlankMedal2(false));
				}
				mMainStepSub++;
			}
			break;

		case 5:
			//主人公の登場シーン、HPの更新などここで
			initEntryAfter();

			// Both branches leave via OrderMainStep; a boss wave goes to the boss demo first, so
			// HP is refreshed before it.
			if (!SystemBase<EnemyControlSystem>.Instance.chkEntryBoss()) {
				// ボスではなかったら次に行く
				OrderMainStep = eMSTEP.DEMO_WAIT_ENEMYENTRY;
			} else {
				// ボスだったらデモ演出に移行する
				// HPが回復してからにする
				OrderMainStep = eMSTEP.DEMO_WAIT_BOSS;
			}
			break;
		}
	}

	private void initEntryBefore()
	{
		// Both lists are cleared first, so the deck is rebuilt from mPlList1 on every entry.
		PlListDeck.Clear();
		PlListEntry.Clear();
		mPlayerMoveWait = 0.01f;
		mPlayerEntryCount = 0;
		// PlListEntry was cleared just above, so this equals mEntryMax.
		mPlayerEntryCountMax = mEntryMax - PlListEntry.Count;

		mvPlListEntry.Clear();

		CreateMedalPositionList();

		for (int i = 0; i < mPlList1.Count; i++) {
			AppCharacter chr = mPlList1[i];
			if (chr == null)
				continue;
			// Each deck character has flag bit 1 set and starts hidden; only entry makes it active
			// again.
			Utility.orFLAG(ref chr.mChrF, 1u);
			PlListDeck.Add(chr);
			//readyのみ活性
			chr.gameObject.SetActive(false);

			// medalの向きを変更
			Transform medal = chr.transform.FindChild("medal_00");
			if (medal) {
				// Turns the existing medal flat by 90 degrees about X and drops it to sorting
				// order 0.
				medal.localRotation = Quaternion.Euler(90, 0, 0);
				medal.GetComponent<SpriteRenderer>().sortingOrder = 0;
			}

			// エントリー用medalの作成
			if (chr.mRare <= 0)
				chr.mRare = 1;
			// The blank medal prefab name joins element and rarity, with rarity raised to at least
			// 1: element 2, rarity 0 gives "medal_2_1".
			chr.mBlankMedal = FactoryPrefab.Create(BattleResManager.Instance.GetLoadResource(LoaderSetting.character_asset, "medal_" + ((int)chr.mElement).ToString() + "_" + chr.mRare.ToString()), chr.gameObject) as GameObject;

			medal = chr.mBlankMedal.transform;
			if (medal) {
				medal.localRotation = Quaternion.Euler(90, 0, 0);
			}
			NGUITools.SetActive(chr.mBlankMedal, false);
		}

		// medalの一列目の制御をしているUI_layout_HUD_medalを無効にしておく
		Transform medalUI = GameObject.Find("QuestMainMenu/UILayer/Panel/BattleUI/header_base/header_medal").transform;
		if (medalUI) {
			Animation anim = medalUI.GetComponent<Animation>();
			if (anim) {
				anim.Stop();
				anim["UI_layout_HUD_medal"].time = 0;
				anim.enabled = false;
			}
		}

		// チュートリアル用のキャラ入れ替え
		if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) {
			// The tutorial throws out the random deck and uses a fixed 27-entry order: characters
			// 0 to 2 four times, then 3 to 5 mixed in. mPlList1 needs at least six entries here.
			PlListDeck.Clear();
			PlListDeck.Add(mPlList1[0]);
			PlListDeck.Add(mPlList1[1]);
			PlListDeck.Add(mPlList1[2]);
			PlListDeck.Add(mPlList1[0]);
			PlListDeck.Add(mPlList1[1]);
			PlListDeck.Add(mPlList1[2]);

			PlListDeck.Add(mPlList1[0]);
			PlListDeck.Add(mPlList1[1]);
			PlListDeck.Add(mPlList1[2]);
			PlListDeck.Add(mPlList1[0]);
			PlListDeck.Add(mPlList1[1]);
			PlListDeck.Add(mPlList1[2]);

			PlListDeck.Add(mPlList1[3]);
			PlListDeck.Add(mPlList1[4]);
			PlListDeck.Add(mPlList1[5]);
			PlListDeck.Add(mPlList1[0]);
			PlListDeck.Add(mPlList1[1]);
			PlListDeck.Add(mPlList1[2]);

			PlListDeck.Add(mPlList1[3]);
			PlListDeck.Add(mPlList1[4]);
			PlListDeck.Add(mPlList1[5]);
			PlListDeck.Add(mPlList1[0]);
			PlListDeck.Add(mPlList1[1]);
			PlListDeck.Add(mPlList1[2]);

			PlListDeck.Add(mPlList1[3]);
			PlListDeck.Add(mPlList1[4]);
			PlListDeck.Add(mPlList1[5]);
		}

	}

	private void initEntryAfter()
	{
		// Header slots medal_02 and medal_03 show the atlases of the first two deck characters, so
		// the deck must still hold at least two of them.
		Transform utransform = GameObject.Find("BattleUI/header_base/header_medal").transform;
		if(utransform != null) {
			Transform work;
			for(int i = 2;i < 4;i++) {
				work = utransform.FindChild("medal_0"+i);
				if(work != null) {
					UISprite mSprite = work.GetComponent<UISprite>();
					mSprite.atlas = BattleResManager.Instance.GetLoadResource(mPlListDeck[i-2].ChrAsset,"atlas_"+mPlListDeck[i-2].ChrAsset).GetComponent<UIAtlas>();
					mSprite.spriteName = "medal_00";
				}
			}
		}

		// 画面上にいるキャラクターのステータスを更新する
		mGamePlayTime = 0.0f;
		// The play timer restarts and the time limit returns to its maximum before the wave is set
		// up.
		mGameTimeLimit = mGameTimeLimitMax;

		SystemBase<EnemyControlSystem>.Instance.SetUpWave();
	}

	/// <summary>
	/// 新規エントリーするキャラがあるとき、リスクがあるのでチェックする
	/// </summary>
	/// <returns><c>true</c>,エントリーして良い、<c>false</c>,エントリーしてはだめ</returns>
	/// <param name="chrEntry">Chr entry.</param>
	/// <param name="EntryPos">Entry position.</param>
	public bool chkEntryEnemyAttack(AppCharacter chrEntry, Vector3 EntryPos)
	{
		// The entering character is moved to EntryPos before the checks, so the triangle tests
		// below use that position.
		Vector3 bkPos = chrEntry.transform.position;
		chrEntry.transform.position = EntryPos;

		// With no enemies on the field, or two or fewer entered characters (not enough for a pair
		// plus the newcomer), entry is always allowed.
		if (mEmEntryList.Count <= 0)
			return true;

		if (PlListEntry.Count <= 2)
			return true;

		// Tries every unordered pair of entered characters with the newcomer as third corner; true
		// as soon as one of these triangles encloses an in-use enemy.
		for (int i = 0; i < PlListEntry.Count; i++) {
			AppCharacter ch0 = PlListEntry [i];
			for (int j = i + 1; j < PlListEntry.Count; j++)
			{
				if (j == i)
					continue;
				AppCharacter ch1 = PlListEntry [j];
				for (int k = 0; k < mEmEntryList.Count; k++) {
					AppCharacter embp = mEmEntryList[k];
					if (embp == null)
						continue;

					if (!Utility.tstFLAG(embp.mChrF, (uint)AppCharacter.CHARACTER.INUSE))
						continue;

					if (ChkCharaInTriangle(chrEntry, ch0, ch1, embp)) {
						return true;
					}
				}
			}
		}
		return false;
	}

	#endregion


	#region -- 回復アイテムの使用を管理 -- //

	/// <summary>
	/// 現在画面上にあるアイテムリスト
	/// </summary>
	private List<AppCharacter> mItemList = new List<AppCharacter>();
	/// <summary>
	/// Items currently on the field, oldest first; CreateItem appends and ItemDestroyOver removes
	/// from index 0.
	/// </summary>
	public List<AppCharacter> ItemList { get { return mItemList; } }

	/// <summary>
	/// 使用されるアイテムの種類
	/// </summary>
	private List<AppCharacter> mUseItemList = new List<AppCharacter>();
	/// <summary>
	/// Items enclosed by an attacking team in this step, filled by ChkTriItem and run from the last
	/// entry to the first.
	/// </summary>
	public List<AppCharacter> UseItemList { get { return mUseItemList; } }

	//汎用発動 
	private void MstepUseItem()
	{
		// Sub-step 0 collects items, 1 fires one item, 2 waits and moves to the next, 3 clears
		// finished triangles, 4 resets and returns to PL_ATTACK.
		switch(mMainStepSub) 
		{
		case 0:
			// No items on the field skips straight to the reset in sub-step 4.
			if (mItemList.Count <= 0) {
				mMainStepSub = 4;
				break;
			}

			//　チームで消す対象のアイテムチェク
			mUseItemList.Clear();
			mUseItem = null;
			mUseItemIdx = 0;			
			mAttackNum = mPlAttackTeamList.Count - 1;
			// Teams are stored three at a time; counting down from the last index, six members
			// give teams (5,4,3) and (2,1,0).
			for (int i = mAttackNum ; i > 0; i -= 3) {
				ChkTriItem (mPlAttackTeamList[i], mPlAttackTeamList[i - 1], mPlAttackTeamList[i - 2]);
			}

			if (mUseItemList.Count <= 0) {
				mMainStepSub = 3;
				break;
			} 
			else 
			{
				// Items are fired from the end of mUseItemList toward index 0.
				mUseItemIdx = mUseItemList.Count - 1;
				mMainStepSub = 1;
				break;
			}

		case 1:
			mUseItem = mUseItemList[mUseItemIdx];
			// Stays zero unless UseItem or UseExecItem runs, so sub-step 2 moves on at once when
			// nothing fired.
			mAttackWaitTime = 0.0f;
			for (int i = mAttackNum ; i > 0; i -= 3) {
				// Only the first team, from the end, whose triangle encloses the item uses it.
				if (ChkCharaInTriangle (mPlAttackTeamList[i], mPlAttackTeamList[i - 1], mPlAttackTeamList[i - 2], mUseItem)) {
					// Items marked as exec types act on the team itself and need no enemies.
					if (ChrDefine.GetExecItemType(mUseItem.mItemType)) {
						UseExecItem(mUseItem, mPlAttackTeamList[i], mPlAttackTeamList[i - 1], mPlAttackTeamList[i - 2]);	
						break;
					} 
					List<AppCharacter> enlist = new List<AppCharacter>();				
					foreach (AppCharacter chr in mEmEntryList) {
						if (chr == null)
							continue;
						if (!Utility.tstFLAG(chr.mChrF, (uint)AppCharacter.CHARACTER.INUSE))
							continue;
						if (ChkCharaInTriangle(mPlAttackTeamList[i], mPlAttackTeamList[i - 1], mPlAttackTeamList[i - 2], chr)) {
							enlist.Add(chr);
						}
					}
					// Other items need at least one in-use enemy inside the same triangle;
					// otherwise they stay on the field.
					if (enlist.Count > 0)
						UseItem(mUseItem, mPlAttackTeamList[i], mPlAttackTeamList[i - 1], mPlAttackTeamList[i - 2], enlist);
					break;
				}
			}
			mMainStepSub = 2;
			break;

		case 2:
			// アイテムに攻撃を入れるすだけ
			mAttackWaitTime -= Time.deltaTime;
			if (mAttackWaitTime > 0)
				break;
			
			// Moves to the next item after the wait; once all have been used, each triangle with
			// no enemy inside starts its miss animation.
			mUseItemIdx--;
			if (mUseItemIdx < 0) {
				// ItemでHitしなかったMissAnimを開始する
				for(int i = 0; i < mAttackTriangleList.Count; i ++)
				{
					StartAttackTriangleMissAnim_ItemStep(i);
				}
				mMainStepSub = 3;					
			} else {
				mMainStepSub = 1;
			}
			break;

		case 3:
			{
				// 攻撃が消えるのを確認する
			bool isOk = false;
			// Keeps waiting while any triangle's updateAttackMiss still returns true.
			for(int i = 0; i < mAttackTriangleList.Count; i ++)
			{
				GameObject triangle = mAttackTriangleList[i];
				AttackTriangle at = triangle.GetComponent<AttackTriangle>();
				if(at && at.updateAttackMiss())
				{
					isOk = true;
				}
			}

			if(!isOk)
			{
				//３回とも非表示が終了していた
				List<GameObject> alr  = new List<GameObject> ();
				List<GameObject> tlr = new List<GameObject> ();
				List<int> pidlist = new List<int> ();

				for(int i = 0; i < mAttackTriangleList.Count; i ++)
				{
					GameObject triangle = mAttackTriangleList[i];
					AttackTriangle at = triangle.GetComponent<AttackTriangle>();
					// Triangle i belongs to team members i*3 to i*3+2 and to line
					// mTriLineTeamList[i]; these parallel lists must stay in step.
					bool isMissEnd = at && at.chkAttackMiss();
				
					if (isMissEnd) 
					{
						// 終了したのでリストから消す
						alr.Add(triangle);
						tlr.Add(mTriLineTeamList[i]);

						// 攻撃した３体を削除する
						int id1 = i * 3;
						pidlist.Add (id1);
						int id2 = i * 3 + 1;
						pidlist.Add (id2);
						int id3 = i * 3 + 2;
						pidlist.Add (id3);

						Debug.Log ("Next TEST {0}", pidlist.Count);

					}
				}

				// Hitした三角を破棄する
				for(int i = 0; i < alr.Count; i ++)
				{
					if (alr[i])
					{
						mAttackTriangleList.Remove (alr[i]);						
						Destroy (alr[i]);

					}
				}
				// ラインを破棄
				for(int i = 0; i < tlr.Count; i ++)
				{
					if (tlr[i])
					{
						mTriLineTeamList.Remove(tlr[i]);
						Destroy (tlr[i]);
					}
				}

				bool isDell=false;
				// キャラ消しときます
				for(int i = pidlist.Count - 1; i >= 0; i--)
				{
					isDell = false;
					for (int j = 0; j < mEscPlList1.Count; j++) {
						// Each removed member is added to mEscPlList1 only once.
						if (PlAttackTeamList [pidlist[i]] == mEscPlList1 [j]) {
							isDell = true;
							break;
						}
					}
					if (isDell == false) {
						AddplEscList (PlAttackTeamList [pidlist[i]]);
					}
					PlAttackTeamList.RemoveAt(pidlist[i]);
				}

				// Once every triangle is gone, combo counters and attack state are reset and
				// control passes to the enemy attack step; otherwise the remaining triangles go
				// back to PL_ATTACK.
				if(mAttackTriangleList.Count <= 0)
				{
					// 攻撃終わってるので最後の消える処理
					mAttackStartChr.ReturnPlayerStatusPosition();
					AllPlayerStatusUpdate();
					ComboCount = 0;
					ComboCountNow = 0;
					ComboCountBonus = 0;
					OrderMainStep = eMSTEP.EM_ATTACK;
					mPlayerMoveWait = 0.1f;
					mAttackNum = 0;
					mSubStepTimeCnt = 0;

					// エネミーが出ましたので、、次を行う
					resetTriangleData();	// 半径で自分自身が別チームにキャッチされていた場合がある時があるので、リセットしとく
				}
				else
				{
					mMainStepSub = 4;					
				}
			}
			}
			break;

		case 4:
			// Clears the item selection so the next use-item step starts empty.
			mUseItemList.Clear();
			mUseItem = null;
			mUseItemIdx = 0;	
			OrderMainStep = eMSTEP.PL_ATTACK;
			break;
		}
	}


	/// <summary>
	/// アイテムを作成する
	/// </summary>
	/// <param name="_chr">Chr.</param>
	/// <param name="_itemtype">Itemtype.</param>
	/// <param name="_value">Value.</param>
	/// <param name="_num">Number.</param>
	/// <param name="_turn">Turn.</param>
	public void CreateItem(AppCharacter _chr, ChrDefine.eItemType _itemtype, float _value, int _num = 1, int _turn = 1) {

		// Builds _num separate items, each with its own prefab and AppCharacter holding type,
		// effect type, value and turn count.
		for(int i = 0 ; i < _num ; i ++)
		{
			GameObject item = FactoryPrefab.Create (BattleResManager.Instance.GetLoadResource (LoaderSetting.item_asset, ChrDefine.GetItemPrefabName (_itemtype)));
			item.tag = "Items";
			item.layer = LayerMask.NameToLayer ("Layer3D");

			// 最初のポジションはキャラクタの一眼前に表示する
			Vector3 pos = _chr.transform.position;
			// The item starts 0.1 below the character's position.
			pos.y -= 0.1f;
			item.transform.position = pos;
			item.transform.parent = SystemBase<BattleSystem>.Instance.gameObject.transform.parent;

			AppCharacter acitem= item.AddComponent<AppCharacter> ();
			acitem.mItemType = _itemtype;
			acitem.mAttackType = ChrDefine.GetItemEfcType(acitem.mItemType);
			acitem.mAttack = _value;
			acitem.mItemTurn = _turn;
			Utility.clrFLAG (ref acitem.mChrF, 1u);

			Utility.clrFLAG (ref acitem.mNotF, 136314880u);
			acitem.mFlgDeleteItem = false;

			// Items are 1.2 scale; a puddle is 3.0.
			item.transform.localScale = new Vector3 (1.2f, 1.2f, 1.0f);
			if (acitem.mItemType == ChrDefine.eItemType.PUDDLE) {
				item.transform.localScale = new Vector3 (3.0f, 3.0f, 1.0f);
			}

			// アイテム出す位置
			if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) {
				// The tutorial puts the item at a fixed spot, z -4, with no move or spawn effect.
				Vector3 setpos = new Vector3 (0, pos.y, -4.0f);
				item.transform.position = setpos;

			} else {
				// Elsewhere the item glides over 1 second to a random x and z in -4..4 at height
				// 1.1, and its spawn effect goes through the queue with 0.40f.
				Vector3 rpos = new Vector3(GetRandRange(-4f, 4f),0,GetRandRange(-4f, 4f));		
				rpos.y = 1.1f;
				iTween.MoveTo(acitem.gameObject,iTween.Hash(
					"x",rpos.x, "y", rpos.y, "z", rpos.z,
					"time", 1.0f
					));

				Action act = delegate {
					acitem.CreateEffectOne (acitem, "eff_cm_0252_00", 0);
				};
				QueboxCollection.Que.Add (new QueEntity_Default (act), 0.40f, true);
			}

			mItemList.Add (acitem);
			// Each item is checked as it is added, so going over ITEM_MAX removes the oldest and
			// the list never stays above the limit.
			if (mItemList.Count > ITEM_MAX)
				ItemDestroyOver ();
			
			Debug.Log("<color=#ff0000>item type... {0}</color>", acitem.mAttackType);

		}
	}
	
	/// <summary>
	/// 3色が触れている時にアイテムが出ているかどうか
	/// </summary>
	/// <param name="_chr1">Chr1.</param>
	/// <param name="_chr2">Chr2.</param>
	/// <param name="_chr3">Chr3.</param>
	public void ChkTriItem(AppCharacter _chr1, AppCharacter _chr2, AppCharacter _chr3) {
		
		// Adds every item inside the triangle that is not already in mUseItemList; BOOK and PUDDLE
		// items are never picked here.
		if (mItemList.Count <= 0) {
			return;
		}

		AppCharacter _item;

		// 時限式のアイテムは除外する
		for (int i = mItemList.Count - 1; i >= 0; i--) {
			_item = mItemList [i];
			if (_item.mItemType == ChrDefine.eItemType.BOOK || _item.mItemType == ChrDefine.eItemType.PUDDLE) {
				// 除外する
				continue;
			} else {
				if (!mUseItemList.Contains (_item)) {
					if (ChkCharaInTriangle (_chr1, _chr2, _chr3, _item)) {
						mUseItemList.Add (_item);
						Debug.Log ("add item...{0}", _item.mItemType);
					}
				}
			}
		}

	}

	public void UseItem(AppCharacter _item, AppCharacter _chr0, AppCharacter _chr1, AppCharacter _chr2, List<AppCharacter> _enemy) {

		// Knife and airgun hit each enclosed enemy; grenade uses distance from the item instead of
		// the enemy list; poison and rope set a condition for mItemTurn turns.
		switch (_item.mItemType) {

		case ChrDefine.eItemType.KNIFE:
		case ChrDefine.eItemType.AIRGUN:
			foreach (AppCharacter chr in _enemy) {
				chr.AddDamage((int)_item.mAttack,false);
				chr.CreateEffect(chr, _item.mAttackType, 0, 0, true);
			}		
			break;

		case ChrDefine.eItemType.GRENADE:
			AddDmgBBGrenade (_item); 
			break;

		case ChrDefine.eItemType.POISON:
			foreach (AppCharacter chr in _enemy) {
				chr.ReqChangeCondition (ChrDefine.eCondition.POISON, _item.mItemTurn, _item.mAttack);
			}		
			break;
		case ChrDefine.eItemType.ROPE:
			foreach (AppCharacter chr in _enemy) {
				// Rope binding always uses 5.0, whatever the item's value.
				chr.ReqChangeCondition (ChrDefine.eCondition.BIND, _item.mItemTurn, 5.0f);
			}		
			break;
		}
		// Every type is removed after use, and sub-step 2 then waits 0.5 s.
		SystemBase<BattleSystem>.Instance.ItemDestroy (_item);
		mAttackWaitTime = 0.5f;
			
	}

	/// <summary>
	/// 汎用発動 ライン連動で発動させるアイテム
	/// </summary>
	public void UseExecItem(AppCharacter _item, AppCharacter _chr0, AppCharacter _chr1, AppCharacter _chr2) {

		switch (_item.mItemType) {

		case ChrDefine.eItemType.LUNCHBOX:
		
			// Lunchbox heals shared HP by the item value, capped at max, and shows the heal effect
			// on all three team members.
			mPlayerHitPoint += _item.mAttack;
			if (mPlayerHitPoint >= mPlayerHitPointMax)
				mPlayerHitPoint = mPlayerHitPointMax;
			_chr0.CreateEffect(_chr0, _item.mAttackType, 0, 0, false);
			_chr1.CreateEffect(_chr1, _item.mAttackType, 0, 0, false);
			_chr2.CreateEffect(_chr2, _item.mAttackType, 0, 0, false);
			SystemBase<BattleSystem>.Instance.ItemDestroy (_item);
			break;

		case ChrDefine.eItemType.TV:
			// TVが起動したので終了時のアニメになるようにする
			Animator anim = _item.gameObject.GetComponent<Animator>();
			// TV only switches to its active animation from the drop loop; it is not removed and
			// stays in mItemList.
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.item_drop_loop")) {
				anim.SetBool("active", true);
			}
			break;
		}
		mAttackWaitTime = 0.5f;
	}

	/// <summary>
	/// アイテムに当たってない時攻撃が消えるのを確認する
	/// </summary>
	private void StartAttackTriangleMissAnim_ItemStep(int idx)
	{
		Debug.Log("StartAttackTriangleMissAnim( {0}/{1}", mAttackTriangleList.Count,idx);
		// Triangle idx maps to team members idx*3 to idx*3+2; a null member skips the miss
		// animation.
		AppCharacter PlAC0 = mPlAttackTeamList [idx*3];
		AppCharacter PlAC1 = mPlAttackTeamList [idx*3 + 1];
		AppCharacter PlAC2 = mPlAttackTeamList [idx*3 + 2];
		if (PlAC0 == null)
			return;
		if (PlAC1 == null)
			return;
		if (PlAC2 == null)
			return;

		bool chk = false;
		// エネミーの登録エントリーチェック
		for (int i = 0; i < mEmEntryList.Count; i++) {
			AppCharacter embp = mEmEntryList[i];
			if (embp == null)
				continue;


			if (!Utility.tstFLAG(embp.mChrF, (uint)AppCharacter.CHARACTER.INUSE))
				continue;

			if (ChkCharaInTriangle(PlAC0, PlAC1, PlAC2, embp)) {
				chk = true;
				break;
			}
		}

		// The miss animation starts only when no in-use enemy is inside the triangle.
		if (chk == false) {
			GameObject triangle = mAttackTriangleList [idx];
			AttackTriangle at = triangle.GetComponent<AttackTriangle>();
			if(at) {
				at.startAttackMiss(mTriLineTeamList[idx]);
				at.startTriangleMiss();
			}
		}
	}

	#endregion


	#region -- アイテム関連の処理(リザルト画面でも使用するため未使用のアニメーションを追加しておいた) -- //

	/// <summary>
	/// アイテムを削除
	/// </summary>
	public void ItemDestroy(AppCharacter _item) {
		// The item leaves the list before the exit animation, so no later check can pick it up
		// while it fades.
		ItemList.Remove (_item);
		StartCoroutine (DeleteItem (_item));
	}

	/// <summary>
	/// アイテムを削除 （古いやつ順になる）
	/// </summary>
	public void ItemDestroyOver() {
		// Removes the oldest item; called only when the list is over ITEM_MAX, so it is not empty
		// then.
		AppCharacter _item = mItemList[0];
		mItemList.Remove (_item);
		StartCoroutine (DeleteItemOver (_item));
	}

	/// <summary>
	/// アイテムを削除
	/// </summary>
	public void ItemDestroyOver(AppCharacter _item) {
		mItemList.Remove (_item);
		StartCoroutine (DeleteItemOver (_item));
	}

	/// <summary>
	/// アイテムを削除
	/// </summary>
	private IEnumerator DeleteItem(AppCharacter _item) {
		// Without an Animator the item is destroyed at once; otherwise the exit clip matching its
		// current loop plays at half speed.
		Animator anim = _item.gameObject.GetComponent<Animator>();
		if(anim == null) {
			_item.CreateEffectOne (_item, "eff_cm_0253_00", 0);
			Destroy (_item.gameObject);
			Debug.Log("delete itemmmm");
			yield break;
		}
		AnimatorStateInfo nextInfo = anim.GetCurrentAnimatorStateInfo(0);
		if (nextInfo.IsName("Base Layer.item_drop_loop")) {
			anim.Play("Base Layer.item_drop_loop_out");
		} else if (nextInfo.IsName("Base Layer.item_drop_active_loop")) {
			anim.Play("Base Layer.item_drop_active_out");
		}
		anim.speed = 0.5f;
		_item.CreateEffectOne (_item, "eff_cm_0253_00", 0);
		float time = 0.0f;
		// Waits until at least 0.2 s of frame time has passed before destroying the object.
		while(time < 0.2f){
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		Destroy (_item.gameObject);
		Debug.Log("delete item");
		yield break;
	}

	/// <summary>
	/// アイテムを削除 オーバー用
	/// </summary>
	private IEnumerator DeleteItemOver(AppCharacter _item) {
		// Same sequence as DeleteItem, but with the overflow effect.
		Animator anim = _item.gameObject.GetComponent<Animator>();
		if(anim == null) {
			_item.CreateEffectOne (_item, "eff_cm_0256_00", 0);
			Destroy (_item.gameObject);
			Debug.Log("delete item");
			yield break;
		}
		AnimatorStateInfo nextInfo = anim.GetCurrentAnimatorStateInfo(0);
		if (nextInfo.IsName("Base Layer.item_drop_loop")) {
			anim.Play("Base Layer.item_drop_loop_out");
		} else if (nextInfo.IsName("Base Layer.item_drop_active_loop")) {
			anim.Play("Base Layer.item_drop_active_out");
		}
		anim.speed = 0.5f;
		_item.CreateEffectOne (_item, "eff_cm_0256_00", 0);
		float time = 0.0f;
		while(time < 0.2f){
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		Destroy (_item.gameObject);
		Debug.Log("delete item");
		yield break;
	}

	private void AddDmgBBGrenade(AppCharacter _item) {

		// Enemies strictly inside BOMB_HIT_LENGTH of the item are hit, each once, for the item
		// value truncated to int.
		float sLength = BOMB_HIT_LENGTH; 
		List<AppCharacter> bombList = new List<AppCharacter>();
		foreach (AppCharacter emChr in SystemBase<BattleSystem>.Instance.EmEntryList) {
			if (Vector3.Distance (emChr.transform.position, _item.transform.position) < sLength && !bombList.Contains(emChr)) {
				bombList.Add (emChr);
			}
		}
		_item.CreateEffect(_item, ChrDefine.eAttackType.BOMB, 0, 999, true);
		foreach (AppCharacter emChr in bombList) {
			emChr.AddDamage((int)_item.mAttack,false);
		}
	}

	/// <summary>
	/// One player mode is Operating
	/// </summary>
	public bool FirstTouch {
		get { return mbFirstTouch; }
		set { this.mbFirstTouch = value; }
	}
	
	/// <summary>
	/// Player is Touch enemy
	/// </summary>
	public bool TouchEnemy {
		get { return mbTouchEnemy; }
		set { this.mbTouchEnemy = value; }
	}

	public bool FirstAttackEnd {
		get { return this.mIsFirstAttackEnd; }
		set { this.mIsFirstAttackEnd = value; }
	}

	#endregion


	public void AddPlList1(AppCharacter chara) 						{ mPlList1.Add(chara); }

	public void AddSupportList(AppCharacter chara) 					{ mSupportList.Add(chara); }
	public List<AppCharacter> SupportList 							{ get { return mSupportList; } }

	public void AddEmList(AppCharacter chara) 						{ mEmList.Add(chara); }
	public List<AppCharacter> EmList 								{ 
		get { return mEmList; }
	}


	//=============================================================================================
	// 生きてるキャラを更新
	//=============================================================================================
	private void UpdateAlivePlList()
	{
		// Rebuilt from scratch each call; the character under control is always kept, even if
		// inactive or dead, so it stays in rotation.
		mAlivePlList1.Clear();
		for (int i = 0; i < mPlList1.Count; i++) {
			AppCharacter ctrl = mPlList1[i];
			if (ctrl == null)
				continue;

			if(mPlChr1_Ctrl != ctrl) {
				if (!ctrl.isActive ())
					continue;

				if(ctrl.isDead (false))
					continue;
			}
			
			mAlivePlList1.Add (ctrl);
		}
	}

	/// <summary>
	/// Adds the pl attack list.
	/// Touchしたキャラ配列に格納
	/// </summary>
	/// <param name="chara">Chara.</param>
	public void AddplAttackList(AppCharacter chara)					{ mPlAttackList1.Add(chara); }
	

	/// <summary>
	/// Adds the pl attack team list.
	/// チーム単位配列に格納
	/// </summary>
	/// <param name="chara">Chara.</param>
	public void AddplAttackTeamList(AppCharacter chara)				{ mPlAttackTeamList.Add (chara); }
	
	/// <summary>
	/// 敵のキャリアを追加
	/// </summary>
	/// <param name="chara">Chara.</param>
	public void AddplEscList(AppCharacter chara)				{ mEscPlList1.Add (chara); }

	/// <summary>
	/// キャリアの乗り換えをエントリーする
	/// </summary>
	/// <param name="chara">Chara.</param>
	public void AddplReEntryList(AppCharacter chara)				{ 
		// Moves the character from the entered list back into the deck and records it for
		// re-entry.
		mReEntryPlList1.Add (chara);
		PlListDeck.Add (chara);
		PlListEntry.Remove (chara);
	}

	public void AddTriLineTeamList (GameObject line) {
		mTriLineTeamList.Add (line);
	}

	/// <summary>
	/// Sets the next current PL chr1.
	/// </summary>
	public void SetNextCurrentPl() {
		// Control passes to the next alive character, going back to index 0 after the last: with
		// three alive and index 2 in control, index 0 is next. If the current character is not in
		// the list, nothing changes.
		for(int i = 0; i < mAlivePlList1.Count; i ++)
		{
			AppCharacter chr = mAlivePlList1[i];
			if (chr == null)
				continue;

			if (mPlChr1_Ctrl == null) {
				mPlChr1_Ctrl = mAlivePlList1[0];
				mPlChr1Index = 0;
				mPlChr1Name = mPlChr1_Ctrl.gameObject.name;
				mPlChr1 = mPlChr1_Ctrl.gameObject;
				break;

			} else if(mPlChr1_Ctrl == chr) {
				if(i == (mAlivePlList1.Count - 1)) {		// end alive
					mPlChr1_Ctrl = mAlivePlList1[0];
					mPlChr1Index = 0;
					mPlChr1Name = mPlChr1_Ctrl.gameObject.name;
					mPlChr1 = mPlChr1_Ctrl.gameObject;
					break;
				} else {
					mPlChr1_Ctrl = mAlivePlList1[(i+1)];
					mPlChr1Index = (i+1);
					mPlChr1Name = mPlChr1_Ctrl.gameObject.name;
					mPlChr1 = mPlChr1_Ctrl.gameObject;
					break;
				}
			}
		}
	}
	//　フリックしたあとにすべてのキャラが止まるまで待つ
	public bool IsAllChrTurnEnd() {
		// True only when every non-null player and enemy has stopped; stops at the first one still
		// moving.
		bool flg = true;
		for (int i = 0; i < mPlList1.Count; i++){
			AppCharacter chr = mPlList1[i];
			if (chr == null)
				continue;
			//全キャラ動いてないかどうか
			if (!chr.IsMoveStop()){       
				flg = false;
				break;
			}
		}
		if (!flg) {
			return flg;
		}
		for (int i = 0; i < mEmList.Count; i++){
			AppCharacter chr = mEmList[i];
			if (chr == null)
				continue;
			//全キャラ動いてないかどうか
			if (!chr.IsMoveStop()){       
				flg = false;
				break;
			}
		}

		return flg;
	}

	/// <summary>
	/// Checks the fail.
	/// </summary>
	/// <returns><c>true</c>, if fail was checked, <c>false</c> otherwise.</returns>
	private bool CheckFail() {
		// Either escape condition failing counts as a failed battle.
		if(FailedFTst((uint)RESULT_CONDITION.ZAKO_ESCAPE)) 
			return true;
		if(FailedFTst((uint)RESULT_CONDITION.BOSS_ESCAPE)) 
			return true;

		return false;
	}


}
