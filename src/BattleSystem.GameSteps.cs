/*
 * Runs the battle's per-frame state machines. MoveGameStep takes a pending game-step order, runs
 * InitGameStep once for the new step, then calls that step's Gstep handler on every call and
 * advances mGameStepTime. Handlers move on by setting OrderGameStep. GstepMain runs MoveMainStep
 * and then checks for fail, clear and retire. MstepPlFeverAttack and MstepPlFeverEnd step through
 * numbered sub-steps in mMainStepSub. The fever gauge is reset in InitFeverParam, spent in
 * StartFeverTime and refunded in GstepAllRevive.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public partial class BattleSystem : SystemBase<BattleSystem>
{
	/// <summary>
	/// Fever attack as a sub-step machine keyed on mMainStepSub. It picks a starting character,
	/// builds one triangle team for every pair of the other characters, plays the cut-in and
	/// effects, then applies each enemy's accumulated damage once and hands control back to
	/// PL_ATTACK.
	/// </summary>
	void MstepPlFeverAttack() 
	{
		switch( mMainStepSub ){
		// The voice callback is queued with 0.32 as its delay argument, so it fires after the
		// jingle starts rather than with it. mMainStepSub is advanced before the cut-in starts, so
		// case 1 runs on the next call.
		case 0:
			resetTriangleData();
            SystemBase<AudioManager2>.Instance.ReqBGM("jingle_battle_04");
            Action cbSE2 = ()=>
            {
                SystemBase<AudioManager2>.Instance.ReqSE("koro_voice_78");
            };
            QueboxCollection.Que.Add( new QueEntity_Default(cbSE2), 0.32f );
            Debug.Log("MstepPlFeverAttack 000 ");
			mMainStepSub++;
			startFeverTimeCutin();
			mPlayerMoveWait = FEVERCUTIN_TIME;
			MoveTutorialFever();
			ReqChangeTeacherFace(eFacePattern.KUWA);

			//  一番敵にダメージを多く与えられる起点のキャラを取得
			mAttackStartChr = PlListEntry[0];
			int maxDmg = 0;
			// Candidate i is scored by summing CalcAddDamageEnemy over every unordered pair (j, k)
			// of the other characters, with j < k, for each targetable enemy inside that triangle.
			// With four characters, i = 0 tries pairs (1,2), (1,3) and (2,3).
			for( int i = 0; i < PlListEntry.Count; i++ )
			{
				AppCharacter mAppPl0 = PlListEntry[i];
				int tmpDmg = 0;
				for( int j = 0; j < PlListEntry.Count; j++ )
				{
					if ( i == j ){
						continue;
					}
					AppCharacter mAppPl1 = PlListEntry[j];
					for( int k = j + 1; k < PlListEntry.Count; k++ )
					{
						if ( k == i ){
							continue;
						}
						if ( k == j ){
							continue;
						}
						AppCharacter mAppPl2 = PlListEntry[k];
						for( int l = 0; l < mEmEntryList.Count; l++ )
						{
							AppCharacter mAppEm = mEmEntryList[l];
							if ( mAppEm == null ){
								continue;
							}
							if(!Utility.tstFLAG(mAppEm.mChrF, (uint)AppCharacter.eChrFlg.ATTACK_TARGET))
							{
								continue;
							}
							if( ChkCharaInTriangle( mAppPl0, mAppPl1, mAppPl2, mAppEm ) )
							{
								tmpDmg += CalcAddDamageEnemy(mAppPl0, mAppPl1, mAppPl2, mAppEm);
							}
						}
					}
				}
				// Strict comparison keeps the earliest candidate on a tie.
				if( maxDmg < tmpDmg )
				{
					maxDmg = tmpDmg;
					mAttackStartChr = mAppPl0;
				}
			}
            // Before the triangles are built, every entry has its condition cured if unhealthy and
            // its mKuruKuru object hidden.
            foreach (var mAppPl in mPlListEntry)
            {
                if (mAppPl.IsHealth() == false)
                {
                    mAppPl.CureCondition(true);
                }

                mAppPl.mKuruKuru.SetActive(false);
            }
            break;

        case 1:
			{
				//  タップでスキップ
				mPlayerMoveWait -= Time.deltaTime;
				if(mPlayerMoveWait < FEVERCUTIN_SKIP_TIME && Input.GetMouseButtonDown(0)){
					mPlayerMoveWait = 0.0f;
				}

				if(mPlayerMoveWait <= 0){

					SystemBase<AudioManager2>.Instance.ReqBGM("bgm_battle_07", isLoop : true);

					mMainStepSub++;
					startInputTriangleData(mAttackStartChr);

					//	三角攻撃
					mFeverAttackCnt0 = 0;
					mFeverAttackCnt1 = 1;
					mFeverAttackCnt2 = 0;

					// FerverPlList holds everyone except the start character. Each triangle is the
					// start character plus one pair from this list.
					FerverPlList.Clear();
					//　起点のキャラ以外をリストに入れる
					for( int i = 0; i < PlListEntry.Count; i++ )
					{
						if( PlListEntry[i] == mAttackStartChr ){
							continue;
						}
						FerverPlList.Add(PlListEntry[i]);
					}
				}
			}
			break;

		case 2:
			{
				// Needs at least two entries in FerverPlList, because index 1 is read on the first
				// pass.
				AppCharacter mAppPl0 = FerverPlList[mFeverAttackCnt0];
				AppCharacter mAppPl1 = FerverPlList[mFeverAttackCnt1];
				// Each pair takes three calls: add the first member, add the second, then commit
				// the team and restart input from the start character for the next triangle.
				switch( mFeverAttackCnt2 )
				{
				case 0: addTriangleChrData(mAppPl0); break;
				case 1: addTriangleChrData(mAppPl1); break;
				case 2: addTriangleAttackTeamData(); startInputTriangleData(mAttackStartChr); break;
				}
				mFeverAttackCnt2++;
				// Pairs run in (0,1), (0,2), …, (1,2) order. With three entries A, B and C the
				// teams are (A,B), (A,C) and (B,C) over nine calls. Counter 0 reaches Count-1 = 2
				// only after (B,C) is committed.
				if( mFeverAttackCnt2 > 2 ){
					mFeverAttackCnt2 = 0;
					mFeverAttackCnt1++;
					if( mFeverAttackCnt1 >= FerverPlList.Count )
					{
						mFeverAttackCnt0++;
						mFeverAttackCnt1 = mFeverAttackCnt0+1;

						// With no pair left, the preview line and triangle objects are destroyed
						// and PL_ATTACKSTART is ordered.
						if( mFeverAttackCnt0 >= FerverPlList.Count -1 )
						{
							mPlAttackList1.Clear();
							if( mTriLine != null ){
								// 三角線を消す
								GameObject.Destroy( mTriLine ) ;
							}

							// 三角を消す
							if( mAttackTriangle != null ){
								GameObject.Destroy( mAttackTriangle );
							}
							mAttackTriangle = null;
							Debug.Log("　－[{0}]",mPlAttackTeamList.Count );
							OrderMainStep = eMSTEP.PL_ATTACKSTART;
						}
					}
				}
			}
			break;

		case 3:
			// Damage is applied team by team from the end of mPlAttackTeamList. The list is read
			// in consecutive groups of three, so it needs at least three entries.
			mAttackWaitTime = 0;
			mAttackTriangleAttackendList.Clear();
			//	攻撃しているキャラを番号で取得
			mAttackNum = mPlAttackTeamList.Count;
			mAttackNum--;
			// mAttackNum2 keeps the last index so that case 7 can walk the same teams again to
			// hide their lines.
			mAttackNum2 = mAttackNum;
			//	敵を攻撃したキャラのリストをクリア
			//	コンボ数を初期化
			for( int i = 0; i < mEmEntryList.Count; i++ )
			{
				// Per-enemy attacker list, combo count and total damage are zeroed here so that
				// totals only reflect this fever attack.
				AppCharacter mAppEm = mEmEntryList[i];
				if( mAppEm == null ){
					continue;
				}
				mAppEm.AttackChrList.Clear();
				mAppEm.mComboNum = 0;
				mAppEm.mTotalDmg = 0;			
			}
			//	敵を攻撃したキャラをリスト入れ
			makePlayerToEnemyAttackList( mPlAttackTeamList[mAttackNum], mPlAttackTeamList[mAttackNum-1], mPlAttackTeamList[mAttackNum-2] );
			mMainStepSub++;
			break;

		case 4:
			//	ダメージの加算
			foreach( AppCharacter pl in mDmgCharListBefore )
			{	
				// One team is processed per call. Each character in mDmgCharListBefore gets the
				// team's damage added to mTotalDmg and its combo raised by one.
				pl.mTotalDmg += CalcAddDamageEnemy(mPlAttackTeamList[mAttackNum], mPlAttackTeamList[mAttackNum-1], mPlAttackTeamList[mAttackNum-2], pl );
				pl.mComboNum++;
				AddCombo(pl.mComboNum);
			}
			// Steps back one team. With six entries the teams are indices 5,4,3 and then 2,1,0;
			// the next value, -1, ends the loop. With three entries the index goes from 2 to -1
			// after one team.
			mAttackNum-= 3;
			if( mAttackNum <= 0 ){
				mMainStepSub++;
			} else {
				makePlayerToEnemyAttackList( mPlAttackTeamList[mAttackNum], mPlAttackTeamList[mAttackNum-1], mPlAttackTeamList[mAttackNum-2] );
			}
			break;

		case 5: //　ダメージ付与
			// Only enemies that gained positive damage play the damage animation. Nothing is
			// subtracted from them yet.
			foreach( AppCharacter pl in mEmEntryList )
			{
				if( pl == null ){
					continue;
				}
				if( pl.mTotalDmg <= 0 ){
					continue;
				}
				pl.animReq(AnimBase.eANIMNO.ENEMY_DAMAGE);
			}
			// StartCoroutine runs CreateFeverEft up to its first yield, so mFlgFeverEft is already
			// true when case 6 first checks it.
			StartCoroutine(CreateFeverEft());

			mMainStepSub++;
			break;

		case 6:
			// Waits for the fever effect coroutine to finish or be skipped by a tap.
			if (mFlgFeverEft)
			{
				break;
			}
				// 攻撃テロップ
			FactoryPrefab.Create(BattleResManager.Instance.GetLoadResource(LoaderSetting.effect_asset, "eff_UI_1000"), GameObject.Find("Telop"));

			Action cbSE = ()=>
			{
				SystemBase<AudioManager2>.Instance.ReqSE("se_attack_02");
			};
			// The same hit sound is queued six times with increasing delay arguments to form a
			// burst.
			QueboxCollection.Que.Add( new QueEntity_Default(cbSE), 0.04f );
			QueboxCollection.Que.Add( new QueEntity_Default(cbSE), 0.16f );
			QueboxCollection.Que.Add( new QueEntity_Default(cbSE), 0.24f );
			QueboxCollection.Que.Add( new QueEntity_Default(cbSE), 0.32f );
			QueboxCollection.Que.Add( new QueEntity_Default(cbSE), 0.48f );
			QueboxCollection.Que.Add( new QueEntity_Default(cbSE), 0.55f );

			mAttackWaitTime = 0.9f;
			mMainStepSub++;
			break;

		case 7:
			// mAttackWaitTime was set to 0.9 in case 6. This case stalls until it runs out.
			mAttackWaitTime -= Time.deltaTime;
			if( mAttackWaitTime > 0){
				break;
			}
            SystemBase<AudioManager2>.Instance.ReqSE("se_attackG_02");

			GameObject.Destroy(GameObject.Find("eff_UI_1000") );

			// Clears the effect flag that StartFeverTime set.
			bFeverTimeEft = false;

			foreach( AppCharacter pl in mPlListEntry ){
						StartCoroutine(pl.PlayAnim_StandDisAppearance());
			}
			// 敵にダメージを付与
			for( int i = 0; i < mEmEntryList.Count; i++ )
			{
				AppCharacter mAppEm = mEmEntryList[i];
				if( mAppEm == null ){
					continue;
				}
				if( mAppEm.mTotalDmg <= 0 ){
					continue;
				}
				mAppEm.AddDamage(mAppEm.mTotalDmg, false);
			}

			// 三角線を消す
			while(mAttackNum2 >= 2)
			{
				int teamcnt = mAttackNum2/3;
				GameObject triLineTeam = mTriLineTeamList[teamcnt];
				triLineTeam.SetActive(false);
								
				// A character can sit in several teams (the start character is in all of them).
				// The search through mEscPlList1 keeps AddplEscList from being called twice for
				// the same one.
				for( int i = 0; i < 3; i++ ){
					int attackNum = mAttackNum2 - i;
					AppCharacter mAppPl = mPlAttackTeamList[attackNum];
					bool isFind = false;
					for( int j = 0; j < mEscPlList1.Count; j++ ){
						if( mAppPl == mEscPlList1[j] ){
							isFind = true;
							break;
						}
					}
					if( !isFind ){
						AddplEscList( mAppPl );
					}
				}
                			
				//   三角の線のオブジェ
                if( mAttackTriangleList.Count > 0 ){
                    GameObject mTrangle = mAttackTriangleList[mAttackTriangleList.Count - 1];
					if( mTrangle ){
						AttackTriangle mAttackTr = mTrangle.GetComponent<AttackTriangle>();
						if( mAttackTr )
						{
                            int triCnt = mAttackNum2 / 3;
                            GameObject triLineT = mTriLineTeamList[triCnt];
                            mAttackTr.startAttackEnd(triLineT);
							mAttackTriangleAttackendList.Add(mTrangle);

							mAttackTriangleList.Remove(mTrangle);
						}
					}
                }

				mAttackNum2 -= 3;
			}
			// mMainStep and mMainStepSub are assigned directly rather than through OrderMainStep,
			// which the other exits use. This lands on PL_ATTACK's sub-step 27.
			mMainStep = eMSTEP.PL_ATTACK;
			mMainStepSub = 27;
			break;
		}
	}
	
	
	/// <summary>
	/// Closes fever time. It restores the battle BGM, ends the battle if no active enemy is alive,
	/// and otherwise sends the players off one at a time before ordering PL_REENTRY.
	/// </summary>
	void MstepPlFeverEnd()
	{
		switch( mMainStepSub )
		{
			case 0:
				Debug.Log("MstepPlFeverEnd 000 ");
				// The BGM choice depends on whether any boss still has the OPEN flag.
				// GstepAllRevive uses the same test.
				bool isBossAlive = false;
				foreach (var item in SystemBase<BattleSystem>.Instance.EmList)
				{
					if (item.IsBoss && Utility.tstFLAG(item.mChrF, (uint)AppCharacter.eChrFlg.OPEN))
					{
						isBossAlive = true;
					}
				}

				if(isBossAlive)
				{
					SystemBase<AudioManager2>.Instance.ReqBGM("bgm_battle_02", isLoop : true);
				}
				else
				{
					SystemBase<AudioManager2>.Instance.ReqBGM("bgm_battle_01", isLoop : true);
				}

				bFeverTime = false;

				foreach( AppCharacter pl in mPlListEntry ){
					StartCoroutine(pl.PlayAnim_StandDisAppearance());
				}

				// isEnd stays true unless some non-null, active enemy is not dead. An empty or
				// fully inactive list therefore ends the game.
				bool isEnd = true;
				for( int i = 0; i < mEmList.Count; i++ )
				{
					AppCharacter mAppEm = mEmList[i];
					if( mAppEm == null ){
						continue;
					}

					if (mAppEm.isActive() == false)
					{
						continue;
					}

					if ( !mAppEm.isDead() ){
						isEnd = false;
						break;
					}
				}

                if (isEnd)
                {
                    // Writes the field directly, which has the same effect as setting
                    // OrderMainStep.
                    mMainStepOrder = eMSTEP.GAME_END;
                }
                else
                {
					// Surviving enemies that are targetable, not dead and have a live animation
					// object go back to standby.
					foreach( AppCharacter pl in mEmList ){
						if( pl == null ){
							continue;
						}
						if( !Utility.tstFLAG(pl.mChrF, (uint)AppCharacter.eChrFlg.ATTACK_TARGET) ){
							continue;
						}

						if(Utility.tstFLAG(pl.mChrF, (uint)AppCharacter.eChrFlg.CHR_DEAD)){
							continue;
						}

						if( pl.mNowAnimObj == false ){
							continue;
						}
						pl.ChangeStandbyAnim();
						
					}
					mMainStepSub++;
				}
			break;

            case 1:
                mPlayerMoveWait -= Time.deltaTime;
				if ( mPlListEntry.Count > 0 )
				{
					// 逃げるプレイヤーに一列に並ぶように伝える（前から順番に移動）
					if( mPlayerMoveWait <= 0 ){
						AppCharacter pAppPl = (AppCharacter)mPlListEntry[0];
						// Unity's bool conversion skips a null or destroyed character.
						if( pAppPl ){
							AddplReEntryList(pAppPl);
							pAppPl.animReq(AnimBase.eANIMNO.ESCAPES);
							pAppPl.mKuruKuru.SetActive(false);
						}
						mPlayerMoveWait = 0;
					}
				}
				else
                {
                    bool isAll = true;
                    for ( int i = 0; i < mPlListEntry.Count; i++ )
                    {
                        AppCharacter mAppPl = mPlListEntry[i];
						for (int j = 0; j < mvPlListEntry.Count; j++ )
						{
							if( mvPlListEntry[j] == mAppPl )
							{
								mvPlListEntry[j] = null;
								break;
							}
						}
                        if( Utility.tstFLAG(mAppPl.mChrF, (uint)AppCharacter.eChrFlg.ACT_ESCAPES) )
                        {
                            isAll = false;
                            break;
                        }
                    }
                    //  逃げていないプレイヤーが入れば　false

                    // リスト挿入を全て終えるまで待つ
                    if( isAll ){
                        resetTriangleData();
						OrderMainStep = eMSTEP.PL_REENTRY;
                    }
                }
			break;
			
		}
		
	}

    //==============================================================
    // フィーバータイム　初期化
    //==============================================================
    public void InitFeverParam()
    {
        // 最初のチュートリアルならフィーバーゲージ増やしておく
		if (LocationEntityBase<global::Quest>.getInstance().IsFirstTutorialStage())
        {
            // The first tutorial stage starts with 20 points. In other stages a break-resumed game
            // keeps its points. GstepSetup calls this before clearing mBreakGameStart, so the flag
            // from the previous run is what is read here.
            mFeverPoint = 20;
            // 最初のチュートリアルじゃない場合
        }
        else
		{
			if(!mBreakGameStart)
            {
            	mFeverPoint = 0;
            }
        }
        bFeverTime = false;
    }

    //==============================================================
    // フィーバータイム　スタート
    //==============================================================
    public void StartFeverTime()
    {
        // Spends mFeverPointUse, truncated to int. GstepAllRevive refunds the same amount on
        // continue.
        bFeverTime = true;
        // 演出開始
        bFeverTimeEft = true;
        // フィーバー獲得値を減らす
        mFeverPoint -= (int)mFeverPointUse;

        // ストック状態変更アニメをリクエストするフラグ
        // MEMO:終わったらfalseに戻す
        mFlgReqFeverStockAnim = true;

        // フィーバーアタック移行
        OrderMainStep = eMSTEP.PL_FEVERATTACK;
    }

    /// <summary>
    /// Coroutine for the fever burst. mFlgFeverEft is true for its whole run, and case 6 of
    /// MstepPlFeverAttack waits on it.
    /// </summary>
    private IEnumerator CreateFeverEft()
    {
            mFlgFeverEft = true;
            // フィーバーが始まるエフェクト
                GameObject teamEft = new GameObject("eft");
                teamEft.transform.position = new Vector3(0f, 0f, 0f);
                teamEft.layer = LayerMask.NameToLayer("Layer3D");
                Vector3 pos = new Vector3(0f, -75f, 0f);
                SystemBase<EffectControlSystem>.Instance.CreateEft(teamEft, "eff_cm_2003_00", "Infinite_NoFollow", pos, Vector3.zero);
                GameObject.Destroy(teamEft);

                float animtime = 0f;
                int cnt = 0;
                // Loops until about one second of frame time has passed. A tap adds 1 and ends the
                // loop on the next check. At 60 fps that is roughly 60 frames.
                while (animtime <= 1f)
                {
                    // cnt counts frames, so every third frame (0, 3, 6, …) plays a hit sound and
                    // spawns three randomly placed effects, about 20 bursts at 60 fps.
                    if(cnt % 3 == 0)
                    {
                        SystemBase<AudioManager2>.Instance.ReqSE("se_attack_02");
                        CreateEftRandomPos("eff_cm_2500_00");
                        CreateEftRandomPos("eff_cm_2500_00");
                        CreateEftRandomPos("eff_cm_2500_00");
                    }
                    animtime += Time.deltaTime;
                    if (Input.GetMouseButtonDown(0))
                    {
                        animtime += 1f;
                    }

                    cnt++;
                    yield return new WaitForEndOfFrame();
                }

                // 消す時間
                Action cbRemoveEffect = () =>
                {
                    SystemBase<EffectControlSystem>.Instance.RemoveEft("eff_cm_2003_00", 0f);
                };
                // Removal of the base effect is queued with 1 as its delay argument, so it
                // outlives the coroutine, which clears its flag immediately.
                QueboxCollection.Que.Add(new QueEntity_Default(cbRemoveEffect), 1f);

            mFlgFeverEft = false;

            yield break;
    }
	
	//==============================================================
	//  ゲームステップ制御
	//==============================================================
	void MoveGameStep()
	{
		//  ゲームステップの命令が来たら
		if( mGameStepOrder >= 0 ){
			// Takes the pending order and sets it back to UNKNOWN. The >= 0 test relies on UNKNOWN
			// being below zero; otherwise the same order would be taken again on every call. An
			// order set during the dispatch below is taken on a later call.
			mGameStep = mGameStepOrder;
			mGameStepOrder = eGSTEP.UNKNOWN;
			// Step time restarts at zero for every new step. Handlers such as GstepFailed and
			// GstepRetire time themselves from it.
			mGameStepTime = 0;
			//	初期処理
			InitGameStep();
			mAttackTriangleMissList.Clear();
		}
		
		
		//  ゲームステップによって
		switch( mGameStep )
		{
		  case eGSTEP.SETUP: GstepSetup(); break;
		  case eGSTEP.APPEAR_BOSS: GstepAppearBoss(); break;
		  case eGSTEP.READY: GstepReady(); break;
		  case eGSTEP.WAVE_CUTIN: GstepWaveCutin(); break;
		  case eGSTEP.INIT: GstepInit(); break;
		  case eGSTEP.MAIN: GstepMain(); break;
		  case eGSTEP.CLEAR: GstepClear(); break;
		  case eGSTEP.CLEAR_TAP_WAIT: GstepClearTapWait(); break;
		  case eGSTEP.STAGE_CLEAR: GstepStageClear(); break;
		  case eGSTEP.STAGE_CLEAR_TAP_WAIT: GstepStageClearTapWait(); break;
		  case eGSTEP.STAGE_CLEAR_GET_WAIT: GstepStageClearGetWait(); break;
		  case eGSTEP.NEXT_BLOCK: GstepNextBlock(); break;
		  case eGSTEP.ALL_REVIVE: GstepAllRevive(); break;
		  case eGSTEP.FAILED: GstepFailed(); break;
		  case eGSTEP.CONTINUE_WAIT: GstepContinueWait(); break;
		  case eGSTEP.RETIRE: GstepRetire(); break;
		  case eGSTEP.RESULT: GstepResult(); break;
		  case eGSTEP.EXIT: GstepExit(); break;
		  case eGSTEP.END: GstepEnd(); break;
		  default:
		  	Debug.LogError("MoveGameStep : Unknown Step {0}", mGameStep );
		  	break;
		}

		if( mGameStep != eGSTEP.UNKNOWN ){
			//  ゲームステップタイムをすすめる
			mGameStepTime += Time.deltaTime;
			// Caps the accumulated time so it cannot grow toward infinity in a step that never
			// ends.
			if( mGameStepTime > 3.4028235e+37f ){
				// オーバーフローしちゃわないように
				mGameStepTime = 3.4028235e+37f;
			}
		}

		// Triangle visuals are updated on every call, whatever the step.
		updateTriangle();
		
	}
	
	
	/// <summary>
	/// Runs once when a new game step is entered. Several steps immediately order their successor
	/// here, so their per-frame handlers do nothing.
	/// </summary>
	void InitGameStep()
	{
		//  各スレップの初期処理
		switch( mGameStep )
		{
		  case eGSTEP.SETUP:
		  	Debug.Log ("game step: 初期化中 開始");
            SystemBase<EffectControlSystem>.Instance.AllRemoveEft();
			CreateSupportSkillRate();
			CreatePairSupportIndexList();


			//  ユーザーのサウンドオプション設定を適用
			SaveGame saveMgr = LocationDefault<BackGroundFrame>.getSaveInstance();
			Savedata_OtherSettings optSavedata = saveMgr.Read<Savedata_OtherSettings>();
			// When no saved options exist, volumes and the effect/camera options keep their
			// current values.
			if (optSavedata != null)
			{
                SystemBase<AudioManager2>.Instance.SetCustomVolume(AudioManager2.eOptionKind.BGM, optSavedata.bgm_volume);
                SystemBase<AudioManager2>.Instance.SetCustomVolume(AudioManager2.eOptionKind.SE, optSavedata.se_volume);
                SystemBase<AudioManager2>.Instance.SetCustomVolume(AudioManager2.eOptionKind.Voice, optSavedata.voice_volume);
                mOptionDrawEffect = optSavedata.on_effect;
				mOptionFixCamera = optSavedata.on_camera;
			}

		  	break;
		  case eGSTEP.APPEAR_BOSS:
			// The boss step is passed through straight to READY.
			OrderGameStep = eGSTEP.READY;
		  break;
		  case eGSTEP.READY:
			Debug.Log ("game step: 登場処理中 開始");
			SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);

			if( VSInfoControl.Instance != null )
			{
				VSInfoControl.Instance.SetUp();
			}

			break;

			case eGSTEP.WAVE_CUTIN:
		  	Debug.Log ("game step: ゲーム開始演出 開始");
			if( VSInfoControl.Instance != null )
			{
				VSInfoControl.Instance.reqGameStart();
			}
			break;

		  case eGSTEP.INIT:
		  	Debug.Log ("game step: 初期化処理 開始");
			mIsPlayBattle = true;

			setUpTutorial();
	
			SystemBase<BattleCameraSystem>.Instance.SelectCamera(BattleCameraSystem.eBCamera.UP);
		  	
		  	APEvent_QuestMainMenu.EndLoad();


			// Two passes over PlList1: every player's texture is set up before any mKuruKuru
			// object is created. Null slots are skipped in both.
			for( int i = 0; i < PlList1.Count; i++ )
            {
				AppCharacter mPl = PlList1[i];
				if( mPl != null){
					mPl.SetupPlayerTex();
				}
			}

			for( int i = 0; i < PlList1.Count; i++ )
			{
				AppCharacter mPl = PlList1[i];
                if (mPl != null)
                {
                    mPl.CreateKuruKuru();
                }
            }

            CreateTeamSkill();
            break;
		  	
		  case eGSTEP.MAIN:
		  	Debug.Log ("game step: メイン処理 開始");

			SetUpBossChr();

            OrderMainStep = eMSTEP.SYNC;
			break;
			
		  case eGSTEP.CLEAR:
		  	Debug.Log ("game step: クリア 開始");

			// Moves straight on to CLEAR_TAP_WAIT, which waits for the clear dialog's animation.
			ClearStageWallEft();

			WaveClearDialogController.getInstance().ReqInAnim();

			SystemBase<AudioManager2>.Instance.ReqSE("se_StageClear");

			foreach (var item in mPlListEntry)
			{
				item.mKuruKuru.SetActive(false);
			}

			OrderGameStep = eGSTEP.CLEAR_TAP_WAIT;
			break;

		  case eGSTEP.CLEAR_TAP_WAIT:
		  	Debug.Log ("game step: クリアのタップ待ち 開始");

			break;		
			
		  case eGSTEP.STAGE_CLEAR:
		  	Debug.Log ("game step: ステージクリア 開始");
		  	OrderGameStep = eGSTEP.STAGE_CLEAR_TAP_WAIT;
			break;

		  case eGSTEP.STAGE_CLEAR_TAP_WAIT:
		  	Debug.Log ("game step: ステージクリアのタップ待ち 開始");

			break;	
			
		  case eGSTEP.STAGE_CLEAR_GET_WAIT:
		  	Debug.Log ("game step: ステージクリアのトレジャー取得待ち 開始");
		  	OrderGetWaitStep = eGWSTEP.REVIVE;
			break;	
	
		  case eGSTEP.NEXT_BLOCK:
		  	Debug.Log ("game step: 次のブロックに進める処理 開始");
		  	OrderNextBlockStep = eNBSTEP.INIT;
		  	break;


		  case eGSTEP.ALL_REVIVE:
		  	Debug.Log ("game step: コンティニューして全員生き返る処理 開始");
            // Each player is revived and given full HitPoint. The pooled mPlayerHitPoint is
            // restored separately in GstepAllRevive.
            for( int	i = 0; i < mPlList1.Count; i++ )
            {
            	AppCharacter mAppPl = mPlList1[i];
            	if( mAppPl == null ){
            		continue;
            	}
            	mAppPl.ReviveCharaModel();
            	mAppPl.Status.HitPoint = mAppPl.Status.HitPointMax;
            }
            SystemBase<AudioManager2>.Instance.ReqSE("se_Continue");

			// Clears the continue and exit failure flags before play resumes, then saves.
			FailedFClr( (uint)eFailedF.CONTINUE ); 
			FailedFClr( (uint)eFailedF.EXIT );
			mIsPlayBattle = true;

			APEvent_QuestMainMenu.Event_SaveGame_Store();
			break;
			
		  case eGSTEP.FAILED:
		  	Debug.Log ("game step: 失敗 開始");
			// FAILED and RETIRE both stop play, save, report the outcome, and swap the BGM for the
			// same jingle.
			mIsPlayBattle = false;
			APEvent_QuestMainMenu.Event_SaveGame_Store();
			APEvent_QuestMainMenu.Event_Game_Over();
            SystemBase<AudioManager2>.Instance.StopBGM(0.0f);
			SystemBase<AudioManager2>.Instance.ReqBGM("jingle_battle_03");
			break;	

		  case eGSTEP.CONTINUE_WAIT:
            Debug.Log ("game step: コンティニュー待ち 開始");

            Action cbOpenDialog = () =>{
            	ContinueDialogController.setActive();
            };

            // The continue dialog is opened through the queue with 0.5 as its delay argument
            // rather than immediately.
            QueboxCollection.Que.Add( new QueEntity_Default(cbOpenDialog), 0.5f );


			break;	
			
		  case eGSTEP.RETIRE:
		  	Debug.Log ("game step: リタイア 開始");
			mIsPlayBattle = false;
			APEvent_QuestMainMenu.Event_SaveGame_Store();
			APEvent_QuestMainMenu.Event_Retire();
            SystemBase<AudioManager2>.Instance.StopBGM(0.0f);
			SystemBase<AudioManager2>.Instance.ReqBGM("jingle_battle_03");
			break;	
			
		  case eGSTEP.RESULT:
		  	Debug.Log ("game step: リザルト 開始");
			mIsPlayBattle = false;
			APEvent_QuestMainMenu.Event_SaveGame_Store();
			break;	
			
		}
	}


	/// <summary>
	/// Stages the battle before anything appears. Enemies are snapped to their height and hidden,
	/// players are parked off to the left and hidden, fever is reset, items are cleared, and the
	/// start flags are reset.
	/// </summary>
	void GstepSetup()
	{
    	//  敵を出現しない
		for( int i = 0; i < mEmList.Count; i++ ){
			AppCharacter mAppEm = mEmList[i];
			if( mAppEm == null ){
				continue;
			}
			//  位置調整
			Vector3 pos = mAppEm.transform.position;
			pos.y = mAppEm.mEnemyHeight;
			mAppEm.transform.position = pos;

			// The origin is recorded after the height adjustment, so mPosOrigin already includes
			// mEnemyHeight.
			mAppEm.mPosOrigin = mAppEm.transform.position;
			//  モデルを非アクティブに
		    mAppEm.gameObject.SetActive(false);
        }


		// プレイヤーの最大ＨＰを保存
		mPlayerHitPointMax = 0.0f;
		//  プレイヤーを出現しない
		for( int i = 0; i < mPlList1.Count; i++ )
        {
        	AppCharacter mAppPl = mPlList1[i];
			if( mAppPl == null ){
				continue;
			}
            mAppPl.transform.position = Vector3.left * 20.0f;
			//  モデル非アクティブに
		    mAppPl.gameObject.SetActive(false);
		    // Player HP is pooled. Maxima of 100, 120 and 80 give mPlayerHitPointMax 300, and
		    // mPlayerHitPoint starts full.
		    mPlayerHitPointMax += mAppPl.Status.HitPointMax;
        }
		mPlayerHitPoint = mPlayerHitPointMax;

        InitFeverParam();

		//  アイテムを全て消す
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("Items");
		foreach ( GameObject obj in objs) {
					GameObject.Destroy (obj);
		}
		mItemList.Clear ();

		// These flags are cleared last, after InitFeverParam has read mBreakGameStart.
		mFirstGameStart = false;
		mContinueGameStart = false;
		mBreakGameStart = false;
		mPauseReq = false;
		
	}
				
				
	void GstepAppearBoss()
	{
	}
	
			
	void GstepReady()
	{
		// Without a VSInfoControl instance the ready step is skipped at once. Otherwise it waits
		// until update returns true.
		if (VSInfoControl.Instance != null)
		{
			if( VSInfoControl.Instance.update() ){
				//  キャラの登場処理
				OrderGameStep = eGSTEP.WAVE_CUTIN;
			}
		}
		else
		{
			OrderGameStep = eGSTEP.WAVE_CUTIN;
		}
	}

	void GstepWaveCutin()
	{
		// Waits GAMESTART_CUTIN_TIME of step time before ending the cut-in and ordering INIT.
		if (mGameStepTime > GAMESTART_CUTIN_TIME)
		{
            if (SystemBase<VSInfoControl>.Instance != null)
                SystemBase<VSInfoControl>.Instance.endGameStart();
            OrderGameStep = eGSTEP.INIT;
		}
	}
	
	
	void GstepInit()
	{
		OrderGameStep = eGSTEP.MAIN;
	}


	void GstepMain()
	{
		// Main steps run first. Then fail, clear and retire are checked in that order, and the
		// first that holds wins, so a fail and a clear in the same frame count as a fail.
		MoveMainStep();
		if(CheckFail())
		{
			//リザルトページに置き換えるためにクエスト状態を変更
			SetQuestFail();
			return;
		}
		//　クリア判定
		if( CheckClear() ){
			//リザルトページに置き換えるためにクエスト状態を変更
			SetQuestClear();
			return;
		}
		if(CheckRetire()){
			//リザルトページに置き換えるためにクエスト状態を変更
			SetQuestRetire();
			return;
		}
    }


	void GstepClear()
	{
		if( mGameStepTime > mTurnWaitTime ){
			OrderGameStep = eGSTEP.EXIT;
		}
	}
	
	void GstepClearTapWait()
	{
		// Waits until the clear dialog's animation stops.
		if( ! WaveClearDialogController.getInstance().mAnim.isPlaying ){
			OrderGameStep = eGSTEP.STAGE_CLEAR;
		}
	}
	
	
	void GstepStageClear()
	{
	
	}

	void GstepStageClearTapWait()
	{
		if( ! WaveClearDialogController.getInstance().mAnim.isPlaying ){
			OrderGameStep = eGSTEP.STAGE_CLEAR_GET_WAIT;
		}
	}

	void GstepStageClearGetWait()
	{
		// A running tutorial takes priority, and the get-wait step is not advanced that frame.
		if( MoveTutorial() ){
			return;
		}
		MoveGetWaitStep();
	}
	
	void GstepNextBlock()
	{
		MoveNextBlockStep();
	}


	void GstepAllRevive()
	{
		// Restores pooled HP and refunds the fever spent by StartFeverTime, clamped to the
		// maximum. 5 points with a cost of 20 and a maximum of 20 gives 25, clamped to 20.
		mPlayerHitPoint = mPlayerHitPointMax;

		// 使ったフィーバー値を戻す
		mFeverPoint += (int)mFeverPointUse;
		if (mFeverPoint >= mFeverPointMax)
		{
			mFeverPoint = (int)mFeverPointMax;
		}

		bool isFinish = true;
		if( isFinish )
		{
		    //  復活までしてたら
			bool isBossAlive = false;
			foreach (var item in SystemBase<BattleSystem>.Instance.EmList)
			{
				if (item.IsBoss && Utility.tstFLAG(item.mChrF, (uint)AppCharacter.eChrFlg.OPEN))
				{
					isBossAlive = true;
				}
			}

			if(isBossAlive)
			{
				SystemBase<AudioManager2>.Instance.ReqBGM("bgm_battle_02", isLoop : true);
			}
			else
			{
				SystemBase<AudioManager2>.Instance.ReqBGM("bgm_battle_01", isLoop : true);
			}

			// Resumes the main step at PL_ESCAPES through the field, and marks the run as a
			// continued start.
			OrderGameStep = eGSTEP.MAIN;
			mMainStepOrder = eMSTEP.PL_ESCAPES;
			mContinueGameStart = true;
		}
	}
	
	void GstepFailed()
	{
		// After three seconds of step time, this mode exits directly; otherwise it waits for a
		// continue.
		if( mGameStepTime > 3.0f ){
			if(LoaderSetting_Method.IS_GAMEMODE_NEWVSPREV)
			{
				OrderGameStep = eGSTEP.EXIT;
			}
			else
			{
				OrderGameStep = eGSTEP.CONTINUE_WAIT;
			}
		}
	}
	
	void GstepContinueWait()
	{
		// コンティニュー待ち
	}
	
	void GstepRetire()
	{
		// After three seconds, all audio stops and the lobby state is queued before the step ends.
		if( mGameStepTime > 3.0f ){
			SystemBase<AudioManager2>.Instance.StopAll();
            BackGroundFrame.next_state = new LLState_Lobby();
            OrderGameStep = eGSTEP.END;
		}
	}
	
	void GstepResult()
	{
		// Stays here while no result dialog exists or it has not ended.
		if( QuestResultDialogController.getInstance() != null && QuestResultDialogController.getInstance().IsEnd() ){
			OrderGameStep = eGSTEP.EXIT;
		}
	}

	void GstepExit()
	{
		// In this mode the asset bundles are reloaded, and the quest state with fixed ids is
		// queued only in the reload callback. Otherwise a quest check state is added on top.
		if(LoaderSetting_Method.IS_GAMEMODE_NEWVSPREV)
		{
            Action cbReload = () => {
                BackGroundFrame.next_state = new LLState_Quest(new QuestCheckTelegram
                {
               		mapid = 100, 
               		partid = 1, 
               		questid = 1
               	}, false);
            };

            IAssetBundleDL<AssetBundleLoading>.Reload(cbReload);
        }
		else
		{
			BackGroundFrame.additive_state = new LLState_QuestCheck(LocationEntityBase<global::Quest>.getInstance());
        }
		// Touch effects, AtkPower-tagged objects, all effects and all audio are cleared before
		// END. Because END follows at once, this cleanup runs a single time.
		RemoveTouchEftAll();
        GameObject[] objs = GameObject.FindGameObjectsWithTag("AtkPower");
        foreach (GameObject obj in objs)
        {
            GameObject.Destroy(obj);
       }
         SystemBase<EffectControlSystem>.Instance.AllRemoveEft();
        SystemBase<AudioManager2>.Instance.StopAll();
		OrderGameStep = eGSTEP.END;
	}


	void GstepEnd()
	{
	}


    public eMSTEP MainStep
    {
		get{
			return mMainStep;
		}
	}	
    public int MainStepSub
    {
		get{
			return mMainStepSub;
		}
	}	
    /// <summary>
    /// Writes only the requested step into mMainStepOrder. mMainStep itself is unchanged until that
    /// order is taken.
    /// </summary>
    public eMSTEP OrderMainStep
    {
		get{
			return mMainStepOrder;
		}	
		set{
			mMainStepOrder = value;
		}
	}	
	
	public float MainStepTime
	{
		get{
			return mMainStepTime;
		}
	}
}
