/*
 * Runs the battle character's per-frame and per-turn logic: attack handlers, status conditions,
 * buffs, animation requests, motion playback and the treasure swap after defeat. SetAttackDelegate
 * stores one attack handler in AttackProc. Each handler is polled until CheckAnimation reports the
 * current clip has finished, then may send a hit to BattleSystem, requests the standby animation
 * and calls TurnCharge. ReqChangeCondition sets mCondition, ConditionProc and mCureTurn.
 * StatusConditionUpdate runs UpdateCondition (tick, count down, cure at zero) and then
 * UpdateBufState, which expires buffs and rebuilds attack and speed from their origin values.
 * Playback timing uses DeltaTime and TotalSpeed, which multiply AnimSpeed by BattleSystem's
 * hit-slow rate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class AppCharacter : MonoBehaviour
{

    /// <summary>
    /// 近接攻撃
    /// </summary>
    void AttackUpdateMelee()
    {
        // The hit, the standby change and TurnCharge all wait here, so the hit is applied only
        // once the layer-0 clip has run past its end.
        if(!CheckAnimation())
        {
            return;
        }

        Debug.Log("melee attack!!");
        // Passes 1.0f as the third argument, where the HUMAN ranged branch passes 5.0f.
        SystemBase<BattleSystem>.Instance.HitEnemyMeleeAttack(mEnemyTarget, this, 1.0f);
        ChangeStandbyAnim();
        TurnCharge();
    }

    /// <summary>
    /// 遠隔攻撃
    /// </summary>
    void AttackUpdateRanged()
    {
        // An AUTO enemy waits for mFlgEnemyAtk to clear and for the clip to finish, and sends no
        // hit from this branch. A HUMAN one waits for the clip and then hits. Any other category
        // reaches the standby change and TurnCharge on the first call, without waiting.
        if(mEmCtg == ChrDefine.eEnemyCategory.AUTO)
        {
            if(mFlgEnemyAtk){ return; }
            if(!CheckAnimation()){ return; }
        }
        else if(mEmCtg == ChrDefine.eEnemyCategory.HUMAN)
        {
            if(!CheckAnimation()){ return; }
            SystemBase<BattleSystem>.Instance.HitEnemyRangedAttack(mEnemyTarget, this, 5.0f);
        }

        Debug.Log("ranged attack!!");
        ChangeStandbyAnim();
        TurnCharge();
    }

    /// <summary>
    /// 近接攻撃（範囲）
    /// </summary>
    void AttackUpdateMeleeCircle()
    {
        if(!CheckAnimation())
        {
            return;
        }

        Debug.Log("melee circle attack!!");
        // The circle is centred on this character's own position, while the ranged circle below is
        // centred on the target.
        SystemBase<BattleSystem>.Instance.HitCircleAttack(transform.position, this);
        ChangeStandbyAnim();
        TurnCharge();
    }

    /// <summary>
    /// 遠隔攻撃（範囲）
    /// </summary>
    void AttackUpdateRangedCircle()
    {
        if(mEmCtg == ChrDefine.eEnemyCategory.AUTO)
        {
            if(mFlgEnemyAtk){ return; }
            if(!CheckAnimation()){ return; }
        }
        else if(mEmCtg == ChrDefine.eEnemyCategory.HUMAN)
        {
            if(!CheckAnimation()){ return; }
            // Reads mEnemyTarget's transform, so a HUMAN ranged-circle attacker must have a target
            // set.
            SystemBase<BattleSystem>.Instance.HitCircleAttack(mEnemyTarget.transform.position, this);
        }

        Debug.Log("ranged circle attack!!");
        ChangeStandbyAnim();
        TurnCharge();
    }

    /// <summary>
    /// 直線攻撃
    /// </summary>
    void AttackUpdateLine()
    {
        // Unlike the other ranged forms, there is no category check: every line attacker waits for
        // mFlgEnemyAtk and the clip, and no hit is sent.
        if(mFlgEnemyAtk){ return; }

        if(!CheckAnimation()){ return; }

        Debug.Log("line attack!!");
        ChangeStandbyAnim();
        TurnCharge();
    }

    /// <summary>
    /// 扇攻撃
    /// </summary>
    void AttackUpdateFan()
    {
        if(mEmCtg == ChrDefine.eEnemyCategory.AUTO)
        {
            if(mFlgEnemyAtk){ return; }
            if(!CheckAnimation()){ return; }
        }
        else if(mEmCtg == ChrDefine.eEnemyCategory.HUMAN)
        {
            if(!CheckAnimation()){ return; }
            // The argument order is attacker then target, the reverse of the other Hit calls.
            SystemBase<BattleSystem>.Instance.HitFanAttack(this, mEnemyTarget);
        }
        ChangeStandbyAnim();
        TurnCharge();
    }

    /// <summary>
    /// 指定したアニメ―ションの終了を確認する
    /// </summary>
    bool CheckAnimation()
    {
        // The Animator is fetched from mNowAnimObj on every call. A missing Animator returns
        // false, so the calling attack handler keeps waiting.
        Animator animator =  mNowAnimObj.GetComponent<Animator>();

        if( ! animator){ return false; }

        float normalizedTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;

        // normalizedTime counts full playthroughs, so 0.7 and exactly 1.0 still return false,
        // while 1.02 returns true once the first loop has ended.
        if ( normalizedTime <= 1 )
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Attack codes 0 to 6 select a handler. Any other value, including negatives, falls back to
    /// AttackUpdateNone, the same as code 0.
    /// </summary>
    public void SetAttackDelegate(int _attacktype)
    {
	    switch( _attacktype )
	    {
	    case 0:
            AttackProc = AttackUpdateNone;
            break;

        case 1:
            AttackProc = AttackUpdateMelee;
            break;

        case 2:
            AttackProc = AttackUpdateRanged;
            break;

        case 3:
            AttackProc = AttackUpdateMeleeCircle;
            break;

        case 4:
            AttackProc = AttackUpdateRangedCircle;
            break;

        case 5:
            AttackProc = AttackUpdateLine;
            break;

        case 6:
            AttackProc = AttackUpdateFan;
            break;

        default:
            AttackProc = AttackUpdateNone;
            break;
        }
    }

    /// <summary>
    /// Turns left on the current condition. UpdateCondition decrements it after each tick and cures
    /// the condition when it reaches zero or below.
    /// </summary>
    public int CureTurn
    {
        get
        {
            return mCureTurn;
        }

        set
        {
            mCureTurn = value;
        }
    }

    /// <summary>
    /// mCondition holds a single value, so at most one of these checks is true, and IsHealth is
    /// true only for NONE.
    /// </summary>
    public bool IsPoison()
    {
        return( mCondition == ChrDefine.eCondition.POISON );
    }
    public bool IsParalysis()
    {
        return( mCondition == ChrDefine.eCondition.PARALYSIS );
    }
    public bool IsBind()
    {
        return( mCondition == ChrDefine.eCondition.BIND );
    }
    public bool IsHide()
    {
        return( mCondition == ChrDefine.eCondition.HIDE );
    }
    public bool IsHealth()
    {
        return( mCondition == ChrDefine.eCondition.NONE );
    }

    /// <summary>
    /// ステータス確認しない
    /// </summary>
    void ConditionNone()
    {
    }

    /// <summary>
    /// 毒状態
    /// </summary>
    void ConditionPoison()
    {
        if(tag == "Players")
        {
            // The poison tick is HitPointMax times mPoisonDmgRate percent, truncated by the int
            // cast. For example, 200 max HP at rate 5 gives 10, while 15 max HP gives 0.75, which
            // truncates to 0.
            float dmg = mStatus.HitPointMax * (mPoisonDmgRate*0.01f);
            mStatus.ViewPlayerDamage((int)dmg, this.gameObject);
            // Player poison damage is shown on this character but subtracted from BattleSystem's
            // shared mPlayerHitPoint, not from this character's status. Tags other than Players
            // and Enemys take no damage.
            SystemBase<BattleSystem>.Instance.mPlayerHitPoint -= (int)dmg;
        }
        else if(tag == "Enemys")
        {
            float dmg = mStatus.HitPointMax * (mPoisonDmgRate*0.01f);
            AddDamage( (int)dmg, true );
        }
    }

    /// <summary>
    /// 麻痺状態
    /// </summary>
    void ConditionParalysis()
    {
        if(tag == "Players")
        {
        }
        else if(tag == "Enemys")
        {
        }
    }

    /// <summary>
    /// 拘束状態
    /// </summary>
    void ConditionBind()
    {
        if(tag == "Players")
        {
        }
        else if(tag == "Enemys")
        {
        }
    }

    /// <summary>
    /// 隠れ状態
    /// </summary>
    void ConditionHide()
    {
        if(tag == "Players")
        {
        }
        else if(tag == "Enemys")
        {
        }
    }

    /// <summary>
    /// 状態異常解除
    /// </summary>
    public void CureCondition(bool _eft = false)
    {
        // The sound and cure effect play only when the caller passes true. UpdateCondition and
        // ReqChangeCondition cure with the default false.
        if(_eft)
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_attack_08");
            CreateEffectOne(this, "eff_cm_3550_00", 0.0f);
        }

        // These side effects are undone before mCondition is cleared, because IsBind and
        // IsParalysis read it. Enemy bind returns from the nervous animation that
        // ReqChangeCondition requested. Player paralysis restores the power label that was set to
        // 0.
        if( (tag == "Enemys") && IsBind() )
        {
            ReturnMoveAnim();
        }
        else if( (tag == "Players") && IsParalysis() )
        {
            PowerLabelOverWrite((int)mAttack);
        }

        // ConditionProc is left as it was, but UpdateCondition returns early on NONE, so the old
        // handler is not called again.
        mCondition = ChrDefine.eCondition.NONE;

        SystemBase<EffectControlSystem>.Instance.RemoveEft(gameObject, mUseEftName);
        // Clearing mUIEftOwner ends the tracking loop in Update3DEft, which then plays the bind
        // effect's exit and destroys it.
        mUIEftOwner = null;
        mUseEftName = string.Empty;

        Debug.Log("<color=#ff0000>cure!! {0}</color>", gameObject.name);
    }

    /// <summary>
    /// 状態変化インターフェイス
    /// </summary>
    public void ReqChangeCondition(ChrDefine.eCondition _condition, int _turn, float _value = 5.0f)
    {
        // Requesting the condition already active changes nothing, not even the turn count. A
        // different condition first cures the current one silently and then replaces it.
        if(mCondition == _condition){ return; }

        if(mCondition != ChrDefine.eCondition.NONE)
        {
            CureCondition(false);
        }

        mCondition = _condition;
        // The enum's numeric value picks the handler through SetConditionDelegate's cases 0 to 4.
        SetConditionDelegate((int)mCondition);
        Debug.Log("change condition... {0}", mCondition);
        mCureTurn = _turn;
        // This one-shot effect is created for every new condition, in addition to the following
        // effect or 3D effect added below.
        CreateEffectOne(this, ChrDefine.GetConditionEftName(mCondition), 0.0f);

        if(tag == "Players")
        {
            SystemBase<BattleSystem>.Instance.ReqChangeTeacherFace(BattleSystem.eFacePattern.NAME);
        }

        switch(mCondition)
        {
        case ChrDefine.eCondition.POISON:
            SystemBase<AudioManager2>.Instance.ReqSE("se_poison");
            mUseEftName = "eff_cm_3500_00";
            // _value is read only for poison, as a percentage of max HP per tick. The default of 5
            // means 5% per turn.
            mPoisonDmgRate = _value;
            CreateEffectFollow(this, mUseEftName);
            break;

        case ChrDefine.eCondition.PARALYSIS:
            SystemBase<AudioManager2>.Instance.ReqSE("se_stun");
            mUseEftName = "eff_cm_3501_00";
            if(tag == "Players")
            {
                // While a player is paralysed the power label shows 0. ReturnToOriginAtk2
                // re-applies the 0 after each buff update, and CureCondition restores it.
                PowerLabelOverWrite(0);
            }
            CreateEffectFollow(this, mUseEftName);
            break;

        case ChrDefine.eCondition.BIND:
            SystemBase<AudioManager2>.Instance.ReqSE("se_rest01");
            // Bind zeroes movement and, unlike poison and paralysis, uses the 3D effect from
            // Create3DEft rather than a following effect. HIDE falls to the default case and gets
            // only the one-shot effect, plus the face change for players.
            mMove = Vector3.zero;
            if(tag == "Enemys")
            {
                animReq(AnimBase.eANIMNO.ENEMY_NERVOUS, 0.0f);
            }

            Create3DEft(_condition);
            break;

        default:
            break;
        }
    }

    /// <summary>
    /// 状態変化更新
    /// </summary>
    public void UpdateCondition()
    {
        if(mCondition == ChrDefine.eCondition.NONE){ return; }

        // The tick runs before the countdown. A 3-turn poison therefore ticks three times and is
        // cured on the third update, and a turn count of 0 or less still ticks once before the
        // cure.
        ConditionProc();
        --mCureTurn;

        if(mCureTurn <= 0)
        {
            CureCondition();
        }
    }

    // 3Dエフェクト作成
    void Create3DEft(ChrDefine.eCondition _condition)
    {
        string path = ChrDefine.GetConditionUIEftName(_condition);
        // The effect prefab is created under this character and laid flat by a 90-degree X
        // rotation.
        GameObject obj = FactoryPrefab.Create(SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.effect_asset, path), this.gameObject);
        obj.transform.localRotation = Quaternion.Euler(90.0f, 0.0f, 0.0f);

        Vector3 basePos = transform.position;
        float scale = transform.localScale.x;
        if(tag == "Enemys")
        {
            // Enemies offset the effect by mCenterPos scaled by their X scale, with mCenterPos.y
            // mapped to world z. For example, position (10,0,5), mCenterPos (1,2) and scale 2 give
            // (12,0,9).
            basePos.x += mCenterPos.x * scale;
            basePos.z += mCenterPos.y * scale;
            obj.transform.position = basePos;
        }

        // Character scale is remapped for the effect: [1,2) becomes 0.8 and [2,3) becomes 1.28,
        // while any other scale, such as 0.5 or 3, is used as is.
        if( (scale >= 1.0f) && (scale < 2.0f) )
        {
            scale = 0.8f;
        }
        else if( (scale >= 2.0f) && (scale < 3.0f) )
        {
            scale = 1.28f;
        }
        obj.transform.localScale = new Vector3(scale, scale, scale);

        // The true argument includes inactive children, so the whole effect hierarchy, root
        // included, moves to Layer3D.
        Transform[] tbl = obj.transform.GetComponentsInChildren<Transform>(true);
        if(tbl.Length > 0)
        {
            foreach(Transform t in tbl)
            {
                t.gameObject.layer = LayerMask.NameToLayer("Layer3D");
            }
        }

        mUIEftOwner = this;
        // The coroutine keeps running while mUIEftOwner is non-null. CureCondition clears it to
        // stop the tracking.
        StartCoroutine( Update3DEft(obj) );
    }

    // 3Dエフェクト更新
    IEnumerator Update3DEft(GameObject _obj)
    {
        // Re-applies the same centre offset every frame, so the effect follows the character as it
        // moves or scales.
        while(mUIEftOwner != null)
        {
            Vector3 pos = transform.position;
            
            if(tag == "Enemys")
            {
                float scale = transform.localScale.x;
                pos.x = pos.x + (mCenterPos.x * scale);
                pos.z = pos.z + (mCenterPos.y * scale);
            }

            _obj.transform.position = pos;
            yield return new WaitForEndOfFrame();
        }

        // Without an Animator the coroutine stops here and the object is not destroyed by this
        // coroutine.
        Animator anim = _obj.GetComponent<Animator>();
        if( ! anim){ yield break; }
        anim.SetBool("out", true);
        float time = 0.0f;

        // The fade waits 0.6 seconds of this character's scaled DeltaTime, so hit slowdown
        // stretches it, and a TotalSpeed of 0 holds it.
        while(time < 0.6f)
        {
            time += DeltaTime;
            yield return new WaitForEndOfFrame();
        }

        Destroy(_obj);
        yield break;
    }

    /// <summary>
    /// 状態異常処理を指定
    /// </summary>
    public void SetConditionDelegate(int _condition)
    {
        // Cases 0 to 4 follow the same order as SetAttackDelegate's pattern. Any other value falls
        // back to ConditionNone.
        switch(_condition)
        {
        case 0:
            ConditionProc = ConditionNone;
            break;

        case 1:
            ConditionProc = ConditionPoison;
            break;

        case 2:
            ConditionProc = ConditionParalysis;
            break;

        case 3:
            ConditionProc = ConditionBind;
            break;

        case 4:
            ConditionProc = ConditionHide;
            break;

        default:
            ConditionProc = ConditionNone;
            break;
        }
    }


    void OnDestroy()
    {
        // The mini status object is destroyed together with this character.
        if(mMiniStatusPrefab != null)
        {
            Destroy(mMiniStatusPrefab);
        }
    }

    /// <summary>
    /// 補正された deltaTime を返す
    /// </summary>
    public float DeltaTime
    {
        get
        {
            // With Time.deltaTime 0.016, AnimSpeed 1 and a hit-slow rate of 0.5, the result is
            // 0.008.
            return( Time.deltaTime * TotalSpeed );
        }
    }

    /// <summary>
    /// Totalほかん再生速度倍率
    /// </summary>
    public float TotalSpeed
    {
        get
        {
            return( AnimSpeed * SystemBase<BattleSystem>.Instance.getHitSlowRate() );
        }
    }

    /// <summary>
    /// ほかん再生速度倍率
    /// </summary>
    public float AnimSpeed
    {
        get
        {
            // anmInit resets this to 1 on every animReq, so a changed speed lasts only for the
            // current animation.
            return mAnimSpeed;
        }

        set
        {
            mAnimSpeed = value;
        }
    }

    /// <summary>
    /// モーション再生速度倍率
    /// </summary>
    public float MotSpeed
    {
        get
        {
            // MotionPlay stores this multiplier, and MotionPlayChild reuses it, so a child plays
            // at the speed of the last MotionPlay call.
            return mMotSpeed;
        }

        set
        {
            mMotSpeed = value;
        }
    }

    /// <summary>
    /// ターゲット捕捉アップデート切り替え
    /// </summary>
    public bool IsTargetUpdate
    {
        get
        {
            return mIsTargetUpdate;
        }

        set
        {
            mIsTargetUpdate = value;
        }
    }

    /// <summary>
    /// ターゲットを取得
    /// </summary>
    public GameObject GetTarget()
    {
        if ( mCurrentTargetInfo == null ){ return null; }
        return mCurrentTargetInfo.mTargetObj;
    }

    //-----------------------------------------------
    //アップデート本体
    //-----------------------------------------------
    void UpdateMain()
    {
        // While this mChrF bit is set, the whole frame update, including movement and attack, is
        // skipped.
        if(Utility.tstFLAG(mChrF, 1u) == true)
        {
            return;
        }

        // Captured before MoveUpdate runs, so it holds the position from before this frame's
        // movement.
        mPosOld = transform.position;

        //状態処理更新
        counterUpdate();
        //アニメーション状態の設定
        anmUpdate();
        //攻撃
        if (this.tag == "Enemys")
        {
            // Only enemies run AttackProc here, after anmUpdate has set this frame's Animator
            // speed.
            AttackUpdate();
        }
        //移動
        MoveUpdate();
        //立ちポジション更新
        StandPositionUpdate();

        if(tag == "Players")
        {
            KuruKuruPositionUpdate();
        }

        if(tag == "Enemys")
        {
            FollowDmgLabel();
        }

        checkTakeon();
    }//void UpdateMain()

    //カウンター処理更新
    void counterUpdate()
    {
    }//void counterUpdate()

    void checkTakeon()
    {
    }

    //床の高さ記録を返す
    bool isFloor( ref float outPosY )
    {
        return false;
    }//bool isFloor( ref float outPosY )

    //アセットのモーション再生
    public void MotionPlay(string name, float hokanTime = 0, float speed = 1.0f)
    {
        // The legacy Animation component is used. A missing component or clip logs an error and
        // plays nothing.
        if (!animation)
        {
            Debug.LogError("MotionPlay error animation conpoment not found: name={0}, hokanTime={1}, speed={2}", name, hokanTime, speed);
            return;
        }

        if (!animation[name])
        {
            Debug.LogError("MotionPlay error animation not found: name={0}, hokanTime={1}, speed={2}", name, hokanTime, speed);
            return;
        }
        //速度のみ保存しておく 再生時に計算 指定速度では再生されないことが存在するため
        MotSpeed = speed;
        animation[name].layer = -1;
        // The clip speed is TotalSpeed times MotSpeed at the moment of the call. For example, 0.5
        // times 2 gives 1.
        animation[name].speed = TotalSpeed * MotSpeed;

        // A positive blend time cross-fades into the clip, while zero or a negative value switches
        // at once.
        if (hokanTime > 0)
        {
            animation.CrossFade(name, hokanTime);
        }
        else
        {
            animation.Play(name);
        }
    }//public void MotionPlay()

    //指定パーツの子供の再生
    public void MotionPlayChild(string name, GameObject Child, float hokanTime = 0)
    {
        // Child must be non-null. Its clip uses this character's TotalSpeed and last MotSpeed, not
        // a speed of its own.
        if ( ! Child.animation)
        {
            Debug.LogError("MotionPlayChild error animation conpoment not found: name={0}, obj={1} hokanTime={2}", name, Child, hokanTime);
            return;
        }

        if (! Child.animation[name])
        {
            Debug.LogError("MotionPlayChild error animation not found: name={0}, obj={1} hokanTime={2}", name, Child, hokanTime);
            return;
        }
        Child.animation[name].layer = -1;
        Child.animation[name].speed = TotalSpeed * MotSpeed;
        if (hokanTime > 0)
        {
            Child.animation.CrossFade(name, hokanTime);
        }
        else
        {
            Child.animation.Play(name);
        }
    }//public void MotionPlayChild()

    public void RollCamera()
    {
        GameObject obj = SystemBase<BattleCameraSystem>.Instance.GetCurrentCameraObj();
        if(obj == null) { return; }

	    Vector3 vDir = Vector3.back;
	    // vDir is the constant Vector3.back, so atan2(0,-1) always gives a yaw of 180 degrees. The
	    // camera object is checked only for existence.
	    transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(vDir.x, vDir.z)*Mathf.Rad2Deg,Vector3.up);
    }

    public void RollTarget(AppCharacter chr, float deg = 0.0f)
    {
        if(chr == null) { return; }
		// v points from the target to this character, so negating it gives the facing direction.
		// With the target 1 unit along +x, v is (-1,0,0) and atan2(1,0) gives 90 degrees, facing
		// +x. deg then adds an extra yaw offset.
		Vector3 v = transform.position - chr.transform.position;

		float a = Mathf.Atan2(-v.x, -v.z);
		a += deg*Mathf.Deg2Rad;
        transform.rotation = Quaternion.Euler(0.0f, a*Mathf.Rad2Deg, 0.0f);
    }

	/// <summary>
	/// アニメの終わらせ方設定
	/// </summary>
	public void ChrAtkEndAnm( ChrDefine.eEND_ANIM type )
	{
		// Each end type adds its mask to mAnmF without clearing earlier bits. Types not listed
		// leave mAnmF unchanged.
		switch( type ){
		case ChrDefine.eEND_ANIM.STAND:		Utility.setFLAG(ref mAnmF, 4194305u);		break;
		case ChrDefine.eEND_ANIM.SIT:		Utility.setFLAG(ref mAnmF, 4194306u);			break;
		case ChrDefine.eEND_ANIM.FLOAT:		Utility.setFLAG(ref mAnmF, 4194336u);		break;
		}
	}

    /// <summary>
    ///	攻撃
    /// </summary>
	public void ChrAtkSet( string paramName )
    {
    }

	/// <summary>
	/// 逃げ訪れ時行動番号
	/// </summary>
	public void ChrCtrlSetTakeonType( int no )
	{
		// anmInit resets this to -1 whenever a new animation is requested.
		mAnmNoTakeon = no;
	}

	public void HandR( int no )
	{
	}

	public void HandL( int no )
	{
	}
	
	public bool isAnmWait( ChrDefine.eAnmWait type )
	{
		bool b = false;
		switch(type)
		{
		// STOP is true regardless of flags. TAKEON needs mPrgF bit 4, and FALL needs bit 4 set
		// with bit 4096 clear. Every other type returns false.
		case ChrDefine.eAnmWait.STOP:
			b = true;
			break;

		case ChrDefine.eAnmWait.TAKEON:	//とらおんである
			{
                if(Utility.tstFLAG(mPrgF, 4u) == true)
                {
                    b = true;
                }
            }
            break;

		case ChrDefine.eAnmWait.FALL:
			{
				if(Utility.tstFLAG(mPrgF, 4u) == true)
				{
					if(Utility.tstFLAG(mPrgF, 4096u) == false)
					{
						b = true;
					}
				}
			}
            break;

		case ChrDefine.eAnmWait.ATKEND:
			break;
			
		case ChrDefine.eAnmWait.ATKHIT:
			break;
			
		case ChrDefine.eAnmWait.STIFFDMG:
			break;
			
		case ChrDefine.eAnmWait.STIFFGUARD:
			break;
			
		case ChrDefine.eAnmWait.STIFFUKEMI:
			break;
			
		case ChrDefine.eAnmWait.STIFFDOWN:
			break;
		}
		return b;
	}

    /// <summary>
    /// アニメーションリクエスト
    /// </summary>
    public void animReq( AnimBase.eANIMNO reqNo, float HokanTime = 0, bool bForce = false)
    {
        // The enum name is prefixed to form an AnimBase component type name, so ENEMY_NERVOUS
        // becomes "AnimENEMY_NERVOUS".
        animReq("Anim" + reqNo.ToString(), HokanTime, bForce);
    }

	/// <summary>
	///	アニメーションリクエスト
	/// </summary>
	public void animReq( string reqName, float HokanTime = 0, bool bForce = false)
	{

        //デフォルトアニメ中はアニメ削除しない約束になっている
        if(tag == "Items")
        {
            // Objects tagged Items never have their animation replaced.
            return;
        }

		//フラグがたっているなら強制をそうてい
		if(Utility.tstFLAG(mChrF, 8u) == true)
		{
			// The flag forces only this one request, because it is cleared as soon as it is read.
			bForce = true;
			Utility.clrFLAG(ref mChrF, 8u);
		}

		//すでにアニメがあるなら削除
        if(mCurrentAnim)
        {
			// Unity's Destroy takes effect at the end of the frame, so the old component can still
			// run during the current frame.
			GameObject.Destroy(mCurrentAnim);
        }

        //フラグ等の初期化等行う
		anmInit();

		// AddComponent by name returns null for an unknown type. mCurrentAnim then stays null, and
		// CurrentAnimNo reports NONE.
		mCurrentAnim = gameObject.AddComponent(reqName) as AnimBase;
		if(mCurrentAnim != null)
		{
			mCurrentAnim.Owner = this;
			mCurrentAnim.HokanTime = HokanTime;
		}
		else
		{
			Debug.LogError("エラー: " + reqName);
		}
	}

	//現在動いているアニメ
	public AnimBase CurrentAnim
	{
		get
		{
			return mCurrentAnim;
		}
	}

    public AnimBase.eANIMNO CurrentAnimNo
    {
        get
        {
            if(CurrentAnim != null)
            {
                return CurrentAnim.getAnimNo();
            }
            return AnimBase.eANIMNO.NONE;
        }
    }

	//アニメーション更新
	void anmUpdate()
	{
		// Only enemies are handled. Later checks override earlier ones: the nervous clip keeps
		// speed 1, other clips use BattleSystem's attack slow speed, mFlgNotSlow forces 1, and an
		// open skill or retire dialog forces 0, which wins over everything.
		if(tag == "Enemys")
		{
            if(! mNowAnimObj){ return; }

            Animator animator = mNowAnimObj.GetComponent<Animator>();
            if(animator == null){ return; }

            animator.speed = 1.0f;

            if(mNowAnimObj.name != mAnimDir + "nervous")
            {
                // 速度低下設定
                animator.speed = SystemBase<BattleSystem>.Instance.GetAttackSlowSpeed(this);
            }

            if(mFlgNotSlow)
            {
                animator.speed = 1.0f;
            }

            if(SystemBase<BattleSystem>.Instance.IsSkillDialogActive)
            {
                animator.speed = 0.0f;
            }

            if(SystemBase<BattleSystem>.Instance.IsRetireDialogActive)
            {
                animator.speed = 0.0f;
            }
		}
	}

	//フラグ初期化
	void anmInit()
	{
		// Run from animReq before the new component is added, so flag state from the previous
		// animation does not carry over.
		Utility.clrFLAG(ref mChrF, 131080u );

		//アニメーション関連クリア
		Utility.clrFLAG(ref mAnmF, 0u );
		Utility.clrFLAG(ref mPrgF, 3758096592u);
		Utility.clrFLAG(ref mEtcF, 3521941664u);
		uint flg = 131890943u;
		Utility.clrFLAG(ref mNotF, flg);
		Utility.clrFLAG(ref mNo2F, 2008010239u);
		Utility.clrFLAG(ref mDmgF, 0u);

		//クリア漏れ防止
		Utility.clrFLAG(ref mEtcF, 3521941664u);
		Utility.clrFLAG(ref mEt2F, 171967123u);

		//動けるようにする
		Utility.orFLAG(ref mPrgF, 33554432u);

		// AnimSpeed returns to 1, so DeltaTime and TotalSpeed start each animation unscaled except
		// for the hit-slow rate.
		AnimSpeed = 1.0f;
		mAnmNoTakeon = -1;
	}

	//アニメーションの中身更新
	int anmUpdateCheck( ref float fAnimSpeed )
	{
		// The checks run in priority order: damage stiffness, damage, attack, then idle. The first
		// non -1 result wins, and only the attack check receives fAnimSpeed.
		int animNo = -1;

		if((animNo = anmUpdateDmgStiff()) != -1)		return animNo;	//ダメージ硬直中

		if((animNo = anmUpdateDamage()) != -1)			return animNo;	//ダメージ中
		if((animNo = anmUpdateAttack(ref fAnimSpeed)) != -1)return animNo;	//攻撃中

		if((animNo = anmUpdateIdle()) != -1)			return animNo;	//何もしていない

		return -1;
	}

	//追加されている特殊条件更新
	void anmUpdateCondition()
	{
		// The flag words are copied before this update clears bits, so the values from before the
		// update stay available.
		mAnmFOld = mAnmF;
		mPrgFOld = mPrgF;

		Utility.clrFLAG(ref mPrgF, 184549664u);	//操作ラグラグクリア
		Utility.clrFLAG(ref mNo2F, 512u);		//つぼこわしクリア
        Utility.clrFLAG(ref mEt2F, 32864u);	//空中攻撃ダメージクリア
		
		if(Utility.tstFLAG(mAnmF, 32u) == false && Utility.tstFLAG(mPrgF, 4u) == false)//!攻撃が来たらクリア
		{
			Utility.clrFLAG(ref mEtcF, 1048576u);		//ヒットストップなしフラグOFF
			if(Utility.tstFLAG(mEt2F, 2097152u) == true)				//ヒットストップなしの動作だった場合
			{
				Utility.clrFLAG(ref mNotF, 1048576u);
			}
			Utility.clrFLAG(ref mEt2F, 2097152u);					//ヒットストップなしの動作かどうかフラグをOFF
		}

		// mPrgF bit 1 mirrors isPrgDefault. When it is true, bit 2 is also cleared.
		if(isPrgDefault() == false)
		{
			Utility.clrFLAG(ref mPrgF, 1u);
		}
		else
		{
			Utility.clrFLAG(ref mPrgF, 2u);
			Utility.orFLAG(ref mPrgF, 1u);
		}
	}	//void anmUpdateCondition()
	
	//アイドル中
	int anmUpdateIdle()
	{
		//出現演出中
		if(Utility.tstFLAG(mChrF, 8u) == true)
		{
			return -1;
		}
		
		//ゴールに向かっているときは終了
		if(Utility.tstFLAG(mNotF, 262144u))
		{
			return -1;
		}
		
		bool bIdle = false;
		
		if(Utility.tstFLAG(mPrgF, 1u) == true)
		{					//!キャラ同士
			bIdle = true;
		}
		if(Utility.tstFLAG(mAnmF, 4156553224u) == false 
			&& Utility.tstFLAG(mNotF, 33554432u) == false)
		{
			bIdle = true;
		}
		
		if(bIdle == true)
		{
			if(Utility.tstFLAG(mPrgF, 4u) == true)
			{						//!立っている
				if(Utility.tstFLAG(mAnmF, 256u) == true)
				{				//!ダッシュ中
					return -1;
				}
			}
			else
			{
				if(Utility.tstFLAG(mAnmF, 134217728u) == true)
				{				//!落ちている
					return -1;
				}
			}
		}
		return -1;
	}

	//攻撃中
	int anmUpdateAttack(ref float outAnimSpeed)
	{
        int animNo = -1;

        return animNo;
	}

	//ダメージ中
	int anmUpdateDamage()
	{
        int animNo = -1;
        
        // 撃破チェック ここもしくは被ダメージ時に
        bool FlgDead = false;
        // The mChrF 32 bit latches the first time death is seen, so FlgDead is true in exactly one
        // call. The check runs before the damage-request test, so the latch is set even without a
        // request.
        if(isDead() && Utility.tstFLAG(mChrF, 32u) == false)
        {
            Utility.orFLAG(ref mChrF, 32u);
            FlgDead = true;
        }

        // 他から来たら関係なくやる
		if(Utility.tstFLAG(mPrgF, 128u) == false){ return -1; }

		// The 641 mask includes the 128 request bit, so each damage request is consumed and
		// handled once.
		Utility.clrFLAG(ref mPrgF, 641u);
		Utility.orFLAG(ref mPrgF, 2u);

        // A dead character returns the nervous animation only in the call where death was first
        // detected, and -1 afterwards. A living one returns it on every damage request.
        if(isDead())
        {
            if(FlgDead)
            {
                animNo = (int)AnimBase.eANIMNO.ENEMY_NERVOUS;
            }
        }
        else
        {
            animNo = (int)AnimBase.eANIMNO.ENEMY_NERVOUS;
        }

        // Setting mChrF 8 makes the next animReq run as forced and consume the flag.
        if(animNo != -1) Utility.orFLAG(ref mChrF, 8u);

		return animNo;
    }//int updateDamage()

	/// <summary>
	/// ダメージ硬直中
	/// </summary>
    int anmUpdateDmgStiff()
    {
        return -1;
	}

	/// <summary>
	/// ダメージ中断回復
	/// </summary>
    void anmDamageRecover( bool bStiffReset )
    {
	}

	/// <summary>
	/// ダメージ硬直中アニメ1Fリクエスト
	/// </summary>
    bool updateDmgStiff(ref float fStiff)
    {
        return false;
	}

	//ガード中
	int anmUpdateGuard()
	{
        return (int)AnimBase.eANIMNO.GUARD_STAND;
	}

	//訪れ行動中
	int anmCheckBaseact( bool bAtk, ref float outAnimSpeed )
	{
        return -1;
	}

	//必殺技できる
	bool anmCheckSpatk(ChrDefine.eSPATKCHK mode)
	{
		return(false);
    }//void anmCheckSpatk()

	//必殺技成功
	int anmSpatkSuccess(ref float outAnimSpeed)
	{
		return -1;
	}

	/// <summary>
	/// 待機できるかどうか
	/// </summary>
	bool isPrgDefault()
	{
		//攻撃できない場合
		if(Utility.tstFLAG(mAnmF, 4156553224u) == true
			|| Utility.tstFLAG(mNotF, 33554432u) == true
			|| Utility.tstFLAG(mChrF, 1024u) == true
			)
		{
			return( false );
		}

		return( true );
	}

	/// <summary>
	/// 攻撃できるかどうか
	/// </summary>
	bool isActOK()
	{
		//とれっちができようと思えばできるか
		bool b = false;

		//特殊フラグ
		if(Utility.tstFLAG(mPrgF, 1u) == true)
		{
			b = true;
		}
		else if(Utility.tstFLAG(mEtcF, 536870912u) == true)
		{
			b = true;
		}

		//つかみ中は攻撃できない
		else if(Utility.tstFLAG(mAnmF, 32u) == false
			&& Utility.tstFLAG(mPrgF, 16777216u) == true)
		{
			b = true;
		}

		return( b );
	}

	/// <summary>
	/// パッド反転中かどうか
	/// </summary>
	bool isPadRev()
	{
		return ( Utility.tstFLAG(mPrgF, 2097152u) == true ) ? true : false;
	}

	/// <summary>
	/// 移動補正設定
	/// </summary>
	void AutoTurn()
	{
	}

    /// <summary>
	/// 衝突情報更新
	/// </summary>
	void updateCollision()
    {
	}

	/// <summary>
	/// 攻撃情報更新
	/// </summary>
	void updateColAtk()
	{
	}
	
	/// <summary>
	/// 被攻撃情報と攻撃情報の衝突状態チェック
	/// </summary>
	public void checkColAtkVsColDmg()
	{
	}

	public void getWorldMatrix( ChrDefine.eJoint joint, ref Matrix4x4 mat )
	{
		if(joint != ChrDefine.eJoint.J_NULL)
		{
			// The joint's path must exist under this transform. Transform.Find returns null
			// otherwise, and reading localToWorldMatrix would throw.
			mat = transform.Find(ChrDefine.JointTbl(joint).jpath).localToWorldMatrix;
		}
		else
		{
			mat = transform.localToWorldMatrix;
		}
    }//void getWorldMatrix()

	/// <summary>
	/// 死亡フラグ確認
	/// </summary>
	public bool isDead( bool bLifeCulc = false )
	{
		// Either of the two mChrF bits counts as dead.
		if(Utility.tstFLAG(mChrF, 16u)== true)
		{
			return(true);
		}
		
		if(Utility.tstFLAG(mChrF, 524288u) == true)
		{
			return(true);
		}

        return(false);
    }

    /// <summary>
    /// 表示有効チェック
    /// </summary>
    public bool isActive()
    {
        return( true );
    }

	/// <summary>
	/// デバッグ表示更新
	/// </summary>
	void OnRenderObject()
	{
		// OnRenderObject runs once per rendering camera, and cameras tagged UICamera are skipped.
		if(Camera.current.tag != "UICamera"){
			drawDebug();
		}
	}
	
	void drawDebug()
	{
	}

	/// <summary> 再生中のアニメーション取得
	/// </summary>
	public void getCurrentMotion(ref string playing)
	{
		float weight = -1.0f;
		
		if (animation == null)
			return;

        // The enabled state with the greatest weight wins, and on a tie the first one enumerated
        // is kept. If no state is enabled, or there is no Animation component, playing is left
        // untouched.
        foreach(AnimationState state in animation)
        {
            if(state.enabled == true)
            {
                if(weight < state.weight)
                {
                    playing = state.name;
                    weight = state.weight;
                }
            }
        }
	}

    /// <summary>
    /// ターゲット取得用情報セット
    /// </summary>
    public void ReqTargetInfo(BattleSystem.TargetInfo targetInfo)
    {
        // Appends to the pending target requests. The queue overload below replaces them instead.
        mReqTargetInfo.Enqueue( targetInfo );
    }

    /// <summary>
    /// ターゲット取得用情報セット
    /// </summary>
    public void ReqTargetInfo(Queue<BattleSystem.TargetInfo> targetInfoQueue)
    {
        // The old requests are dropped and the given ones are copied in front-to-back order, and
        // the caller's queue is left intact.
        mReqTargetInfo.Clear();
        foreach(BattleSystem.TargetInfo info in targetInfoQueue)
        {
            mReqTargetInfo.Enqueue( info );
        }
    }

	/// <summary>
	/// 出現可視設定
	/// </summary>
	public void setVisible( bool b )
	{
        // オブジェクト有効無効
        mStatus.VisibleGauge = b;
        // The gauge flag is set before deactivation, because SetActive(false) disables this object
        // along with its children.
        gameObject.SetActive(b);
    }

	/// <summary>
	/// 描画非描画設定
	/// </summary>
	public void setDraw( bool b )
	{
		// Without the includeInactive argument, renderers on inactive children are not changed.
		Renderer[] r = gameObject.GetComponentsInChildren<Renderer>();

		foreach(Renderer rend in r)
		{
			rend.enabled = b;
		}

		if(! isActive()){ return; }

		mStatus.VisibleGauge = b;
    }

	/// <summary>
	/// ゲージ表示設定
	/// </summary>
	public void setVisibleGauge( bool b )
	{
		if(! isActive()){ return; }

		//描画設定
		mStatus.VisibleGauge = b;
	}

	/// <summary>
	/// ステータス参照用
	/// </summary>
	public StatusController getStatus()
	{
		return mStatus;
    }

    /// <summary>
    /// バフステータス更新
    /// </summary>
    public void UpdateBufState()
    {
        // The loop runs backwards so that removing an entry does not skip the next one. A buff at
        // 1 turn drops to 0 and is removed in this same update.
        for(int i = mBufStatusList.Count - 1; i >= 0; --i)
        {
            CharaStatus status = mBufStatusList[i];
            --status.mBufTurn;

            // バフステータス値戻し
            if(status.mBufTurn <= 0)
            {
                mBufStatusList.Remove(status);
            }
        }

        // Attack and speed are rebuilt from their origin values after expiry, so removed buffs
        // stop applying at once.
        ReturnToOriginAtk2();
        ReturnToOriginSpeed();
    }

    /// <summary>
    /// バフアイコン表示
    /// </summary>
    public void ReqShowStatusIcon(ChrDefine.eStatus _st = ChrDefine.eStatus.NONE)
    {
        Transform ms = null;

        if(tag == "Enemys")
        {
            // An enemy's mini status is looked up by the name "mini_status@" plus the character
            // name, and that object must exist, because GameObject.Find returns null and
            // .transform would then throw.
            ms =  GameObject.Find("mini_status@" + name).transform;
        }
        else if(tag == "Players")
        {
            ms = mStatusBaseObj.transform;
        }

        if(ms)
        {
            ms.GetComponent<MiniStatusControll>().ReqShowStatusIcon(_st);
        }
    }

    /// <summary>
    /// 状態異常更新
    /// </summary>
    public void StatusConditionUpdate()
    {
        // The condition ticks and may cure before buffs count down.
        UpdateCondition();
        UpdateBufState();
    }

    /// <summary>
    /// バフ効果戻し2
    /// </summary>
    public void ReturnToOriginAtk2()
    {
        // Attack starts from mAttackOrigin each time. Find returns the first matching buff in list
        // order, so only that one reaches CalcAtkUp, even when several attack buffs are listed.
        mAttack = mAttackOrigin;

        CharaStatus status = null;
        status = mBufStatusList.Find(x => x.mBufStatus == ChrDefine.eStatus.ATK_UP
                                        || x.mBufStatus == ChrDefine.eStatus.ATK_DOWN
                                        || x.mBufStatus == ChrDefine.eStatus.ALL_UP
                                        || x.mBufStatus == ChrDefine.eStatus.ALL_DOWN);

        if(status != null)
        {
            CalcAtkUp(status.mRate);
        }

        PowerLabelOverWrite((int)mAttack);

        // Paralysis overrides the freshly written label with 0 while it lasts.
        if(IsParalysis())
        {
            PowerLabelOverWrite(0);
        }
    }

    /// <summary>
    /// バフ効果戻し
    /// </summary>
    public void ReturnToOriginSpeed()
    {
        // Speed and acceleration restart from their origins and take only the first matching
        // buff's rate. For example, origin 10 with rate 1.5 gives 15.
        mSpeedMax = mSpeedOrigin;
        mAccel = mAccelOrigin;

        CharaStatus status = null;
        status = mBufStatusList.Find(x => x.mBufStatus == ChrDefine.eStatus.SPEED_UP
                                        || x.mBufStatus == ChrDefine.eStatus.SPEED_DOWN
                                        || x.mBufStatus == ChrDefine.eStatus.ALL_UP
                                        || x.mBufStatus == ChrDefine.eStatus.ALL_DOWN);

        if(status != null)
        {
            mSpeedMax *= status.mRate;
            mAccel *= status.mRate;
        }
    }

    /// <summary>
    /// 宝箱・ケージを作成
    /// </summary>
    public void CreateTreasure(ChrDefine.eTreasure item)
    {
        string reName = string.Empty;
        // All four kinds load the same prefab. COIN and unknown kinds return without creating one,
        // so mTreasure keeps whatever value it had.
        switch(item)
        {
        case ChrDefine.eTreasure.PLAYER_CAGE:
            reName = "item_1000";
            break;

        case ChrDefine.eTreasure.SUPER_RARE:
            reName = "item_1000";
            break;

        case ChrDefine.eTreasure.RARE:
            reName = "item_1000";
            break;

        case ChrDefine.eTreasure.NORMAL:
            reName = "item_1000";
            break;

        case ChrDefine.eTreasure.COIN:
            return;

        default:
            return;
        }

        mTreasure = FactoryPrefab.Create(SystemBase<BattleResManager>.Instance.GetLoadResource(LoaderSetting.item_asset, "item_1000"), this.gameObject);

        if(mTreasure != null)
        {
            // The prefab is created hidden and is shown only by ChangeTreasureModel.
            mTreasure.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ケージ 宝箱モデルへの切り替え
    /// </summary>
    public void ChangeTreasureModel()
    {
        mStatus.VisibleGauge = false;

        // With a treasure prefab, the scale is reset to 1 and the prefab is shown. Without one,
        // the model child and the whole character are deactivated and mTreasureMoney is added.
        if(mTreasure != null)
        {
            gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            mTreasure.gameObject.SetActive(true);
        }
        else
        {
            Transform trans = gameObject.transform.FindChild("model");
            if(trans != null)
            {
                trans.gameObject.SetActive(false);
            }

            gameObject.SetActive(false);

            SystemBase<BattleSystem>.Instance.AddGetMoney(mTreasureMoney);
        }

        // This mEt2F bit is set and mSPSkillKeepTurn is zeroed on both paths.
        Utility.orFLAG(ref mEt2F, 16384u);
        mSPSkillKeepTurn = 0;

		// The effect is chosen by mTreasureKind, not by the item passed to CreateTreasure. Kinds
		// not listed create no effect.
		switch(mTreasureKind)
		{
		case ChrDefine.eTreasure.NORMAL:		SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, "eff_cm_2001_00", "Joint");		break;
		case ChrDefine.eTreasure.RARE:			SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, "eff_cm_2002_00", "Joint");		break;
		case ChrDefine.eTreasure.SUPER_RARE:	SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, "eff_cm_2003_00", "Joint");		break;
		case ChrDefine.eTreasure.COIN:			SystemBase<EffectControlSystem>.Instance.CreateEft(gameObject, "eff_cm_2010_00", "Joint");		break;
		}
    }

    public void ReviveCharaModel()
    {
    }
}
