/*
 * Runs the battle's main state machine, one call per frame. MoveMainStep first applies a queued
 * step: it resets the step timer and sub-step, runs InitMainStep and notifies callers. It then
 * lets the tutorial take the frame, or else dispatches to the Mstep handler for the current step.
 * Each handler is a small sub-state machine keyed by mMainStepSub. It hands off by queuing a step
 * through OrderMainStep or mMainStepOrder, and a few handlers write mMainStep and mMainStepSub
 * directly. Hit-slow requests are stored by setHitSlow and setFinishSlow, counted down by
 * UpdateHitSlow and cleared by endHitSlow.
 */
using UnityEngine;
using System.Collections.Generic;


public partial class BattleSystem : SystemBase<BattleSystem>
{
	/// <summary>
	/// ヒットストップ.
	/// </summary>
	public bool IsFinishSlow { get; set; }
	/// <summary>
	/// Holds 1 while idle. It takes the requested rate only when UpdateHitSlow finds the delay
	/// expired, and endHitSlow sets it back to 1.
	/// </summary>
	public float HitSlow { get { return mHitSlow; } }
	/// <summary>
	/// True while slow time remains, including the delay before the rate is applied; the small
	/// epsilon absorbs float residue.
	/// </summary>
	public bool IsHitSlow() { return mHitSlowTime > 0.0001f; }

	/// <summary>
	/// メインステップの更新.
	/// </summary>
	void MoveMainStep()
	{
		// ステップの移動
		if (mMainStepOrder >= 0)
		{
			// A queued step resets the timer and sub-step before InitMainStep runs, so the entry
			// actions and the handler both start from sub-step 0; callers are notified last.
			mMainStep = mMainStepOrder;
			// Clearing the order makes each queued step apply only once.
			mMainStepOrder = eMSTEP.UNKNOWN;
			mMainStepTime = 0.0f;
			mMainStepSub = 0;
			InitMainStep();
			DoStepChangeCaller(mMainStepCaller, mMainStep);
		}

		// When the tutorial takes the frame, no handler runs, step time does not advance and
		// RankUpdate is skipped.
		if (MoveTutorial())
		{
			return;
		}			  

		switch (mMainStep)
		{
		case eMSTEP.SYNC:					MstepSync();				break;				// 同期処理
		case eMSTEP.PL_ENTRY:				MstepPlEntry();				break;				// プレイヤーのメダルをエントリーする.
		case eMSTEP.GAME_PLAY:				MstepGamePlay();			break;				// ゲームプレイ
		case eMSTEP.PL_ACTIVESKILL:			MstepPlActiveSkill();		break;				// プレイヤーの発動スキル
		case eMSTEP.PL_ATTACKSTART:			MstepPlAttackStart();		break;
		case eMSTEP.PL_ATTACK:				MstepPlAttack();			break;				// プレイヤーのターン開始
		case eMSTEP.EM_ATTACK:				MstepEmAttack();			break;				// エネミーのターン開始.
		case eMSTEP.PL_ESCAPES:				MstepPlEscapes();			break;
		case eMSTEP.PL_REENTRY:				MstepPlReEntry();			break;				// プレイヤーのメダルの再入場.
		case eMSTEP.PL_FEVERATTACK:			MstepPlFeverAttack();		break;				// フィーバー状態のプレイヤーの攻撃処理.
		case eMSTEP.PL_FEVEREND:			MstepPlFeverEnd();			break;				// FEVERのエンド処理.
		case eMSTEP.DEMO_WAIT_ENEMY:		MstepDemoWaitEnemy();		break;
		case eMSTEP.USE_ITEM:				MstepUseItem();				break;
		// Both enemy-entry waits share one handler; 1 selects the boss entry and 0 the regular
		// entry, matching the choice made at the end of MstepPlReEntry.
		case eMSTEP.DEMO_WAIT_BOSS:			MstepEnemyEntry(1);			break;
		case eMSTEP.DEMO_WAIT_ENEMYENTRY:	MstepEnemyEntry(0);			break;
		case eMSTEP.DEMO_WAIT_KILL_BOSS:	MstepDemoWaitKillBoss();	break;
		case eMSTEP.PL_WAITSTART:			MstepPlTapWait();			break;
		case eMSTEP.BREAK_RESTART:			MstepBrealGameRestart();	break;
		case eMSTEP.GAME_END:				MstepQuestClear();			break;
		// Any step without a case here, DEMO_WAIT among them, only logs and leaves the step
		// unchanged.
		default:			Debug.LogError("MoveMainStep : Unknown Step {0}", mMainStep);
			break;
		}

		if (mMainStep != eMSTEP.UNKNOWN)
		{
			// mMainStepTime counts seconds since the current step was applied, because
			// MoveMainStep zeroes it on every applied change.
			mMainStepTime += Time.deltaTime;
			// Caps the accumulated time so it stays finite during a step that never ends.
			if (mMainStepTime > 3.4028235E+37f)
				mMainStepTime = 3.4028235E+37f;
		}

		RankUpdate();
	}

	void InitMainStep()
	{
		// Runs once per applied step change. Only SYNC picks a follow-up step here.
		switch (mMainStep)
		{
		case eMSTEP.SYNC:			// 同期処理
			Debug.Log("main step: 同期処理 開始");
			// On a first game start the game is saved, and party data is synced when mIsSync is
			// set.
			if(mFirstGameStart)
			{
				// セーブ処理
				APEvent_QuestMainMenu.Event_SaveGame_Store();

				if (mIsSync)
				{
					// クエストを開始したのでパーティ情報を同期する
					ReflectionSyncParam();
				}
			}
			// Runs on every SYNC entry, whatever the flags are.
			movePlayerDamageCutStep();
			if (!mFirstGameStart)
			{	// ゲーム開始から動作が入る.
				OrderMainStep = eMSTEP.PL_ENTRY;
			}
			else
			{
				// Priority is break-restart, then continue, then plain play. Each flag is cleared
				// when used, so the next SYNC falls through to GAME_PLAY.
				if (mBreakGameStart)
				{	// 途中中断復帰の処理.
					mBreakGameStart = false;
					OrderMainStep = eMSTEP.BREAK_RESTART;
				}
				else if(mContinueGameStart)
				{
					// 継続
					mContinueGameStart = false;
					OrderMainStep = eMSTEP.PL_ESCAPES;
				}
				else
				{
					OrderMainStep = eMSTEP.GAME_PLAY;
				}
			}

			break;

		case eMSTEP.PL_ENTRY:
			break;
		case eMSTEP.GAME_PLAY:
			Debug.Log("main step: ゲームプレイ 開始");
			// Counts a turn each time GAME_PLAY is applied as a step. The return from
			// MstepPlActiveSkill writes mMainStep directly, so that return adds no turn.
			mPlTurnNum++;
			break;

		case eMSTEP.DEMO_WAIT:
			break;

		case eMSTEP.PL_ATTACK:
			Debug.Log("main step: プレイヤー攻撃 開始");
			break;
		}
	}

	/// <summary>
	/// 同期処理
	/// </summary>
	void MstepSync()
	{
	}

	/// <summary>
	/// ゲームプレイ
	/// </summary>
	void MstepGamePlay()
	{
		switch(mMainStepSub)
		{
		case 0:
			// With four or more entered players bound, input is skipped. The handler jumps
			// straight to PL_ATTACK sub-step 28 without InitMainStep and without resetting the
			// step timer.
			if(PlListEntry.FindAll(x => x.mCondition == ChrDefine.eCondition.BIND).Count >= 4)
			{
				mMainStep = eMSTEP.PL_ATTACK;
				mMainStepSub = 28;
			}
			else
			{
				mMainStepSub = 1;
			}
			break;

		case 1:
		case 2:
			// Sub-steps 1 and 2 run the timer and input every frame. Fever end is queued only when
			// input is not handled and the fever count has reached zero or less.
			updateTimer();
			if (inputCountroll())
			{
			}
			else
			{
				if (bFeverTime)
				{
					// フィーバータイムなら強制終了.
					if (mFeverTimeCount <= 0.0f)
					{
						OrderMainStep = eMSTEP.PL_FEVEREND;
						break;
					}
				}
			}
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// 敵が攻撃するために逃げる
	/// </summary>
	void MstepPlEscapes()
	{
		switch(mMainStepSub)
		{
		case 0:
			bool chk = true;
			// Null and inactive enemies are ignored. If every active enemy is dead, or none is
			// active, the quest ends. For example, two dead and one inactive of three gives
			// GAME_END.
			for(int ii=0; ii<mEmList.Count; ii++)
			{
				AppCharacter chr = mEmList[ii];
				if (chr == null)
				{
					continue;
				}
				if (!chr.isActive())
				{
					continue;
				}
				
				if (!chr.isDead())
				{
					chk = false;
					break;
				}
			}
			
			if (chk)
			{
				// エネミー全滅.
				mMainStepOrder = eMSTEP.GAME_END;
			}
			else
			{
				// Every frame of the wait, entered enemies that carry flag 0x20000000, lack 0x10
				// and have an animation object are switched to standby.
				foreach(AppCharacter chr in mEmEntryList)
				{
					if (chr == null)
					{
						continue;
					}
					if(!Utility.tstFLAG(chr.mChrF, 0x20000000u))
					{
						continue;
					}

					if (Utility.tstFLAG(chr.mChrF, 0x10u))
					{
						continue;
					}
					if (!chr.mNowAnimObj)
					{
						continue;
					}
					chr.ChangeStandbyAnim();
				}

				// Sub-step 0 holds until the counter passes mSubStepTimeCntMax; the counter is
				// reset for the next use.
				mSubStepTimeCnt += Time.deltaTime;
				if (mSubStepTimeCnt > mSubStepTimeCntMax)
				{
					mSubStepTimeCnt = 0f;
					mMainStepSub++;
				}
			}
			break;

		case 1:
			// Handles one escaping character per expiry of mPlayerMoveWait, indexed by mAttackNum.
			// Because the wait is then set to 0, the next characters follow on consecutive frames.
			mPlayerMoveWait -= Time.deltaTime;
			if(mAttackNum < mEscPlList1.Count)
			{
				if(mPlayerMoveWait <= 0f)
				{
					AppCharacter chr = mEscPlList1[mAttackNum];
					if (chr && chr.IsHealth())
					{
						// 攻撃成功時のSE
						SystemBase<AudioManager2>.Instance.ReqSE("se_attack_end", null);
						// The slot is set to null rather than removed, so the indices of the other
						// slots stay the same.
						if (mvPlListEntry.Contains(chr))
						{
							int index = mvPlListEntry.IndexOf(chr);
							mvPlListEntry[index] = null;
						}
						AddplReEntryList(chr);
						chr.animReq(AnimBase.eANIMNO.ESCAPES, 0, false);
						chr.mKuruKuru.SetActive(false);							// クルクルを非表示にする
					}

					// mAttackNum advances even for null or unhealthy characters, which skips them.
					mPlayerMoveWait = 0.0f;
					mAttackNum++;
				}
			}
			else
			{
				// Once all characters are handled, the handler waits until none in mEscPlList1
				// carries flag 0x10000000, then queues re-entry.
				bool flg = true;
				for(int ii=0; ii<mEscPlList1.Count; ii++)
				{
					AppCharacter chr = mEscPlList1[ii];
					if (Utility.tstFLAG(chr.mChrF, 0x10000000u))
					{
						flg = false;
						break;
					}
				}

				if (flg)
				{
					resetTriangleData();
					OrderMainStep = eMSTEP.PL_REENTRY;
				}
			}
			break;
		}
	}

	/// <summary>
	/// プレイヤーのエントリー処理.
	/// </summary>
	void MstepPlReEntry()
	{
		switch(mMainStepSub)
		{

		case 0:
			mPlayerEntryCount = 0;
			// Free slots are counted as the entry maximum minus the current entries, and that many
			// characters are taken from the front of the deck. If the deck has fewer cards than
			// free slots, only the cards left in the deck are taken.
			mPlayerEntryCountMax = Mathf.Min(mEntryMax - PlListEntry.Count, mPlListDeck.Count);

			// For example, mEntryMax 5 with 3 entered and 1 card in the deck gives 1. A full field
			// or an empty deck gives 0, which jumps to the resume checks in sub-step 5.
			if(mPlayerEntryCountMax <= 0)
			{
				mMainStepSub = 5;
			}
			else
			{
				mPlayerMoveWait = 0.01f;

				CreateMedalPositionList();				// メダルの座標を作成する.
				mReloadPlList.Clear();
				// The reload list copies the front deck cards; each card leaves the deck only when
				// its HUD animation ends in sub-step 2.
				for(int ii=0; ii<mPlayerEntryCountMax; ii++)
				{
					AppCharacter chr = mPlListDeck[ii];
					mReloadPlList.Add(chr);
				}
				mMainStepSub = 1;
				// This rate is used as the HUD medal animation speed in sub-step 1.
				mMedalChargeRate = GetChargeCntRate(mPlayerEntryCountMax);
			}
			break;

		case 1:
			Debug.Log("medal reload...");
			// If the HUD object has no Animation, the sub-step stays at 1 and retries next frame.
			Animation anim = GameObject.Find("QuestMainMenu/UILayer/Panel/BattleUI/header_base/header_medal").GetComponent<Animation>();

			if(anim)
			{
				UpdateStandbyView();

				anim.enabled = true;
				// Stop followed by Play restarts the clip from its beginning for each medal.
				anim["UI_layout_HUD_medal"].speed = mMedalChargeRate;
				anim.Stop();
				anim.Play();
				mMainStepSub = 2;
			}
			break;

		case 2:
			Animation anim2 = GameObject.Find("QuestMainMenu/UILayer/Panel/BattleUI/header_base/header_medal").GetComponent<Animation>();
			if(anim2 && !anim2.isPlaying)
			{
				// UIの挿入アニメーションが終わる.
				mPlListDeck.RemoveAt(0);
				anim2.Stop();

				// Both branches go to sub-step 3. Only after the last medal is the animation
				// disabled and the wait cleared.
				mPlayerEntryCountMax--;
				if (mPlayerEntryCountMax <= 0)
				{
					anim2.enabled = false;
					mMainStepSub = 3;
					mPlayerMoveWait = 0.0f;
				}
				else
				{
					mMainStepSub = 3;
				}
			}
			break;

		case 3:
			// The front reload card is entered only while the field has room. The handler loops
			// back to sub-step 1 while medals remain. If the field is already full, the rest of
			// the reload list is dropped.
			if (mPlListEntry.Count < mEntryMax)
			{
				AppCharacter chr = mReloadPlList[0];
				if (chr)
				{
					chr.ReqEntryPlayer();
					if (!chr.mStatusBaseObj.activeSelf)
					{
						chr.mStatusBaseObj.SetActive(true);
					}
					mPlListEntry.Add(chr);
					mReloadPlList.RemoveAt(0);
				}

				mPlayerMoveWait = 0.001f;

				if (mPlayerEntryCountMax > 0)
				{
					mMainStepSub = 1;
				}
				else
				{
					mReloadPlList.Clear();
					mMainStepSub++;
				}
			}
			else
			{
				mReloadPlList.Clear();
				mMainStepSub++;
			}
			break;

		case 4:
			bool flg = true;
			// Waits until no re-entering character carries flag 0x8000000, then clears the list
			// and sets a 0.05 s wait.
			for(int ii=0; ii<mReEntryPlList1.Count; ii++)
			{
				AppCharacter chr = mReEntryPlList1[ii];
				if(Utility.tstFLAG(chr.mChrF, 0x8000000u))
				{
					flg = false;
					break;
				}
			}

			if (flg)
			{
				mReEntryPlList1.Clear();
				resetTriangleData();

				mAttackWaitTime = 0.05f;
				mMainStepSub++;
			}
			break;

		case 5:
			// ゲーム復帰処理
			mAttackWaitTime -= Time.deltaTime;
			if (mAttackWaitTime >= 0.0f)
				break;

			// プレイヤーの入場演出が終わるのを待つ
			bool flg2 = true;
			// An iTween component on any entered player means its entry movement is still running,
			// so the check repeats next frame.
			foreach (AppCharacter chr in mPlListEntry)
			{
				if (chr.gameObject.GetComponent<iTween>() != null)
				{
					flg2 = false;
					break;
				}
			}
			
			if (!flg2)
			{
				break;
			}
			
			// エネミーの陣営が死んでないかチェック.
			foreach (AppCharacter chr in mEmEntryList)
			{
				if (chr == null)
				{
					continue;
				}
				if(!Utility.tstFLAG(chr.mChrF, 0x20000000u))
				{
					continue;
				}
				if(chr.isDead())
				{
					continue;
				}
				if (!chr.mNowAnimObj)
				{
					continue;
				}
				
				// For each live, flagged enemy with an animation object that is not marked
				// mFlgEnemyEro, the AI is rechecked and movement resumes if the enemy is on its
				// pause animation.
				if (!chr.mFlgEnemyEro)
				{
					chr.CheckChangeAI();
					// 動作中のエネミー
					if (chr.mNowAnimObj.name == (chr.mAnimDir + "pause"))
					{
						chr.ReturnMoveAnim();						
					}
				}
			}
			
			// The spinner follows bind state: hidden while bound, shown otherwise.
			foreach (AppCharacter chr in mPlListEntry)
			{
				// メダルがバインド状態ならクルクル非表示
				if(chr.IsBind())
				{
					chr.mKuruKuru.SetActive(false);
				}
				// クルクルが非表示なら表示する
				else if(!chr.mKuruKuru.activeSelf)
				{
					chr.mKuruKuru.SetActive(true);
				}
			}
			
			// エネミーの陣営の選択.
			if(EmEntryList.Count > 0)
			{
				// Enemies still on the field send play back through SYNC. Otherwise a new wave
				// enters, boss first if chkEntryBoss says so.
				mMainStepOrder = eMSTEP.SYNC;
			}
			else
			{
				if (!SystemBase<EnemyControlSystem>.Instance.chkEntryBoss())
				{
					// ザコから.
					OrderMainStep = eMSTEP.DEMO_WAIT_ENEMYENTRY;
				}
				else
				{
					// ボスから.
					OrderMainStep = eMSTEP.DEMO_WAIT_BOSS;
				}
			}
			break;
		}
	}

	/// <summary>
	///  途中抜け出して復帰処理
	/// </summary>
	void MstepBrealGameRestart()
	{
		switch (mMainStepSub)
		{
		case 0:
			{
				Debug.Log("MstepBrealGameRestart open Window");
			}
			// The restart takes two frames: sub-step 0 logs, and sub-step 1 queues GAME_PLAY.
			mMainStepSub = 1;
			break;
			
		case 1:
			{
				// 表示は消える.
				OrderMainStep = eMSTEP.GAME_PLAY;
			}
			break;
		default:
			break;
		}
	}

	void MstepTurnEnd()
	{
	}

	void MstepPlTapWait()
	{
		switch(mMainStepSub)
		{
		case 0:
			// While in sub-step 0, the time limit is restored every frame.
			mGameTimeLimit = mGameTimeLimitMax; // 制限時間を元に戻す
			mGameTimeOver = false;

			if(Input.GetMouseButtonDown(0))
			{
				AppCharacter chr = CheckTouchMedal(0.5f);
				if(chr)
				{
					// ステータスサブウインドウ表示.
					if (ShowMedalStatusSetting(chr))
					{
						// Sub-step 3 is reached only if the touched medal's status window opens;
						// the next tap plays its out animation and returns to sub-step 0.
						mMainStepSub = 3;
					}
				}
			}
			break;
		case 3:
			// ステータスサブウインドウタッチ待ち.
			if(Input.GetMouseButtonDown(0))
			{
				Transform obj = GameObject.Find("QuestMainMenu/UILayer/Panel/BattleUI/statuswindow").transform;
				if(obj)
				{
					Animator anim = obj.GetComponent<Animator>();
					if(anim)
					{
						anim.Play("Base Layer.UI_parts_anim_statuswindow@out");
					}
					mMainStepSub = 0;
				}
			}
			break;
		}
	}

	void MstepQuestClear()
	{
		switch(mMainStepSub)
		{
		case 0:
			SystemBase<AudioManager2>.Instance.ReqBGM(
				"jingle_battle_02",
				false
				);
			
			foreach (AppCharacter chr in mPlListEntry)
			{
				chr.mStatusBaseObj.SetActive(false);
			}
			// Waits 0.6 s after the jingle before ExecEndQuest runs once; sub-step 3 matches no
			// case, so the step then idles.
			mAttackWaitTime = 0.6f;
			mMainStepSub++;
			break;

		case 1:
			mAttackWaitTime -= Time.deltaTime;
			if (mAttackWaitTime > 0f)
				break;
			mMainStepSub++;
			break;

		case 2:
			ExecEndQuest();
			mMainStepSub++;
			break;
		}
	}

	void UpdateHitSlow()
	{
		// mbHitSlowStart is true only in the frame the delay expires.
		mbHitSlowStart = false;

		// Example: setHitSlow(0.1, 0.5, 0.3). The delay counts down, then mHitSlow becomes 0.3 and
		// the delay is parked at -1. The 0.5 s duration then counts down until endHitSlow resets
		// the rate to 1.
		if (mHitSlowDelay > -0.0001f)
		{
			mHitSlowDelay -= Time.deltaTime;
			if (mHitSlowDelay < 0.0001f)
			{
				mHitSlowDelay = -1f;
				mHitSlow = mHitSlowOrder;
				mbHitSlowStart = true;
			}
		}
		if (mHitSlowDelay < 0.0001f && mHitSlowTime > 0.0001f)
		{
			mHitSlowTime -= Time.deltaTime;
			if (mHitSlowTime < 0.0001f)
			{
				endHitSlow();
			}
		}
	}

	public void setFinishSlow(float fDelay, float fFrame, float fRate, AppCharacter Atk, AppCharacter Dmg)
	{
		// IsFinishSlow is set even when setHitSlow ignores the request; only endHitSlow clears it.
		IsFinishSlow = true;
		setHitSlow(fDelay, fFrame, fRate, Atk, Dmg);
	}

	public void setHitSlow(float fDelay, float fFrame, float fRate, AppCharacter Atk, AppCharacter Dmg)
	{
		// A new request replaces the active one only if its duration is longer than the time
		// remaining. A negative delay is clamped to 0, because a delay at or below -0.0001 would
		// never pass the check in UpdateHitSlow and the rate would never apply.
		if (mHitSlowTime < fFrame)
		{
			mHitSlowDelay = fDelay;
			mHitSlowTime = fFrame;
			mHitSlowOrder = fRate;
			if (mHitSlowDelay < 0.0001f)
			{
				mHitSlowDelay = 0.0f;
			}
		}
	}

	void endHitSlow()
	{
		mHitSlowTime = 0.0f;
		mHitSlowDelay = -1.0f;
		mHitSlowOrder = 1.0f;
		mHitSlow = 1.0f;
		mbHitSlowStart = false;
		IsFinishSlow = false;
	}

	public float getHitSlowRate()
	{
		// The result equals HitSlow, so it is 1.0 when no slow is active.
		float rate = 1.0f;

		rate *= HitSlow;

		return rate;
	}

	void MstepPlActiveSkill()
	{
		switch(mMainStepSub)
		{
		case 0:
			{
				// Waits for the skill cut-in animation to finish.
				Animation anim = SystemBase<ActiveSkillController>.Instance.mActiveSkillCutin.GetComponent<Animation>();
				if (!anim.isPlaying)
				{
					mMainStepSub++;
				}
			}
			break;
		case 1:
			{
				// An executor that is not on the field is activated only for the skill, and
				// deactivated again in sub-step 3.
				if(!mPlListEntry.Contains(mActiveSkillExecChr))
				{
					mActiveSkillExecChr.gameObject.SetActive(true);
				}

				// SPスキルは振替させておく.
				mSPSkillName = mActiveSkillExecChr.mSPSkillName;
				mSPSkillText = mActiveSkillExecChr.mSPSkillText;
				mSPSkill = mActiveSkillExecChr.mSPSkill;
				mSPSkillKeepTurn = mActiveSkillExecChr.SPSkillKeepTurn;
				mSPSkillValue01 = mActiveSkillExecChr.mSPSkillValue01;
				mSPSkillValue02 = mActiveSkillExecChr.mSPSkillValue02;

				// The active-skill values are written into the SP fields before ActionSkill runs.
				// Sub-step 3 restores the saved SP values, so these two blocks must change
				// together.
				mActiveSkillExecChr.mSPSkillName = mActiveSkillExecChr.mACSkillName;
				mActiveSkillExecChr.mSPSkillText = mActiveSkillExecChr.mACSkillText;
				mActiveSkillExecChr.mSPSkill = mActiveSkillExecChr.mACSkill;
				mActiveSkillExecChr.SPSkillKeepTurn = mActiveSkillExecChr.mACSkillKeepTurn;
				mActiveSkillExecChr.mSPSkillValue01 = mActiveSkillExecChr.mACSkillValue01;
				mActiveSkillExecChr.mSPSkillValue02 = mActiveSkillExecChr.mACSkillValue02;

				// スキル効果発動.
				List<AppCharacter> actChrList = new List<AppCharacter>();
				actChrList.Add(mActiveSkillExecChr);
				// 発動スキル実体
				mActiveSkillExecChr.ActionSkill(actChrList);
				mFlgExecACSkill = true;

				mAttackWaitTime = 0.6f;
				mMainStepSub++;
			}
			break;
		case 2:
			// Waits until the skill action stops moving.
			if(!mIsMoveSkillAction)
			{
				mMainStepSub++;
			}
			break;
		case 3:
			{
				// SPスキルの情報を戻す.
				mActiveSkillExecChr.mSPSkillName = mSPSkillName;
				mActiveSkillExecChr.mSPSkillText = mSPSkillText;
				mActiveSkillExecChr.mSPSkill = mSPSkill;
				mActiveSkillExecChr.SPSkillKeepTurn = mSPSkillKeepTurn;
				mActiveSkillExecChr.mSPSkillValue01 = mSPSkillValue01;
				mActiveSkillExecChr.mSPSkillValue02 = mSPSkillValue02;
				if(!mPlListEntry.Contains(mActiveSkillExecChr))
				{
					mActiveSkillExecChr.gameObject.SetActive(false);
				}
				mActiveSkillExecChr = null;
				
				// アウトアニメ
				SystemBase<ActiveSkillController>.Instance.ReqOutAnim();
				// カットイン非表示
				SystemBase<ActiveSkillController>.Instance.mActiveSkillCutin.gameObject.SetActive(false);
				// インプット処理がすぐ動かないようにディレイ入れる
				SystemBase<ActiveSkillController>.Instance.InputWaitTime = 1.0f;

				// Writing mMainStep directly skips InitMainStep, so no turn is counted and the
				// step timer keeps running; play resumes at input sub-step 1.
				mMainStep = eMSTEP.GAME_PLAY;
				mMainStepSub = 1;
			}
			break;
		}
	}

	/// <summary>
	/// プレイヤーのアタック開始.
	/// </summary>
	void MstepPlAttackStart()
	{
		switch(mMainStepSub)
		{
		case 0:
			{
				// Nothing runs until battle resources are loaded; the handler retries each frame.
				if(!SystemBase<BattleResManager>.Instance.IsFinishLoading)
				{
					return;
				}

				// ターン開始時にタッチエフェクトが残ることは無いはず
				RemoveTouchEftAll();
				// スキル情報をクリア
				InitACSkillUseStatus();
				// ターン開始時にアイテムのドロップ処理を行なうか判定する
				for(int ii = mItemList.Count - 1; ii >= 0; ii--)
				{
					AppCharacter chr = mItemList[ii];
					if(chr.mItemType == ChrDefine.eItemType.BOOK)
					{
						// ターン経過でアイテムを削除
						ItemDestroyOver(chr);
					}
				}

				// 取得済みのTVを削除。
				for(int ii = mItemList.Count - 1; ii >= 0; ii--)
				{
					AppCharacter chr = mItemList[ii];
					if(chr.mItemType == ChrDefine.eItemType.TV)
					{
						// TV items are removed only once their animator is in the
						// item_drop_active_loop state.
						if(chr.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.item_drop_active_loop"))
						{
							ItemDestroyOver(chr);
						}
					}
				}
				SystemBase<EffectControlSystem>.Instance.RemoveEft("eff_cm_3505_00", 0.0f);
				mEscPlList1.Clear();
				// Every triangle starts its miss animation; sub-step 1 waits while any
				// updateAttackMiss still returns true.
				for(int ii=0; ii<mAttackTriangleList.Count; ii++)
				{
					StartAttackTriangleMissAnim(ii);
				}
				if (bFeverTime)
				{
					foreach(AppCharacter chr in mPlListEntry)
					{
						chr.TeamSkillStandAppearance();
					}
				}
				mMainStepSub++;
			}
			break;

		case 1:
			// ミス判定のアニメが終了するのを待つ
			bool flg = false;
			for(int ii=0; ii<mAttackTriangleList.Count; ii++)
			{
				GameObject obj = mAttackTriangleList[ii];
				AttackTriangle AtkTri = obj.GetComponent<AttackTriangle>();
				if (AtkTri && AtkTri.updateAttackMiss())
				{
					flg = true;
				}
			}
			
			if (!flg)
			{
				Debug.Log("BBBB AttackStart {0}/{1}/{2}", mAttackTriangleList.Count, mTriLineTeamList.Count, PlAttackTeamList.Count);
				// エフェクト含めてオブジェクトを削除.
				List<GameObject> delObj = new List<GameObject>();
				List<GameObject> delLineObj = new List<GameObject>();
				// ミス判定されたキャラクターを退場させる.
				List<int> delChrTbl = new List<int>();
				// A missed triangle at index ii marks its line at the same index and team members
				// ii*3 to ii*3+2. For example, misses at 0 and 2 give [0,1,2,6,7,8].
				for(int ii=0; ii<mAttackTriangleList.Count; ii++)
				{
					GameObject obj = mAttackTriangleList[ii];
					AttackTriangle AtkTri = obj.GetComponent<AttackTriangle>();
					if (AtkTri && AtkTri.chkAttackMiss())
					{
						// ラインと削除待ちの三角を削除させる.
						delObj.Add(obj);
						delLineObj.Add(mTriLineTeamList[ii]);
						// チーム名前リストから削除するキャラを取得（飛んできた方向によって左右固定になる）
						int delTbl = ii*3;
						delChrTbl.Add(delTbl);
						delTbl = ii*3+1;
						delChrTbl.Add(delTbl);
						delTbl = ii*3+2;
						delChrTbl.Add(delTbl);
						Debug.Log("Next TEST {0}", delChrTbl.Count);
					}
				}

				for(int ii=0; ii<delObj.Count; ii++)
				{
					if (delObj[ii])
					{
						mAttackTriangleList.Remove(delObj[ii]);
						GameObject.Destroy(delObj[ii]);
					}
				}

				for(int ii=0; ii<delLineObj.Count; ii++)
				{
					if (delLineObj[ii])
					{
						mTriLineTeamList.Remove(delLineObj[ii]);
						GameObject.Destroy(delLineObj[ii]);
					}
				}

				Debug.Log("Next TEST2 {0}", delChrTbl.Count);
				// Members are removed from the highest index down, for example 8,7,6 and then
				// 2,1,0, so earlier indices stay valid. This relies on the ascending order built
				// above.
				for(int ii=delChrTbl.Count-1; ii>=0; ii--)
				{
					Debug.Log("Next Remobe {0}/{1}", ii, delChrTbl[ii]);
					// エスケープリストにいれる、すでに存在する場合は入れない。
					bool exe = false;
					for(int kk=0; kk<mEscPlList1.Count; kk++)
					{
						if (PlAttackTeamList[delChrTbl[ii]] == mEscPlList1[kk])
						{
							exe = true;
							break;
						}
					}
					if (!exe)
					{
						AddplEscList(PlAttackTeamList[delChrTbl[ii]]);
					}

					PlAttackTeamList.RemoveAt(delChrTbl[ii]);
				}

				Debug.Log("Next AttackStart {0}/{1}/{2}", mAttackTriangleList.Count, mTriLineTeamList.Count, PlAttackTeamList.Count);

				// With no triangles left, combos are reset and play goes to fever end or the enemy
				// turn. The escape counters are reset for MstepPlEscapes. Otherwise item pickup
				// follows, or another attack during fever.
				if(mAttackTriangleList.Count <= 0)
				{
					// 攻撃アニメを命中で終了させるので待機距離に戻す処理が必要
					mAttackStartChr.ReturnPlayerStatusPosition();

					// 残ったキャラクターの位置を返す.
					AllPlayerStatusUpdate();
					// clear
					ComboCount = 0;
					ComboCountNow = 0;
					ComboCountBonus = 0;

					if (bFeverTime)
					{
						OrderMainStep = eMSTEP.PL_FEVEREND;
					}
					else
					{
						OrderMainStep = eMSTEP.EM_ATTACK;
					}
					mPlayerMoveWait = 0.1f;
					mAttackNum = 0;
					mSubStepTimeCnt = 0f;
					resetTriangleData();
				}
				else
				{
					// アイテムの取得アニメへ
					if (!bFeverTime)
					{
						OrderMainStep = eMSTEP.USE_ITEM;
					}
					else
					{
						// フィーバー中は再稼働する.
						OrderMainStep = eMSTEP.PL_ATTACK;
					}
				}
			}
			break;
		}
	}
}
