/*
 * Runs per-frame movement patterns for a battle character and starts its special-skill coroutines.
 * SetMoveDelegate maps a numeric move type to a MoveUpdate method stored in MoveProc and requests
 * a matching animation. The NonStop curve patterns advance a phase angle (mDeg, and mDeg2 for the
 * zigzag) each call and add the change in a parametric XZ curve to transform.position, sharing
 * mPrevPos and cnt between calls. The square and diamond patterns walk a four-leg direction list,
 * decelerating to a stop and waiting before each next leg. ActionSkill raises
 * BattleSystem.IsMoveSkillAction, picks a coroutine from the skill's genre and scope, and each
 * coroutine shown here clears that flag when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public partial class AppCharacter : MonoBehaviour {
	//======================================================================
	//	汎用移動処理
	//======================================================================
	//--------------------------------------------------
	//	渦巻き（Mパターンなしバージョン）
	void MoveUpdateSpiralNonStop(ref Vector3 vMove){
		MoveCommonProc();
		// Point on a circle of radius mEnemyMoveParamF0 at mDeg degrees. Only its frame-to-frame
		// change is applied, so the character traces the shape around wherever it already stands.
		Vector3 vPos	= new Vector3((float)(mEnemyMoveParamF0 * Mathf.Cos(mDeg*Mathf.Deg2Rad)),
									  0.0f,
									  (float)(mEnemyMoveParamF0 * Mathf.Sin(mDeg*Mathf.Deg2Rad)));
		// The phase rate in degrees per second is mSpeedMax * mEnemyMoveSpdConf *
		// mPuddleDeceleration. For example, 90 deg/s at a DeltaTime of 0.016 advances 1.44 degrees
		// per frame.
		mDeg		+= (mSpeedMax * mEnemyMoveSpdConf) * DeltaTime * mPuddleDeceleration;
		Vector3 dv	= vPos - mPrevPos;
		// On the first call mPrevPos does not yet hold a point of this curve. With F0 = 2 and mDeg
		// = 0, vPos is (2,0,0), and applying it against a zero mPrevPos would jump 2 units. The
		// first call therefore only records the point.
		if( cnt>0 ){
			Vector3 v = transform.position;
			v.x += dv.x;
			v.z += dv.z;
			transform.position = v;
		}
		mPrevPos	= vPos;
		cnt++;
		return;
	}
	// 左右往復
	void MoveUpdateZigZag_H_NonStop(ref Vector3 vMove){
		MoveCommonProc();
		// Samples x before and after advancing the phase in the same call, so no first-frame guard
		// is needed. Only x moves. For example, with F0 = 1 and mDeg going from 0 to 90, x shifts
		// by 0 - 1 = -1.
		float x = (float)(mEnemyMoveParamF0 * Mathf.Cos(mDeg*Mathf.Deg2Rad));
		mDeg	+= (mSpeedMax * mEnemyMoveSpdConf) * DeltaTime * mPuddleDeceleration;
		Vector3 v = transform.position;
		v.x += (float)(mEnemyMoveParamF0 * Mathf.Cos(mDeg*Mathf.Deg2Rad)) - x;
		transform.position = v;
		return;
	}
	//--------------------------------------------------
	//	上下往復
	void MoveUpdateZigZag_V_NonStop(ref Vector3 vMove){
		MoveCommonProc();
		// Same as the horizontal version, but on z with a sine, so the swing starts from the
		// centre of its range when mDeg is 0.
		float z = (float)(mEnemyMoveParamF0 * Mathf.Sin(mDeg*Mathf.Deg2Rad));
		mDeg	+= (mSpeedMax * mEnemyMoveSpdConf) * DeltaTime * mPuddleDeceleration;
		Vector3 v = transform.position;
		v.z += (float)(mEnemyMoveParamF0 * Mathf.Sin(mDeg*Mathf.Deg2Rad)) - z;
		transform.position = v;
		return;
	}
	//--------------------------------------------------
	//	ジグザグ
	void MoveUpdateZigZag_NonStop(ref Vector3 vMove){
		MoveCommonProc();
		// X and z use separate amplitudes (F0, F1) and separate phases. The phases advance at
		// rates I0 and I1 in degrees per second. With I0 = 90 and I1 = 180, z swings through two
		// cycles for each x cycle.
		Vector3 vPos	= new Vector3((float)(mEnemyMoveParamF0 * Mathf.Cos(mDeg *Mathf.Deg2Rad)),
									  0.0f,
									  (float)(mEnemyMoveParamF1 * Mathf.Sin(mDeg2*Mathf.Deg2Rad)));
		mDeg	+= (mEnemyMoveParamI0 * mEnemyMoveSpdConf) * DeltaTime * mPuddleDeceleration;
		mDeg2	+= (mEnemyMoveParamI1 * mEnemyMoveSpdConf) * DeltaTime * mPuddleDeceleration;
		Vector3 dv	= vPos - mPrevPos;
		if( cnt>0 ){
			Vector3 v = transform.position;
			v.x += dv.x;
			v.z += dv.z;
			transform.position = v;
		}
		mPrevPos	= vPos;
		cnt++;
		return;
	}
	//--------------------------------------------------
	//	８の字
	void MoveUpdateInfinite_NonStop(ref Vector3 vMove){
		MoveCommonProc();
		float t = mDeg*Mathf.Deg2Rad;
		Vector3 vPos	= new Vector3((float)(mEnemyMoveParamF0 * Mathf.Cos(t)),
									  0.0f,
									  (float)(mEnemyMoveParamF0 * Mathf.Sin(t+t)));
		mDeg	+= (mSpeedMax * mEnemyMoveSpdConf) * DeltaTime * mPuddleDeceleration;
		Vector3 dv	= vPos - mPrevPos;
		// As in the spiral and zigzag, the first frame only records the curve point.
		if( cnt>0 ){
			Vector3 v = transform.position;
			v.x += dv.x;
			v.z += dv.z;
			transform.position = v;
		}
		mPrevPos	= vPos;
		cnt++;
	}
	//--------------------------------------------------
	//	四角
	void MoveUpdateSquare_NonStop(ref Vector3 vMove){
		// Runs on the first call and again after the fourth leg finishes. Each loop picks a new
		// random square starting from the current position.
		if( mFlgSquare==false ){
			// If GetRandRange yields 0, num is -1; if it yields 1, num is +1. This sets the sign
			// of the first leg.
			int		num = BattleSystem.GetRandRange(0, 2)*2 - 1;
			// A second draw decides whether the first leg runs along x (case 0) or along z (case
			// 1).
			switch( BattleSystem.GetRandRange(0, 2) ){
			case 0: mSquareList[0] = new Vector3((float)(num),0,0);
					if( num>0 ){
						mSquareList[1] = new Vector3(0, 0, (float)(-num));
					}
					else{
					mSquareList[1] = new Vector3(0, 0, (float)(-num));
					}
					break;
			case 1:	mSquareList[0] = new Vector3(0,0,(float)(num));
					if( num>0 ){
						mSquareList[1] = new Vector3((float)(num), 0, 0);
					}
					else{
						mSquareList[1] = new Vector3((float)(num), 0, 0);
					}
					break;
			}
			// Legs 2 and 3 reverse legs 0 and 1, so the path turns back on itself. Case 0 with num
			// = 1 gives (1,0,0), (0,0,-1), (-1,0,0), (0,0,1).
			mSquareList[2]	= -mSquareList[0];
			mSquareList[3]	= -mSquareList[1];
			foreach(Vector3 v in mSquareList){
				v.Normalize();
			}
			mFlgSquare	= true;				//	四角始めるフラグ
			mVecIdx		= 0;				//	配列その何。
			SetSpeed(mSpeedMax * mEnemyMoveSpdConf);
			if( mEmCtg!=ChrDefine.eEnemyCategory.PATI ){
				//	左向きと右向きでアニメ変更の必要あり。
				if( mSquareList[mVecIdx].x<0 ){
					mAnimDir	= "r_";
					//	左右は左右逆なので…
				}
				else{				
					mAnimDir	= "l_";
				}
				// Swaps the visible animation child to "anim/r_move" or "anim/l_move". If that
				// child is missing, the current animation object stays active.
				Transform	col	= transform.FindChild("anim/"+mAnimDir+"move");
				if( col ){
					mNowAnimObj.SetActive(false);
					col.gameObject.SetActive(true);
					mNowAnimObj	= col.gameObject;
				}
			}
		}
		MoveCommonProc();
		Vector3 vPos	= transform.position;
			// Displacement per frame is the leg direction times the current speed, DeltaTime and
			// the puddle factor.
			vPos	+= mSquareList[mVecIdx] * mSpeed * DeltaTime * mPuddleDeceleration;
		transform.position	= vPos;
		// A leg ends only when speed reaches zero, which requires mAccel * mEnemyMoveParamF1 to be
		// negative. For example, a speed of 4 with a product of -8 stops after 0.5 s.
		mSpeed	+= mAccel * mEnemyMoveParamF1 * DeltaTime * mPuddleDeceleration;
		if( mSpeed<=0.0f ){
			// Once stopped, the character waits mEnemyMoveParamF0 seconds, counted in
			// mElapsedTime, before the next leg.
			MoveStop();
			if( mEmCtg!=ChrDefine.eEnemyCategory.PATI ){
			if( mNowAnimObj.name ==  mAnimDir+"move" ){					//	moveアニメのときのみ
				ChangeStandbyAnim();
			}
			}
			// The wait counts plain DeltaTime, so puddle deceleration slows the legs but not the
			// pauses between them.
			mElapsedTime	+= DeltaTime;
			if( mElapsedTime>=mEnemyMoveParamF0 ){
				mVecIdx++;
				// After leg index 3 the index reaches the list length. Clearing mFlgSquare makes
				// the next call build a fresh random square.
				if( mVecIdx<mSquareList.Length ){
						SetSpeed(mSpeedMax * mEnemyMoveSpdConf);
						if( mEmCtg!=ChrDefine.eEnemyCategory.PATI ){
							//	左向きと右向きでアニメ変更の必要あり。
							if( mSquareList[mVecIdx].x<0 ){
								mAnimDir	= "r_";
							}
							else{
								mAnimDir	= "l_";
							}
							Transform	col	= transform.FindChild("anim/"+mAnimDir+"move");
							if( col ){
								mNowAnimObj.SetActive(false);
								col.gameObject.SetActive(true);
								mNowAnimObj	= col.gameObject;
							}
						}
				}
				else{
					mFlgSquare	= false;
				}
				// Resets the pause timer so each stop waits the full F0 seconds again.
				mElapsedTime	= 0.0f;
			}
		}
		return;
	}
	//--------------------------------------------------
	//	ダイヤ
	void MoveUpdateDiamond_NonStop(ref Vector3 vMove){
		if( mFlgSquare==false ){
			int		num = BattleSystem.GetRandRange(0, 2)*2 - 1;
			switch( BattleSystem.GetRandRange(0, 2) ){
			case 0: mSquareList[0] = new Vector3((float)(num),0,0);
					if( num>0 ){
						mSquareList[1] = new Vector3(0, 0, (float)(-num));
					}
					else{
						mSquareList[1] = new Vector3(0, 0, (float)(-num));
					}
					break;
			case 1:	mSquareList[0] = new Vector3(0, 0, (float)(num));
					if( num>0 ){
						mSquareList[1] = new Vector3((float)(num), 0, 0);
					}
					else{
						mSquareList[1] = new Vector3((float)(num), 0, 0);
					}
					break;
			}
			// Rotating 45 degrees about y turns the axis-aligned legs into diagonals. For example,
			// (1,0,0) becomes about (0.707,0,-0.707), still of length 1.
			mSquareList[0]	= Quaternion.Euler(0, 45, 0) * mSquareList[0];	// 変形
			mSquareList[1]	= Quaternion.Euler(0, 45, 0) * mSquareList[1];	// 変形
			mSquareList[2]	= -mSquareList[0];
			mSquareList[3]	= -mSquareList[1];
			foreach(Vector3 v in mSquareList){
				v.Normalize();
			}
			mFlgSquare	= true;				//	四角始めるフラグ
			mVecIdx		= 0;				//	配列その何。
			SetSpeed(mSpeedMax * mEnemyMoveSpdConf);
			if( mEmCtg!=ChrDefine.eEnemyCategory.PATI ){
				//	左向きと右向きでアニメ変更の必要あり。
				if( mSquareList[mVecIdx].x<0 ){
					mAnimDir	= "r_";
											//	左右は左右逆なので…
				}
				else{				
					mAnimDir	= "l_";
				}
				Transform	col	= transform.FindChild("anim/"+mAnimDir+"move");
				if( col ){
					mNowAnimObj.SetActive(false);
					col.gameObject.SetActive(true);
					mNowAnimObj	= col.gameObject;
				}
			}
		}
		// From here on, movement, deceleration, pause and leg stepping match the square pattern
		// exactly.
		MoveCommonProc();
		Vector3 vPos	= transform.position;
		vPos	+= mSquareList[mVecIdx] * mSpeed * DeltaTime * mPuddleDeceleration;
		transform.position	= vPos;
		mSpeed	+= mAccel * mEnemyMoveParamF1 * DeltaTime * mPuddleDeceleration;
		if( mSpeed<=0.0f ){
			MoveStop();
			if( mEmCtg!=ChrDefine.eEnemyCategory.PATI ){
				if( mNowAnimObj.name ==  mAnimDir+"move" ){					//	moveアニメのときのみ
					ChangeStandbyAnim();
				}
			}
			mElapsedTime	+= DeltaTime;
			if( mElapsedTime>=mEnemyMoveParamF0 ){
				mVecIdx++;
				if( mVecIdx<mSquareList.Length ){
						SetSpeed(mSpeedMax * mEnemyMoveSpdConf);
						if( mEmCtg!=ChrDefine.eEnemyCategory.PATI ){
							//	左向きと右向きでアニメ変更の必要あり。
							if( mSquareList[mVecIdx].x<0 ){
								mAnimDir	= "r_";
							}
							else{
								mAnimDir	= "l_";
							}
							Transform	col	= transform.FindChild("anim/"+mAnimDir+"move");
							if( col ){
								mNowAnimObj.SetActive(false);
								col.gameObject.SetActive(true);
								mNowAnimObj	= col.gameObject;
							}
						}
				}
				else{
					mFlgSquare	= false;
				}
				mElapsedTime	= 0.0f;
			}
		}
		return;
	}
	//--------------------------------------------------
	//	移動処理セット
	public void SetMoveDelegate(int _movetype){
		// Codes 103 to 110 select the NonStop variants of the codes 3 to 10. Codes 0 and 1 share
		// MoveUpdateNone but request different animations, and any unlisted code falls back to
		// MoveUpdateNone.
		switch( _movetype ){
		case 0:	MoveProc = MoveUpdateNone;		break;
		case 1:	MoveProc = MoveUpdateNone;		break;
		case 2:	MoveProc = MoveUpdateRandom;	break;
		
		case 3:	MoveProc = MoveUpdateSpiral;	break;
		case 4:	MoveProc = MoveUpdateZigZag_H;	break;
		case 5:	MoveProc = MoveUpdateZigZag_V;	break;
		case 6:	MoveProc = MoveUpdateInfinite;	break;
		case 7:	MoveProc = MoveUpdateSquare;	break;
		case 8:	MoveProc = MoveUpdateDiamond;	break;
		
		case 9:	MoveProc = MoveUpdateTarget;	break;
		case 10:MoveProc = MoveUpdateZigZag;	break;

		case 103:	MoveProc = MoveUpdateSpiralNonStop;	break;
		case 104:	MoveProc = MoveUpdateZigZag_H_NonStop;	break;
		case 105:	MoveProc = MoveUpdateZigZag_V_NonStop;	break;
		case 106:	MoveProc = MoveUpdateInfinite_NonStop;	break;
		case 107:	MoveProc = MoveUpdateSquare_NonStop;	break;
		case 108:	MoveProc = MoveUpdateDiamond_NonStop;	break;
		case 110:	MoveProc = MoveUpdateZigZag_NonStop;	break;
		default:MoveProc = MoveUpdateNone;		break;
		}
		// This switch uses the same case keys as the one above, so a move type added there needs a
		// matching animation case here.
		switch( _movetype ){
		case 0:	animReq(AnimBase.eANIMNO.ENEMY_MOVENONE,	0.0f,	false);	break;
		case 1:	animReq(AnimBase.eANIMNO.ENEMY_MOVENORMAL,	0.0f,	false);	break;
		case 2:	animReq(AnimBase.eANIMNO.ENEMY_MOVERANDOM,	0.0f,	false);	break;

		case 3:	animReq(AnimBase.eANIMNO.ENEMY_MOVESPIRAL, 	0.0f,	false);	break;//	コイルアニメ 
		case 4:	animReq(AnimBase.eANIMNO.ENEMY_MOVEZIGZAG_H, 0.0f,	false);	break;//	ジグザグアニメ 
		case 5:	animReq(AnimBase.eANIMNO.ENEMY_MOVEZIGZAG_V, 0.0f,	false);	break;
		case 6:	animReq(AnimBase.eANIMNO.ENEMY_MOVEINFINITE, 0.0f,	false);	break;
		case 7:	animReq(AnimBase.eANIMNO.ENEMY_MOVESQUARE, 	 0.0f,	false);	break;//	四角アニメ 
		case 8:	animReq(AnimBase.eANIMNO.ENEMY_MOVEDIAMOND,  0.0f,	false);	break;

		case 9:	animReq(AnimBase.eANIMNO.ENEMY_MOVETARGET,	 0.0f,	false);	break;
		case 10:animReq(AnimBase.eANIMNO.ENEMY_MOVEZIGZAG, 	 0.0f,	false);	break;//	平行四辺形アニメ 
		
		case 103:	animReq(AnimBase.eANIMNO.ENEMY_MOVESPIRAL_NONSTOP,   		 0.0f,	false);	break;
		case 104:	animReq(AnimBase.eANIMNO.ENEMY_MOVEZIGZAG_H_NONSTOP,   		 0.0f,	false);	break;
		case 105:	animReq(AnimBase.eANIMNO.ENEMY_MOVEZIGZAG_V_NONSTOP,   		 0.0f,	false);	break;
		case 106:	animReq(AnimBase.eANIMNO.ENEMY_MOVEINFINITE_NONSTOP,   		 0.0f,	false);	break;
		case 107:	animReq(AnimBase.eANIMNO.ENEMY_MOVESQUARE_NONSTOP,   		 0.0f,	false);	break;
		case 108:	animReq(AnimBase.eANIMNO.ENEMY_MOVEDIAMOND_NONSTOP,   		 0.0f,	false);	break;
		case 110:	animReq(AnimBase.eANIMNO.ENEMY_MOVEZIGZAG_NONSTOP,   		 0.0f,	false);	break;
		default:animReq(AnimBase.eANIMNO.ENEMY_MOVENONE,	0.0f,	false);	break;
		}
	}

	bool IsEnemyAtkAfterUpdateSPSkillEnd()
	{
		// 未使用
		return false;
	}

	public void UpdateSPSkillKeepCount()
	{
		// Treasure characters keep their skill turn count unchanged.
		if( IsTreasure()==true )	return;

		// Decrements by one per call and never goes below zero.
		if( mSPSkillKeepTurn > 0 ){
			--mSPSkillKeepTurn;
			if( mSPSkillKeepTurn < 0 ){
				mSPSkillKeepTurn = 0;
			}
		}
	}

	/// <summary>
	/// The flag is set before any coroutine starts. Genre and scope pairs not matched below start
	/// no coroutine.
	/// </summary>
	public void ActionSkill(List<AppCharacter> _chrlist)	{
		// mSPSkillを使ってスキルを適用
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = true;
		ChrDefine.eSkillGenre genre = ChrDefine.GetSPSkillGenre(mSPSkill);
		ChrDefine.eSkillScope scope = ChrDefine.GetSPSkillScope(mSPSkill);
		switch( genre )
		{
		case	ChrDefine.eSkillGenre.DMG:	// 攻撃
			if( scope == ChrDefine.eSkillScope.SIMPLE ){	base.StartCoroutine( SkillDmg(_chrlist) );		}
			else if( scope == ChrDefine.eSkillScope.ALL ){	base.StartCoroutine( SkillDmgAll() );			}
			else if( scope == ChrDefine.eSkillScope.GROUP ){base.StartCoroutine( SkillDmgGroup() );		}
			break;
		case	ChrDefine.eSkillGenre.HEAL:		base.StartCoroutine( SkillHeal() );				break;// 回復
		case	ChrDefine.eSkillGenre.CURE:	 // 治療
			if( scope == ChrDefine.eSkillScope.SIMPLE ){	base.StartCoroutine( SkillCure() );				}
			else if( scope == ChrDefine.eSkillScope.ALL ){	base.StartCoroutine( SkillCureAll(_chrlist) );	}
			break;
		case	ChrDefine.eSkillGenre.STATE:	 // バフ
			if( scope == ChrDefine.eSkillScope.SIMPLE ){	base.StartCoroutine( SkillStatus() );			}
			else if( scope == ChrDefine.eSkillScope.ALL ){	base.StartCoroutine( SkillStatusAll() );		}
			break;
		case	ChrDefine.eSkillGenre.CONDITION:// デバフ
			if( scope == ChrDefine.eSkillScope.SIMPLE ){	base.StartCoroutine( SkillChangeCondition(_chrlist) );		}
			break;
		case	ChrDefine.eSkillGenre.ITEM_CREATE:// アイテム
			base.StartCoroutine( SkillItemCreate() );		
			break;
		case	ChrDefine.eSkillGenre.OTHER:	 // その他
			base.StartCoroutine( SkillOther() );			
			break;
		default:
			break;
		}
	}

	// スキル適用「攻撃」
	IEnumerator SkillDmg(List<AppCharacter> _chrlist)	{
		// An empty target list ends the skill at once, after the flag is cleared.
		if( _chrlist.Count<=0 ){
			SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
			yield break;
		}
		// Only the listed skill kinds, NONE included, spawn an effect and deal damage. Other
		// single-target damage skills just wait.
		if( mSPSkill == ChrDefine.eSPSkill.NONE				||
			mSPSkill == ChrDefine.eSPSkill.DMG_KNIFE		||
			mSPSkill == ChrDefine.eSPSkill.DMG_GUN			||
			mSPSkill == ChrDefine.eSPSkill.DMG_BOMB			||
			mSPSkill == ChrDefine.eSPSkill.DMG_CHEMICAL		||
			mSPSkill == ChrDefine.eSPSkill.DMG_TRAP			)
		{
			foreach( AppCharacter chr in _chrlist ){
				CreateEffect(chr, ChrDefine.GetSkillEftType(mSPSkill), 0, 999, true, null);
				// Damage is recomputed for each target inside the loop.
				int n = CalcSkillDmg(this);
				chr.AddDamage( n );
			}
		}

		// Holds IsMoveSkillAction set for SKILL_WAIT_TIME seconds of DeltaTime, so the battle
		// treats the skill as still running.
		float animtime = 0.0f;
		while( animtime < SKILL_WAIT_TIME ){
			animtime += DeltaTime;
			yield return new WaitForEndOfFrame();
		}

		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		
		yield break;
	}
	IEnumerator SkillDmgAll()	{
		// ヒットエフェクト作成
		GameObject	obj	= new GameObject("eft");		//	エフェクト格納用オブジェクト
		obj.transform.position = new Vector3(0, 0, 0);
		obj.layer = LayerMask.NameToLayer("Layer3D");
		Vector3 pos = new Vector3(0,-100,0);
		SystemBase<EffectControlSystem>.Instance.CreateEft(obj, "eff_cm_2003_00", "Joint", pos, Vector3.zero);
		GameObject	obj2	= new GameObject("eft");		//	エフェクト格納用オブジェクト
		obj2.transform.position = new Vector3(0, 0, 0);
		obj2.layer = LayerMask.NameToLayer("Layer3D");
		Vector3 pos2 = new Vector3(0,-100,0);
		// The second effect is chosen by the caster's side tag.
		string eftname = string.Empty;
		if( this.tag == "Players" ){
			eftname = "eff_cm_2004_00";
		}
		else{
			eftname = "eff_cm_2005_00";
		}
		SystemBase<EffectControlSystem>.Instance.CreateEft(obj2, eftname, "Joint", pos2, Vector3.zero);

		ChrDefine.eAttackType type = ChrDefine.GetSkillEftType(mSPSkill);
		int frame = ChrDefine.GetCmnTeamSkillFrame(type);
		float animtime = 0.0f;
		int cnt = 0;
		// Runs for about one second of DeltaTime and spawns two team effects every `frame`
		// iterations. With frame = 5, effects appear at cnt 0, 5, 10 and so on.
		while( animtime <= 1.0f ){
			if( cnt%frame == 0 ){
				CreateTeamSkillEffect( type );
				CreateTeamSkillEffect( type );
			}
			animtime += 1.0f*DeltaTime;
			// A mouse press adds a full second, so the loop ends on the next check.
			if(Input.GetMouseButtonDown(0)){
				animtime += 1.0f;
			}
			cnt++;
			yield return new WaitForEndOfFrame();
		}

		// Unlike SkillDmg, damage is computed once and the same amount hits every target.
		if( this.tag == "Players" ){
			// ダメージ
			int n = CalcSkillDmg(this);
			foreach( AppCharacter chr in SystemBase<BattleSystem>.Instance.EmEntryList ){
				if( chr==null ){
					continue;
				}
				// Enemies whose mChrF lacks bit 0x20000000 are skipped.
				if( !Utility.tstFLAG(chr.mChrF, 0x20000000u) ){		// 既に死んでる
					continue;
				}
				chr.AddDamage(n);
			}
		}
		else if( this.tag == "Enemys" ){
			// ダメージ
			int n = CalcSkillDmg(this);
			foreach( AppCharacter chr in SystemBase<BattleSystem>.Instance.PlListEntry ){
				chr.AddDamage(n);
			}
		}
		GameObject.Destroy( obj );
		GameObject.Destroy( obj2 );
		ChangeStandbyAnim();
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		
		yield break;
	}
	IEnumerator SkillDmgGroup()	{
		// The helper for the matching skill fills the target list. Any other skill leaves it
		// empty, so the coroutine only waits.
		List<AppCharacter> list = new List<AppCharacter>();
		switch(mSPSkill){
		case ChrDefine.eSPSkill.DMG_GUN_HORIZON:	SkillProc_Gun_Horizon(list);	break;	//	列数＋１人にダメージ。単体重ダメ
		case ChrDefine.eSPSkill.DMG_GUN_VERTICAL:	SkillProc_Gun_Vertical(list);	break;	//	行数人にダメージ。単体重ダメ
		case ChrDefine.eSPSkill.DMG_BOMB_CIRCLE:	SkillProc_Bomb_Circle(list);	break;	//	隣接８マスダメージ。若干重ダメ
		}
		if( list.Count>0 ){
			foreach( AppCharacter chr in list ){
				int n = CalcSkillDmg(this);
				chr.AddDamage( n );
			}
		}

		float animtime = 0.0f;
		while( animtime < SKILL_WAIT_TIME ){
			animtime += DeltaTime;
			yield return new WaitForEndOfFrame();
		}

		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		
		yield break;
	}
	// スキル適用「回復」
	IEnumerator SkillHeal()	{
		// HEAL_POINT heals a flat mSPSkillValue02. HEAL_CONF heals that percentage of the party
		// maximum: a max of 5000 with a value of 20 heals 1000, truncated to an int.
		int	recovery = 0;
		if( mSPSkill == ChrDefine.eSPSkill.HEAL_POINT ){
			recovery	= (int) mSPSkillValue02;
		}
		else if( mSPSkill == ChrDefine.eSPSkill.HEAL_CONF ){
			recovery	= (int)(SystemBase<BattleSystem>.Instance.mPlayerHitPointMax*0.01f * mSPSkillValue02);
		}
		// Allies heal the shared party pool, clamped to mPlayerHitPointMax, and show a heal effect
		// on every entry. An enemy heals only its own mStatus.HitPoint.
		if( base.tag != "Enemys" ){		//	味方全員回復
			SystemBase<BattleSystem>.Instance.mPlayerHitPoint	+= recovery;
			if( SystemBase<BattleSystem>.Instance.mPlayerHitPoint >= SystemBase<BattleSystem>.Instance.mPlayerHitPointMax ){
				SystemBase<BattleSystem>.Instance.mPlayerHitPoint = SystemBase<BattleSystem>.Instance.mPlayerHitPointMax;
			}
			foreach( AppCharacter chr in SystemBase<BattleSystem>.Instance.PlListEntry ){
				chr.CreateEffect(chr, ChrDefine.eAttackType.HEAL, 0, 0, false, null);
			}
		}
		else{							//	本人のみ
			mStatus.HitPoint += recovery;
			CreateEffect(this, ChrDefine.eAttackType.HEAL, 0, 0, false, null);
		}
		// There is no wait here, so the flag clears in the same frame the skill starts.
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		
		yield break;
	}
	// スキル適用「治療」
	IEnumerator SkillCure()	{
		// mSPSkillを使ってスキルを適用
		List<AppCharacter> work = new List<AppCharacter>();

		if( mSPSkill == ChrDefine.eSPSkill.CURE_POISON_ENCLOSE ){
			// PlAttackTeamList is first copied without duplicates, so each character is checked
			// and cured at most once.
			foreach( AppCharacter chr in SystemBase<BattleSystem>.Instance.PlAttackTeamList ){
				if( work.Contains(chr) ){
					continue;
				}
				work.Add(chr);
			}
			foreach( AppCharacter chr in work ){
				// Only poisoned characters are cured. Other conditions are not checked here.
				if( chr.IsPoison() ){
					chr.CureCondition();
				}
			}
		}

		float animtime = 0.0f;
		while( animtime < SKILL_WAIT_TIME ){
			animtime += DeltaTime;
			yield return new WaitForEndOfFrame();
		}

		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		
		yield break;
	}
	IEnumerator SkillCureAll(List<AppCharacter> _list)	{
		// Clears the skill flag and ends at once, without touching the list.
		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		
		yield break;
	}
	// スキル適用「バフ」
	IEnumerator SkillStatus()	{
		// mSPSkillを使ってスキルを適用
		if( mSPSkill == ChrDefine.eSPSkill.STATE_ATKUP ){
			CharaStatus find = null;
			// Finding an existing ATK_UP entry only logs a message; a new entry is still added and
			// CalcAtkUp applied again.
			find = mBufStatusList.Find( x => x.mBufStatus == ChrDefine.eStatus.ATK_UP );
			if( find!=null ){
				Debug.Log("find same status...");
			}
			SystemBase<AudioManager2>.Instance.ReqSE("se_st_up");
			CreateEffectOne(this, "eff_cm_3000_00", 0);
			CharaStatus st = new CharaStatus();
			st.mBufStatus	= ChrDefine.eStatus.ATK_UP;
			// The buff copies the current mSPSkillKeepTurn as its duration and mSPSkillValue02 as
			// its rate.
			st.mBufTurn		= mSPSkillKeepTurn;
			st.mRate		= mSPSkillValue02;
			mBufStatusList.Add( st );
			ReqShowStatusIcon( ChrDefine.eStatus.ATK_UP );
			CalcAtkUp( st.mRate );
			List<AppCharacter> list = new List<AppCharacter>();
			list.Add(this);
			base.StartCoroutine(SystemBase<BattleSystem>.Instance.UpdateAtkPowerLabel( list, false ));
		}
		if( mSPSkill == ChrDefine.eSPSkill.STATE_SPEEDUP ){
			// Speed buffs apply only to enemies, scaling both top speed and acceleration. For
			// example, a rate of 1.5 turns a mSpeedMax of 4 into 6.
			if( base.tag == "Enemys" ){
				CharaStatus find = null;
				find = mBufStatusList.Find( x => x.mBufStatus == ChrDefine.eStatus.SPEED_UP );
				if( find!=null ){
					Debug.Log("find same status...");
				}
				SystemBase<AudioManager2>.Instance.ReqSE("se_st_up" );
				CreateEffectOne(this, "eff_cm_3001_00", 0);
				CharaStatus st = new CharaStatus();
				st.mBufStatus	= ChrDefine.eStatus.SPEED_UP;
				st.mBufTurn		= mSPSkillKeepTurn;
				st.mRate		= mSPSkillValue02;
				mBufStatusList.Add( st );
				ReqShowStatusIcon( ChrDefine.eStatus.SPEED_UP );
				mSpeedMax	*= st.mRate;
				mAccel		*= st.mRate;
			}
		}
		// Unlike the single buffs, each part is added only if that status is absent. The sound and
		// effect play if at least one part is missing.
		if( mSPSkill == ChrDefine.eSPSkill.STATE_ALLUP ){
			bool flg_atk = false;
			bool flg_speed = false;
			CharaStatus find = null;
			find = mBufStatusList.Find( x => x.mBufStatus == ChrDefine.eStatus.ATK_UP );
			if( find ==null ){
				flg_atk = true;
			}
			find = null;
			find = mBufStatusList.Find( x => x.mBufStatus == ChrDefine.eStatus.SPEED_UP );
			if( find ==null ){
				flg_speed = true;
			}
			if( flg_atk == true || flg_speed == true ){
				SystemBase<AudioManager2>.Instance.ReqSE("se_st_up" );
				CreateEffectOne(this, "eff_cm_3003_00", 0);
			}
			if( flg_atk == true ){
				CharaStatus st = new CharaStatus();
				st.mBufStatus	= ChrDefine.eStatus.ATK_UP;
				st.mBufTurn		= mSPSkillKeepTurn;
				st.mRate		= mSPSkillValue02;
				mBufStatusList.Add( st );
				ReqShowStatusIcon( ChrDefine.eStatus.ATK_UP );
				CalcAtkUp( st.mRate );
				List<AppCharacter> list = new List<AppCharacter>();
				list.Add(this);
				base.StartCoroutine(SystemBase<BattleSystem>.Instance.UpdateAtkPowerLabel( list, false ));
			}
			if( flg_speed == true ){
				// The speed part still applies only to enemies. An ally that lacks only SPEED_UP
				// therefore gets the sound and effect but no buff.
				if( base.tag == "Enemys" ){
					CharaStatus st = new CharaStatus();
					st.mBufStatus	= ChrDefine.eStatus.SPEED_UP;
					st.mBufTurn		= mSPSkillKeepTurn;
					st.mRate		= mSPSkillValue02;
					mBufStatusList.Add( st );
					ReqShowStatusIcon( ChrDefine.eStatus.SPEED_UP );
					mSpeedMax	*= st.mRate;
					mAccel		*= st.mRate;
				}
			}
		}
		if( mSPSkill == ChrDefine.eSPSkill.ABSOLUTE_CRITICAL ){
			CreateEffectOne(this, "eff_cm_3002_00", 0);
			// Sets mFlgCriticalForce so the character's next attacks are handled as forced
			// criticals wherever that flag is read.
			mFlgCriticalForce	= true;
		}
		// Holds the skill flag for SKILL_WAIT_TIME, as in the damage and cure skills.
		float animtime = 0.0f;
		while( animtime < SKILL_WAIT_TIME ){
			animtime += DeltaTime;
			yield return new WaitForEndOfFrame();
		}

		SystemBase<BattleSystem>.Instance.IsMoveSkillAction = false;
		
		yield break;
	}
}
