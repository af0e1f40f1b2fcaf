/*
 * Handles damage intake, element affinity and per-frame movement for characters told apart by tag
 * ("Enemys", "Players", "Items"). Awake runs Setup, which sets bit 1 of mChrF and picks an idle
 * animation. MoveUpdate returns early while that bit is set, and ReqEntryPlayer clears it. Start
 * caches the StatusController and base stats, Update runs UpdateMain then UpdateDebug, and
 * LateUpdate adds mMove to the position, clamps it and checks walls. The MoveUpdate* pattern
 * methods share mSpeed, mAccel, mDeg, mPrevPos, cnt and the mSquareList/mVecIdx/mFlgSquare leg
 * state. Front, Random and Target fill vMove, while Spiral, ZigZag, Infinite, Square and Diamond
 * write transform.position directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class AppCharacter : MonoBehaviour
{
	#region カウンタ系
	/// <summary>
	/// The enemy branch runs only once mStatus is set, which Start does, and player damage is
	/// forwarded to AddDamagePlayer. A tag other than "Enemys" or "Players" does nothing. _opt
	/// suppresses the hit animation and is passed on to the damage label.
	/// </summary>
	public void AddDamage(int _dmg, bool _opt = false)
	{
		if( this.tag == "Enemys" && mStatus != null)
        {
			if( IsBoss )
			{	// ダメージボイスを再生
				SystemBase<AudioManager2>.Instance.ReqVoice(mEmVoice01, LoaderSetting.instance.mUseVoiceAssetName, null);
			}

			if( !_opt )
			{	// ダメージ演出
				animReq(AnimBase.eANIMNO.ENEMY_DAMAGE, 0f, false);
			}

			// In the welcome zone every hit counts as 1, whatever _dmg was, so mTotalDmg and the
			// label also grow by 1.
			if( mEntryParamI1 == 1 ){
				Debug.Log("welcome");
				// ウェルカムゾーンダメージ処理
				_dmg = 1;
			}
			mStatus.HitPoint -= _dmg;
			// When the tutorial says enemies may not die yet, HP is floored at 1, so the death
			// branch below cannot run; for example, HP 5 and damage 8 gives -3, which becomes 1.
			if(SystemBase<BattleSystem>.Instance.MoveTutorialChkEnemyDead() == false)
			{	// 死亡しないフェーズか判定
				if( mStatus.HitPoint <= 0 )
				{	// 死亡しないように丸める
					mStatus.HitPoint = 1;
				}
			}

			// mTotalDmg keeps growing across calls: hits of 10 then 20 label "20" during fever but
			// "30" otherwise.
			mTotalDmg += _dmg;
			if( SystemBase<BattleSystem>.Instance.bFeverTime == true )
			{	// DMGモード
				SystemBase<BattleSystem>.Instance.CreateDmgLabel(this, _dmg, _opt);
			}
			else
			{
				SystemBase<BattleSystem>.Instance.CreateDmgLabel(this, mTotalDmg, _opt);
			}

			// Sets bit 128 of mPrgF on every hit to an enemy that has a status.
			Utility.orFLAG(ref mPrgF, 128u);

			if( SystemBase<BattleSystem>.Instance.bFeverTime == false )
			{   // フィーバーモード以外のコンボ数加算
				SystemBase<BattleSystem>.Instance.AddCombo(mComboNum);
			}

			// とりあえず動かしてみる
			SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, "eff_cm_1020_00", 0f);
            SystemBase<BattleCameraSystem>.Instance.ShakeSelectCamera(CameraShake.eShakeType.STRONG_HIT,BattleCameraSystem.eBCamera.UP,0.0f);
            // Recorded before the death check, so the killing hit also updates LastDamageEnemy.
            SystemBase<BattleSystem>.Instance.LastDamageEnemy = this;
			float currentHp = mStatus.HitPoint;
			if( currentHp <= 0 )
			{
				// Only the killing hit's damage is added to TotalGivenDmg here.
				SystemBase<BattleSystem>.Instance.TotalGivenDmg += _dmg;
                
				// The death flag and the dead-enemy count are applied only when isDead(false)
				// returns false.
				if( isDead(false) == false )
				{	// 死亡してない？
					Utility.orFLAG(ref mChrF, 524288u);
					Debug.Log("Dead Order ----------------------------------------------");
					SystemBase<BattleSystem>.Instance.mDeadEnemyCount++;
                }
			}
		}

		if( this.tag == "Players" )
		{
			AddDamagePlayer(  null,  _dmg );
		}
	}
	#endregion
	float CalcTakeoverDamage(AppCharacter atkChr)
	{	// エントリー付加を計算
		float damage = 0;

		return damage;
	}
	#region ElementBonus
	/// <summary>
	/// 属性攻撃相性計算.
	/// </summary>
	//------------------------------------------------------------------------
	public float GetElementDamageRate(ChrDefine.eElement _targetelement)	//属性攻撃相性計算で掛ける値を取得.
	{
		//属性ダメージ倍計算
		float rate = 1.0f;
		// Three-way cycle: SPIRIT beats SKILL, SKILL beats BODY and BODY beats SPIRIT at 1.5, the
		// reverse pairing gives 0.8, and matching or other elements give 1.0; for example, a SKILL
		// attacker gets 1.5 against BODY and 0.8 against SPIRIT.
		if( this.mElement != _targetelement )
		{
			if( this.mElement == ChrDefine.eElement.SPIRIT )
			{
				if( _targetelement == ChrDefine.eElement.SKILL )
				{
					rate = 1.5f;
				}
				else if(_targetelement == ChrDefine.eElement.BODY)
				{
					rate = 0.8f;
				}
			}
			else if( this.mElement == ChrDefine.eElement.SKILL )
			{
				if( _targetelement == ChrDefine.eElement.BODY )
				{
					rate = 1.5f;
				}
				else if(_targetelement == ChrDefine.eElement.SPIRIT)
				{
					rate = 0.8f;
				}
			}
			else if( this.mElement == ChrDefine.eElement.BODY )
			{
				if( _targetelement == ChrDefine.eElement.SPIRIT )
				{
					rate = 1.5f;
				}
				else if(_targetelement == ChrDefine.eElement.SKILL)
				{
					rate = 0.8f;
				}
			}
		}

		return rate;
	}
	#endregion
	#region デバフ系

	/// <summary>
	/// デバフに応じた攻撃倍率を返す
	/// </summary>
	/// <returns></returns>
	public float CalcSkillDamageRate(AppCharacter atkChr)
	{
		float rate = 1.0f;

		return rate;
	}
	#endregion

	public static void DirReflect(ref Vector3 dir, Vector3 normal)
	{	//  向きを跳ね返す

		// The reflected vector is flattened onto XZ before clamping; for example, dir (1,0,0)
		// against normal (-1,0,0) becomes (-1,0,0).
		dir = Vector3.Reflect(dir, normal);
		dir.y = 0;
		// A near-zero result cannot be clamped to an angle, so it becomes zero instead.
		if( dir.magnitude > 0.0001f)
		{	// このままだと移動が終了しないのでクランプして+-30度付近に向きを補正する
			dir = BattleSystem.ClampDirAng(dir);
		} 
		else
		{	// あまりにも割り切れないベクトルの場合、単に後退する
			dir = Vector3.zero;
		}
	}

	/// <summary>
	/// Does not read this instance; the pair rate applies only when both characters carry bit 8192
	/// in mEt2F, otherwise 1.0.
	/// </summary>
	public float CalcPairRate(AppCharacter SupportChr, AppCharacter PlChr)
	{	// ペアスキルか判定して、ペアならスキル補正値分返す
		
		float pairRate = 1.0f;
		if( Utility.tstFLAG(SupportChr.mEt2F, 8192u) == true &&
            Utility.tstFLAG(PlChr.mEt2F, 8192u) == true )
		{
			pairRate = SystemBase<BattleSystem>.Instance.getPairSupportSkillRate();
		}

		return pairRate;
	}

    #region SlowDemo
    void ReqSlowDemo(AppCharacter atkChr,float time,bool isFinish)
	{
    }
    #endregion
    void UpdateFirstTouch(AppCharacter chr)
	{
	}
	public void CreateKuruKuru()
	{
		// Returns early once mKuruKuru exists, so repeated calls keep the first effect.
		if( mKuruKuru != null )
		{
			return;
		}
		// effect_04生成
		string eftName = string.Empty;
		switch( mElement )
		{
            case ChrDefine.eElement.SPIRIT: eftName = "effect_medal01"; break;
            case ChrDefine.eElement.SKILL: eftName = "effect_medal02 1"; break;
            case ChrDefine.eElement.BODY: eftName = "effect_medal02"; break;
            // Any element other than the three listed gets the same prefab as SPIRIT.
            default: eftName = "effect_medal01"; break;
		}
		mKuruKuru = FactoryPrefab.Create(
				SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.character_asset, eftName) , gameObject);
		// Rotated 90 degrees on X so the effect lies flat.
		mKuruKuru.transform.localRotation = Quaternion.Euler(90,0,0);
		// n runs 1 to 3, so children "effect01" to "effect03" are looked up, and each one found is
		// drawn at sorting order -1.
		for(int n=1;n<4;n++)
		{
			Transform objChild = mKuruKuru.transform.FindChild("effect0"+n);
			if(objChild != null)
			{
				SpriteRenderer sprite = objChild.GetComponent<SpriteRenderer>();
				sprite.sortingOrder = -1;
			}
		}
		// Created hidden, so it stays inactive until something else shows it.
		mKuruKuru.SetActive(false);
	}
	void KuruKuruPositionUpdate()
	{
	}

	// methods
	void Awake()
	{
		Setup();
	}

	void Start()
	{
		// mStatus is fetched here rather than in Awake, so AddDamage skips its enemy branch until
		// Start has run, unless mStatus is set elsewhere.
		mStatus = this.GetComponent<StatusController>();
		// The origin and before values are captured once from the inspector or Setup values and
		// are not refreshed here.
		mAttackOrigin = mAttack;
		mAttackBefore = mAttack;
		mSpeedOrigin = mSpeedMax;
		mAccelOrigin = mAccel;

		SetModelDir();
	}

	void Update()
    {

		// UpdateMain runs before UpdateDebug, so a debug death lands after the frame's main logic.
		UpdateMain();
		UpdateDebug();
	}

	void LateUpdate()
	{
		Quaternion rot;

		// Rotation is rewritten every late frame: items get the quaternion (1,0,0,1), and every
		// other tag gets a default-constructed Quaternion.
		if (this.tag == "Items")
		{	// カメラキャラに向かない。
			rot = new Quaternion();
			rot.Set(1,0,0,1);
		}
		else
		{
			rot = new Quaternion();
		}
		this.transform.rotation = rot;
		if (this.tag == "Players")
		{
			// Players are forced to a uniform scale from BattleSystem each frame, overriding any
			// other scale change.
			this.transform.localScale = new Vector3(SystemBase<BattleSystem>.Instance.mPlayerBaseScale,
                SystemBase<BattleSystem>.Instance.mPlayerBaseScale, SystemBase<BattleSystem>.Instance.mPlayerBaseScale);
		}

        // mMove is the per-frame displacement built by MoveUpdate; players are also pinned to y =
        // 1 before the position is clamped.
        Vector3 nextPos = this.transform.position + mMove;
        if (this.tag == "Players")
        {
            nextPos.y = 1f;
        }

        this.transform.position = BattleSystem.ClampPos(nextPos);

        // Wall hits are skipped only during DEMO_WAIT_BOSS.
        if (SystemBase<BattleSystem>.Instance.MainStep != BattleSystem.eMSTEP.DEMO_WAIT_BOSS)
        {
			SystemBase<BattleSystem>.Instance.chkHitCharacterToWall(this);
		}

		if ((mCenterRadius > 0.0d) && (mVisbleHit == true))
		{	// 作用半径を描画
			// 中心座標をスケールによって補正
			Vector3 pos = gameObject.transform.position;
			// The offset uses mCenterPos.y as the Z offset, scaled by localScale.x; for example,
			// mCenterPos (1,2) at scale 2 shifts the circle by x+2, z+4 and doubles the radius.
			float scale = gameObject.transform.localScale.x;
			pos.x += ( mCenterPos.x * scale );
			pos.z += ( mCenterPos.y * scale );
			Debug.DrawCurcle( pos, mCenterRadius*scale, Color.red,0,true );
		}
	}
	#region Setup関連系

	void Setup()
	{
		// MEMO：盤面表示開始時にMOVE_REQによるアニメーションがあるので消す
		Utility.orFLAG(ref mChrF, 1u);

        // 待機判定
        switch (BattleSystem.GetRandRange(0, 3))
        {
            // 待機モーション
            case 0: animReq(AnimBase.eANIMNO.WARMUP01, 0.0f); break;
            case 1: animReq(AnimBase.eANIMNO.WARMUP02, 0.0f); break;
            case 2: animReq(AnimBase.eANIMNO.KAMAE, 0.0f); break;
            // The default case ensures an idle animation is requested even for an unexpected
            // random value.
            default: animReq(AnimBase.eANIMNO.KAMAE, 0.0f); break;
        }
    }
	#endregion

    /// <summary>
    /// Raises the draw gizmos event.
    /// </summary>
    void OnDrawGizmos()
	{
		// Draws mDir as a blue line and, while moving, a red line to the current move target.
		if( mDir.magnitude > 0.0001f )
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere( transform.position , 0.2f );
			Gizmos.DrawLine(transform.position,transform.position+mDir);
		}

		if( mMove.magnitude > 0.0001f )
		{
			Gizmos.color = Color.red;
			Gizmos.DrawSphere( mCurrentTargetInfo.mMoveTargetPos , 0.5f);
			Gizmos.DrawLine(transform.position,mCurrentTargetInfo.mMoveTargetPos );
		}
	}

	#region Debug

	private void UpdateDebug()
	{
		// Deals damage equal to max HP through the StatusController, runs ExecDead, then clears
		// the flag so this fires once per toggle.
		if( mDebugDeath == true )
		{
			mStatus.AddDamage(mStatus.HitPointMax, gameObject);
			ExecDead();
			mDebugDeath = false;
		}
	}
	#endregion

	#region 移動処理
	private void MoveUpdate()
	{
		// 移動フレーム停止中.
		if( this.tag == "Items")
		{
			// The items return and the bit-1 return leave mMove unchanged, while the pause, demo
			// and retire checks below zero it.
			return;
		}
		if(Utility.tstFLAG(mChrF, 1u) == true)
        {   // 移動フレーム
            return ;
		}

		// 移動向きを設定する
		if( SystemBase<BattleSystem>.Instance.IsPause
            || SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.DEMO_WAIT
            || SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.DEMO_WAIT_ENEMY)
		{	// ポーズ中・fever中は移動不可
			mMove = Vector3.zero; 
			return;
		}
		if (SystemBase<BattleSystem>.Instance.IsRetireDialogActive)
		{	// リタイアダイアログ呼び出し中
			mMove = Vector3.zero;
			return;
		}

		// 移動量
		Vector3 vMove = Vector3.zero;

		Vector3 tmpDir = mDir;

        // 移動向きと速度により移動量を求める
        if ( this.tag == "Enemys")
		{   // 移動
			if(Utility.tstFLAG(mAnmF, 131072u) == true)
			{   // 死亡状態の移動禁止
				// Enemy returns for bit 131072 of mAnmF and for binding also leave mMove as it
				// was.
				return ;
			}

			if( IsBind() == true )
			{
			    return;
			}

            // Enemies move in GAME_PLAY, and in EM_ATTACK only while bit 1024 of mPrgF is set.
            bool moveCheck = false;
            if (SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.GAME_PLAY)
            {
                moveCheck = true;
            }
            if (SystemBase<BattleSystem>.Instance.MainStep == BattleSystem.eMSTEP.EM_ATTACK)
            {
                if (Utility.tstFLAG(mPrgF, 1024u))
                {
                    moveCheck = true;
                }
            }

            if (moveCheck)
            {	// 移動
                AnimBase.eANIMNO animNo = mCurrentAnim.getAnimNo();
                // Movement runs only while the current animation lies in [ENEMY_MOVENONE,
                // ENEMY_MOVEANIME_MAX), the stand (move) patterns.
                if (animNo >= AnimBase.eANIMNO.ENEMY_MOVENONE && animNo < AnimBase.eANIMNO.ENEMY_MOVEANIME_MAX)
                {   // 待機中のみ移動する
                    MoveProc(ref vMove);
                }
            }
        }
        else
        {	// アニメーションフレームのみ移動
			// Non-enemies reach here, so players advance along mDir with the speed and
			// acceleration in MoveUpdateFront.
			MoveUpdateFront(ref vMove);
		}
		// Scale multiplies component-wise, so X and Z of mDir take the speed and Y is zeroed by
		// vMove.y; for example, mDir (0.6,0,0.8), speed 10 and DeltaTime 0.02 give mMove
		// (0.12,0,0.16).
		tmpDir.Scale(vMove);
		mMove = tmpDir * DeltaTime;

	}

    public void MoveStartEntryMoveEnemy()
    {   // 出現時の移動
        // Places the enemy 40 units farther out from the world origin along its XZ direction; for
        // example, start (10,0,0) is moved to (50,0,0).
        Vector3 startPos = this.transform.position;

        Vector3 endPos = Vector3.zero - startPos;
        endPos.y = 0;
        if (endPos.magnitude < 0.0001f)
        {
            // 原点だったらx正の向きに移動する
            endPos.x = 1;
            endPos.y = 0;
            endPos.z = 0;
        }
        else
        {
            endPos.Normalize();
        }

        endPos = -endPos;
        endPos *= 40f;
        this.gameObject.transform.position = startPos + endPos;
        // Non-bosses tween back to the start over 0.5 s, while bosses are left at the outer
        // position by this method.
        if(IsBoss == false)
        {
            iTween.MoveTo(this.gameObject, startPos,0.5f);
        }
    }
    public void MoveStartEntryMove()
    {   // 出現時の移動
		mMove = Vector3.zero;

        if(LocationEntityBase<Quest>.getInstance().IsFirstTutorialStage())
        {   // 最初のチュートリアルステージは専用処理
            // The character starts 8 units beyond endPos, away from the origin, with X stretched
            // by 1.3, and tweens in over 0.15 s; for example, endPos (5,0,0) gives start
            // (15.4,0,0).
            Vector3 endPos = SystemBase<BattleSystem>.Instance.GetCharaEntryPosTutorial();

            Vector3 dir = Vector3.zero - endPos;
            dir.y = 0;
            dir.Normalize();
            dir = -dir;
            dir *= 8;
            dir.x *= 1.3f;
            this.gameObject.transform.position = endPos + dir;
            iTween.MoveTo(this.gameObject, endPos,0.15f);
        }
        else
        {
            int trycnt = 0;
            int trycnt2 = 0;
            int index = -1;
            while (true)
            {
                // mvPlListEntryNo holds free slot numbers that index mEntryPositionList, and a
                // random entry from it is tried.
                int no = BattleSystem.GetRandRange(0, SystemBase<BattleSystem>.Instance.mvPlListEntryNo.Count);
                // The same slot is not drawn twice in a row unless it is the only one left.
                if (no == index && SystemBase<BattleSystem>.Instance.mvPlListEntryNo.Count > 1)
                    continue;

                index = no;

                // 移動する座標と
                List<Vector3> entryPos = SystemBase<BattleSystem>.Instance.mEntryPositionList;
                trycnt++;
                // A slot reported occupied is rejected for up to 19 draws; on the 20th draw it is
                // accepted anyway, and the counter resets once a slot passes this check.
                if (trycnt < 20 && !SystemBase<BattleSystem>.Instance.ChkMedalPositionList(SystemBase<BattleSystem>.Instance.mvPlListEntryNo[no]))
                {   // 誰かがいる座標
                    continue;
                }
                trycnt = 0;

                Vector3 endPos = entryPos[SystemBase<BattleSystem>.Instance.mvPlListEntryNo[no]];

                trycnt2++;
                // trycnt2 is never reset inside the loop, so after 19 attack-check rejections any
                // slot passing the first check is accepted.
                if (trycnt2 < 20 && !SystemBase<BattleSystem>.Instance.chkEntryEnemyAttack(this, endPos))
                {   // 攻撃当たり判定チェック.
                    Debug.Log("entry attack chk {0}/{1}/{2}",this, no , trycnt2);
                    continue ;
                }

                Vector3 dir = Vector3.zero - endPos;

                dir.y = 0;
                dir.Normalize();
                dir = -dir;
                dir *= 8;
                dir.x *= 1.3f;
                this.gameObject.transform.position = endPos + dir;
                iTween.MoveTo(this.gameObject, endPos ,0.15f);
				// Registers this character in the chosen slot and removes the slot number, so
				// later entrants cannot draw it.
				SystemBase<BattleSystem>.Instance.mvPlListEntry[SystemBase<BattleSystem>.Instance.mvPlListEntryNo[no]] = this;
                SystemBase<BattleSystem>.Instance.mvPlListEntryNo.RemoveAt(no);
                break;
            }
        }

    }

    public void MoveStartEscapesMove()
    {   // リタイア時の移動	
		// The escape direction points from the origin through the current XZ position, outward,
		// and SetDir then clamps it.
		Vector3 vMove = transform.position;
		vMove.y =0;
		vMove.Normalize();
		SetDir( vMove );
		mSpeed = BattleSystem.GetRandRange(30.0f,45.0f); 
		// With zero accel, MoveUpdateFront keeps the random 30 to 45 speed constant; bit 268435456
		// set below is cleared there only when speed drops to zero or less.
		mAccel = 0.0f;
		Utility.orFLAG(ref mChrF, 268435456u);
		vMove = mDir;
		Vector3 scale = Vector3.zero;
		scale.x = mSpeed;
		scale.z = mSpeed;
		vMove.Scale(scale);
	}
	#endregion
	#region helper method

	public void SetSpeed(float speed)
	{
		mSpeed = speed;
		// Any zero or negative speed becomes 0 through MoveStop.
		if( mSpeed <= 0)
		{	// 移動停止
			MoveStop();
		}
	}

	public void SetDir(Vector3 dir)
	{
        // Every direction set here passes through ClampDirAng, so mDir stays within the clamped
        // angle range.
        mDir = BattleSystem.ClampDirAng(dir);
	}

	public Vector3 GetDir()
	{
		return mDir;
	}

	public static Vector3 CalcPushDir(AppCharacter chr, Vector3 pos)
	{	// 押し出し向きを計算する
		Vector3 ChrPos = chr.transform.position;
		// Points from pos to chr on XZ; for example, chr at (3,0,4) and pos at the origin give
		// (0.6,0,0.8), and a near-zero vector is returned unnormalized.
		Vector3 dir = ChrPos - pos;
		dir.y = 0;
		if( dir.magnitude > 0.0001f)
		{	// 向き正規化
			dir.Normalize();
		} 
		return dir;
	}

	public void MoveStop()
	{	// 移動フレームの停止リクエスト
		mSpeed = 0;
	}

	public bool IsMoveStop()
	{	// 移動フレームのリクエスト出力中か
		// Both conditions are needed: after MoveStop, mMove keeps its last value until MoveUpdate
		// recomputes it.
		if( mSpeed < 0.0001f &&
			mMove.magnitude < 0.0001f)
		{
			return true;
		}
		return false;
	}
		
	#region 移動系内部関数
	private void correctMoveDir()
	{
		Vector3 curPos = transform.position;
		curPos.y = 0;

		Vector3 tmpParam = mCurrentTargetInfo.mMoveTargetPos;

        // The current Y is zeroed but the target's Y is kept, and mMove keeps its length while
        // taking the new direction.
        Vector3 tmpDir = tmpParam - curPos;
		tmpParam = tmpDir;
		if( tmpParam.magnitude < 0.0001f)
		{	// これ以上の小数は補正させたくない
			return ;
		}
		tmpParam.Normalize();
		mMove = tmpParam * mMove.magnitude;
	}

	private void CalcSpeed(AppCharacter chr)
	{	// 被押し出しAnimへリクエストをつなげる場合、発生させる速度を指定する
		if( chr == null)
		{	// アタッチしていない
			return ;
		}
		// Below 3, only the pushed character gets speed 3 and this speed stays unchanged;
		// otherwise this speed is scaled and shared, so speed 10 with coefficient 0.8 gives both
		// 8.
		if( mSpeed < 3 )
		{	// 何かおかしいエラー
			chr.SetSpeed(3);
		}
		else
		{	// リフレクション(反射)を加味した速度を計算して設定
			mSpeed = mSpeed * mReflectionCofficient;
			chr.SetSpeed(mSpeed);
		}

		// The pushed character inherits this accel, except items, which always get -10 so they
		// slow down.
		chr.mAccel = mAccel;
		if( chr.tag == "Items")
		{
			chr.mAccel = -10 ;
		}
	}
	#endregion
	#endregion

	#region Gamemain

	public void ReqEntryPlayer(float speed=0 , float reflect=0 )
	{
		mSpeed = 0.0f;
		// A zero coefficient makes a later CalcSpeed from this character at speed 3 or more drive
		// the shared speed to 0.
		mReflectionCofficient = 0.0f;


		gameObject.SetActive( true );
		// Clearing bit 1 lets MoveUpdate run for this character from now on.
		Utility.clrFLAG(ref mChrF, 1u);

        animReq(AnimBase.eANIMNO.ENTRY, 0.0f);
        SystemBase<AudioManager2>.Instance.ReqSE("se_medal_set");
    }
	#endregion

	#region chage move anim

	// use update
	public void ChangeMoveAnim()
	{
		if (IsBind() == true)
		{	// バインド中
			return;
		}
		// The previous animation object is hidden even when the new child is not found, in which
		// case mNowAnimObj still refers to the hidden one.
		if (mNowAnimObj)
		{	// now animation ...
			mNowAnimObj.SetActive(false);
		}

		// next animation
		Transform findT = transform.FindChild("anim/"+mAnimDir+"move");
		if(findT != null)
		{
			findT.gameObject.SetActive(true);
			mNowAnimObj = findT.gameObject;
		}
	}
	#endregion
	#region 共通処理
	void MoveCommonProc()
	{
		// 地面から性がるものを生成したときアイテムに当たり判定が発生する
		var itemsArry = SystemBase<BattleSystem>.Instance.ItemList.FindAll(x => x.mItemType == ChrDefine.eItemType.PUDDLE);
		// With no puddles the method returns before the reset, so mPuddleDeceleration keeps its
		// previous value.
		if (itemsArry.Count <= 0)
			return;
		mPuddleDeceleration = 1.0f;
		foreach (var item in itemsArry)
		{
			// Tests a point 0.3 item-scales behind the puddle against one character-scale in
			// front; for example, a scale-2 puddle at the origin and a scale-1 character at z = -2
			// are 0.4 apart, within 1.4, so the character slows.
			Vector3 itemPos = item.transform.position + Vector3.back*item.transform.localScale.x * 0.3f;
			Vector3 characterPos = this.transform.position + Vector3.forward * this.transform.localScale.x;
			float target = Vector3.Distance(itemPos , characterPos);
			if (target <= item.transform.localScale.x*0.7f) {
				mPuddleDeceleration = PUDDLEDECELERATION;
				break;
			}
		}
		
	}
	bool CheckShortDistance()
	{
		float baseScale = SystemBase<BattleSystem>.Instance.mPlayerBaseScale;
		// mEnemyTarget must be non-null, which MoveUpdateTarget checks; the hit point is one unit
		// in front of this character.
		float target = Vector3.Distance(mEnemyTarget.transform.position, this.transform.position + Vector3.forward);
		if (target <= baseScale * 2)
		{	// 近距離ヒット
			return true;
		}
		return false;
	}
	#endregion

	#region MOVE PROC
	/// <summary>
	/// 何もしない
	/// </summary>
	/// <invisible>移動量.</invisible>
	void MoveUpdateNone( ref Vector3 vMove )
	{
	}

	/// <summary>
	/// 正面から移動する
	/// </summary>
	/// <invisible>移動量.</invisible>
	void MoveUpdateFront( ref Vector3 vMove )
	{	// 正面から
		// vMove uses the speed before the acceleration step, so a change shows a frame later; for
		// example, speed 10 with accel -20 and DeltaTime 0.1 stops after 5 frames.
		vMove.x += mSpeed;
		vMove.z += mSpeed;
		mSpeed += mAccel * DeltaTime;
		if( mSpeed <= 0 )
		{	// 停止リクエスト
			Utility.clrFLAG(ref mChrF, 134217728u);
			Utility.clrFLAG(ref mChrF, 268435456u);
			MoveStop();
		}
	}

	/// <summary>
	/// ランダムに移動する
	/// </summary>
	/// <invisible>移動量.</invisible>
	void MoveUpdateRandom( ref Vector3 vMove )
	{	// 正面からの前進のみ
		MoveCommonProc();
		// Speed is scaled by mEnemyMoveSpdConf, the attack slow factor and the puddle factor, and
		// acceleration is further scaled by mEnemyMoveParamF1.
		vMove.x += mSpeed * mEnemyMoveSpdConf * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;
		vMove.z += mSpeed * mEnemyMoveSpdConf * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;
		mSpeed += mAccel * mEnemyMoveParamF1 * DeltaTime * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;
		if (mSpeed <= 0)
		{	// 停止リクエスト
			MoveStop();
		}
	}

	/// <summary>
	/// 螺旋を描いて移動する
	/// </summary>
	/// <invisible>移動量.</invisible>
	void MoveUpdateSpiral(ref Vector3 vMove)
	{
		MoveCommonProc();
		
		// Follows a circle of radius mEnemyMoveParamF0 and moves by the change between this point
		// and the last; for example, mDeg 0 to 90 with radius 2 moves by (-2,0,2).
		float x = mEnemyMoveParamF0 * Mathf.Cos(mDeg * Mathf.Deg2Rad);
		float z = mEnemyMoveParamF0 * Mathf.Sin(mDeg * Mathf.Deg2Rad);
		Vector3 nowPosition = new Vector3(x, 0, z);

		mDeg += mSpeedMax * mEnemyMoveSpdConf * DeltaTime * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;

		Vector3 subPosition = nowPosition - mPrevPos;
		// cnt skips the first call, when mPrevPos does not yet hold a point of this path.
		if (cnt > 0)
		{
			Vector3 position = this.transform.position;
			position.x += subPosition.x;
			position.z += subPosition.z;
			this.transform.position = position;
		}
		mPrevPos = nowPosition;
		cnt++;
	}

	/// <summary>
	/// 水平方向ジグザグ移動する
	/// </summary>
	/// <invisible>移動量.</invisible>
	void MoveUpdateZigZag_H(ref Vector3 vMove)
	{
		MoveCommonProc();
		// The cosine value is added to X each frame as an offset, not as a difference, and is
		// scaled by the slow factor a second time.
		float add = mEnemyMoveParamF0 * Mathf.Cos(mDeg * Mathf.Deg2Rad);
		mDeg += mSpeedMax * mEnemyMoveSpdConf * DeltaTime * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;
		// Resetting to 0 drops the overshoot past 360.
		if (mDeg > 360)
		{ // 360度以上なら0度に戻す
			mDeg = 0;
		}
		if (mEmCtg == ChrDefine.eEnemyCategory.HUMAN)
		{	// アニメーション切り替え
			// For HUMAN enemies, 0 to 180 degrees selects "r_" and above that "l_", and
			// ChangeMoveAnim is called only when the prefix actually flips.
			if (mDeg >= 0 && mDeg <= 180)
			{	// 右移動
				if (mAnimDir == "l_")
				{
					mAnimDir = "r_";
					ChangeMoveAnim();
				}
			}
			else if (mDeg > 180 && mDeg <= 360)
			{	// 左移動
				if (mAnimDir == "r_")
				{
					mAnimDir = "l_";
					ChangeMoveAnim();
				}
			}
		}
        Vector3 nextPos = this.transform.position;
        nextPos.x += add * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this);
        this.transform.position = nextPos;
	}

	/// <summary>
	/// 垂直方向ジグザグ移動する
	/// </summary>
	/// <invisible>移動量.</invisible>
	void MoveUpdateZigZag_V(ref Vector3 vMove)
	{
		MoveCommonProc();
		// Like the horizontal variant but with sine on Z, and mDeg is not wrapped and the
		// animation is not switched.
		float add = mEnemyMoveParamF0 * Mathf.Sin(mDeg * Mathf.Deg2Rad);
		mDeg += mSpeedMax * mEnemyMoveSpdConf * DeltaTime * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;
		Vector3 nextPos = this.transform.position;
		nextPos.z += add * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this);
		this.transform.position = nextPos;
	}

	/// <summary>
	/// ジグザグ移動する
	/// </summary>
	/// <invisible>移動量.</invisible>
	void MoveUpdateZigZag(ref Vector3 vMove)
	{
		MoveCommonProc();
		// X and Z run on separate angles at rates mEnemyMoveParamI0 and I1, with amplitudes F0 and
		// F1, so different rates trace a looping pattern; motion is again by difference with the
		// cnt guard.
		float x = mEnemyMoveParamF0 * Mathf.Cos(mDeg * Mathf.Deg2Rad);
		float z = mEnemyMoveParamF1 * Mathf.Sin(mDeg2 * Mathf.Deg2Rad);
		Vector3 nowPosition = new Vector3(x, 0, z);

		mDeg += mEnemyMoveParamI0 * mEnemyMoveSpdConf * DeltaTime * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;
		mDeg2 += mEnemyMoveParamI1 * mEnemyMoveSpdConf * DeltaTime * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;

		if (mDeg > 360)
		{ // 360度以上なら0度に戻す
			mDeg = 0;
		}
		if (mDeg2 > 360)
		{ // 360度以上なら0度に戻す
			mDeg2 = 0;
		}
		if (mEmCtg == ChrDefine.eEnemyCategory.HUMAN)
		{	// アニメーション切り替え
			if (mDeg >= 0 && mDeg <= 180)
			{	// 右移動
				if (mAnimDir == "l_")
				{
					mAnimDir = "r_";
					ChangeMoveAnim();
				}
			}
			else if (mDeg > 180 && mDeg <= 360)
			{	// 左移動
				if (mAnimDir == "r_")
				{
					mAnimDir = "l_";
					ChangeMoveAnim();
				}
			}
		}

        Vector3 subPosition = nowPosition - mPrevPos;
        if (cnt > 0)
		{
			Vector3 position = this.transform.position;
			position.x += subPosition.x;
			position.z += subPosition.z;
			this.transform.position = position;
		}
		mPrevPos = nowPosition;
		cnt++;
	}

	/// <summary>
	/// 無限移動する
	/// </summary>
	/// <invisible>移動量.</invisible>
	void MoveUpdateInfinite(ref Vector3 vMove)
	{
		MoveCommonProc();
		
		float radian = mDeg * Mathf.Deg2Rad;
		float x = mEnemyMoveParamF0 * Mathf.Cos(radian);
		// Doubling the angle for Z gives two Z cycles per X cycle, a figure-eight; this method has
		// no cnt check before applying the difference.
		float z = mEnemyMoveParamF0 * Mathf.Sin(radian + radian);
		Vector3 nowPosition = new Vector3(x, 0, z);

		mDeg += mSpeedMax * mEnemyMoveSpdConf * DeltaTime * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;

		Vector3 subPosition = nowPosition - mPrevPos;
		Vector3 position = this.transform.position;
		position.x += subPosition.x;
		position.z += subPosition.z;
		this.transform.position = position;

		mPrevPos = nowPosition;
	}

	/// <summary>
	/// 四角く移動する
	/// </summary>
	/// <invisible>移動量.</invisible>
	void MoveUpdateSquare(ref Vector3 vMove)
	{
		if( !mFlgSquare )
		{
			// move is -1 or +1 when GetRandRange(0,2) returns 0 or 1, and select chooses whether
			// the first leg runs along X or Z.
			int move = BattleSystem.GetRandRange(0, 2) * 2 - 1;
			int select = BattleSystem.GetRandRange(0, 2);
			switch (select)
			{
				case 0:
					mSquareList[0] = new Vector3(move, 0, 0);
					if (move > 0)
					{
						mSquareList[1] = new Vector3(0, 0, -move);
					}
					else
					{
						mSquareList[1] = new Vector3(0, 0, -move);
					}
					break;
				case 1:
					mSquareList[0] = new Vector3(0, 0, move);
					if (move > 0)
					{
						mSquareList[1] = new Vector3(move, 0, 0);
					}
					else
					{
						mSquareList[1] = new Vector3(move, 0, 0);
					}
					break;
			}
			// Legs 2 and 3 reverse legs 0 and 1, closing the loop; for example, select 0 with move
			// +1 gives (1,0,0), (0,0,-1), (-1,0,0), (0,0,1).
			mSquareList[2] = -mSquareList[0];
			mSquareList[3] = -mSquareList[1];

			foreach (Vector3 item in mSquareList)
			{
				item.Normalize();
			}
			mFlgSquare = true;
			mVecIdx = 0;
			SetSpeed(mSpeedMax * mEnemyMoveSpdConf);

			//アニメーションの向きの判定
			if(mEmCtg != ChrDefine.eEnemyCategory.BOSS)
			{
				// A leg with negative X uses the "r_" prefix, and any other leg uses "l_".
				if(mSquareList[mVecIdx].x < 0)
				{	// 敵：アニメーションは左
					mAnimDir = "r_";
				}
				else
				{	// 敵：アニメーションは右
					mAnimDir = "l_";
				}
				Transform findT = this.transform.FindChild("anim/"+mAnimDir+"move");
				if (findT != null)
				{
					mNowAnimObj.SetActive(false);
					findT.gameObject.SetActive(true);
					mNowAnimObj = findT.gameObject;
				}
			}
		}

		MoveCommonProc();
		Vector3 vecMove = this.transform.position;
		// Each leg moves at mSpeed, which falls by accel times mEnemyMoveParamF1, and the leg ends
		// when speed reaches zero.
		vecMove += mSquareList[mVecIdx] * mSpeed * DeltaTime * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;
		this.transform.position = vecMove;
		mSpeed += mAccel * mEnemyMoveParamF1 * DeltaTime * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;
		if( mSpeed <= 0 )
		{	// 停止リクエスト
			MoveStop();
		    //待機モーションへ
		    if(mEmCtg != ChrDefine.eEnemyCategory.BOSS && mNowAnimObj.name == mAnimDir+"move"){
		    	ChangeStandbyAnim();
		    	
		    }
		    // After stopping, the enemy waits mEnemyMoveParamF0 seconds before the next leg
		    // restarts at full speed.
		    mElapsedTime += DeltaTime;
		    if (mElapsedTime < mEnemyMoveParamF0) {
		    	return;
		    }
		    mVecIdx++;
			if (mVecIdx < mSquareList.Length)
			{
				SetSpeed(mSpeedMax * mEnemyMoveSpdConf);
				if(mEmCtg!=ChrDefine.eEnemyCategory.BOSS){
				//アニメーションの向き判定
					if(mSquareList[mVecIdx].x < 0)
					{	// 敵：アニメーションは左
						mAnimDir = "r_";
					}
					else
					{	// 敵：アニメーションは右
						mAnimDir = "l_";
					}
					Transform findT = this.transform.FindChild("anim/" + mAnimDir+"move");
					if (findT != null)
					{
						mNowAnimObj.SetActive(false);
						findT.gameObject.SetActive(true);
						mNowAnimObj = findT.gameObject;
					}
				}
			}
			else
			{
				// After the fourth leg the flag clears, so the next call builds a new random
				// rectangle.
				mFlgSquare = false;
			}

			mElapsedTime = 0;
		}
	}

	/// <summary>
	/// 四角（斜め）に移動する
	/// </summary>
	/// <invisible>移動量.</invisible>
	void MoveUpdateDiamond(ref Vector3 vMove)
	{
		if (!mFlgSquare)
		{
			int move = BattleSystem.GetRandRange(0, 2) * 2 - 1;
			int select = BattleSystem.GetRandRange(0, 2);
			switch (select)
			{
				case 0:
					mSquareList[0] = new Vector3(move, 0, 0);
					if (move > 0)
					{
						mSquareList[1] = new Vector3(0, 0, -move);
					}
					else
					{
						mSquareList[1] = new Vector3(0, 0, -move);
					}
					break;
				case 1:
					mSquareList[0] = new Vector3(0, 0, move);
					if (move > 0)
					{
						mSquareList[1] = new Vector3(move, 0, 0);
					}
					else
					{
						mSquareList[1] = new Vector3(move, 0, 0);
					}
					break;
			}
			// Same as the square pattern, but the first two legs are turned 45 degrees about Y, so
			// (1,0,0) becomes about (0.707,0,-0.707) and the path runs diagonally.
			mSquareList[0] = Quaternion.Euler(0, 45, 0) * mSquareList[0];
			mSquareList[1] = Quaternion.Euler(0, 45, 0) * mSquareList[1];
			mSquareList[2] = -mSquareList[0];
			mSquareList[3] = -mSquareList[1];

			foreach (Vector3 item in mSquareList)
			{
				item.Normalize();
			}
			mFlgSquare = true;
			mVecIdx = 0;
			SetSpeed(mSpeedMax * mEnemyMoveSpdConf);
			if(mEmCtg != ChrDefine.eEnemyCategory.BOSS)
			{	// アニメーションの向き
				if(mSquareList[mVecIdx].x < 0)
				{	// 敵：アニメーションは左
					mAnimDir = "r_";
				}
				else
				{	// 敵：アニメーションは右
					mAnimDir = "l_";
				}
				Transform findT = this.transform.FindChild("anim/"+mAnimDir+"move");
				if (findT != null)
				{
					mNowAnimObj.SetActive(false);
					findT.gameObject.SetActive(true);
					mNowAnimObj = findT.gameObject;
				}
			}
		}

		MoveCommonProc();
        Vector3 vecMove = this.transform.position;
        vecMove += mSquareList[mVecIdx] * mSpeed * DeltaTime * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;
        this.transform.position = vecMove;
        mSpeed += mAccel * mEnemyMoveParamF1 * DeltaTime * SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this) * mPuddleDeceleration;
		if( mSpeed <= 0 )
		{	// 停止リクエスト
			MoveStop();
		    //待機モーションへ
		    if(mEmCtg != ChrDefine.eEnemyCategory.BOSS && mNowAnimObj.name == mAnimDir+"move"){
		    	ChangeStandbyAnim();
		    	
		    }
		    // The leg advance, wait and flag reset follow the same order as in MoveUpdateSquare.
		    mElapsedTime += DeltaTime;
		    if (mElapsedTime < mEnemyMoveParamF0) {
		    	return;
		    }
		    mVecIdx++;
			if (mVecIdx < mSquareList.Length)
			{
				SetSpeed(mSpeedMax * mEnemyMoveSpdConf);
				if(mEmCtg!=ChrDefine.eEnemyCategory.BOSS){
				//アニメーションの向き
					if(mSquareList[mVecIdx].x < 0)
					{	// 敵：アニメーションは左
						mAnimDir = "r_";
					}
					else
					{	// 敵：アニメーションは右
						mAnimDir = "l_";
					}
					Transform findT = this.transform.FindChild("anim/"+mAnimDir+"move");
					if (findT != null)
					{
						mNowAnimObj.SetActive(false);
						findT.gameObject.SetActive(true);
						mNowAnimObj = findT.gameObject;
					}
				}
			}
			else
			{
				mFlgSquare = false;
			}

			mElapsedTime = 0;
		}
	}

	/// <summary>
	/// 指定した攻撃内容に応じて
    /// プレイヤーに向かって移動する
    /// </summary>
	/// <invisible>移動量.</invisible>
	void MoveUpdateTarget(ref Vector3 vMove)
	{	// 正面から
		MoveCommonProc();

		vMove.x += mSpeed;
		vMove.z += mSpeed;
		mSpeed += mAccel * DeltaTime;

		if (mEnemyTarget != null)
        {
			// mEnemyAttackType is an offset from ENEMY_ATTACKNONE (the order of SetAttackDelegate).
			int enemyAtkType = mEnemyAttackType + (int)AnimBase.eANIMNO.ENEMY_ATTACKNONE;

			// Ranged, ranged-circle and line attacks start as soon as a target exists, at any
			// distance, while other types wait for CheckShortDistance.
			if (  enemyAtkType == (int)AnimBase.eANIMNO.ENEMY_ATTACKRANGED
			   || enemyAtkType == (int)AnimBase.eANIMNO.ENEMY_ATTACKRANGEDCIRCLE
			   || enemyAtkType == (int)AnimBase.eANIMNO.ENEMY_ATTACKLINE)
			{
				animReq((AnimBase.eANIMNO)enemyAtkType, 0f, false);
				// Returning after an attack request skips the stop check below for this frame.
				return;
			}

			if (CheckShortDistance() == true)
			{
				// 攻撃アニメーションを再生させる
				animReq((AnimBase.eANIMNO)enemyAtkType, 0f, false);
				return;
			}
		}

		if (mSpeed <= 0)
		{   // 停止リクエスト
			MoveStop();
		}
	}
    #endregion
}
