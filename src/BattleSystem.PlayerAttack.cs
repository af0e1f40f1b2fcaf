/*
 * Runs the player's attack phase as a step machine keyed on mMainStepSub: each call runs the
 * current case, and waits are counted down with Time.deltaTime. Attackers act in groups of three
 * taken from the end of mPlAttackTeamList, with mAttackNum holding the highest index of the
 * current group. Each group fires PRE-trigger member skills, strikes every entry of
 * mDmgCharListBefore in turn, then fires LATE-trigger member skills. After the last group, any
 * queued team skills show cut-ins and run, defeated enemies are finished off, and the next main
 * step is ordered.
 */
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------
// サブシステム バトル全般
//-----------------------------------------------
public partial class BattleSystem : SystemBase<BattleSystem> {

	//---------------------------------------

	//--------------------------------------------------------------------
	//
	// 味方攻撃・攻撃トライアングルリスト
	//
	//--------------------------------------------------------------------
	void MstepPlAttack()
	{
		Debug.Log("MstepPlAttack ***{0}?***", mMainStepSub);
		// Per group the cases run roughly 6, 8–11, 13 (looping back to 9 per target), 16–19, then
		// 15; cases 20–28 run once after the last group. There is no case 7, 12 or 14, and any
		// other value falls to default and does nothing.
		switch(mMainStepSub)
		{
		case 0:
            // Fever hands the turn to PL_FEVERATTACK and presets sub-step 3 for that main step;
            // none of the setup below runs.
            if (bFeverTime)
            {
                mMainStep = eMSTEP.PL_FEVERATTACK;
                mMainStepSub = 3;
            }
            else
            {
                // A zero wait lets case 6 pass its countdown on its first call, because 0 minus a
                // positive frame time is already negative.
                mAttackWaitTime = 0;
                
                mAttackTriangleAttackendList.Clear();

                // mAttackNum starts at the last index. With 9 members it is 8, so the groups are
                // 8,7,6 then 5,4,3 then 2,1,0. Indexes mAttackNum-1 and mAttackNum-2 are read at
                // once, so at least three members are needed.
                mAttackNum = mPlAttackTeamList.Count;
                mAttackNum--;

                // Each enemy's attacker list and combo count are cleared for the new turn; null
                // entries are skipped.
                for (int i = 0; i < mEmEntryList.Count; i++)
                {
                    AppCharacter chr = mEmEntryList[i];
                    if (chr == null)continue;

                    chr.AttackChrList.Clear();
                    chr.mComboNum = 0;
                }

                CheckLeaderSkill_HealEnClose();

				//攻撃発動選択
				makePlayerToEnemyAttackList( mPlAttackTeamList[mAttackNum], mPlAttackTeamList[mAttackNum-1], mPlAttackTeamList[mAttackNum-2]);

                mMainStepSub = 1;
            }
			break;
		case 1:
			// Only advances, giving one call of delay before the skill search.
			mMainStepSub = 2;
			break;

		//▼▼▼▼▼▼ メンバースキル検索 ▼▼▼▼▼▼
		case 2:

			// Builds the PRE skill queue from the whole attack team, not just the first group.
			// Outside the first tutorial stage a skill is queued only if SkillInvocationDecision
			// passes for mSPSkillValue01. Inside that stage only characters accepted by
			// ChkTutorialSpSkill qualify, and no roll is made. Contains keeps a character from
			// being queued twice.
			mMemberSkillQue.Clear();
            foreach (AppCharacter chr in mPlAttackTeamList)
            {
                // Every member's mid-label scale is reset to 1 before the filters, so members
                // skipped below are reset too.
                chr.mAttackMidLabelScale = 1.0f;

                if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
                {
                    if (!ChkTutorialSpSkill(chr)) continue;
                }

                if (chr.mSPSkill == ChrDefine.eSPSkill.NONE) continue;
                if (ChrDefine.GetSPSkillTrg(chr.mSPSkill) != ChrDefine.eSPSkillTrg.PRE) continue;
                if (!LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage() && !SkillInvocationDecision(chr.mSPSkillValue01)) continue;
                if (mMemberSkillQue.Contains(chr)) continue;
                mMemberSkillQue.Enqueue(chr);
            }

            // mMemberSkillNum keeps the count taken before case 3 starts dequeuing.
            mMemberSkillNum = mMemberSkillQue.Count;
            mMainStepSub = 3;
			break;

		//▼▼▼▼▼▼ メンバースキル ▼▼▼▼▼▼
		case 3:
			// One queued skill is handled per pass through cases 3–5. An empty queue leads to case
			// 6, which starts the group's attack.
			if(mMemberSkillQue.Count > 0)
            {
                mSkillChr = mMemberSkillQue.Dequeue();
                mSkillChr.CreateEffect(mSkillChr.transform.position, "eff_cm_2000_00", "Joint", Vector3.zero);

                mSkillChr.mStandObj.GetComponent<Animator>().enabled = true;

                StartCoroutine(mSkillChr.PlayAnim_SkillStandAppearance());

                startMemberSkill(mSkillChr);

                SystemBase<BattleCameraSystem>.Instance.MoveCameraUp(mSkillChr.transform.position, 0.5f, 5.0f);
                mMainStepSub = 4;
            }
            else
            {
                mSkillChr = null;
                mMemberSkillQue.Clear();
                mMainStepSub = 6;
            }
			break;

		case 4:
			// Waits until no member-skill cut-in is showing, then applies the skill with its own
			// caster as the only target.
			if (mMemberSkillCutinChr == null)
            {
                List<AppCharacter> lstTarget = new List<AppCharacter>();
                lstTarget.Add(mSkillChr);
                mSkillChr.ActionSkill(lstTarget);

                SystemBase<BattleCameraSystem>.Instance.MoveReturnCameraUp(0.5f);

                // A caster who is in the current attacking group keeps its stand, because cases
                // 9–13 move those stands to the target. Any other caster's stand is dismissed.
                if (mSkillChr != mPlAttackTeamList[mAttackNum] &&
                    mSkillChr != mPlAttackTeamList[mAttackNum - 1] &&
                    mSkillChr != mPlAttackTeamList[mAttackNum - 2])
                {
                    StartCoroutine(mSkillChr.PlayAnim_StandDisAppearance());
                }
                mMainStepSub = 5;
			    Debug.Log(" ATTACKER_PRESKILL {0}*", mMemberSkillQue.Count);
            }
			break;
            
		case 5:
			// Waits for the skill action to end before returning to case 3 for the next queued
			// character.
			if (!mIsMoveSkillAction)
			{
                // 次のキャラクター
                mMainStepSub = 3;
			}
			break;
		//▲▲▲▲▲▲ メンバースキル ▲▲▲▲▲▲

        case 6: // ★攻撃カウンター待ち
			mAttackWaitTime -= Time.deltaTime;// 待ち
			if (mAttackWaitTime >= 0) {			}
			else
			{
                // The line and triangle are drawn and stands are created only when the group has
                // at least one target. Either way the snapshot below is taken and the step moves
                // on.
                if(mDmgCharListBefore.Count>0)
                {
					// wk selects the group's triangle line. With nine members, 8/3 = 2, 5/3 = 1
					// and 2/3 = 0, so lines are numbered from the lowest group upward.
					int wk = mAttackNum/3;				
					GameObject obj_temp = mTriLineTeamList[wk];				
					KeepOutLine targetlinescript = obj_temp.GetComponent<KeepOutLine>();				
					if( targetlinescript )
					{
						targetlinescript.setTriangleLineUV(0, 0.66668f );
						targetlinescript.setTriangleLineUV(1, 0.66668f );
						targetlinescript.setTriangleLineUV(2, 0.66668f );
					}
					// The last element of mAttackTriangleList is taken as the current group's
					// triangle. Case 15 removes it when the group ends, which exposes the next
					// group's triangle.
					GameObject triObj = mAttackTriangleList[mAttackTriangleList.Count-1];			
					if(triObj)
					{
						AttackTriangle triangle = triObj.GetComponent<AttackTriangle>();			
						if(triangle)
						{
							triangle.setTriangleColor(col_Attack);
						}					
					}

                    List<AppCharacter> liststandckr = new List<AppCharacter>();
					liststandckr.Add(mPlAttackTeamList[mAttackNum]);
					liststandckr.Add(mPlAttackTeamList[mAttackNum-1]);
					liststandckr.Add(mPlAttackTeamList[mAttackNum-2]);

                    foreach (AppCharacter standchr in liststandckr)
                    {
                        standchr.CreateStand();
                    }

				}

                // mAttackWaitCnt becomes the countdown for the next visit to case 6. The _Pre
                // fields copy mAttackNum and mDmgCharIdx, and case 10 advances them to preview the
                // following group.
                mAttackWaitTime = mAttackWaitCnt;
                mAttackNum_Pre = mAttackNum;
                mDmgCharIdx_Pre = mDmgCharIdx;
				mMainStepSub = 8;
			}
			break;

        //▼▼▼▼▼▼ 攻撃倍率UPの演出 ▼▼▼▼▼▼
        case 8:
            // Collects group members whose element damage rate against the current target's
            // element is anything other than exactly 1.0, higher or lower. A power-label coroutine
            // runs only when at least one member qualifies.
            List<AppCharacter> dmgCharList = new List<AppCharacter>();
            dmgCharList.Clear();
            if (mDmgCharListBefore.Count > 0)
            {
                if (mPlAttackTeamList[mAttackNum].GetElementDamageRate(mDmgCharListBefore[mDmgCharIdx].mElement) != 1.0f)
                    dmgCharList.Add(mPlAttackTeamList[mAttackNum]);

                if (mPlAttackTeamList[mAttackNum - 1].GetElementDamageRate(mDmgCharListBefore[mDmgCharIdx].mElement) != 1.0f)
                    dmgCharList.Add(mPlAttackTeamList[mAttackNum - 1]);

                if (mPlAttackTeamList[mAttackNum - 2].GetElementDamageRate(mDmgCharListBefore[mDmgCharIdx].mElement) != 1.0f)
                    dmgCharList.Add(mPlAttackTeamList[mAttackNum - 2]);
            }

            if (dmgCharList.Count > 0)
            {
                StartCoroutine(UpdateAtkPowerLabel_Element(dmgCharList, mDmgCharListBefore[mDmgCharIdx]));
            }
            mMainStepSub = 9;
            break;

        //▼▼▼▼▼▼ 敵の手前に移動 ▼▼▼▼▼▼
		case 9:
			// With no targets, movement is skipped. Otherwise this case holds until all three
			// stands report their appearance done, and keeps holding while mFlgAtkLabelStgPre is
			// set.
			if (mDmgCharListBefore.Count <= 0) { mMainStepSub = 10; break; }
			if(!mPlAttackTeamList[mAttackNum].CheckStandAppearance() ) {break;}
			if(!mPlAttackTeamList[mAttackNum-1].CheckStandAppearance() ) {break;}
			if(!mPlAttackTeamList[mAttackNum-2].CheckStandAppearance() ) {break;}

			if (!mFlgAtkLabelStgPre)
			{
                // 最後の移動は攻撃カメラを戻すコールバック付きにする
                if (mDmgCharListBefore.Count - mDmgCharIdx == 1)
                {
                    StartCoroutine(mPlAttackTeamList[mAttackNum].MoveStandFinish(mDmgCharListBefore[mDmgCharIdx]));
                    StartCoroutine(mPlAttackTeamList[mAttackNum - 1].MoveStandFinish(mDmgCharListBefore[mDmgCharIdx]));
                    StartCoroutine(mPlAttackTeamList[mAttackNum - 2].MoveStandFinish(mDmgCharListBefore[mDmgCharIdx]));
                    mPlAttackTeamList[mAttackNum].mFlgCreateStand = false;
                    mPlAttackTeamList[mAttackNum - 1].mFlgCreateStand = false;
                    mPlAttackTeamList[mAttackNum - 2].mFlgCreateStand = false;
                }
                else
                {
                    StartCoroutine(mPlAttackTeamList[mAttackNum].MoveStand(mDmgCharListBefore[mDmgCharIdx]));
                    StartCoroutine(mPlAttackTeamList[mAttackNum - 1].MoveStand(mDmgCharListBefore[mDmgCharIdx]));
                    StartCoroutine(mPlAttackTeamList[mAttackNum - 2].MoveStand(mDmgCharListBefore[mDmgCharIdx]));
                }
                mMainStepSub = 10;
				
				
				
			}
			break;

        //▼▼▼▼▼▼ 攻撃倍率UPの演出 ▼▼▼▼▼▼
        case 10:
            if (mDmgCharListBefore.Count > 0)
            {
                List<AppCharacter> dmgCharList2 = new List<AppCharacter>();
                dmgCharList2.Clear();

                // Every visit moves the preview one target and one group further on; case 6 resets
                // the start for each group. From mAttackNum 8 and index 0, the first visit
                // previews group 5,4,3 against target 1. The next visit reaches 2, which fails the
                // guard requiring an index above 2.
                mDmgCharIdx_Pre++;
                mAttackNum_Pre -= 3;

                if (mDmgCharListBefore.Count > mDmgCharIdx_Pre && mAttackNum_Pre > 2)
                {
                    if (mPlAttackTeamList[mAttackNum_Pre].GetElementDamageRate(mDmgCharListBefore[mDmgCharIdx_Pre].mElement) != 1.0f)
                        dmgCharList2.Add(mPlAttackTeamList[mAttackNum_Pre]);

                    if (mPlAttackTeamList[mAttackNum_Pre - 1].GetElementDamageRate(mDmgCharListBefore[mDmgCharIdx_Pre].mElement) != 1.0f)
                        dmgCharList2.Add(mPlAttackTeamList[mAttackNum_Pre - 1]);

                    if (mPlAttackTeamList[mAttackNum_Pre - 2].GetElementDamageRate(mDmgCharListBefore[mDmgCharIdx_Pre].mElement) != 1.0f)
                        dmgCharList2.Add(mPlAttackTeamList[mAttackNum_Pre - 2]);
                }

                if (dmgCharList2.Count > 0)
                {
                    StartCoroutine(UpdateAtkPowerLabel_Element(dmgCharList2, mDmgCharListBefore[mDmgCharIdx_Pre]));
                }
                mMainStepSub = 11;
            }
            else
            {
                // With no targets, damage is skipped and case 13 ends the group at once.
                mMainStepSub = 13;
            }
            break;


		case 11:	//★攻撃エフェクト生成
			// Holds until all three stands are in attack state. The group's combined damage is
			// then computed once by PreCalcAddDamageEnemy and applied to the current target.
			// Effect slot 0 goes to the lowest index and slot 2 to mAttackNum.
			if(!mPlAttackTeamList[mAttackNum].IsStandAttack() ){break;}
			if(!mPlAttackTeamList[mAttackNum-1].IsStandAttack() ){break;}
			if(!mPlAttackTeamList[mAttackNum-2].IsStandAttack() ){break;}

            if(mDmgCharListBefore.Count > 0)
			{
                AppCharacter     dmgChar    = mDmgCharListBefore[ mDmgCharIdx ];

				mDmg = PreCalcAddDamageEnemy(mPlAttackTeamList[mAttackNum], mPlAttackTeamList[mAttackNum - 1], mPlAttackTeamList[mAttackNum - 2]);

				ChrDefine.eAttackType AttackType = ChrDefine.eAttackType.NONE;
                                
				mPlAttackTeamList[mAttackNum-2].CreateEffect(dmgChar, AttackType, 0, mDmgCharIdx, true);
				mPlAttackTeamList[mAttackNum-1].CreateEffect(dmgChar, AttackType, 1, mDmgCharIdx, true);
				mPlAttackTeamList[mAttackNum-0].CreateEffect(dmgChar, AttackType, 2, mDmgCharIdx, true);

                dmgChar.AddDamage(mDmg, false);
			}
			mMainStepSub = 13;
			break;

		//▼▼▼▼▼▼ 味方の後ろ３人戻る ▼▼▼▼▼▼
		case 13:
		{
			// Holds while any of the three stands is still moving.
			if(mPlAttackTeamList[mAttackNum].IsStandMove() ) {break;}
			if(mPlAttackTeamList[mAttackNum-1].IsStandMove() ) {break;}
			if(mPlAttackTeamList[mAttackNum-2].IsStandMove() ) {break;}

			// Advances to the next target. With 2 targets, index 0 becomes 1 and the group loops
			// to case 9; index 1 becomes 2, which ends the group. With no targets, 0 becomes 1,
			// which also ends it.
			mDmgCharIdx++;

			if (mDmgCharListBefore.Count <= mDmgCharIdx )
			{
				mPlAttackTeamList[mAttackNum    ].ReturnToOriginAtk2();
				mPlAttackTeamList[mAttackNum - 1].ReturnToOriginAtk2();
				mPlAttackTeamList[mAttackNum - 2].ReturnToOriginAtk2();
                mPlAttackTeamList[mAttackNum].mPowerLabel.transform.localScale = Vector3.one;
                mPlAttackTeamList[mAttackNum - 1].mPowerLabel.transform.localScale = Vector3.one;
                mPlAttackTeamList[mAttackNum - 2].mPowerLabel.transform.localScale = Vector3.one;

                // LATE skills are drawn only from the three current members, from mAttackNum
                // downward. None are queued in the first tutorial stage. Each member is visited
                // once, so no duplicate check is needed.
                mMemberSkillQue.Clear();
                for (int i = 0; i < 3; i++)
                {
                    if (LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage()) continue;

                    AppCharacter chr = mPlAttackTeamList[mAttackNum - i];
                    if (chr.mSPSkill == ChrDefine.eSPSkill.NONE) continue;
                    if (ChrDefine.GetSPSkillTrg(chr.mSPSkill) != ChrDefine.eSPSkillTrg.LATE) continue;
                    if (!SkillInvocationDecision(chr.mSPSkillValue01)) continue;
                    mMemberSkillQue.Enqueue(chr);
                }
				mMainStepSub = 16;
			}
			else
			{
				mMainStepSub = 9;
			}
		}
		
		
			break;
        //▲▲▲▲▲▲ スキル発動（メンバー後から） ▲▲▲▲▲▲


		//▼▼▼▼▼▼ メンバースキル ▼▼▼▼▼▼
		case 16:
			// Every LATE skill waits until the enemy damage labels report updated.
			if(!CheckEnemyDmgLabelUpdated()){break;}
			if(mMemberSkillQue.Count > 0)
            {
                mSkillChr = mMemberSkillQue.Dequeue();
                mSkillChr.CreateEffect(mSkillChr.transform.position, "eff_cm_2000_00", "Joint", Vector3.zero);
                // Unlike case 3, this case freezes the caster's position and activates its stand
                // object before the appearance animation.
                mSkillChr.FlgFreezePosition = true;
                mSkillChr.mStandObj.SetActive(true);
                mSkillChr.mStandObj.GetComponent<Animator>().enabled = true;

                StartCoroutine(mSkillChr.PlayAnim_SkillStandAppearance());

                startMemberSkill(mSkillChr);

                SystemBase<BattleCameraSystem>.Instance.MoveCameraUp(mSkillChr.transform.position, 0.5f, 5.0f);

                // A separate SkillInvocationDecision roll with 30 decides whether the teacher's
                // face changes.
                if (SkillInvocationDecision(30))
                    ReqChangeTeacherFace(eFacePattern.DERE);

                mMainStepSub = 17;
            }
            else
            {
                mSkillChr = null;
                mMemberSkillQue.Clear();
                mMainStepSub = 15;
            }
			break;

		case 17:
			if (mMemberSkillCutinChr == null)
            {
				// LATE skills hit the whole target list, whereas PRE skills in case 4 target their
				// caster.
				mSkillChr.ActionSkill( mDmgCharListBefore );
                SystemBase<BattleCameraSystem>.Instance.MoveReturnCameraUp(0.5f);
                mAttackWaitTime = 0.5f; // 0.15だと入りバグ発生
                mMainStepSub = 18;
            }
			break;
        
		case 18:
            // The caster's stand is dismissed 0.5 s after its skill action starts.
            mAttackWaitTime -= Time.deltaTime;
            if (mAttackWaitTime <= 0)
            {
                StartCoroutine(mSkillChr.PlayAnim_StandDisAppearance());
                mMainStepSub = 19;
            }
			break;
		case 19:
			// Moves on only when the skill action has ended and the stand's Animator is disabled.
			if (!IsMoveSkillAction && !mSkillChr.mStandObj.GetComponent<Animator>().enabled)
			{
                // 次のキャラクター
                mMainStepSub = 16;
			}
			break;
		//▲▲▲▲▲▲ メンバースキル ▲▲▲▲▲▲
		case 15: // ★攻撃発動終了

            // This branch closes the finished group. It hides the group's line and adds each of
            // the three members to mEscPlList1 through AddplEscList unless already present. It
            // also passes the last triangle to startAttackEnd, moves it to the attack-end list,
            // clears the combo counters and steps mAttackNum down by 3.
            if (mAttackNum >= 2)
            {
				int wk = mAttackNum/3;                
				
				GameObject obj_temp = mTriLineTeamList[wk];
                obj_temp.SetActive(false);

				for( int j = 0; j < 3; j++ )
				{
					int trinum = mAttackNum - j;
					
					//攻撃キャラを味方スタンディングさせる前初期化リストに入れる（３キャラ分　）
					AppCharacter appchr 	=  mPlAttackTeamList[trinum ];
					
					bool atkflg = false;
				
					//初期化リストに入っているか探して入っていなかったら追加する
					for( int k=0; k < mEscPlList1.Count; k++ )
					{
						if(appchr == mEscPlList1[k])
						{
							atkflg = true;
							break;
						}
						
					}
					if(atkflg == false )
					{
						AddplEscList(appchr);	
					}
					
                }


				if (mAttackTriangleList.Count > 0){
					GameObject triObj = mAttackTriangleList[mAttackTriangleList.Count-1];
					if(triObj){
						AttackTriangle triangle = triObj.GetComponent<AttackTriangle>();
						if(triangle){
							int lineWk = mAttackNum/3;
							GameObject teamLineObj = mTriLineTeamList[lineWk];
							triangle.startAttackEnd(teamLineObj);
							mAttackTriangleAttackendList.Add(triObj);
							mAttackTriangleList.Remove(triObj);
						}
					}
				}

                ComboCountBonus = 0;
                ComboCountNow = 0;

                mAttackNum -= 3;
				mAttackWaitTime = 0.5f;

                
            }
			// The group loop ends when mAttackNum is 0 or less; for example, 2 minus 3 gives -1.
			// Otherwise the next group's attack list is built and case 6 waits again.
			if(mAttackNum <= 0)
            {
                // Characters named in each queued team skill get a stand and a looping effect
                // before the logo step in case 20. With no team skills the flow goes straight to
                // case 27.
                int SkillCount = mReqTeamSkillInfoQue.Count;
                if (SkillCount > 0)
                {
                    ReqChangeTeacherFace(eFacePattern.DERE);
                    
                    SystemBase<AudioManager2>.Instance.ReqSE("se_skill_03", null);
                    SystemBase<AudioManager2>.Instance.ReqSE("se_skiil_03", null);

                    // 発動キャラクター全員にエフェクトを付ける
                    foreach (SkillInfo skillinfo in mReqTeamSkillInfoQue)
                    {
                        // トリガーキャラ
                        foreach (AppCharacter chr in skillinfo.mChr)
                        {
                            // 何故かここのタイミングでスタンドを生成しないと
                            // 後のほうでスタンドが叩いた絵の場合スタンドがエフェクトを遅れて表示する
                            chr.TeamSkillStandAppearance();

                            SystemBase<EffectControlSystem>.Instance.RemoveEft(chr.gameObject, "eff_cm_2001_00", 0);
                            SystemBase<EffectControlSystem>.Instance.CreateEft(chr.gameObject, "eff_cm_2001_00", "Infinite");
                        }
                    }

                    mAttackWaitTime = 0.2f;
                    mMainStepSub = 20;
                }
                else
                {
                    mAttackWaitTime = 1;
                    mMainStepSub = 27;
                }
			}
			else
			{
				makePlayerToEnemyAttackList( mPlAttackTeamList[mAttackNum], mPlAttackTeamList[mAttackNum-1], mPlAttackTeamList[mAttackNum-2]);
				// 0.3 s replaces the 0.5 s set above, so case 6 counts down 0.3 s before the next
				// group.
				mAttackWaitTime = 0.3f;
				mMainStepSub = 6;
			}			
			break;

        case 20:
            // The loop body ends with break, so only the first queued SkillInfo gets a logo,
            // placed over the first character in its mChrOrder.
            foreach (SkillInfo skillinfo in mReqTeamSkillInfoQue)
            {
                SystemBase<AudioManager2>.Instance.ReqSE("se_skill_03", null);
                SystemBase<AudioManager2>.Instance.ReqSE("se_skiil_03", null);

                GameObject logo = FactoryPrefab.Create(
                    SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.ui_quest_asset, "UI_parts_teamskill"),
                    GameObject.Find("StandBox"));

                // ロゴの座標変換
                var vPos = SystemBase<BattleCameraSystem>.Instance.GetCamera(BattleCameraSystem.eBCamera.UP).WorldToViewportPoint(skillinfo.mChrOrder[0].transform.position);
                // The world position becomes a viewport point of the UP camera, then screen pixels
                // on the UI camera, then an offset from screen centre scaled so the screen height
                // spans 1280 units. On 1920x1080, (1440, 810) gives (480, 270) times 1280/1080,
                // about (569, 320).
                vPos = GameObject.Find("QuestMainMenu/UILayer/Camera").GetComponent<Camera>().ViewportToScreenPoint(vPos);
                vPos.x = (vPos.x - Screen.width * 0.5f) * (1280.0f / Screen.height);
                vPos.y = (vPos.y - Screen.height * 0.5f) * (1280.0f / Screen.height);
                logo.transform.localPosition = vPos;

                StartCoroutine(UpdateTeamSkillLogo(logo));

                break;
            }

            // The logo shows for 1.6 s before the first cut-in.
            mAttackWaitTime = 1.6f;
            mMainStepSub = 21;

            break;

        case 21:
            mAttackWaitTime -= Time.deltaTime;
            // When chained from case 24, mAttackWaitTime is already at or below zero, so there is
            // no delay. With mAnimCut set, the existing cut-in object is reused rather than
            // created anew.
            if (mAttackWaitTime > 0) break;

            mFlgTeamSkillCutinPlaySE = false;

            if (!mAnimCut)
            {
                SystemBase<AudioManager2>.Instance.ReqSE("se_teamskill_01", null);

                string strname = "UI_layout_teamskill";
                mMstCutin = FactoryPrefab.Create(SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.ui_quest_asset, strname),
                    GameObject.Find("Telop"));
            }

            mSkipCutin = false;

            // Both routes into this case have at least one queued skill, so Dequeue has an item.
            // The skill becomes the one displayed and is also queued on mWorkQue for execution in
            // case 25. mSkipCutin ends true, which enables the click skip in case 24.
            mReqTeamSkillInfo = mReqTeamSkillInfoQue.Dequeue();
            mWorkQue.Enqueue(mReqTeamSkillInfo);

            mSkipCutin = true;

            mMainStepSub = 22;
            break;

        case 22:
            // Only advances, giving one call of delay before the cut-in is filled.
            mMainStepSub = 23;
            break;

        // キャラスキルカットインの表示
        case 23:
            if (mMstCutin)
            {
                // カットインにキャラを表示させる
                Transform trChrabox = mMstCutin.transform.Find("characters");
                if (trChrabox)
                {
                    // Fills the character01 to character03 slots from mChrOrder[0] to
                    // mChrOrder[2], so mChrOrder needs at least three entries. Each sprite uses
                    // the atlas named after that character's ChrAsset and the stand_00 sprite.
                    for (int i = 1; i < 4; i++)
                    {
                        Transform trChan = trChrabox.FindChild("character0" + i + "/chara_0" + i);
                        UISprite uiSprite = trChan.GetComponent<UISprite>();
                        uiSprite.atlas = SystemBase<BattleResManager>.Instance.GetLoadResource(
                            mReqTeamSkillInfo.mChrOrder[i - 1].ChrAsset,
                            "atlas_" + mReqTeamSkillInfo.mChrOrder[i - 1].ChrAsset).GetComponent<UIAtlas>();
                        uiSprite.spriteName = "stand_00";
                    }
                }

                // スキル情報がNULLの時は変更しない
                if (mReqTeamSkillInfo.mSkill != null)
                {
                    // スキル名変更
                    var trSkillname = mMstCutin.transform.FindChild("text_panel_01/skill_label/skillname");
                    if (trSkillname)
                    {
                        UILabel labelSkillName = trSkillname.GetComponent<UILabel>();
                        labelSkillName.text = TextColoring(mReqTeamSkillInfo.mSkill.team_skill_name, true);
                    }

                    // スキルの内容
                    var trTeamText = mMstCutin.transform.FindChild("text_panel_02/caption");
                    if (trTeamText)
                    {
                        UILabel labelTeamText = trTeamText.GetComponent<UILabel>();
                        labelTeamText.text = mReqTeamSkillInfo.mSkill.team_skill_explain_text;
                    }

                    {
                        var trParent = mMstCutin.transform.FindChild("base/BG");
                        if (trParent)
                        {
                            // int.Parse throws if team_skill_rare is not an integer. Values 1 to 3
                            // show only the matching rare_0N object; any other value leaves the
                            // three as they were.
                            switch (int.Parse(mReqTeamSkillInfo.mSkill.team_skill_rare))
                            {
                                case 1:
                                    trParent.FindChild("rare_01").gameObject.SetActive(true);
                                    trParent.FindChild("rare_02").gameObject.SetActive(false);
                                    trParent.FindChild("rare_03").gameObject.SetActive(false);
                                    break;
                                case 2:
                                    trParent.FindChild("rare_01").gameObject.SetActive(false);
                                    trParent.FindChild("rare_02").gameObject.SetActive(true);
                                    trParent.FindChild("rare_03").gameObject.SetActive(false);
                                    break;
                                case 3:
                                    trParent.FindChild("rare_01").gameObject.SetActive(false);
                                    trParent.FindChild("rare_02").gameObject.SetActive(false);
                                    trParent.FindChild("rare_03").gameObject.SetActive(true);
                                    break;
                            }
                        }
                    }
                    
                    // カットインの画像処理
                    var trCutinImg = mMstCutin.transform.FindChild("tape/black");
                    if (trCutinImg)
                    {
                        // Rarity 3 or higher hides tape/black; lower values show it.
                        if (int.Parse(mReqTeamSkillInfo.mSkill.team_skill_rare) >= 3)
                        {
                            trCutinImg.gameObject.SetActive(false);
                        }
                        else
                        {
                            trCutinImg.gameObject.SetActive(true);
                        }
                    }
                }
            }
            mMstCutin.SetActive(true);

            // A reused cut-in is rewound to 0 so it plays again with the next skill's content.
            if (mAnimCut)
            {
                Animation anim = mMstCutin.GetComponent<Animation>();
                anim["UI_layout_teamskill"].time = 0;
            }
            mMainStepSub = 24;
            break;

        // カットイン待ち
        case 24:
            Animation a2 = mMstCutin.GetComponent<Animation>();
            // Clicking after CUTIN_SKIP_TIME moves every remaining queued skill into mWorkQue.
            // Those skills still execute in case 25, just without cut-ins.
            if (Input.GetMouseButtonDown(0) && mSkipCutin && a2["UI_layout_teamskill"].time >= CUTIN_SKIP_TIME)
            {
                mSkipCutin = false;

                while (mReqTeamSkillInfoQue.Count > 0)
                {
                    SkillInfo skillinfo = mReqTeamSkillInfoQue.Dequeue();
                    mWorkQue.Enqueue(skillinfo);
                }

                GameObject.Destroy(mMstCutin);
                SystemBase<EffectControlSystem>.Instance.RemoveEft("eff_cm_2001_00", 0);

                mMainStepSub = 25;
            }
            // ジャスト直前なら次のカットインを落とす
            else if (a2["UI_layout_teamskill"].time >= CUTIN_JUST_BEFORE_TIME &&
                    mReqTeamSkillInfoQue.Count > 0)
            {
                // mAnimCut makes case 21 keep this cut-in object and case 23 rewind it for the
                // next skill.
                mAnimCut = true;
                mMainStepSub = 21;
            }
            else
            {
                // The second sound plays once per cut-in at 1.2 s; case 21 clears the flag for the
                // next one.
                if (a2["UI_layout_teamskill"].time >= 1.2f && !mFlgTeamSkillCutinPlaySE)
                {
                    mFlgTeamSkillCutinPlaySE = true;
                    SystemBase<AudioManager2>.Instance.ReqSE("se_teamskill_02", null);
                }

                if (!a2.isPlaying)
                {
                    GameObject.Destroy(mMstCutin);
                    SystemBase<EffectControlSystem>.Instance.RemoveEft("eff_cm_2001_00", 0);
                    mMainStepSub = 25;
                }
            }
            break;

        case 25:
            // Executes the collected team skills one at a time through
            // mAttackStartChr.ActionTeamSkill; case 26 waits for each to finish. When the queue is
            // empty, state is reset and any stand still flagged mFlgCreateStand is dismissed.
            if (mWorkQue.Count <= 0)
            {
                mAnimCut = false;

                mReqTeamSkillInfo = null;
                mAttackWaitTime = 1;

                foreach (AppCharacter chr in mPlListEntry)
                {
                    if (!chr) continue;
                    if (chr.mFlgCreateStand)
                    {
                        StartCoroutine(chr.PlayAnim_StandDisAppearance());
                    }
                }
                mMainStepSub = 27;
            }
            else
            {
                mReqTeamSkillInfo = mWorkQue.Dequeue();

                Debug.Log("start");
                mAttackStartChr.ActionTeamSkill(mReqTeamSkillInfo);
                mMainStepSub = 26;
            }
            break;

        case 26:
            if (!mIsMoveSkillAction)
            {
                Debug.Log("end");
                mMainStepSub = 25;
            }
            break;

        case 27: // ★ 敵が倒れて、味方のマーカーを整頓する。
			// Once damage labels are updated, every enemy's label is destroyed and its total
			// damage reset. Enemies whose mChrF has the 524288u flag get the DEAD animation.
			if(!CheckEnemyDmgLabelUpdated()){break;}
			
			ComboCount = 0;

			bool isBoss = false;
            foreach (AppCharacter chr in mEmEntryList)
            {
                if(chr.mDmgLabelObj){Destroy( chr.mDmgLabelObj );}
				chr.mTotalDmg = 0;
				if( Utility.tstFLAG( chr.mChrF, 524288u ) )
				{
                    // continueさせるためにgabage処理はここで
                    chr.mUIEftOwner = null;

					chr.animReq(AnimBase.eANIMNO.DEAD);
					if(chr == mBossChr){isBoss = true;}
				}
			}
			
			// If one of those enemies is the boss, only mMainStepOrder is set and mMainStepSub
			// stays at 27.
			if(isBoss)
			{
				mMainStepOrder = eMSTEP.DEMO_WAIT_KILL_BOSS;
			}
			else
			{
				mAttackWaitTime = 0.5f;
				mMainStepSub = 28;
			}
			

			break;
		case 28:
			// After mAttackWaitTime goes negative it stays negative, so every later call enters
			// the else branch and the mPlayerMoveWait countdown keeps running.
			mAttackWaitTime -= Time.deltaTime;// 待ち
			if( mAttackWaitTime >= 0 )	{}
			else
			{	
				// Each enemy with the 524288u flag and without the 16u flag is finished in this
				// call. It gets an effect chosen by boss status and category, a coin reward if it
				// carries one, a sound and ExecDead. Each finished enemy lowers mDeadEnemyCount
				// and resets mPlayerMoveWait to 1.
				if(mDeadEnemyCount > 0)
				{
					for(int i = 0;i < mEmEntryList.Count; i++ )
					{
						AppCharacter chr = mEmEntryList[i];
						if( chr == null ) continue;
						
						if( Utility.tstFLAG( chr.mChrF, 16u ) )	{continue;}
						if( Utility.tstFLAG( chr.mChrF, 524288u ) )
						{	
							string creditname = string.Empty;
							string bossname = string.Empty;

							// Bosses and regular enemies use parallel effect names. MAN shares its
							// name with the default case, and every MON_ category shares MONSTER's
							// name.
							if (chr.IsBoss)
							{
								switch(chr.mEmCtg)
								{
									case ChrDefine.eEnemyCategory.MAN:
                                        bossname = "eff_cm_0201_00";
										break;
									case ChrDefine.eEnemyCategory.HUMAN:
                                        bossname = "eff_cm_0203_00"; 
                                        break;
									case ChrDefine.eEnemyCategory.MONSTER:
									case ChrDefine.eEnemyCategory.MON_JAP:
                                    case ChrDefine.eEnemyCategory.MON_MAT:
                                    case ChrDefine.eEnemyCategory.MON_SCI:
                                    case ChrDefine.eEnemyCategory.MON_SOC:
                                    case ChrDefine.eEnemyCategory.MON_ENG:
                                        bossname = "eff_cm_0205_00";
										break;
									default:
										bossname = "eff_cm_0201_00";
										break;
								}
								creditname = "eff_cm_0251_00";
							}
							else
							{
								switch(chr.mEmCtg)
								{
									case ChrDefine.eEnemyCategory.MAN:
                                        bossname = "eff_cm_0200_00";
										break;
									case ChrDefine.eEnemyCategory.HUMAN:
                                        bossname = "eff_cm_0202_00"; 
                                        break;
									case ChrDefine.eEnemyCategory.MONSTER:
									case ChrDefine.eEnemyCategory.MON_JAP:
                                    case ChrDefine.eEnemyCategory.MON_MAT:
                                    case ChrDefine.eEnemyCategory.MON_SCI:
                                    case ChrDefine.eEnemyCategory.MON_SOC:
                                    case ChrDefine.eEnemyCategory.MON_ENG:
                                        bossname = "eff_cm_0204_00";
										break;
									default:
										bossname = "eff_cm_0200_00";
										break;
								}
								creditname = "eff_cm_0250_00";
							}

							chr.CreateEffectOne(chr, bossname, 0);

							if( chr.mTreasureKind == ChrDefine.eTreasure.COIN )
							{
								// chr and creditname are declared inside the loop, so each
								// callback keeps its own enemy and effect name. The money is added
								// immediately, while the credit effect is queued through
								// QueboxCollection.Que with 0.5f.
								System.Action callback = () => {
                                    chr.CreateEffectOne(chr, creditname, 0);
								};

								AddGetMoney( chr.mTreasureMoney);
								QueboxCollection.Que.Add (new QueEntity_Default(callback), 0.5f, true);
							}
							SystemBase<AudioManager2>.Instance.ReqSE("se_koro_damege",null);
							chr.ExecDead();
							mDeadEnemyCount--;
							Debug.Log("<color=#ff0000>dead enemy count...</color> {0}", mDeadEnemyCount);
							mPlayerMoveWait = 1;
						}
					}
				}
				
				// If no enemy was finished, the countdown starts from the current mPlayerMoveWait,
				// which this branch leaves at 0.5 when it completes.
				if(mDeadEnemyCount <= 0)
				{
					mPlayerMoveWait -= Time.deltaTime;// 待ち
					if( mPlayerMoveWait >= 0 )	{}
					else
					{
						mDeadEnemyCount = 0;

						if(mAttackStartChr)
						{
							mAttackStartChr.ReturnPlayerStatusPosition();
						}
						AllPlayerStatusUpdate();
						
						// Orders fever end during fever time and the enemy attack otherwise, then
						// clears mAttackNum and mSubStepTimeCnt for the next turn.
						if(bFeverTime){ OrderMainStep = eMSTEP.PL_FEVEREND;}
						else{OrderMainStep = eMSTEP.EM_ATTACK;}
						
						mPlayerMoveWait = 0.5f;
						mAttackNum = 0;
						mSubStepTimeCnt = 0;
					}
				}
				

                
			}
			break;

		default:
			break;
        }
	}
}
