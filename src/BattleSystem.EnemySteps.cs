/*
 * Holds battle-wide state for BattleSystem and runs the enemy-side main steps as per-frame state
 * machines. Unity calls Awake, Start and Update; Update handles pause, the game step machine, hit
 * slow and debug triggers each frame. The enemy turn, the enemy skill cutin, enemy or boss entry
 * and the boss-defeat scene each switch on mMainStepSub, move on at most one case per frame, and
 * wait on mAttackWaitTime, camera movement or animator progress. Each hands control on by writing
 * mMainStep, OrderMainStep or mMainStepOrder. A static linear congruential generator supplies
 * random numbers to every caller.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public partial class BattleSystem : SystemBase<BattleSystem>
{
	public int GetTreasureCnt
	{
		get { return this.mGetTreasureCnt; }
		set { this.mGetTreasureCnt = value; }
	}
	/// <summary>
	/// Each call builds a new CallBack, so only the most recent registration is kept and earlier
	/// ones are dropped.
	/// </summary>
	public void SetStartMemberSkillCB( GameObject obj ,System.Action cb )
	{
		this.mOnStartMemberSkillCB = new CallBack();
		this.mOnStartMemberSkillCB.mObj = obj;
		this.mOnStartMemberSkillCB.mFunc = cb;
	}
	/// <summary>
	/// Must follow SetStartMemberSkillCB, because the stored delegate is invoked with no null
	/// check.
	/// </summary>
	public void startMemberSkill( AppCharacter chr )
	{
		// Stored before the callback runs so the callback can read which character started the
		// skill.
		this.mMemberSkillCutinChr = chr;
		this.mOnStartMemberSkillCB.mFunc();
	}
	public void SetStartFeverTimeCB( GameObject obj ,System.Action cb )
	{
		this.mOnStartFeverTimeCB = new CallBack();
		this.mOnStartFeverTimeCB.mObj = obj;
		this.mOnStartFeverTimeCB.mFunc = cb;
	}
	public void startFeverTimeCutin()
	{
		// Same precondition as startMemberSkill: SetStartFeverTimeCB must have been called first.
		this.mOnStartFeverTimeCB.mFunc();
	}
	public int ComboCount{ get; set; }
	public int ComboCountNow{ get; set; }
	public int ComboCountBonus{ get; set; }
	public void SetAddComboCB( GameObject obj ,System.Action cb )
	{
		this.mOnAddComboCB = new CallBack();
		this.mOnAddComboCB.mObj = obj;
		this.mOnAddComboCB.mFunc = cb;
	}
	/// <summary>
	/// Returns without calling when the owner object is null. Unity's overloaded == also reports a
	/// destroyed GameObject as null, so a callback whose owner was destroyed is skipped.
	/// SetAddComboCB must still have run once, or mOnAddComboCB itself is null.
	/// </summary>
	private void DoAddComboCB()
	{
		if( this.mOnAddComboCB.mObj == null )
		{
			return;
		}
		this.mOnAddComboCB.mFunc();
	}

	//ダメージプレゼンター系変数
	public int EnemyDamageCount
	{
		get { return this.mEnemyDamageCount; }
	}

	public void AddEnemyDamageCount()
	{
		this.mEnemyDamageCount++;
	}

	public void ClearEnemyDamageCount()
	{
		this.mEnemyDamageCount = 0;
	}
	
	//クリア・失敗判定用変数
	public void ClearFSet( uint value )      	    { Utility.setFLAG( ref mClearF, value );			}
	public void ClearFOr( uint value )       	    { Utility.orFLAG( ref mClearF, value );				}
	public void ClearFClr( uint value )      	    { Utility.clrFLAG( ref mClearF, value );			}
	public bool ClearFTst( uint value )             { return Utility.tstFLAG( mClearF, value );			}
	public void FailedFSet( uint value )      	    { Utility.setFLAG( ref mFailedF, value );			}
	public void FailedFOr( uint value )       	    { Utility.orFLAG( ref mFailedF, value );			}
	public void FailedFClr( uint value )      	    { Utility.clrFLAG( ref mFailedF, value );			}
	public bool FailedFTst( uint value )            { return Utility.tstFLAG( mFailedF, value );		}
	public void RetireFSet( uint value )      	    { Utility.setFLAG( ref mRetireF, value );			}
	public void RetireFOr( uint value )       	    { Utility.orFLAG( ref mRetireF, value );			}
	public void RetireFClr( uint value )      	    { Utility.clrFLAG( ref mRetireF, value );			}
	public bool RetireFTst( uint value )	        { return Utility.tstFLAG( mRetireF, value );		}

	//フレンドリーコンボ
	public int FriendlyCombo { get{ return this.mFriendlyCombo; } }
	//全員の反撃モード
	public bool AllReflectMode
	{
		get
		{
			// A forced reflect overrides the stored value. The setter still writes
			// mAllReflectMode, so the last value set shows again once mForceAllReflect is false.
			if( mForceAllReflect )
			{
				return true;
			}
			return mAllReflectMode;
		}
		set
		{
			mAllReflectMode = value;
		}
	}
	//ポーズ要求に使える
	public void ReqPause( bool b )
	{
		// Only raises a request flag and never clears the opposite one. mPause, which IsPause
		// reports, is not touched here.
		if( b )
		{
			this.ReqPauseOn = true;
		}
		else
		{
			this.ReqPauseOff = true;
		}
	}
	//ポーズ取得
	public bool IsPause
	{
		get{ return this.mPause; }
	}
	
	//メインステップ変更に登録できる
	public void AddMainStepChangeCaller( MonoBehaviour obj ,System.Action<eMSTEP> func )
	{
		// Entries are appended with no duplicate check. UpdateStepChangeCaller removes them once
		// the owner or callback is gone.
		StepChangeCaller<eMSTEP> caller = new StepChangeCaller<eMSTEP>();
		caller.mOwner = obj;
		caller.mCallBack = func;
		this.mMainStepCaller.Add( caller );
	}
	private void UpdateStepChangeCaller<T>( List< StepChangeCaller<T> > list )
	{
		// i advances only when an entry is kept, so removing one does not skip its neighbour.
		// Example: [A with no owner, B] removes A at i=0, then B has shifted to index 0 and is
		// checked next.
		for( int i=0; i<list.Count; )
		{
			StepChangeCaller<T> caller = list[i];
			if( caller.mCallBack == null )
			{
				list.RemoveAt(i);
				continue;
			}
			// A destroyed MonoBehaviour compares equal to null through Unity's overloaded ==, so
			// destroying the owner unregisters the caller.
			if( caller.mOwner == null )
			{
				list.RemoveAt(i);
				continue;
			}
			i++;
		}
	}
	private void DoStepChangeCaller<T>( List< StepChangeCaller<T> > list ,T step )
	{
		// Dead entries are pruned before the foreach so no callback of a destroyed owner runs.
		// Callbacks must not add callers to this list while it is being enumerated, or the foreach
		// throws.
		this.UpdateStepChangeCaller( list );
		foreach( StepChangeCaller<T> caller in list )
		{
			caller.mCallBack( step );
		}
	}

	//他のスクリプトから参照できる設定のオプション類
	public bool OptionFixCamera{ get { return this.mOptionFixCamera; } }
	public void setOptionFixCamera( float value )
	{
		// The mapping is inverted: any positive value turns the option off, and zero or below
		// turns it on. Example: 1.0 gives false, 0.0 gives true.
		if( value > 0.0f )
		{
			this.mOptionFixCamera = false;
		}
		else
		{
			this.mOptionFixCamera = true;
		}
	}
	public bool OptionDrawEffect{ get { return this.mOptionDrawEffect; } }
	public void setOptionDrawEffect( float value )
	{
		// Same inverted mapping as setOptionFixCamera.
		if( value > 0.0f )
		{
			this.mOptionDrawEffect = false;
		}
		else
		{
			this.mOptionDrawEffect = true;
		}
	}
	public MstDefines mstDefines
	{
		get
		{
			// Fetched through MstDefinesGetter on every access and never cached here.
			return MstDefinesGetter.GetCommon();
		}
	}

	private void Awake()
	{
		this.CreateCtrlTelop();

		// The int Range excludes its maximum, so the seed lies in 0..0xfffffe. That fits within
		// the 24-bit mask that GetRand applies after each step.
		mRandomSeed = UnityEngine.Random.Range( 0 ,0xffffff );
	}
    // Use this for initialization
    void Start ()
	{
		//GameStepを動作させます
		OrderGameStep = eGSTEP.SETUP;
		
		// シーンに配置しているスクリプトから検索
		// 単数
		mFader = LocationEntityBase<BackGroundFrame>.getInstance().GetComponentInChildren<SimpleFader>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		//ポーズの制御
		this.UpdatePause();

		// 現在実行しているステップによって if文 分け
		this.MoveGameStep();

		//攻撃エフェクト、当たり判定間の描画：スロー処理
		this.UpdateHitSlow();

		//デバック系
		this.UpdateDebug();
	}

	private void OnDestroy()
	{
	}

	void UpdateDebug()
	{
		// Both debug triggers are one-shot: each flag is cleared before it acts, so it fires once
		// per setting.
		if( mDebugLose )
		{
			mDebugLose = false;
			FailedFOr( 1 );
		}
		if( mDebugWin )
		{
			// A forced win kills every non-null enemy in EmList except treasure characters.
			mDebugWin = false;
			for( int i=0; i<SystemBase<BattleSystem>.Instance.EmList.Count; ++i )
			{
				AppCharacter chr = SystemBase<BattleSystem>.Instance.EmList[i];
				if( chr == null )continue;
				if( chr.IsTreasure() ) continue;
				chr.ExecDead();
			}
		}
	}

	public void InitPlayerAttackTimerSetting()
	{
		// Only pauses the editor through Debug.Break and does nothing else.
		Debug.Break();
	}
	static public float GetChargeCntRate( int _cnt )
	{
		// Reads mChargeCntRate directly, so _cnt must be a valid index.
		return (float)mChargeCntRate[_cnt];
	}



	/// <summary>
	/// The damage totals and result scores below are plain fields behind properties and are not
	/// computed in this file.
	/// </summary>
	public int TotalGivenDmg
	{
		get { return this.mTotalGivenDmg; }
		set { this.mTotalGivenDmg = value; }
	}

	public int TotalRecevDmg
	{
		get { return this.mTotalRecevDmg; }
		set { this.mTotalRecevDmg = value; }
	}

	public int AttackResult
	{
		get { return this.mAttackResult; }
		set { this.mAttackResult = value; }
	}

	public int DefenceResult
	{
		get { return this.mDefenceResult; }
		set { this.mDefenceResult = value; }
	}

	public int TurnResult
	{
		get { return this.mTurnResult; }
		set { this.mTurnResult = value; }
	}

	public int TotalResult
	{
		get { return this.mTotalResult; }
		set { this.mTotalResult = value; }
	}
	
	public int Rank
	{
		get { return this.mRank; }
		set { this.mRank = value; }
	}


	
	/// <summary>
	/// Flags and a face value that request face changes, which other code reads back.
	/// MstepDemoWaitEnemy sets mFlgReqKoroFaceReturn at the end of an enemy skill.
	/// </summary>
	public bool FlgReqKoroFaceAnim
	{
		get { return mFlgReqKoroFaceAnim; }
		set { mFlgReqKoroFaceAnim = value; }
	}
	
	public bool FlgReqKoroFaceReturn
	{
		get { return mFlgReqKoroFaceReturn; }
		set { mFlgReqKoroFaceReturn = value; }
	}
	
	public eFacePattern ReqFace
	{
		get { return mReqFace; }
		set { mReqFace = value; }
	}

    
	static public float GetTryAreaRate(eTryAreaRate _rate)
	{
		// A plain dictionary lookup, so a rate with no entry throws KeyNotFoundException. Separate
		// tables serve the default, knife and gun cases.
		return mTryAreaRateDict[_rate];
	}
	static public float GetTryAreaRateKnife(eTryAreaRate _rate)
	{
		return mTryAreaRateKnifeDict[_rate];
	}
	static public float GetTryAreaRateGun(eTryAreaRate _rate)
	{
		return mTryAreaRateGunDict[_rate];
	}


	static public int GetRand()
	{
		// Multiply-and-add step on the shared static seed. Example: seed 0 becomes 12345, and the
		// call returns 12345 >> 16 = 0.
		mRandomSeed = mRandomSeed * 22675477L + 12345L;
		long tmp = mRandomSeed;

		// The full product is kept in tmp for the result, while the seed is cut to its low 24
		// bits. The next multiply therefore stays near 3.8e14, far inside long range.
		mRandomSeed = mRandomSeed & 0x000000ffffff;
		
		// Drops the low 16 bits and masks to 31 bits, so the result is never negative.
		return (int)((tmp >> 16) & 0x7fffffff);
	}
	
	static public int GetRandRange(int paramMin, int paramMax)
	{
		int lRand = GetRand();
		int lRange = paramMax - paramMin;
		// The result lies in paramMin to paramMax-1, so the maximum is exclusive. Example: min 3,
		// max 7 and rand 10 give 10 % 4 = 2, returning 5. Equal bounds divide by zero.
		int res = lRand % lRange;
		res += paramMin;
		
		return res;
	}
	
	static public float GetRandRange(float paramMin, float paramMax)
	{
		// Works in thousandths, and the +1 makes the maximum inclusive. Example: 0.5 and 1.5
		// become 500 and 1501, giving 0.5 to 1.5 in steps of 0.001. The (int) casts truncate any
		// finer digits.
		return GetRandRange((int)(paramMin*1000),(int)(paramMax*1000)+1) * 0.001f;
	}
    
	/// <summary>
	/// Enemy turn. Case 0 counts turns down and starts the actions that are due. Case 2 waits until
	/// every enemy is idle, and case 3 passes the turn to the players after a short pause.
	/// </summary>
	private void MstepEmAttack()
	{
		switch( mMainStepSub )
		{
		case 0:
		{
				// While the tutorial override is active, the timer does not advance in that frame.
				if( MoveTutorialEnemyAttack() )
				{
					return;
				}
		//一定秒数待機
				mSubStepTimeCnt += Time.deltaTime;
				if( mSubStepTimeCnt > mSubStepTimeCntMax )
				{
					mSubStepTimeCnt = 0.0f;
					// 全敵ステータス更新
					AllEnemyStatusUpdate();

					//本チェンジ判定
					bool isBookChange = false;
					// If any item on the field is a book, ordinary enemies take the ero action
					// below instead of their turn countdown.
					foreach( AppCharacter lAppChr in mItemList)
					{
						if( lAppChr.mItemType == ChrDefine.eItemType.BOOK)
						{
							isBookChange = true;
							break;
						}
					}
					for( int i=0; i<mEmEntryList.Count; ++i ) {
						AppCharacter chr = mEmEntryList[i];
						if( chr == null ) {
							continue;
						}
						if( !Utility.tstFLAG( chr.mChrF, (uint)AppCharacter.eCHRF.E_BATTLE ) ) {
							continue;
						}
						if( chr.isDead( false ) ) {
							continue;
						}
						//モーションを通常状態に
						chr.ChangeStandbyAnim();
						// Bosses always count down. A bound enemy keeps its turn count until the
						// bind ends.
						if( !isBookChange || chr.IsBoss )
						{
							//ボスは本チェンジ中もエロに変っちゃダメ
							//バインド中だったら攻撃実行になるまでターンを減らさない
							if( chr.IsBind() ) {
								continue;
							}

							// Example: mAtkTurn 1 drops to 0 and the enemy acts this turn. A value
							// of 3 drops to 2 and the enemy waits.
							chr.mAtkTurn -= 1;
							chr.mElapsedTurn += 1;	// 経過ターン数を計算
							if( chr.mAtkTurn <= 0 ) {
								// WAIT is set before the AI and the action start. Case 2 then
								// holds the step until this flag has been cleared again.
								Utility.orFLAG( ref chr.mPrgF ,(uint)AppCharacter.ePRGF.WAIT );
								chr.SetAIDelegate( chr.mEnemyAIType );
								chr.AIProc();
								chr.SetMoveDelegate( AppCharacter.eMOVE.ACTION );
							}
						}
						else
						{
							chr.mFlgEnemyEro = true;
							chr.CreateEffectFollow( chr ,"eff_cm_3505_00" );
							Utility.orFLAG( ref chr.mPrgF ,(uint)AppCharacter.ePRGF.WAIT );
							chr.ChangeAIEro();
							chr.AIProc();
							chr.SetMoveDelegate( AppCharacter.eMOVE.ACTION );
						}
					}
					// Runs once the wait has passed, even if no enemy acted.
					mMainStepSub++;
				}
		}
			break;
		case 1:
		{
				// Only advances, which leaves a one-frame gap before the idle check.
				// MstepDemoWaitEnemy re-enters EM_ATTACK here, which skips the turn countdown.
				mMainStepSub++;
		}
			break;
		case 2:
		{
				// Starts true and is cleared by any battling, living enemy that still has WAIT set
				// or an iTween attached. With no such enemies the check passes at once.
				bool isWaitEnemyMove = true;
				for( int i=0; i<mEmEntryList.Count; ++i ) {
					AppCharacter chr = mEmEntryList[i];
				if( chr == null ) {
					continue;
				}
				if( !Utility.tstFLAG( chr.mChrF, (uint)AppCharacter.eCHRF.E_BATTLE ) ) {
					continue;
				}
				if( chr.isDead( false ) ) {
					continue;
				}
				// ---------- wait状態が残っていたら、次を実行しない
				if( Utility.tstFLAG( chr.mPrgF ,(uint)AppCharacter.ePRGF.WAIT ) ) {
					isWaitEnemyMove = false;
				}
				// ---------- Tweenが終わっていなかったら、まだ実行しない
				if (chr.gameObject.GetComponent<iTween>() != null) {
					isWaitEnemyMove = false;
				}
	
				}
				
				// ---------- 実行しなおす
				if( isWaitEnemyMove ) {
					// wait状態が更新されたので、一段階進める
					mMainStepSub += 1;
					// Gives a 0.5 s pause before the players get control.
					mAttackWaitTime = 0.5f;
				}
		}
			break;
		case 3:
		{
				mAttackWaitTime -= Time.deltaTime;
				// Keeps waiting while the remaining time is zero or more.
				if( mAttackWaitTime >= 0.0f ) {
					break;
				}
				mSubStepTimeCnt = 0.0f;
				// ---------- 味方に実行権が回る
				OrderMainStep = eMSTEP.PL_ESCAPES;
	
				// Checked after the turn passes to the players, so when player HP has reached zero
				// the failure flag and the NEXT_BLOCK order are set in the same frame.
				if( mPlayerHitPoint <= 0.0f ) {
					FailedFOr( 1 );
					OrderGameStep = eGSTEP.NEXT_BLOCK;
				}
		}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Enemy special-skill scene. Case 0 picks a cutin and sets it up, case 1 zooms the camera,
	/// cases 3 and 4 show the cutin until its animation ends, and cases 5 and 6 run the skill and
	/// return to the enemy turn.
	/// </summary>
	private void MstepDemoWaitEnemy()
	{
		switch( mMainStepSub )
		{
		case 0:
		{
				Debug.Log("Welcome MstepDemoWaitEnemy...");
				// Unity's bool conversion is false for null or destroyed objects. The skill is
				// then skipped and the enemy turn resumes at its idle wait.
				if (!mSkillEnemy)
				{
					Debug.Log("mSkillEnemy... null");
					mMainStep = eMSTEP.EM_ATTACK;
					mMainStepSub = 1;
					return;
				}

				SystemBase<AudioManager2>.Instance.ReqSE("se_skill_02");
				mSkillEnemy.animReq( AnimBase.eANIMNO.SKILL_KAMAE ,0.0f ,false );
				mSkillEnemy.CreateEffectOne( mSkillEnemy ,"eff_cm_2002_00" ,0.0f );
				
				//演出の前に、画面が少し暗くなる
				SystemBase<StageController>.Instance.ReqChange( StageController.eState.DARK );
				
				//藤原が焦りだす
				if(mPlayerHitPoint <= mPlayerHitPointMax*0.5f)
				{
					// The teacher's face changes once HP is at or below half. Example: max 100 and
					// HP 50 triggers it.
					ReqChangeTeacherFace(BattleSystem.eFacePattern.ASE);
				}
				
				UIAtlas lAtlas;
				// Any exception while loading the stand atlas counts as no atlas, so the plain
				// cutin is used instead of failing.
				try
				{
					GameObject lCutInImage = SystemBase<BattleResManager>.Instance.GetLoadResource( mSkillEnemy.ChrAsset ,"atlas_" + mSkillEnemy.ChrAsset +"_stand" );
					lAtlas = lCutInImage.GetComponent<UIAtlas>();
				}
				catch
				{
					lAtlas = null;
				}
				// Without a stand child or an atlas, the plain cutin runs through the camera zoom
				// in case 1. The portrait cutin goes straight to case 3.
				if(!mSkillEnemy.transform.FindChild("stand") || lAtlas == null)
				{
					Transform lMastCutinObj = GameObject.Find("Telop").transform.FindChild("EnemySkillCutin2");
					if(lMastCutinObj)
					{
						mMstCutin = lMastCutinObj.gameObject;
						mMainStepSub = 1;
					}
				}
				else
				{
					Transform lMastCutinObj = GameObject.Find("Telop").transform.FindChild("EnemySkillCutin");
					if(lMastCutinObj)
					{
						mMstCutin = lMastCutinObj.gameObject;
						//キャラを貼り込む
						UISprite lSprite;
						Transform lTexObj = lMastCutinObj.FindChild("All_Container/BG02/chara");
						if(lTexObj)
						{
							lSprite = lTexObj.GetComponent<UISprite>();
							if(lSprite)
							{
								lSprite.atlas = lAtlas;
								lSprite.spriteName = "stand00";
							}
						}
						// Fills the three shadow sprites numbered 01 to 03 with the same stand
						// image. A missing child is skipped.
						for( int i=1; i<4; ++i )
						{
							string lPathChara = "All_Container/Character_shadow/Character_shadow_0"+i;
							lTexObj = lMastCutinObj.FindChild(lPathChara);
							if(lTexObj != null)
							{
								lSprite = lTexObj.GetComponent<UISprite>();
								if(lSprite)
								{
									lSprite.atlas = lAtlas;
									lSprite.spriteName = "stand00";
								}
							}
						}

						
						//キャラの背景色をフラグ色にする
						lTexObj = lMastCutinObj.FindChild("All_Container/BG02/BG02_basecolor");
						if(lTexObj)
						{
							lSprite = lTexObj.GetComponent<UISprite>();
							// The cutin background takes the colour of the enemy's stand sprite.
							lSprite.color = mSkillEnemy.transform.FindChild("stand").GetComponent<SpriteRenderer>().color;
						}
					}
					// The 0.5 s is spent in case 3 before the voice and the text start.
					mAttackWaitTime = 0.5f;
					mMainStepSub = 3;
				}
		}
			break;
		case 1:
		{
					mAttackWaitTime -= Time.deltaTime;
					if( mAttackWaitTime > 0.0f )
					{
						break;
					}
					// Aims at the enemy's centre offset, scaled by its x scale, then moves 0.3
					// toward the camera on z.
					Vector3 lPos = mSkillEnemy.transform.position;
					float lRateZ = mSkillEnemy.transform.localScale.x;
					lPos.x += mSkillEnemy.mCenterPos.x * lRateZ;
					lPos.z  += mSkillEnemy.mCenterPos.y * lRateZ;
					lPos.z += -0.3f;
					float lZoom = ZOOM_POS;
					
					{
						// Large enemies get a smaller zoom value. Example: scale 2.6 gives
						// ZOOM_POS / 2.6 × 1.3, which is half of ZOOM_POS. Below scale 2 the zoom
						// stays at ZOOM_POS.
						if( lRateZ >= 2.0f )
						{
							lZoom = lZoom / lRateZ * 1.3f;
						}
					}
					SystemBase<BattleCameraSystem>.Instance.MoveCameraUp( lPos ,0.5f ,lZoom );
					mMstCutin.SetActive( true );
					// Zero time lets case 3 run on the next frame.
					mAttackWaitTime = 0.0f;
					mMainStepSub = 3;
		}
			break;
		case 2:
		{
		}
			break;
		case 3:
		{
				mAttackWaitTime -= Time.deltaTime;
				if( mAttackWaitTime > 0.0f )
				{
					break;
				}
				// Plays the voice and fills in the name, the skill text and the spoken line before
				// the cutin is shown.
				SystemBase<AudioManager2>.Instance.ReqVoice( mSkillEnemy.mEmVoice03 ,LoaderSetting.instance.mUseVoiceAssetName );

					UILabel lLabelSkillName = mMstCutin.transform.FindChild("All_Container/Words/charaname").GetComponent<UILabel>();
					lLabelSkillName.text = mSkillEnemy.mChrName;
					
					UILabel lUseTimes = mMstCutin.transform.FindChild("All_Container/Memo/Memo_explanation").GetComponent<UILabel>();
					lUseTimes.text = mSkillEnemy.mSPSkillText;
					
					UILabel lAisatu = mMstCutin.transform.FindChild("All_Container/Words/serif").GetComponent<UILabel>();
					lAisatu.text = mSkillEnemy.mEmWords02;
				if( !mMstCutin.activeSelf )
				{
					mMstCutin.SetActive( true );
				}
				mMainStepSub = 4;
		}
			break;
		case 4:
		{
				Animator lMstCutinAnim = mMstCutin.GetComponent<Animator>();
				// normalizedTime reaches 1.0 when the first full play of the current state on
				// layer 0 has finished.
				if( lMstCutinAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f )
				{
					//終了設定
					mSkillEnemy.mIsUseSPSkill = false;
					mMstCutin.SetActive( false );
					SystemBase<BattleCameraSystem>.Instance.MoveReturnCameraUp( 0.5f );
					mMainStepSub = 5;
				}
		}
			break;
		case 5:
		{
				// The AI is run again so EnemyTarget is set before the skill is aimed at it as the
				// only target.
				mSkillEnemy.SetAIDelegate( mSkillEnemy.mEnemyAIType );
				mSkillEnemy.AIProc();

				List<AppCharacter> lTargetList = new List<AppCharacter>();
				lTargetList.Add( mSkillEnemy.EnemyTarget );

				Debug.Log("start enemy skill...");
				mSkillEnemy.ActionSkill( lTargetList );
				mMainStepSub = 6;
		}
			break;
		case 6:
		{
				// Waits until the skill action has finished, then restores the stage and the
				// enemy's turn.
				if( !mIsMoveSkillAction )
				{
				SystemBase<StageController>.Instance.ReqChange( StageController.eState.NORMAL );
				Debug.Log("end enemy skill...");
					
				mAttackWaitTime = 1.0f;
				mSkillEnemy.ChangeStandbyAnim();
				mSkillEnemy.TurnCharge();
				mFlgReqKoroFaceReturn = true;//コロ戻されたくない
				// Sub-step 1 of EM_ATTACK skips the turn countdown and goes on to wait for all
				// enemies to be idle.
				mMainStep = eMSTEP.EM_ATTACK;
				mMainStepSub = 1;
				}
		}
			break;
		default:
			break;
		}
	}
	
	private void MstepEnemyEntry( int type )
	{
		switch( mMainStepSub )
		{
		case 0:
		{
				Debug.Log( "EnenyEntry Start {0}" ,type );
				// 0 selects the wave telop and 1 the boss entry. Any other value leaves the
				// sub-step at 0.
				switch( type )
				{
				case 0://通常
					mMainStepSub = 1;
					break;
				case 1://ボス
					mMainStepSub = 3;
					break;
				}
		}
			break;
		case 1:
		{
				Transform lWaveObj = GameObject.Find("Telop").transform.FindChild("Wave");
				// Without the wave telop, the battle starts at once and the editor is paused.
				if( !lWaveObj )
				{
					Debug.Log("anim_wave... null");
					mFirstGameStart = true;
					mMainStepOrder = eMSTEP.SYNC;
					SystemBase<EnemyControlSystem>.Instance.setActive( true );//開始指示
					Debug.Break();
					return;
				}
				Transform lWaveNum = lWaveObj.transform.FindChild("anim_wave/wave_num_0_0");
				UILabel lWaveNumLabel = lWaveNum.gameObject.GetComponent<UILabel>();
				if( lWaveNumLabel )
				{
					// Shows the wave number as one-based over the total. Example: mWave 0 and
					// getWaveMax 2 give "1/3".
					lWaveNumLabel.text = "" + (SystemBase<EnemyControlSystem>.Instance.mWave+1) +"/"+(SystemBase<EnemyControlSystem>.Instance.getWaveMax()+1);
				}
				mMstCutin = lWaveObj.gameObject;
				mMstCutin.SetActive( true );
				mMainStepSub = 2;
		
				// The wave telop stays on screen for 1 s.
				mPlayerMoveWait = 1.0f;
		}
			break;
		case 2:
		{
				mPlayerMoveWait -= Time.deltaTime;
				if( mPlayerMoveWait <= 0.0f )
				{
					mMstCutin.SetActive( false );
					mMstCutin = null;//UI系もDestroyしてはだめ
					mMainStepOrder = eMSTEP.SYNC;
					mFirstGameStart = true;
					SystemBase<EnemyControlSystem>.Instance.setActive( true );//開始指示
				}
		}
			break;
			
		//ボス系
		case 3:
		{
			//操作UIを消しておく
			foreach( AppCharacter chr in mPlListEntry )
			{
				// Hides every player's status UI during the boss entry. Case 13 shows it again.
				chr.mStatusBaseObj.SetActive( false );
			}
		
				//危険演出
				mMstCutin = FactoryPrefab.Create( SystemBase<BattleResManager>.Instance.GetLoadResource( LoaderSetting.ui_quest_asset ,"UI_parts_warning" ) ,GameObject.Find("Telop") );
				// Puts the warning object on the UINGUI layer so the UI camera draws it.
				mMstCutin.layer = LayerMask.NameToLayer( "UINGUI" );
			SystemBase<AudioManager2>.Instance.ReqSELoop("se_boss_appear");
			SystemBase<AudioManager2>.Instance.StopBGM(2);

				// The warning runs for 3.5 s before the enemy system is activated.
				mAttackWaitTime = 3.5f;
				mMainStepSub = 4;
		}
			break;
		case 4:
		{
				mAttackWaitTime -= Time.deltaTime;
				if( mAttackWaitTime > 0.0f )
				{
					break;
				}
				SystemBase<EnemyControlSystem>.Instance.setActive( true );//開始指示
				// Jumps straight to case 7, which waits for the boss object to become active.
				mMainStepSub = 7;
		}
			break;
		case 7:
		{
				// Holds until the boss GameObject is active, then swaps the warning for the
				// appearance animation.
				if( mBossChr.gameObject.activeSelf )
				{
					Destroy( mMstCutin );
					//敵の登場演出
					mBossAppObj = FactoryPrefab.Create( SystemBase<BattleResManager>.Instance.GetLoadResource( LoaderSetting.character_asset ,"enemy_appearance" ) ,GameObject.Find("Quest/Fieldbox") );
					// The root is turned 90° on x, and its enemy child is turned back by -90° so
					// the boss stays upright.
					mBossAppObj.transform.localRotation = Quaternion.Euler(90.0f,0.0f,0.0f);
					mBossAppObj.transform.FindChild("enemy").localRotation = Quaternion.Euler(-90.0f,0.0f,0.0f);
					// Places the scene at the boss's origin, 2 units toward the inside on z, at
					// the fixed effect height.
					Vector3 lBossPos = mBossAppObj.transform.position;
					lBossPos += mBossChr.mPosOrigin;
					lBossPos.z -= 2.0f;//内側
					lBossPos.y = EFT_CREATE_HEIGHT;//アニメーションの演出にあわせる
					mBossAppObj.transform.position = lBossPos;
					mBossChr.transform.parent = mBossAppObj.transform.FindChild("enemy");
					// Builds the clip name "Base Layer.enemy_appearance_" plus a suffix, which is
					// "00" by default.
					string lAnimClp = "Base Layer.enemy_appearance_";
					string lAppearance = "00";
					Transform lAppearanceObj = mBossChr.transform.FindChild("appearance");
					if( lAppearanceObj )
					{
						//これ見てるアニメ、「アニメーション」内のVIewだった
						Transform[] lAppearanceObjs = lAppearanceObj.GetComponentsInChildren<Transform>(true);
						// GetComponentsInChildren lists the appearance transform itself first, so
						// index 1 is its first descendant. Example: a child named 03 selects
						// enemy_appearance_03.
						if( lAppearanceObjs.Length > 1 )
						{
							Debug.Log("find");
							lAppearance = lAppearanceObjs[1].name;
						}
					}
					else
					{
						Debug.Log("not found appearance obj");
					}
					lAnimClp += lAppearance;
					mBossAppObj.GetComponent<Animator>().Play( lAnimClp );
					mBossChr.transform.localPosition += mBossChr.mPosOrigin;

					mBossChr.transform.localScale = mBossChr.mScale;
					mMainStepSub = 8;
				}
		}
			break;
		case 8:
		{
				// While the animation plays, the boss is pinned to its parent's origin each frame
				// so it follows the animated enemy node.
				mBossChr.transform.localPosition = Vector3.zero;

				Animator lAnim = mBossAppObj.GetComponent<Animator>();
				if( lAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f )
				{
					// After the animation ends, the boss moves back under Enemybox at its stored
					// world position and scale.
					mBossChr.transform.parent = GameObject.Find("Enemybox").transform;
					
					mBossChr.transform.position = mBossChr.mPosOrigin;
					mBossChr.transform.localScale = mBossChr.mScale;
					
					Destroy( mBossAppObj );
					SystemBase<AudioManager2>.Instance.StopSELoop();
					
					//ボス戦BGMにCrossFade
					SystemBase<AudioManager2>.Instance.ReqBGM( "bgm_battle_02" ,true );

					mMainStepSub = 9;
				}
		}
			break;
		case 9:
		{
				//カメラ動かしまっせ！
				Vector3 lPos = BossChr.transform.position;
				// Same zoom rule as the enemy skill scene: scale 2 or more divides ZOOM_POS by the
				// scale and multiplies by 1.3.
				float lRateZ = BossChr.transform.localScale.x;
				lPos.x += BossChr.mCenterPos.x * lRateZ;
				lPos.z  += BossChr.mCenterPos.y * lRateZ;
				lPos.z += -0.3f;
				float lZoom = ZOOM_POS;
				
				{
					if( lRateZ >= 2.0f )
					{
						lZoom = lZoom / lRateZ * 1.3f;
					}
				}
				SystemBase<BattleCameraSystem>.Instance.MoveCameraUp( lPos ,0.5f ,lZoom );
				
				//演出の前に、画面が少し暗くなる
				SystemBase<StageController>.Instance.ReqChange( StageController.eState.DARK );


				// If the boss has a ready animation object, it replaces the current animation
				// object and becomes mNowAnimObj.
				Transform lAppearanceMotha = mBossChr.transform.FindChild("anim/" + mBossChr.mAnimDir +"ready");
				if( lAppearanceMotha )
				{
					mBossChr.mNowAnimObj.SetActive( false );
					lAppearanceMotha.gameObject.SetActive( true );
					mBossChr.mNowAnimObj = lAppearanceMotha.gameObject;
					Debug.Log("change");
				}

				mMainStepSub = 10;
		}
			break;
		case 10:
		{
				// Waits until the up camera has stopped moving.
				if( SystemBase<BattleCameraSystem>.Instance.SelectCamera( BattleCameraSystem.eBCamera.UP ).GetComponent<UpCamera>().IsMove )
				{
					break;
				}
				Transform lBossCutin = GameObject.Find("Telop").transform.FindChild("AppearBoss");
				if( !lBossCutin )
				{
					Debug.Log("AppearBoss... null {0}" ,type );
					// Without the AppearBoss telop, play starts directly, and mFirstGameStart is
					// not set on this path.
					mMainStepOrder = eMSTEP.GAME_PLAY;
					return;
				}
				mMstCutin = lBossCutin.gameObject;
				mMstCutin.SetActive( true );
				mMainStepSub = 11;
		}
			break;
		case 11:
		{
			SystemBase<AudioManager2>.Instance.ReqVoice( mBossChr.mEmVoice00 ,LoaderSetting.instance.mUseVoiceAssetName );
			UILabel lBossName = mMstCutin.transform.FindChild("All_Container/boss_Appearance/BG03/BG03_01/charaname").GetComponent<UILabel>();
				lBossName.text = TextColoring( mBossChr.mChrName ,false );
			
			UILabel lBossAisatu = mMstCutin.transform.FindChild("All_Container/boss_Appearance/BG03/BG03_02/serif").GetComponent<UILabel>();
			lBossAisatu.text = mBossChr.mEmWords00;
			
			// The name and line stay on screen for 1.7 s.
			mAttackWaitTime = 1.7f;
			mMainStepSub = 12;
		}
			break;
		case 12:
		{
			mAttackWaitTime -= Time.deltaTime;
			if( mAttackWaitTime > 0.0f )
			{
				break;
			}
			mMainStepSub = 13;
		}
			break;
		case 13:
		{
			//終了設定
			mMstCutin.SetActive( false );
			// The camera return takes 0.6 s, and case 14 waits for it to finish.
			SystemBase<BattleCameraSystem>.Instance.MoveReturnCameraUp( 0.6f );
			SystemBase<StageController>.Instance.ReqChange( StageController.eState.NORMAL );
			//藤原Êら味方の操作UIを出しておく
			foreach( AppCharacter chr in mPlListEntry )
			{
				chr.mStatusBaseObj.SetActive( true );
			}

			//ボスの元の位置でanimation
			Vector3 lPos = mBossChr.transform.position;
			// Puts the boss back at its standing height.
			lPos.y = mBossChr.mEnemyHeight;
			mBossChr.transform.position = lPos;
			mBossChr.ChangeStandbyAnim();
			
			mMainStepSub = 14;
		}
			break;
		case 14:
		{
				if( SystemBase<BattleCameraSystem>.Instance.SelectCamera( BattleCameraSystem.eBCamera.UP ).GetComponent<UpCamera>().IsMove )
				{
					break;
				}
				
				Debug.Log( "demo complete..." );
				mBossChr.ReturnMoveAnim();
				mFirstGameStart = true;
				// The boss entry ends in SYNC, the same as the wave entry.
				mMainStepOrder = eMSTEP.SYNC;
		}
			break;
		}
	}
	
	/// <summary>
	/// Boss-defeat scene. It raises the boss, zooms the camera, shows the defeat cutin for a fixed
	/// time, then restores the view and hands control to player attack at sub-step 28.
	/// </summary>
	private void MstepDemoWaitKillBoss()
	{
		switch( mMainStepSub )
		{
		case 0:
		{
			// Without a boss the scene is skipped and player attack resumes at sub-step 28.
			if( mBossChr == null )
			{
				Debug.Log("Boss not found");
				mMainStep = eMSTEP.PL_ATTACK;
				mMainStepSub = 28;//スキル目安箱分
			}
			else
			{
				Vector3 lPos = mBossChr.transform.position;
				// Raises the boss 2 units for the scene. Case 5 sets it back to mEnemyHeight.
				lPos.y += 2.0f;
				BossChr.transform.position = lPos;
				Debug.Log( BossChr.transform.position );
				
				foreach( AppCharacter chr in mPlListEntry )
				{
					chr.mStatusBaseObj.SetActive( false );
				}
				// Player status UI is hidden, and the camera moves after 0.6 s.
				mAttackWaitTime = 0.6f;
				mMainStepSub = 1;
				break;
			}
		}
			break;
		case 1:
		{
				mAttackWaitTime -= Time.deltaTime;
				if( mAttackWaitTime > 0.0f )
				{
					break;
				}

				//カメラ動かしまっせ！
				Vector3 lPos = BossChr.transform.position;
				// Same zoom rule as the entry scene.
				float lRateZ = BossChr.transform.localScale.x;
				lPos.x += BossChr.mCenterPos.x * lRateZ;
				lPos.z  += BossChr.mCenterPos.y * lRateZ;
				lPos.z += -0.3f;
				float lZoom = ZOOM_POS;
				
				{
					if( lRateZ >= 2.0f )
					{
						lZoom = lZoom / lRateZ * 1.3f;
					}
				}
				SystemBase<BattleCameraSystem>.Instance.MoveCameraUp( lPos ,0.5f ,lZoom );
				
				//演出の前に、画面が少し暗くなる
				SystemBase<StageController>.Instance.ReqChange( StageController.eState.DARK );
				mMainStepSub = 2;
		}
			break;
		case 2:
		{
				if( SystemBase<BattleCameraSystem>.Instance.SelectCamera( BattleCameraSystem.eBCamera.UP ).GetComponent<UpCamera>().IsMove )
				{
					break;
				}
				mMainStepSub = 3;
		}
			break;
		case 3:
		{
				SystemBase<AudioManager2>.Instance.ReqVoice( mBossChr.mEmVoice02 ,LoaderSetting.instance.mUseVoiceAssetName );
				Transform lBossCutin = GameObject.Find("Telop").transform.FindChild("KillBoss");
				// If the telop is missing, the sub-step stays at 3 and this case runs again next
				// frame.
				if( !lBossCutin )
				{
					Debug.Log("KillBoss not found");
					return;
				}
				
				// The name and line labels are optional. A missing label is skipped, and the cutin
				// still shows.
				Transform lBossName = lBossCutin.FindChild("All_Container/boss_Appearance/BG03/BG03_01/charaname");
				if( lBossName )
				{
					lBossName.GetComponent<UILabel>().text = TextColoring( mBossChr.mChrName ,false );
				}
				
				lBossName = lBossCutin.FindChild("All_Container/boss_Appearance/BG03/BG03_02/serif");
				if( lBossName )
				{
					lBossName.GetComponent<UILabel>().text = mBossChr.mEmWords01;
				}
				mMstCutin = lBossCutin.gameObject;
				mMstCutin.SetActive( true );
				// The cutin stays on screen for 1.85 s.
				mAttackWaitTime = 1.85f;
				mMainStepSub = 4;
		}
			break;
		case 4:
		{
				mAttackWaitTime -= Time.deltaTime;
				if( mAttackWaitTime > 0.0f )
				{
					break;
				}
				mMainStepSub = 5;
		}
			break;
		case 5:
		{
				//終了設定
				mMstCutin.SetActive( false );
				SystemBase<BattleCameraSystem>.Instance.MoveReturnCameraUp( 0.6f );
				SystemBase<StageController>.Instance.ReqChange( StageController.eState.NORMAL );

				//藤原Êら味方の操作UIを出しておく
				foreach( AppCharacter chr in mPlListEntry )
				{
					chr.mStatusBaseObj.SetActive( true );
				}
				Vector3 lPos = mBossChr.transform.position;
				// Returns the boss to its standing height after the raise in case 0.
				lPos.y = mBossChr.mEnemyHeight;
				BossChr.transform.position = lPos;
				
				mMainStepSub = 6;
		}
			break;
		case 6:
		{
			    // Waits for the camera return before the players continue.
			    if( SystemBase<BattleCameraSystem>.Instance.SelectCamera( BattleCameraSystem.eBCamera.UP ).GetComponent<UpCamera>().IsMove )
				{
					break;
				}
				Debug.Log( "demo complete..." );
				mMainStep = eMSTEP.PL_ATTACK;
				mMainStepSub = 28;//スキル目安箱分
		}
			break;
		}
	}
}
