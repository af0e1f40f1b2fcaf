/*
 * Runs the battle header. Each frame it shows the first boss's HP gauge with a delayed back gauge
 * trailing it, the player's turn count, a score gauge built from damage dealt and taken, and any
 * requested teacher face animation. SetUp looks up each widget once by child path. The update
 * methods then read battle state from BattleSystem, and for the score and the face they write
 * results or cleared request flags back to it. SearchTarget runs every frame, so the gauge follows
 * whichever boss comes first in the enemy list.
 */
using UnityEngine;

public class HeaderMenuControl : UIControllBase {

	/// <summary>
	/// This is the lowest fill the score gauge may show, so the remaining 0.73 of the bar is what
	/// the score uses up.
	/// </summary>
	private static readonly float SCOREGAUGE_FILL = 0.27f;			//裏面ゲージ表示割合
	
	/* メンバ */
	private Transform mEnemyGaugeBase;
	private UISprite mHpGaugeFore;
	private UISprite mHpGaugeBack;
	
	private UISprite mProperty;
	
	private AppCharacter mTarget;
	private MiniStatusControll mTargetStatus;
	
	private Transform mMask;		//ゲージの背景
	
	private Transform mHeaderBase;		//ヘッダー
	private UILabel mTurnNum;
	
	private Transform mTeacherFaceBase;	//先生の顔
	private Animator mFaceAnim;
	
	private UISprite mScoreGauge;		//スコアゲージ
	
	/// <summary>
	/// The elapsed catch-up time of the back gauge is static and so shared by all instances. It
	/// starts at 1.0, above GAUGE_MOVE_TIME, so a drop seen before the else branch has ever run
	/// makes Lerp, which clamps its factor to 1, jump straight to the HP.
	/// </summary>
	public static float mGaugeMoveTime = 1.0f;	
	/// <summary>
	/// This pause counts down before the back gauge starts following a drop, and it is reset to
	/// WAIT_TIME whenever the back gauge is not above the HP.
	/// </summary>
	private float mWaitTime;
	private readonly float GAUGE_MOVE_TIME = 0.9f;
	private readonly float WAIT_TIME = 0.5f;

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	protected override void awakeControll()
	{
		SetUp();
	}
	
	//---------------------------------------------------
	// スタート
	//---------------------------------------------------
	protected override void startControll()
	{
	}
	
	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	protected override void updateControll()
	{
		UpdateGauge();
		
		UpdateTurn();
		
		UpdateRankGauge();
		
		UpdateFace();
	}
	
	//---------------------------------------------------
	// 破棄
	//---------------------------------------------------
	protected override void destroyControll()
	{
	}
	
	//---------------------------------------------------
	// セットアップ
	//---------------------------------------------------
	private void SetUp()
	{
		// These child paths must match the prefab; each missing node is logged by name.
		mEnemyGaugeBase = gameObject.transform.Find("enemy_gauge");
		if( !mEnemyGaugeBase )
		{
			Debug.Log("enemy gauge not found");	
		}
		
		mHpGaugeFore =  mEnemyGaugeBase.FindChild("addition_gauge/addition").GetComponent<UISprite>();
		if(mHpGaugeFore == null)
		{
			Debug.LogError("Foreground not found");
		}
		else
		{
			mHpGaugeFore.fillAmount = 1.0f;
		}

		mHpGaugeBack =  mEnemyGaugeBase.FindChild("addition_gauge/addition_02").GetComponent<UISprite>();
		if(mHpGaugeBack == null)
		{
			Debug.LogError("Background not found");
		}
		else
		{
			mHpGaugeBack.fillAmount = 1.0f;
		}
		
		mProperty = mEnemyGaugeBase.FindChild("enemy_gage_base/property").GetComponent<UISprite>();
		if(!mProperty)
		{
			Debug.Log("property not found");	
		}

		mHeaderBase = gameObject.transform.Find("header_base");
		if(!mHeaderBase)
		{
			Debug.Log("header base not found");	
		}

		mTurnNum = mHeaderBase.FindChild("turn").GetComponent<UILabel>();
		if(!mTurnNum)
		{
			Debug.Log("turn num not found");	
		}
		
		mTeacherFaceBase = mHeaderBase.FindChild("teacher_face");
		if(!mTeacherFaceBase)
		{
			Debug.Log("teacher face not found");	
		}
		
		mFaceAnim = mTeacherFaceBase.GetComponent<Animator>();
		if(!mFaceAnim)
		{
			Debug.Log("face animator not found");	
		}
		
		mScoreGauge = mHeaderBase.FindChild("score_gauge/addition").GetComponent<UISprite>();
		if(!mScoreGauge)
		{
			Debug.Log("score gauge not found");	
		}
		else
		{
			mScoreGauge.fillAmount = 1.0f;
		}
		
		mWaitTime = WAIT_TIME;
	}
	
	//---------------------------------------------------
	// ゲージの更新
	//---------------------------------------------------
	private void UpdateGauge()
	{
		if(mEnemyGaugeBase == null)
		{
			return;	
		}
		
		//ターゲットキャラを対象キャラクターとして決める
		SearchTarget();
		if(mTarget == null || mTargetStatus == null)
		{
			mEnemyGaugeBase.gameObject.SetActive(false);
			return;
		}
		else
		{
			mEnemyGaugeBase.gameObject.SetActive(true);
		}
		
		
		AppCharacter chr = mTargetStatus.TargetChr;
		
		float hp_rate = (float)chr.Status.HitPoint / (float)chr.Status.HitPointMax;
		if( chr.Status.HitPoint <= 0 )
		{
			hp_rate = 0.0f;	
		}
		else
		{
			hp_rate = BattleSystem.RoundDown(hp_rate);
			if(hp_rate > 1.0f)
			{
				hp_rate = 1.0f;
			}
			if(hp_rate < 0.0f )
			{
				hp_rate = 0.0f;	
			}
		}
		
		mHpGaugeFore.fillAmount = hp_rate;
		
		//後ろゲージがHPゲージより小さければLerp
		float back_hp = mHpGaugeBack.fillAmount;
		back_hp = BattleSystem.RoundDown(back_hp);
		
		// While HP stays below the back gauge, the back gauge holds for WAIT_TIME. It then moves
		// each frame from its current fill toward the HP by the factor mGaugeMoveTime /
		// GAUGE_MOVE_TIME, which eases it and lands it on the HP once 0.9 s have passed. For
		// example, a drop from 1.0 to 0.6 leaves a 0.4 stretch showing for 0.5 s before it
		// shrinks.
		if(hp_rate < back_hp)
		{
			mWaitTime -= Time.deltaTime;
			if(mWaitTime > 0.0f)
			{
				return;
			}
			
			Debug.Log("update...");
			mHpGaugeBack.fillAmount = Mathf.Lerp(back_hp, hp_rate, mGaugeMoveTime / GAUGE_MOVE_TIME);
			mGaugeMoveTime += Time.deltaTime;
			if(mGaugeMoveTime >= GAUGE_MOVE_TIME)
			{
				mGaugeMoveTime = GAUGE_MOVE_TIME;
			}
		}
		else
		{
			// When HP is at or above the back gauge, through healing or a finished catch-up, the
			// back gauge snaps to it and both timers reset for the next drop.
			mHpGaugeBack.fillAmount = hp_rate;
			mGaugeMoveTime = 0.0f;
			mWaitTime = WAIT_TIME;
		}

		
		//属性カラー変化
		if(mHpGaugeFore)
		{
			switch(chr.mElement)
			{
				case ChrDefine.eElement.SPIRIT:
					mHpGaugeFore.color = ChrDefine.COLOR_SPIRIT;
					break;
				case ChrDefine.eElement.SKILL:
					mHpGaugeFore.color = ChrDefine.COLOR_SKILL;
					break;
				case ChrDefine.eElement.BODY:
					mHpGaugeFore.color = ChrDefine.COLOR_BODY;
					break;
			}
		}
		
		if(mHpGaugeBack)
		{
			// The back gauge takes the element colour at alpha 200, and an element outside the
			// three cases keeps its current colour.
			Color32 bg = mHpGaugeBack.color;
			switch(chr.mElement)
			{
				case ChrDefine.eElement.SPIRIT:
					bg.r = ChrDefine.COLOR_SPIRIT.r; bg.g = ChrDefine.COLOR_SPIRIT.g; bg.b = ChrDefine.COLOR_SPIRIT.b;  bg.a = 200;
					break;
				case ChrDefine.eElement.SKILL:
					bg.r = ChrDefine.COLOR_SKILL.r; bg.g = ChrDefine.COLOR_SKILL.g; bg.b = ChrDefine.COLOR_SKILL.b; bg.a = 200; 
					break;
				case ChrDefine.eElement.BODY:
					bg.r = ChrDefine.COLOR_BODY.r; bg.g = ChrDefine.COLOR_BODY.g; bg.b = ChrDefine.COLOR_BODY.b; bg.a = 200;
					break;
			}
			mHpGaugeBack.color = bg;		
		}

		if(mProperty)
		{
			switch(chr.mElement)
			{
				case ChrDefine.eElement.SPIRIT:
					mProperty.spriteName = "Properties_sin";
					break;
				case ChrDefine.eElement.SKILL:
					mProperty.spriteName = "Properties_gi"; 
					break;
				case ChrDefine.eElement.BODY:
					mProperty.spriteName = "Properties_tai";
					break;
			}	
		}
	}
	
	//対象キャラ
	private void SearchTarget()
	{
		// Reset each frame; with no live boss the gauge hides. mTargetStatus is cleared too,
		// so a boss without a gauge also hides it.
		mTarget = null;
		mTargetStatus = null;
		//ボスがいる場合はその相手をターゲットにする
		foreach(AppCharacter chr in SystemBase<BattleSystem>.Instance.EmEntryList)
		{
			// Unity's bool test skips null and destroyed characters, and the first boss in list
			// order is the one chosen.
			if(!chr)
			{
				continue;	
			}	
			if(chr.IsBoss)
			{
				mTarget = chr;
				break;
			}
		}
		
		if(!mTarget)
		{
			return;
		}
		
		GameObject g = mTarget.GetGauge();
		if(g == null)
		{
			return;
		}
		
		mTargetStatus = g.GetComponent<MiniStatusControll>();	
	}
	
	private void UpdateTurn()
	{
		if(!mTurnNum)
		{
			return;	
		}
		mTurnNum.text = SystemBase<BattleSystem>.Instance.PlTurnNum.ToString();
	}
	
	private void UpdateRankGauge()
	{
		//スコア表記変更
		float totalGivenDmg = SystemBase<BattleSystem>.Instance.TotalGivenDmg;
		float totalRecevDmg = SystemBase<BattleSystem>.Instance.TotalRecevDmg;
		float attackResult = SystemBase<BattleSystem>.Instance.AttackResult;
		// Both results are rebuilt from the running damage totals every frame, truncated to whole
		// numbers, and written back to BattleSystem at the end.
		attackResult = (int)(totalGivenDmg * SystemBase<BattleSystem>.Instance.GIVENDMG_RATE);
		float defenceResult = SystemBase<BattleSystem>.Instance.DefenceResult;
		defenceResult = (int)(totalRecevDmg * SystemBase<BattleSystem>.Instance.RECEVDMG_RATE);
		
		//現在のスコア
		float score = attackResult - defenceResult;
		if(score < 0.0f)
		{
			score = 0.0f;
		}
		if(score > SystemBase<BattleSystem>.Instance.mScoreRank[ 4 ])
		{
			score = SystemBase<BattleSystem>.Instance.mScoreRank[ 4 ];	
		}

		// The score, clamped to 0..mScoreRank[4], shrinks the gauge from full down to
		// SCOREGAUGE_FILL. For example, a score of half the cap gives set_rate 0.5 × 0.73 = 0.365
		// and a fill of 0.635, and the cap itself gives 0.27.
		float set_rate = ((score / SystemBase<BattleSystem>.Instance.mScoreRank[4] ) * ( 1.0f - SCOREGAUGE_FILL));
		
		float amount = 1.0f - set_rate;
		amount = BattleSystem.RoundDown(amount);
		if(amount <= SCOREGAUGE_FILL)
		{
			amount	= SCOREGAUGE_FILL;
		}
		mScoreGauge.fillAmount = amount;
		
		SystemBase<BattleSystem>.Instance.AttackResult  = (int)attackResult;
		SystemBase<BattleSystem>.Instance.DefenceResult = (int)defenceResult;
	}
	
	private void UpdateFace()
	{
		// A face-return request takes priority: it sets out, clears its own flag and leaves any
		// pending face animation for the next frame.
		if(SystemBase<BattleSystem>.Instance.FlgReqKoroFaceReturn)
		{
			mFaceAnim.SetBool("out",true);
			SystemBase<BattleSystem>.Instance.FlgReqKoroFaceReturn = false;
			return;
		}
		if(!SystemBase<BattleSystem>.Instance.FlgReqKoroFaceAnim)
		{
			return;
		}
		
		// A face animation request is used once and then cleared. The KUWA and ASE patterns play
		// their _in states and set out to false first, and a later return request sets it true
		// again.
		string pattern = string.Empty;
		switch(SystemBase<BattleSystem>.Instance.ReqFace)
		{
			case BattleSystem.eFacePattern.NAME:
				pattern = "UI_teacher_face_02";
				break;
			case BattleSystem.eFacePattern.MARU:
				pattern = "UI_teacher_face_03";
				break;
			case BattleSystem.eFacePattern.DERE:
				pattern = "UI_teacher_face_04";
				break;
			case BattleSystem.eFacePattern.KUWA:
				pattern = "UI_teacher_face_05_in";
				mFaceAnim.SetBool("out",false);
				break;
			case BattleSystem.eFacePattern.ASE:
				pattern = "UI_teacher_face_06_in";
				mFaceAnim.SetBool("out",false);
				break;
		}
		mFaceAnim.Play(pattern);
		SystemBase<BattleSystem>.Instance.FlgReqKoroFaceAnim = false;
	}
}
