/*
 * Holds one battle character's stats, skill and movement settings, and runs the enemy side of a
 * turn. Each enemy turn follows the same path. CheckChangeAI first restores the Origin parameter
 * set and may swap in the Sub set. The routine bound to AIProc writes a target into mEnemyTarget,
 * drawn from the BattleSystem player entry list. AttackUpdate runs AttackProc once the turn
 * countdown reaches zero. TurnCharge then reloads the countdown, resets scale and height, and
 * clears the target. Bit 10 of mPrgF gates that reload, and the BattleSystem singleton carries
 * shared state such as SkillEnemy and OrderMainStep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public partial class AppCharacter : MonoBehaviour {

	private bool mIsTargetUpdate = false;
	private Queue<BattleSystem.TargetInfo> mReqTargetInfo = new Queue<BattleSystem.TargetInfo>();
	private BattleSystem.TargetInfo mCurrentTargetInfo = new BattleSystem.TargetInfo();

	//=============================================================================
	// キャラプロパティ
	//=============================================================================
	public ChrDefine.eSex mSex = ChrDefine.eSex.NONE;
	public int mLevel = 0;
	public int mRare = 1;
	public string mChrName = string.Empty;
	public float mAttack = 250.0f;
	private float mAttackOrigin = 250f;
	/// <summary>
	/// Read-only view of mAttackOrigin; no setter, so only code inside the class can change the
	/// base value.
	/// </summary>
	public float AttackOrigin { get { return mAttackOrigin; } }
	public float mAttackBefore = 250.0f;
	public float mAttackMidElement = 250.0f;
	public float mDefence = 0.0f;
	public float mKillPower = 1500.0f;
	public ChrDefine.eElement mElement = ChrDefine.eElement.NONE;
	public ChrDefine.eAttackType mAttackType = ChrDefine.eAttackType.NONE;
	public float mTakeoverAtk;
	private float mComboRate = 0.5f;
	public ChrDefine.eWeight mWeight = ChrDefine.eWeight.NONE;
	public ChrDefine.eEnemyType mEnemyType = ChrDefine.eEnemyType.NONE;
	public float mSkillRate = 0.0f;
	public float mHPRate = 0.0f;
	public ChrDefine.eCondition mCondition = ChrDefine.eCondition.NONE;
	public string ChrType { get; set; }
	public string ChrAsset { get; set; }
	public int Chrkind { get; set; }
	public GameObject mPowerLabel = null;
	public Vector3 mPowLabelOriginPos;
	public GameObject mStatusBaseObj = null;
	public GameObject mBlankMedal = null;
	public float mAttackMidLabelScale = 1f;

	public bool mFlgCritical = false;
	public bool mFlgCriticalForce = false;
	public float mCriticalProbability = 5.0f;
	public float mCriticalRate = 1.25f;
	public bool IsBoss {
		get
		{
			// A character counts as a boss only through mEnemyType, so TurnCharge and AttackUpdate
			// take the special-skill path only for BOSS.
			return mEnemyType == ChrDefine.eEnemyType.BOSS;
		}
	}

	//キャラクターカード用
	public ChrDefine.eCardType mCardType = ChrDefine.eCardType.NONE;
	public string mChrWords00 = "セリフ00";
	public string mChrWords01 = "セリフ00";
	public string mChrWords02 = "セリフ00";
	public string mChrVoice00 = "セリフ00";

	//SP技
	public string mSPSkillName = string.Empty;
	public string mSPSkillText = string.Empty;
	public ChrDefine.eSPSkill mSPSkill = ChrDefine.eSPSkill.NONE;
	private int mSPSkillKeepTurn = 0;
	/// <summary>
	/// Plain pass-through to mSPSkillKeepTurn with no range check; callers can store zero or
	/// negative turn counts.
	/// </summary>
	public int SPSkillKeepTurn {
		get
		{
			return mSPSkillKeepTurn;
		}
		set
		{
			mSPSkillKeepTurn = value;
		}
	}
	public float mSPSkillValue01 = 0.0f;
	public float mSPSkillValue02 = 0.0f;
	public float mSPSkillValue03 = 0.0f;
	public float mSPSkillValue04 = 0.0f;
	public bool mIsUseSPSkill = false;
	public int mSkillLevel = 0;

	//パッシブ技
	public string mPassiveSkillName = string.Empty;
	public string mPassiveSkillText = string.Empty;
	public ChrDefine.ePassiveSkill mPassiveSkill = ChrDefine.ePassiveSkill.NONE;
	public float mPassiveSkillValue01 = 0.0f;
	public float mPassiveSkillValue02 = 0.0f;
	public float mPassiveSkillValue03 = 0.0f;
	public float mPassiveSkillValue04 = 0.0f;

	//アシストキャラSP技
	public string mACSkillName = string.Empty;
	public string mACSkillText = string.Empty;
	public ChrDefine.eSPSkill mACSkill = ChrDefine.eSPSkill.NONE;
	public int mACSkillKeepTurn = 0;
	public int mACSkillValue01 = 0;
	public float mACSkillValue02 = 0.0f;
	public float mACSkillValue03 = 0.0f;
	public float mACSkillValue04 = 0.0f;
	public bool mIsUseACSkill = false;

	private static readonly float MOVE_DEC = 0.75f;
	private static readonly float MOVE_TARGET_TIME = 0.08f;
	private static readonly float MOVE_AFTERGLOW_TIME = 0.28f;
	private static readonly float MOVE_AFTERGLOW_TIME2 = 0.20f;
	private static readonly float MOVE_ALPHA_TIME = 0.1f;
	private static readonly float MOVE_ALPHA_TIME2 = 0.2f;

	public	Vector3			mPosOld = Vector3.zero;
	private Vector3			mDir = Vector3.zero;		//方向
	private Vector3			mMove = Vector3.zero;		//移動量
	private	float			mSpeed;						//移動速度
	public	float			mAccel = -60f;				//	移動スピード減衰率
	public	float			mAccelSecond = -100.0f;
	public	float			mSpeedMax	= 20.0f;		//	移動スピード最大値
	public	float			mSpeedMaxCoefficient = 1.5f;
	public	float			mReflectionCofficient = 1.0f;
	public	float			mSpeedOrigin = 20.0f;
	public	float			mAccelOrigin = -60f;
	public	bool			mVisbleHit;					//	描画、非描画
	
	//=============================================================================
	// 中心からの移動距離用
	//=============================================================================
	public Vector2			mCenterPos = new Vector2(0, 1f);
	public float			mCenterRadius = 1;

	public ChrDefine.eTreasure	mTreasureKind = ChrDefine.eTreasure.NONE;
	public int					mTreasureMoney = 0;
	public GameObject			Treasure { get { return mTreasure; } }
	
	public int mEntryIdx;
	public int mEntryType;
	public float mEntryParamF0;
	public float mEntryParamF1;
	public int mEntryParamI0;
	public int mEntryParamI1;

	//=============================================================================
	// アニメーション用
	//=============================================================================
	public	AnimBase	mCurrentAnim	= null;				//	現在のアニメーション情報
	public	int			mAnmNoTakeon	= -1;				//	アニメーション番号
	public	float		mAnimSpeed		= 1.0f;				//	アニメーションの再生速度
	public	float		mMotSpeed		= 1.0f;				//	モーションの再生速度
	public	GameObject	mNowAnimObj;
	public	string		mAnimDir		= "r_";				//	アニメーションディレクトリ

	//=============================================================================
	//	mChrF
	//	キャラクター全体のステータス
	//	mAnmF
	//	アニメーションのタイミングを取るためのフラグ ( ゲームと非同期 )
	//=============================================================================
	public	uint		mChrF			= 0;				//	キャラ関係
	public	uint		mAnmF			= 0;				//	アニメーション関係
	/// <summary>
	/// Bit 10 of this word marks an enemy whose turn counter is ready to be reloaded; TurnCharge
	/// and AttackUpdateNone clear it so the reload happens once per cycle.
	/// </summary>
	public	uint		mPrgF			= 0;				//	進行関係
	public	uint		mNotF			= 0;				//	通知系
	public	uint		mNo2F			= 0;				//	通知系
	public	uint		mDmgF			= 0;
	public	uint		mEtcF			= 0;
	public	uint		mEt2F			= 0;
	public	uint		mUsrF			= 0;
	public	uint		mAnmFOld		= 0;				//	前回フレームとの比較用
	public	uint		mPrgFOld		= 0;				//	前回フレームとの比較用

	public	bool		mDebugNoDamage	= false;
	public	bool		mDebugDeath		= false;

	//=============================================================================
	//	カメラ情報
	//=============================================================================
	public	float		mCameraRange	= 8.0f;

	protected StatusController mStatus;

	private GameObject			mTreasure;

	public StatusController Status
	{ 
		get { return mStatus; }
		set { mStatus = value; }
	}

	private ChrDefine.eTextEft	mReqTextEft = ChrDefine.eTextEft.NONE;
	
	private GameObject			mMiniStatusPrefab;
	private AppCharacter.eChrMarker mCurrentChrMarker;

	public GameObject MiniStatusPrefab { get { return mMiniStatusPrefab; } set { mMiniStatusPrefab = value; } }

	public AppParticleController	mMarker;
	public GameObject mTouchEft;
	public GameObject mTeamSkillWinEft;
	public bool IsSelectNavi { get; set; }


   	/// <summary>
   	/// Starts with capacity for six entries; the list grows past that if more are added.
   	/// </summary>
   	private List<AppCharacter>	mAttackChrList = new List<AppCharacter>( 6 );
   	public List<AppCharacter>	AttackChrList { get { return mAttackChrList; } }

	public	int				mEnemyTriggerType;			//	戦闘開始時の行動
	/// <summary>
	/// Written by the Targeting_ routines through AIProc, set to null by Escapes and cleared again
	/// by TurnCharge, so a new target must be chosen each cycle.
	/// </summary>
	private	AppCharacter	mEnemyTarget = null;		//	標的キャラクター
	public	AppCharacter	EnemyTarget{ get { return mEnemyTarget; } set { mEnemyTarget = value; } }

	private	AppCharacter	mPrevEnemyTarget = null;
	public	AppCharacter	PrevEnemyTarget{ get { return mPrevEnemyTarget; } set { mPrevEnemyTarget = value; } }

	private	int				mEnemyTimer = 0;			//	管理タイマー
	public	int				EnemyTimer{ get { return mEnemyTimer; } set { mEnemyTimer = value; } }

	private int				mEnemyMoveLoopCount = 0;	//	Move移動ループ回数
	public int				EnemyMoveLoopCount{ get { return mEnemyMoveLoopCount; } set { mEnemyMoveLoopCount = value; } }

	private	bool			mFlgNotSlow = false;
	public	bool			FlgNotSlow{ get { return mFlgNotSlow; } set { mFlgNotSlow = value; } }


	public ChrDefine.eEnemyCategory mEmCtg = ChrDefine.eEnemyCategory.NONE;
	public	string			mEmWords00		= "敵セリフ00";
	public	string			mEmWords01		= "敵セリフ00";
	public	string			mEmWords02		= "敵セリフ00";
	public	string			mEmWords03		= "敵セリフ00";
	public	string			mEmWords04		= "敵セリフ00";
	public	string			mEmWords05		= "敵セリフ00";

	public	string			mEmVoice00		= string.Empty;
	public	string			mEmVoice01		= string.Empty;
	public	string			mEmVoice02		= string.Empty;
	public	string			mEmVoice03		= string.Empty;
	public	string			mEmVoice04		= string.Empty;
	public	string			mEmVoice05		= string.Empty;

	public	int				mComboNum		= 0;		// 生成後に一回だけ処理
	public	int				mAtkTurnMax		= 0;		// 行動可能になるまでのターン数。
	/// <summary>
	/// Counts down to the next action; TurnCharge reloads it from mAtkTurnMax once it reaches zero
	/// or below.
	/// </summary>
	public	int				mAtkTurn		= 0;		//	現在行動までのターン
	public	Vector3			mScale			= Vector3.one;
	public	Vector3			mPosOrigin		= Vector3.zero;
	public	float			mEnemyHeight	= 1.1f;		//	敵を配置する高さ

	public	bool			mFlgEnemyAtk	= false;	//	攻撃中か。
	public	int				mTotalDmg		= 0;
	public List<AppCharacter.CharaStatus>	mBufStatusList = new List<AppCharacter.CharaStatus>();
	public	bool			mFlgDmgUpdate	= false;
	
	public	bool			mFlgEnemyEro	= false;
	public	GameObject		mDmgLabelObj	= null;		//	ダメージテキスト
	public	UIFont			mFontNormalDmg	= null;
	public	UIFont			mFontTopDmg		= null;
	
	public ChrDefine.eItemType mItemType = ChrDefine.eItemType.NONE;	//	アイテム属性
	public bool			mFlgDeleteItem = false;		//	攻撃後にアイテムを削除するか。

	public int			mItemTurn = 1;				//	次行動までの時間

	//=============================================================================
	/// <summary>
	///	行動AI関連
	/// </summary>
	//=============================================================================
	public AIProcDelegate AIProc;
	/// <summary>
	/// Overwritten from the Origin or Sub value whenever CheckChangeAI runs; ChangeAIEro forces it
	/// to 10, which SetAIDelegate maps to Targeting_Book.
	/// </summary>
	public	int			mEnemyAIType;					//	行動パターン
	public	int			mEnemyAIType_Origin;			//	原因は不明だが行動パターンが切り替わってしまうため保持用
	public	int			mEnemyAITypeSub;
	public	int			mAIParam00;
	public	int			mAIParam01			= 1;		//	行動パターン
	/// <summary>
	/// Selects the switch condition by its eAIType value; zero or below keeps the enemy on its
	/// Origin behaviour.
	/// </summary>
	public	bool		mFlgChangeAI		= false;	//	行動パターン切替チェックフラグ
	/// <summary>
	/// Compared against mAIParam01 by ChangeAI_TurnElapsed.
	/// </summary>
	public	int			mElapsedTurn		= 0;		//	経過ターン

	//=============================================================================
	//	攻撃関連
	//=============================================================================
	AttackProcDelegate AttackProc = null;								//	攻撃パターン
	/// <summary>
	/// ChangeAIMain and ChangeAISub overwrite this from the Origin or Sub copy, and ChangeAIEro
	/// forces it to 0 before calling SetAttackDelegate.
	/// </summary>
	public	int			mEnemyAttackType;								//	攻撃パターン
	public	float		mEnemyAttackConf			= 1f;				//	攻撃成功率
	public	int			mEnemyAttackParamI0;
	public	int			mEnemyAttackParamI1;
	public	float		mEnemyAttackParamF0			= 1f;				//	攻撃補正値
	public	float		mEnemyAttackParamF1			= 1f;				//	攻撃補正値
	public	ChrDefine.eCondition mBadConditionAtkType;					//	状態異常攻撃属性

	/// <summary>
	/// Baseline attack settings. ChangeAIMain copies this block into the live fields above at the
	/// start of every CheckChangeAI, so changes made directly to the live fields last only until
	/// the next check.
	/// </summary>
	public	int			mEnemyAttackType_Origin;
	public	float		mEnemyAttackConf_Origin		= 1f;
	public	int			mEnemyAttackParamI0_Origin;
	public	int			mEnemyAttackParamI1_Origin;
	public	float		mEnemyAttackParamF0_Origin	= 1f;
	public	float		mEnemyAttackParamF1_Origin	= 1f;
	public	ChrDefine.eCondition mBadConditionAtkType_Origin;

	/// <summary>
	/// Alternate attack settings, copied into the live fields by ChangeAISub when the condition
	/// chosen by mAIParam00 holds.
	/// </summary>
	public	int			mEnemyAttackTypeSub;
	public	float		mEnemyAttackConfSub			= 1f;
	public	int			mEnemyAttackParamSubI0;
	public	int			mEnemyAttackParamSubI1;
	public	float		mEnemyAttackParamSubF0		= 1f;
	public	float		mEnemyAttackParamSubF1		= 1f;
	public	ChrDefine.eCondition mBadConditionAtkTypeSub;

	private float mReScaleTime = 0.15f;
	private float mReScaleDelay = 0.35f;

	//=============================================================================
	//	状態異常
	//=============================================================================
	private ConditionProcDelegate ConditionProc = null;
	
	private int		mCureTurn			= 0;				//	状態回復までに残り状態異常解除値
	private float	mPoisonDmgRate		= 5.0f;

	private string mUseEftName = string.Empty;
	public AppCharacter mUIEftOwner = null;					//	エフェクトの所持者
	public GameObject mKuruKuru;							//	状態異常エフェクトのPrefabの足場

	//=============================================================================
	// 敵の移動処理デリゲート
	//=============================================================================
	public MoveProcDelegate MoveProc = null;		//	敵の移動処理type

	public	int   mEnemyMoveType;					//	移動パターン
	public	float mEnemyMoveSpdConf			= 1.0f;	//	移動速度補正値
	public	int   mEnemyMoveParamI0;
	public	int   mEnemyMoveParamI1;
	public	float mEnemyMoveParamF0			= 1.0f;	//	移動補正値
	public	float mEnemyMoveParamF1			= 1.0f;	//	移動補正値
	/// <summary>
	/// Baseline move settings, restored into the live move fields by ChangeAIMain before
	/// SetMoveDelegate rebuilds MoveProc.
	/// </summary>
	public	int   mEnemyMoveType_Origin;
	public	float mEnemyMoveSpdConf_Origin	= 1.0f;
	public	int   mEnemyMoveParamI0_Origin;
	public	int   mEnemyMoveParamI1_Origin;
	public	float mEnemyMoveParamF0_Origin	= 1.0f;
	public	float mEnemyMoveParamF1_Origin	= 1.0f;
	/// <summary>
	/// Alternate move settings, applied by ChangeAISub together with the Sub attack settings.
	/// </summary>
	public	int   mEnemyMoveTypeSub;
	public	float mEnemyMoveSpdConfSub		= 1.0f;
	public	int   mEnemyMoveParamSubI0;
	public	int   mEnemyMoveParamSubI1;
	public	float mEnemyMoveParamSubF0		= 1.0f;
	public	float mEnemyMoveParamSubF1		= 1.0f;


	private float mDeg = 0.0f;
	private float mDeg2 = 0.0f;
	private Vector3 mPrevPos = Vector3.zero;
	private Vector3[] mSquareList = new Vector3[4];
	
	private bool mFlgSquare = false;
	private int mVecIdx = 0;

	private readonly float PUDDLEDECELERATION = 0.5f;		//	水溜りに入った際の減速値
	private float mPuddleDeceleration = 1.0f;

	private float mElapsedTime = 0f;
	private int cnt = 0;
	private float SKILL_WAIT_TIME = 0.5f;
	private float DELAY_TIME_GUN_EFT = 0.05f;
	private float GUN_HIT_LENGTH = 2f;
	private float BOMB_HIT_LENGTH = 4.5f;

	public bool mFlgCreateStand = false;
	private bool mFlgMoveStand = false;
	private bool mFlgMoveAttack = false;

	private float mRate = 60.0f;
	private static readonly Color32 STAND_COLOR_SPIRIT = new Color32(0xff, 0xaa, 0x00, 130);
	private static readonly Color32 STAND_COLOR_SKILL = new Color32(0x41, 0xe6, 0xff, 130);
	private static readonly Color32 STAND_COLOR_BODY = new Color32(0x50, 0xff, 0x5f, 130);

	private bool mFlgFreezePosition = false;
	private Vector3 mOldStandPos;

	public GameObject mStandObj = null;
	public Transform[] mStandList = new Transform[ 5 ];

	private delegate void TriggerProcDelegate();
	private	TriggerProcDelegate[] TriggerProc= new TriggerProcDelegate[]
	{
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
	};

	private	float	timer = 0.0f;
	public	int		counter;

	#region Enemy control

	/// <summary>
	/// Picks a uniformly random entry from the player entry list. With an empty list it returns and
	/// leaves mEnemyTarget as it was; several other routines fall back to this one.
	/// </summary>
	private void Targeting_Random()
	{
		List<AppCharacter> list = BattleSystem.Instance.PlListEntry;
		if (list.Count <= 0)
		{
			return;
		}
		int index = BattleSystem.GetRandRange(0, list.Count);
		mEnemyTarget = list[index];
	}

	/// <summary>
	/// Chooses the entry farthest from this enemy on the ground plane, since the y difference is
	/// zeroed. Because max starts at 0 and the test is &gt;=, any non-empty list yields a target,
	/// and on equal distances the later entry wins. With players at 3 and 5 units, the one at 5 is
	/// chosen.
	/// </summary>
	private void Targeting_Far()
	{
		float max = 0;
		foreach (AppCharacter cha in BattleSystem.Instance.PlListEntry)
		{
			Vector3 pos = cha.transform.position - transform.position;
			pos.y = 0;
			float dis = pos.magnitude;
			if (dis >= max)
			{
				max = dis;
				mEnemyTarget = cha;
			}
		}
	}

	/// <summary>
	/// Chooses the nearest entry on the ground plane. The test is &lt;=, so on equal distances the
	/// later entry wins. Entries farther than 10000 units are never picked. An empty list leaves
	/// mEnemyTarget unchanged.
	/// </summary>
	private void Targeting_Near()
	{
		float min = 10000;
		foreach (AppCharacter cha in BattleSystem.Instance.PlListEntry)
		{
			Vector3 pos = cha.transform.position - transform.position;
			pos.y = 0;
			float dis = pos.magnitude;
			if (dis <= min)
			{
				min = dis;
				mEnemyTarget = cha;
			}
		}
	}

	/// <summary>
	/// Copies the entry list and sorts it by ascending mAttack, then takes the first element, so
	/// the list must hold at least one entry. The comparer truncates the difference to int. Attacks
	/// of 250.4 and 250.0 differ by 0.4, which truncates to 0, so that pair counts as equal and its
	/// order is not decided by attack.
	/// </summary>
	private void Targeting_AtkPow_Low()
	{
		List<AppCharacter> list = new List<AppCharacter>();
		foreach ( AppCharacter cha in BattleSystem.Instance.PlListEntry ) { list.Add( cha ); }
		list.Sort(( AppCharacter x, AppCharacter y ) => { return (int)( x.mAttack - y.mAttack ); } );
		mEnemyTarget = list[ 0 ];
	}

	/// <summary>
	/// Mirror of Targeting_AtkPow_Low: the comparer swaps its operands, so the highest mAttack
	/// sorts first and is taken, with the same int truncation of differences below 1.
	/// </summary>
	private void Targeting_AtkPow_High()
	{
		List<AppCharacter> list = new List<AppCharacter>();
		foreach ( AppCharacter cha in BattleSystem.Instance.PlListEntry ) { list.Add( cha ); }
		list.Sort(( AppCharacter x, AppCharacter y ) => { return (int)( y.mAttack - x.mAttack ); } );
		mEnemyTarget = list[ 0 ];
	}

	/// <summary>
	/// Random choice among male entries. If there are none it delegates to Targeting_Random, so a
	/// target is still set whenever the entry list is non-empty.
	/// </summary>
	private void Targeting_Man()
	{
		List<AppCharacter> list = BattleSystem.Instance.PlListEntry.FindAll( x => x.mSex == ChrDefine.eSex.MAN );
		int index = 0;
		if ( list.Count > 0 )
		{
			index = BattleSystem.GetRandRange( 0, list.Count );
			mEnemyTarget = list[ index ];
		}
		else 
		{
			Targeting_Random();
		}
	}

	/// <summary>
	/// Same filter-then-fallback pattern as Targeting_Man, using WOMAN.
	/// </summary>
	private void Targeting_Woman()
	{
		List<AppCharacter> list = BattleSystem.Instance.PlListEntry.FindAll( x => x.mSex == ChrDefine.eSex.WOMAN );
		int index = 0;
		if ( list.Count > 0 )
		{
			index = BattleSystem.GetRandRange( 0, list.Count );
			mEnemyTarget = list[ index ];
		}
		else 
		{
			Targeting_Random();
		}
	}

	/// <summary>
	/// Random choice among SPIRIT-element entries, falling back to Targeting_Random when none
	/// exist.
	/// </summary>
	private void Targeting_Spilit()
	{
		List<AppCharacter> list = BattleSystem.Instance.PlListEntry.FindAll( x => x.mElement == ChrDefine.eElement.SPIRIT );
		int index = 0;
		if ( list.Count > 0 )
		{
			index = BattleSystem.GetRandRange( 0, list.Count );
			mEnemyTarget = list[ index ];
		}
		else 
		{
			Targeting_Random();
		}	
	}

	/// <summary>
	/// Random choice among SKILL-element entries, falling back to Targeting_Random when none exist.
	/// </summary>
	private void Targeting_Technique()
	{
		List<AppCharacter> list = BattleSystem.Instance.PlListEntry.FindAll( x => x.mElement == ChrDefine.eElement.SKILL );
		int index = 0;
		if ( list.Count > 0 )
		{
			index = BattleSystem.GetRandRange( 0, list.Count );
			mEnemyTarget = list[ index ];
		}
		else 
		{
			Targeting_Random();
		}
	}

	/// <summary>
	/// Random choice among BODY-element entries, falling back to Targeting_Random when none exist.
	/// </summary>
	private void Targeting_Body()
	{
		List<AppCharacter> list = BattleSystem.Instance.PlListEntry.FindAll( x => x.mElement == ChrDefine.eElement.BODY );
		int index = 0;
		if ( list.Count > 0 )
		{
			index = BattleSystem.GetRandRange( 0, list.Count );
			mEnemyTarget = list[ index ];
		}
		else 
		{
			Targeting_Random();
		}
	}

	/// <summary>
	/// Targets a random BOOK item from the BattleSystem item list instead of a player. Unlike the
	/// filters above it has no fallback, so with no book present mEnemyTarget keeps its previous
	/// value.
	/// </summary>
	private void Targeting_Book()
	{
		List<AppCharacter> list = BattleSystem.Instance.ItemList.FindAll( x => x.mItemType == ChrDefine.eItemType.BOOK );
		int index = 0;
		if ( list.Count > 0 )
		{
			index = BattleSystem.GetRandRange( 0, list.Count );
			mEnemyTarget = list[ index ];
		}
	}

	/// <summary>
	/// Drops the target and sets bit 28 of mChrF, leaving the enemy with nothing to aim at.
	/// </summary>
	private void Escapes()
	{
		mEnemyTarget = null;
		Utility.orFLAG( ref mChrF, ( 1 << 28 ) );
	}

	//AIの変更・追加はここから行おう
	public void CheckChangeAI()
	{
		// Runs on every call before any condition is tested, so the enemy returns to its Origin
		// behaviour whenever the switch condition stops holding.
		ChangeAIMain();
		if ( mAIParam00 <= 0 ) { return; }
		switch ( (eAIType)mAIParam00 )
		{
		case eAIType.NONE:			break;
		case eAIType.PLAYER_HP:		ChangeAI_PlayerHP();		break;
		case eAIType.SELF_HP:		ChangeAI_SelfHP();			break;
		case eAIType.TURN_ELAPSED:	ChangeAI_TurnElapsed();		break;
		default:					break;
		}
	}
	/// <summary>
	/// mAIParam01 is a percentage of the player's maximum HP. With a max of 1000 and mAIParam01 =
	/// 30, the Sub set is applied once current HP is 300 or less.
	/// </summary>
	private void ChangeAI_PlayerHP()
	{
		float HPMax = BattleSystem.Instance.mPlayerHitPointMax;
		float HPCur = BattleSystem.Instance.mPlayerHitPoint;
		if ( HPCur <= HPMax * ( mAIParam01 * 0.01f ) )
		{
			ChangeAISub();
		}
	}
	/// <summary>
	/// Same percentage test as ChangeAI_PlayerHP, but against this enemy's own StatusController HP.
	/// </summary>
	private void ChangeAI_SelfHP()
	{
		float HPMax = Status.HitPointMax;
		float HPCur = Status.HitPoint;
		if ( HPCur <= HPMax * ( mAIParam01 * 0.01f ) )
		{
			ChangeAISub();
		}
	}
	/// <summary>
	/// Strictly greater than: with mAIParam01 = 3, the switch first happens when mElapsedTurn
	/// reaches 4.
	/// </summary>
	private void ChangeAI_TurnElapsed()
	{
		if ( mElapsedTurn > mAIParam01 )
		{
			ChangeAISub();
		}
	}

	/// <summary>
	/// Restores the live AI, move and attack fields from their Origin copies. Of the three
	/// delegates, only MoveProc is rebuilt here; AIProc and AttackProc keep whatever was last
	/// assigned to them.
	/// </summary>
	private void ChangeAIMain()
	{
		mEnemyAIType        = mEnemyAIType_Origin;
		mEnemyMoveType      = mEnemyMoveType_Origin;
		mEnemyMoveSpdConf   = mEnemyMoveSpdConf_Origin;
		mEnemyMoveParamI0   = mEnemyMoveParamI0_Origin;
		mEnemyMoveParamI1   = mEnemyMoveParamI1_Origin;
		mEnemyMoveParamF0   = mEnemyMoveParamF0_Origin;
		mEnemyMoveParamF1   = mEnemyMoveParamF1_Origin;
		mEnemyAttackType    = mEnemyAttackType_Origin;
		mEnemyAttackConf    = mEnemyAttackConf_Origin;
		mEnemyAttackParamI0 = mEnemyAttackParamI0_Origin;
		mEnemyAttackParamI1 = mEnemyAttackParamI1_Origin;
		mEnemyAttackParamF0 = mEnemyAttackParamF0_Origin;
		mEnemyAttackParamF1 = mEnemyAttackParamF1_Origin;
		mBadConditionAtkType = mBadConditionAtkType_Origin;
		SetMoveDelegate( mEnemyMoveType );
	}
	/// <summary>
	/// Applies the Sub copies to the same fields ChangeAIMain restores, then rebuilds MoveProc for
	/// the new move type.
	/// </summary>
	private void ChangeAISub()
	{
		mEnemyAIType        = mEnemyAITypeSub;
		mEnemyMoveType      = mEnemyMoveTypeSub;
		mEnemyMoveSpdConf	= mEnemyMoveSpdConfSub;
		mEnemyMoveParamI0   = mEnemyMoveParamSubI0;
		mEnemyMoveParamI1   = mEnemyMoveParamSubI1;
		mEnemyMoveParamF0   = mEnemyMoveParamSubF0;
		mEnemyMoveParamF1   = mEnemyMoveParamSubF1;
		mEnemyAttackType    = mEnemyAttackTypeSub;
		mEnemyAttackConf    = mEnemyAttackConfSub;
		mEnemyAttackParamI0 = mEnemyAttackParamSubI0;
		mEnemyAttackParamI1 = mEnemyAttackParamSubI1;
		mEnemyAttackParamF0 = mEnemyAttackParamSubF0;
		mEnemyAttackParamF1 = mEnemyAttackParamSubF1;
		mBadConditionAtkType = mBadConditionAtkTypeSub;
		SetMoveDelegate( mEnemyMoveType );
		Debug.Log( "change AI {0}", name );
	}
	/// <summary>
	/// Sets the AI to Targeting_Book and the attack to type 0, and rebinds both delegates at once
	/// so the change applies immediately.
	/// </summary>
	public void ChangeAIEro()
	{
		mEnemyAIType = 10;
		mEnemyAttackType = 0;
		SetAIDelegate( mEnemyAIType );
		SetAttackDelegate( mEnemyAttackType );
		Debug.Log( "change AI {0} Ero", name );
	}

	/// <summary>
	/// Maps an AI number to a targeting routine. Numbers 0 to 11 select a specific routine, and any
	/// other value, negative ones included, falls back to Targeting_Random, so AIProc is never left
	/// null after this call.
	/// </summary>
	public void SetAIDelegate( int _aitype )
	{
		switch ( _aitype )
		{
		case 0:	AIProc = new AIProcDelegate( Targeting_Random );		break;
		case 1:	AIProc = new AIProcDelegate( Targeting_Far );			break;
		case 2:	AIProc = new AIProcDelegate( Targeting_Near );			break;
		case 3:	AIProc = new AIProcDelegate( Targeting_AtkPow_Low );	break;
		case 4:	AIProc = new AIProcDelegate( Targeting_AtkPow_High );	break;
		case 5:	AIProc = new AIProcDelegate( Targeting_Man );			break;
		case 6:	AIProc = new AIProcDelegate( Targeting_Woman );			break;
		case 7:	AIProc = new AIProcDelegate( Targeting_Spilit );		break;
		case 8:	AIProc = new AIProcDelegate( Targeting_Technique );		break;
		case 9:	AIProc = new AIProcDelegate( Targeting_Body );			break;
		case 10:AIProc = new AIProcDelegate( Targeting_Book );			break;
		case 11:AIProc = new AIProcDelegate( Escapes );					break;
		default:AIProc = new AIProcDelegate( Targeting_Random );		break;
		}
	}

	/// <summary>
	/// Enemy-only: hides the current animation object and activates the child at "anim/" + mAnimDir
	/// + "move", which is "anim/r_move" with the default directory. If that child is missing,
	/// mNowAnimObj still refers to the object just deactivated. MoveProc is rebuilt afterwards
	/// either way.
	/// </summary>
	public void ReturnMoveAnim()
	{
		if ( tag != "Enemys" ) { return; }
		if ( mNowAnimObj ) { mNowAnimObj.SetActive( false ); }
		Transform effect = transform.FindChild( "anim/" + mAnimDir + "move" );
		if ( effect )
		{
			effect.gameObject.SetActive( true );
			mNowAnimObj = effect.gameObject;
			
		}
		SetMoveDelegate( mEnemyMoveType );
	}

	/// <summary>
	/// Enemy-only switch to the pause animation, using the same child lookup as ReturnMoveAnim. It
	/// returns early while IsBind() is true, so the current animation stays active, and unlike
	/// ReturnMoveAnim it does not touch MoveProc.
	/// </summary>
	public void ChangeStandbyAnim()
	{
		if( tag != "Enemys" ) { return; }
		if( IsBind() ) { return; }
		if( mNowAnimObj ) { mNowAnimObj.SetActive( false ); }
		Transform effect = transform.FindChild( "anim/" + mAnimDir + "pause" );
		if ( effect )
		{
			effect.gameObject.SetActive( true );
			mNowAnimObj = effect.gameObject;
		}
	}

	//	ターン計算処理
	//	行動可能ターンに達したら行動できるモードに設定し、行動の初期化を行う
	public void TurnCharge()
	{
		// The reload happens only when both the countdown has expired and bit 10 of mPrgF is set;
		// otherwise only the scale, height and target reset below run.
		if ( mAtkTurn <= 0 && Utility.tstFLAG( mPrgF, ( 1 << 10 ) ) )
		{			
			mAtkTurn = mAtkTurnMax;

			if( IsBoss )
			{
				// The boss's mSPSkillValue01 is passed to SkillInvocationDecision. On success this
				// enemy becomes BattleSystem's SkillEnemy, and its next action is delayed by two
				// extra turns; with mAtkTurnMax = 3 the counter becomes 5.
				if( SystemBase<BattleSystem>.Instance.SkillInvocationDecision( mSPSkillValue01 ) )
				{
					SystemBase<BattleSystem>.Instance.SkillEnemy = this;
					SystemBase<BattleSystem>.Instance.SkillEnemy.mIsUseSPSkill = true;
					mAtkTurn += 2;
					Debug.Log( "<color=#FF0000>Enemy Skill Setting Complete...</color>" );
				}
			}

			// Clearing the flag stops a later call in the same cycle from reloading the counter
			// again.
			Utility.clrFLAG( ref mPrgF, ( 1 << 10 ) );
		}
		// Tweens back to mScale over 0.15 seconds after a 0.35 second delay, and snaps the height
		// to mEnemyHeight, undoing any scaling or vertical offset applied during the action.
		iTween.ScaleTo( gameObject, iTween.Hash( "x", mScale.x, "y", mScale.y, "z", mScale.z, "time", mReScaleTime, "delay", mReScaleDelay ) );
		Vector3 pos = transform.position; 
		pos.y = mEnemyHeight;
		transform.position = pos;

		mEnemyTarget = null;
	}

	private void AttackUpdate()
	{
		// Does nothing outside the EM_ATTACK main step.
		if ( BattleSystem.Instance.MainStep != BattleSystem.eMSTEP.EM_ATTACK ) { return; }
		if ( mAtkTurn <= 0 )
		{
			// A boss flagged for its special skill does not attack normally; it asks BattleSystem
			// to move to DEMO_WAIT_ENEMY instead. This reads SkillEnemy from the singleton, which
			// TurnCharge set for this boss.
			if( IsBoss && SystemBase<BattleSystem>.Instance.SkillEnemy.mIsUseSPSkill )
			{
				SystemBase<BattleSystem>.Instance.OrderMainStep = BattleSystem.eMSTEP.DEMO_WAIT_ENEMY;
				return;
			}

			AnimBase.eANIMNO eno = mCurrentAnim.getAnimNo();
			// The attack runs only while an attack animation is playing, between ENEMY_ATTACKNONE and ENEMY_ATTACKMAX
			// in the animation order.
			if ( eno >= AnimBase.eANIMNO.ENEMY_ATTACKNONE && eno < AnimBase.eANIMNO.ENEMY_ATTACKMAX )
			{
				AttackProc();
			}	
		}
		//	エロスコマンドを入力してきた場合にアニメーションが映ったら、行動を変更する
		else if ( mFlgEnemyEro )
		{
			AnimBase.eANIMNO eno = mCurrentAnim.getAnimNo();
			if ( eno >= AnimBase.eANIMNO.ENEMY_ATTACKNONE && eno < AnimBase.eANIMNO.ENEMY_ATTACKMAX )
			{
				AttackProc();
			}
		}
	}

	/// <summary>
	/// Path for an enemy that does not attack this cycle: it goes to the standby animation and
	/// normally recharges through TurnCharge. While an Ero command is pending it only clears bit
	/// 10, leaving mAtkTurn, scale, height and target as they were.
	/// </summary>
	private void AttackUpdateNone()
	{
		Debug.Log( "not attack" );
		ChangeStandbyAnim();
		if ( !mFlgEnemyEro )
		{
			TurnCharge();
		}
		else
		{
			Utility.clrFLAG( ref mPrgF, ( 1 << 10 ) );
		}
	}

	#endregion Enemy control
}
