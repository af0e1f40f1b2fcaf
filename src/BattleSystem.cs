/*
 * Holds the battle controller's shared state. This includes the current and ordered values of
 * several step machines with their timers, the character lists for the deck, entry row, attackers,
 * escapes, reloads, fever and enemies, and fever gauge counters. It also holds leader and friend
 * passive skill values, drop money and treasure tallies, result scores and tuning constants. Most
 * members are plain fields or pass-through properties that read and write the backing field with
 * no checks. The few methods store or fire one attack-start callback and adjust the money and
 * treasure counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class BattleSystem : SystemBase<BattleSystem>
{

    #region Params

    /// <summary>
    /// Being const, the value is compiled into every caller, so changing it means rebuilding the
    /// code that reads it.
    /// </summary>
    public const float RAY_LENGTH = 5000f;

    public const int NaviMax = 2;

    #region GameStep

    /// <summary>
    /// The game step is kept as a pair, the current value and a separately settable order value,
    /// and both start at UNKNOWN.
    /// </summary>
    private eGSTEP mGameStep = eGSTEP.UNKNOWN;
    private eGSTEP mGameStepOrder = eGSTEP.UNKNOWN;
    /// <summary>
    /// Exposed read-only through GameStepTime, so only this class writes it.
    /// </summary>
    private float mGameStepTime;

    /// <summary>
    /// Read-only from outside; only the order value below has a public setter.
    /// </summary>
    public eGSTEP GameStep { get { return mGameStep; } }
    /// <summary>
    /// The setter stores any value with no validation and does not touch the current step.
    /// </summary>
    public eGSTEP OrderGameStep { get { return mGameStepOrder; } set { mGameStepOrder = value; } }
    public float GameStepTime { get { return mGameStepTime; } }

    #endregion

    #region MainStep

    /// <summary>
    /// Same current and order pair as the game step, starting at UNKNOWN, but with no public
    /// accessors here.
    /// </summary>
    private eMSTEP mMainStep = eMSTEP.UNKNOWN;
    private eMSTEP mMainStepOrder = eMSTEP.UNKNOWN;

    private int mMainStepSub;
    private float mMainStepTime;
    /// <summary>
    /// A private constant set at 2.5, unlike the public tuning fields around it, which other code
    /// can overwrite at run time.
    /// </summary>
    private const float mTurnWaitTime = 2.5f;

    #endregion

    /// <summary>
    /// The play time and the current limit start at 0, while the limit maximum starts at 30.
    /// </summary>
    public float mGamePlayTime = 0;
    public float mGameTimeLimit = 0;
    public float mGameTimeLimitMax = 30;

    public bool mGameTimeOver = false;

    public float mSubStepTimeCnt;
    /// <summary>
    /// The maximum starts at 0.05, next to a counter with no initial value, which therefore starts
    /// at 0.
    /// </summary>
    public float mSubStepTimeCntMax = 0.05f;

    public bool mFirstGameStart = false;
    public bool mContinueGameStart = false;
    public bool mBreakGameStart = false;

    public bool mPauseReq = false;

    private AttackMenusetting_Getter mCutinWait;                       // 戦闘カットイン待ち用データ（データ削除時に変数を初期化すること）

    #region Entry

    public int mEntryMax = 6;
    /// <summary>
    /// Twice the normal entry count, 12 against 6.
    /// </summary>
    public int mFeverEntryMax = 12;
    public float mPlayerBaseScale = 1.5f;

    #endregion

    #region BattleMainStep


    public float mAttackWaitTime = 0;
    public int	mAttackNum = 0;
	public int	mAttackNum2 = 0;
    public int  mAttackNum_Pre = 0;

    /// <summary>
    /// Hit points start equal to their maximum, both at 100.
    /// </summary>
    public float mPlayerHitPoint = 100.0f;
    public float mPlayerHitPointMax = 100.0f;
    public float mAttackWaitCnt = 0.3f;

    #endregion

    #region Fever

    public float mFeverTimeCount = 0;
    public float mFeverTimeCountMax = 10;
    public int mFeverPoint = 0;
    /// <summary>
    /// Both values are readonly, so they are fixed once the object is built, and the cap holds
    /// exactly five of the use amount (5 × 80 = 400).
    /// </summary>
    public readonly int mFeverPointUse = 80;
    public readonly int mFeverPointMax = 400;

    /// <summary>
    /// Has no initializer, so it starts at 0 like the other counters.
    /// </summary>
    public int mFeverPointTmp;

    public bool bFeverTime = false;
    public bool bFeverTimeEft = false;

    public int mFeverAttackCnt0 = 0;
    public int mFeverAttackCnt1 = 0;
    public int mFeverAttackCnt2 = 0;
    public int mFeverAttackCnt3 = 0; // ちゃんと３回攻撃した回数

    #endregion

    public bool mChkTouchChr = false;

    public float mInputcancel = 0f;     // タップしてから一定時間内に、別キャラをTouchしないと、Cancel扱いにする
    /// <summary>
    /// Set at 0.5 as the counterpart of the timer above.
    /// </summary>
    public float mInputcancelMax = 0.5f; 

    public bool mFlgReqFeverStockAnim;

    #region Lists

    private List<AppCharacter> mPlList1 = new List<AppCharacter>();
    private List<AppCharacter> mPlListDeck = new List<AppCharacter>();
    private List<AppCharacter> mPlListEntry = new List<AppCharacter>();     // 前位列（６要素）

    /// <summary>
    /// Each list property hands out the live list, not a copy, so callers that add or remove items
    /// change the battle's own list.
    /// </summary>
    public List<AppCharacter> PlList1 { get { return mPlList1; } }
    public List<AppCharacter> PlListDeck { get { return mPlListDeck; } }
    public List<AppCharacter> PlListEntry { get { return mPlListEntry; } }

    #endregion

    #region PlayerParam

    private GameObject mPlChr1;
    private AppCharacter mPlChr1_Ctrl = null;

    public GameObject PlChr1 { get { return mPlChr1; } }
    public AppCharacter PlChr1_Ctrl { get { return mPlChr1_Ctrl; } }

	public int mPlChr1Index;
	public string mPlChr1Name = string.Empty;

	#endregion

	#region Attack

	[SerializeField]
	private List<AppCharacter> mAlivePlList1 = new List<AppCharacter>();  //折れていないキャラだけをSort済みでリストで持っておく
	/// <summary>
	/// Returns the same serialized list instance, so callers see and change the battle's own sorted
	/// list.
	/// </summary>
	public List<AppCharacter> AlivePlList1 { get { return mAlivePlList1; } }

	private List<AppCharacter> mPlAttackList1 = new List<AppCharacter>();

	/// <summary>
	/// Starts with a no-op function and no owner object, so DoAttackStartCB returns early until
	/// SetAttackStartCB supplies a non-null object.
	/// </summary>
	private CallBack mAttackStartCB = new CallBack() { mFunc = () => { return; } };
	/// <summary>
	/// Replaces any earlier callback, so only one is held at a time; passing a null obj makes later
	/// DoAttackStartCB calls do nothing.
	/// </summary>
	public void SetAttackStartCB( GameObject obj, Action cb )
	{
		mAttackStartCB = new CallBack() { mObj = obj, mFunc = cb };
	}
	/// <summary>
	/// The owner object acts as the on/off switch: the stored function runs only while mObj is not
	/// null.
	/// </summary>
	private void DoAttackStartCB()
	{
		if( mAttackStartCB.mObj == null ) { return; }
		mAttackStartCB.mFunc();
	}

	private bool mbPlayerDmgCut = false;
	private bool mbPlayerDmgCutExec = false;
	private float mfPlayerDmgCutParam = 0.0f;
	/// <summary>
	/// The turn and count start at -1, below any count reached by incrementing from 0, while the
	/// flags start false and the rate at 0.
	/// </summary>
	private int miPlayerDmgCutTurn = -1;
	private int miPlayerDmgCutCnt = -1;

	/// <summary>
	/// The maximum starts at 3 and the base at 50; the running value has no initializer and starts
	/// at 0.
	/// </summary>
	private float mAttackInputTimeMax = 3f;
	float mAttackInputTime;
	float mAttackInputTimeBase = 50f;

    AppCharacter mAttackStartChr = null;
    /// <summary>
    /// Each property here is declared before its backing field, which C# allows, and returns the
    /// live list.
    /// </summary>
    public List<AppCharacter> PlAttackList1 { get { return mPlAttackList1; } }
    public List<AppCharacter> PlAttackTeamList { get { return mPlAttackTeamList; } }
    private List<AppCharacter> mPlAttackTeamList = new List<AppCharacter>();
    private List<AppCharacter> mEscPlList1 = new List<AppCharacter>();
    private List<AppCharacter> mReEntryPlList1 = new List<AppCharacter>();
    public List<AppCharacter> EscPlList1 { get { return mEscPlList1; } }
    public List<AppCharacter> ReEntryPlList1 { get { return mReEntryPlList1; } }
    private List<AppCharacter> mFeverPlList = new List<AppCharacter>();    // 専用リスト...Entryに戻す処理のため
    public List<AppCharacter> FerverPlList { get { return mFeverPlList; } }
    private List<AppCharacter> mReloadPlList = new List<AppCharacter>();    // リロード予約リスト...Entryに戻す処理のため
    public List<AppCharacter> ReloadPlList { get { return mReloadPlList; } }

    /// <summary>
    /// Both the current and previous indices start at -1, outside the range of any list index.
    /// </summary>
    private int mDmgCharIdx = -1;               // ダメージを受けたＰＬキャラのIndex
    private int mDmgCharIdx_Pre = -1;
    private List<AppCharacter> mDmgCharListBefore = new List<AppCharacter>();
    private List<AppCharacter> mDmgCharListAfter = new List<AppCharacter>();

    #endregion

    #region TeamSkill

    private List<TeamSkillSetting> mTeamSkillList = new List<TeamSkillSetting>();
    public List<TeamSkillSetting> TeamSkillList { get { return mTeamSkillList; } }

    public SkillInfo mReqTeamSkillInfo;
    /// <summary>
    /// A FIFO queue, so requests come out in the order they were added.
    /// </summary>
    public Queue<SkillInfo> mReqTeamSkillInfoQue = new Queue<SkillInfo>();

    public Queue<SkillInfo> mWorkQue = new Queue<SkillInfo>();

    public bool mAnimCut;
    public bool mSkipCutin = false;

    #endregion

    #region CutIn / StageClear

    /// <summary>
    /// A fixed array of five slots, all starting at 0.
    /// </summary>
    public int[] mScoreRank = new int[5];

    private GameObject mMstCutin;
    /// <summary>
    /// Readonly instance fields rather than const, so they can only be set at construction but are
    /// read per instance.
    /// </summary>
    public readonly float CUTIN_SKIP_TIME = 1.0f;

    public readonly float CUTIN_JUST_BEFORE_TIME = 1.9f;
    public readonly float CUTIN_MID_TIME = 1.2f;
    public readonly float FEVERCUTIN_TIME = 2.4f;
    public readonly float FEVERCUTIN_SKIP_TIME = 1.5f;
    public readonly float GAMESTART_CUTIN_TIME = 2.2f;

    #endregion

    #region Enemy

    public float mComboAttackRate = 0.1f;

    /// <summary>
    /// Starts as a fresh instance rather than null, but the public setter accepts any value,
    /// including null.
    /// </summary>
    private AppCharacter mSkillEnemy = new AppCharacter();
    public AppCharacter SkillEnemy { get { return mSkillEnemy; } set { mSkillEnemy = value; } }

    private GameObject mTriLine;			// セットするトライアングルの最後
	private GameObject mAttackTriangle;	// トライアングルがはまった場合の表示

	private List<GameObject> mTriLineTeamList = new List<GameObject>();
    private List<GameObject> mAttackTriangleList = new List<GameObject>();
	private List<GameObject> mAttackTriangleMissList = new List<GameObject>();
	private List<GameObject> mAttackTriangleAttackendList = new List<GameObject>();

	/// <summary>
	/// PERFECT holds a tighter value than GREAT, 12 against 26, and both are public and writable
	/// despite their upper-case names.
	/// </summary>
	public float TRI_VALUE_GREAT = 26;
    public float TRI_VALUE_PERFECT = 12;

    /// <summary>
    /// The four rates fall from 33.9 to 15.9, by steps of 7, 6 and 5.
    /// </summary>
    public float TRI_AREA_RATE_4 = 33.9f;
    public float TRI_AREA_RATE_3 = 26.9f;
    public float TRI_AREA_RATE_2 = 20.9f;
    public float TRI_AREA_RATE_1 = 15.9f;

    private List<AppCharacter> mSupportList = new List<AppCharacter>();

    #region EnemyParam

    private List<AppCharacter> mEmList = new List<AppCharacter>();
    private List<AppCharacter> mEmEntryList = new List<AppCharacter>();
    /// <summary>
    /// Returns the live list, so callers see and change the battle's own entry list.
    /// </summary>
    public List<AppCharacter> EmEntryList { get { return mEmEntryList; } }

    private List<KillEnemyData> mKillEmDataList = new List<KillEnemyData>();
    /// <summary>
    /// Returns the live list rather than a copy.
    /// </summary>
    public List<KillEnemyData> KillEmDataList { get { return mKillEmDataList; } }

    private List<GameObject> mDropItemList = new List<GameObject>();
    public List<GameObject> DropItemList { get { return mDropItemList; } }

	#region エネミー入場位置用


	private List<AppCharacter> mAttackOrderList = new List<AppCharacter>();
	public List<AppCharacter> AttackOrderList { get { return mAttackOrderList; } }

	private AppCharacter mBossChr = null;
	/// <summary>
	/// The public setter stores any value, including null, with no checks.
	/// </summary>
	public AppCharacter BossChr { get { return mBossChr; } set { mBossChr = value; } }

    private AppCharacter mCurrentAtkEnemy = null;
    private AppCharacter mAtkEnemyTargetPl = null;
    private List<AppCharacter> mAtkEnemyList = new List<AppCharacter>();
    private List<AppCharacter> mNotAtkEnemyList = new List<AppCharacter>();
    public int mDeadEnemyCount;

	/// <summary>
	/// Readonly, so it is fixed at construction.
	/// </summary>
	public readonly float ENEMY_MOVESPEED_TO_TARGET = 30f;

	#endregion

	#endregion

	#region MoveSkill

	/// <summary>
	/// A third current and order pair with its own timer, with no initial values, so both start at
	/// the enum's default.
	/// </summary>
	private eEASTEP mEnemyAtkStep;
	private eEASTEP mEnemyAtkStepOrder;
	private float mEnemyAtkStepTime;

	private float mPlayerMoveWait;
    private int mPlayerEntryCount;
    private int mPlayerEntryCountMax;

    private AppCharacter mCurrentSkillChr;

	public bool mForceSkillOk = false;

    /// <summary>
    /// Its backing field is declared further down and starts false.
    /// </summary>
    public bool IsMoveSkillAction { get { return mIsMoveSkillAction; } set { mIsMoveSkillAction = value; } }
	public bool mFlgExecACSkill;

    //動作からゲームゲームオーバー、ゲームクリアへ飛べるようなデバック
    public bool mDebugLose;
    public bool mDebugWin;

    private bool mIsMoveSkillAction = false;

	public readonly float EFT_CREATE_HEIGHT = 1.2f;	// エフェクトを地面からどのくらいの高さで生成するか

	#endregion

	#endregion

	#region InputParam

	private bool mNextInput = false;
    private GameObject mSelectedCharacter;

    /// <summary>
    /// A fixed starting point with a y of 1, copied into the field when the object is built.
    /// </summary>
    private Vector3 mEntryPos = new Vector3(-6.0f, 1f, -8.5f);

    public int mEntryPosType = 0;                                   // 前位列の位置タイプ
    /// <summary>
    /// Starts empty; the type value beside it starts at 0.
    /// </summary>
    public List< Vector3 > mEntryPositionList = new List<Vector3>() ; //入場位置を保持したリスト

    /// <summary>
    /// Together the split values give a board of 4 × 5 = 20 cells.
    /// </summary>
    public int mBoardSplitHorizontal = 4;
	public int mBoardSplitVertical = 5;

	private float mEntryHeight = 1.0f;
    private AppParticleController mCancelCircle;
    private float mCancelRadius = 50.0f;
    /// <summary>
    /// Read-only from outside; the radius starts at 50.
    /// </summary>
    public float CancelRadius { get { return mCancelRadius; } }

    private bool mIsTouchStart;
    private bool mbFirstTouch;

    private bool mbTouchEnemy;

	#endregion

	#region SkillParam

	private bool mIsPlayerAtk = false;
    public bool IsPlayerAtk { get { return mIsPlayerAtk; } }

    /// <summary>
    /// The turn number starts at 1, not 0.
    /// </summary>
    private int mPlTurnNum = 1;
    public int PlTurnNum { get { return mPlTurnNum; } }

    // ２枚以上召喚タイプのスキルだった場合、召喚した配列

	private List<int> mPairSupportIndexList = new List<int>();
	/// <summary>
	/// Both selection indices start at -1, outside the range of their lists.
	/// </summary>
	private int mPairSupportIndex = -1;

	private List<float> mPairSupportSkillRateList = new List<float>();
	private int mPairSupportSkillRateIndex = -1;

    private AppParticleController mPlMarker;
    public AppParticleController PlMarker { get { return mPlMarker; } set { mPlMarker = value; } }

    /// <summary>
    /// Static readonly, so one slash-separated path string is shared by every instance.
    /// </summary>
    private static readonly string StageObjPath = "Quest/Fieldbox/Bgbox/Stage";

    #endregion

    /// <summary>
    /// A FIFO queue of target requests, with no accessors here.
    /// </summary>
    Queue<TargetInfo> mReqTargetInfo = new Queue<TargetInfo>();

    private IActionTelop mControllerTelop;
    /// <summary>
    /// Static, so every instance shares the one fader, and a write anywhere replaces it for all.
    /// </summary>
    public static SimpleFader mFader;
    private bool mIsFlickSE;

    /// <summary>
    /// Static readonly, so these values are fixed for the process and shared by all instances.
    /// </summary>
    public static readonly float FinishSlowTime = 1.35f;

    public static readonly float BackAtkSlowTime = 1.5f;

    private bool mIsSkillDialogActive = false;
    private bool mIsPlayBattle = false;
    private bool mIsRetireDialogActive = false;
	private bool mIsBattleOptionActive = false;

    public bool IsSkillDialogActive { get { return mIsSkillDialogActive; } set { mIsSkillDialogActive = value; } }
    /// <summary>
    /// The only one of these four properties with no setter.
    /// </summary>
    public bool IsPlayBattle { get { return mIsPlayBattle; } }
    public bool IsRetireDialogActive { get { return mIsRetireDialogActive; } set { mIsRetireDialogActive = value; } }
    public bool IsBattleOptionActive { get { return mIsBattleOptionActive; } set { mIsBattleOptionActive = value; } }

    #region Sync
	
	private bool mIsRegene = false;

    private BreakParamSaveData mBreakSaveData = new BreakParamSaveData();
    private BreakParamSaveData mSyncParamData = new BreakParamSaveData();
    /// <summary>
    /// The property can't replace the object, but callers can still change its contents; the sync
    /// data beside it can be replaced outright.
    /// </summary>
    public BreakParamSaveData BreakSaveData { get { return mBreakSaveData; } }
    public BreakParamSaveData SyncParamData { get { return mSyncParamData; } set { mSyncParamData = value; } }
    public bool IsSync { get { return mIsSync; } set { mIsSync = value; } }
    private bool mIsSync = false;

	#endregion

	#region ContinueParam

	/// <summary>
	/// The next-block pair has no initializers, so both values start at the enum's default.
	/// </summary>
	private NEXT_BLOCK_TAKEOVER_DATA mNextBlockTakeoverData;

    private eNBSTEP mNextBlockStep;
    private eNBSTEP mNextBlockStepOrder;
    private float mNextBlockStepTime;

    #endregion

    #region GotoWorldParam

    /// <summary>
    /// The get-wait step has the same current, order and timer triple as the other step machines.
    /// </summary>
    private eGWSTEP mGetWaitStep;
    private eGWSTEP mGetWaitStepOrder;
    private float mGetWaitStepTime;

    #endregion

    private AppCharacter mFirstHitChr = null;
    /// <summary>
    /// Both properties store any value, including null, with no checks.
    /// </summary>
    public AppCharacter FirstHitChr { get { return mFirstHitChr; } set { mFirstHitChr = value; } }
    private AppCharacter mLastDamageEnemy = null;
    public AppCharacter LastDamageEnemy { get { return mLastDamageEnemy; } set { mLastDamageEnemy = value; } }

    private bool mIsFirstAttackEnd;

    #region RaidParam

    #region LeaderActiveSkill

    public AppCharacter mLeaderChr;
    public AppCharacter mSubLeaderChr;

    //フレンドキャラクターのスキルのために残しておく
    public AppCharacter mFriendChr;

    [SerializeField]
    private ChrDefine.ePassiveSkill mLeaderSkill = ChrDefine.ePassiveSkill.NONE;
    public ChrDefine.ePassiveSkill LeaderSkill { get { return mLeaderSkill; } }
    [SerializeField]
    private float mLeaderSkillValue01 = 0.0f;
    public float LeaderSkillValue01 { get { return mLeaderSkillValue01; } }
    [SerializeField]
    private float mLeaderSkillValue02 = 0.0f;
    public float LeaderSkillValue02 { get { return mLeaderSkillValue02; } }

    [SerializeField]
    private ChrDefine.ePassiveSkill mFriendSkill = ChrDefine.ePassiveSkill.NONE;
    public ChrDefine.ePassiveSkill FriendSkill { get { return mFriendSkill; } }
    [SerializeField]
    private float mFriendSkillValue01 = 0.0f;
    public float FriendSkillValue01 { get { return mFriendSkillValue01; } }
    [SerializeField]
    private float mFriendSkillValue02 = 0.0f;
    public float FriendSkillValue02 { get { return mFriendSkillValue02; } }

    private string mLeaderChrType = string.Empty;
    /// <summary>
    /// Starts as an empty string and can be set freely.
    /// </summary>
    public string LeaderChrType { get { return mLeaderChrType; } set { mLeaderChrType = value; } }

    #endregion

    #region DropMoney

    private int mGetMoney;
    public int GetMoney { get { return mGetMoney; } }

    /// <summary>
    /// Neither method checks bounds, so the total can go negative: for example, adding 100 and then
    /// subtracting 150 leaves -50.
    /// </summary>
    public void AddGetMoney( int money ) { mGetMoney += money; }
    public void SubGetMoney( int money ) { mGetMoney -= money; }

    private int mGetTreasureGold = 0;
    private int mGetTreasureSilver = 0;
    private int mGetTreasureBronze = 0;
	
    /// <summary>
    /// Each call adds exactly one to its tally.
    /// </summary>
    public void AddGetTreasureGold() { mGetTreasureGold++; }
    public void AddGetTreasureSilver() { mGetTreasureSilver++; }
    public void AddGetTreasureBronze() { mGetTreasureBronze++; }

    /// <summary>
    /// A second set of tallies, separate from the ones above and with no accessors here.
    /// </summary>
    private int mAddGetTreasureGold = 0;
    private int mAddGetTreasureSilver = 0;
    private int mAddGetTreasureBronze = 0;

    public int GetTreasureGold { get { return mGetTreasureGold; } }
    public int GetTreasureSilver { get { return mGetTreasureSilver; } }
    public int GetTreasureBronze { get { return mGetTreasureBronze; } }

    private int mGetTreasureCnt;

    #endregion

    #endregion

    #region Member Skill

    /// <summary>
    /// Every callback starts as a no-op with no owner object, so it does nothing until replaced.
    /// </summary>
    private CallBack mOnStartMemberSkillCB = new CallBack() { mFunc = () => { return; } };

    public AppCharacter mMemberSkillCutinChr;
    public AppCharacter mSkillChr;
    public int mMemberSkillNum;
    /// <summary>
    /// A list and a queue of member-skill characters, both starting empty.
    /// </summary>
    private List<AppCharacter> mMemberSkillList = new List<AppCharacter>();
    private Queue<AppCharacter> mMemberSkillQue = new Queue<AppCharacter>();

    private CallBack mOnStartFeverTimeCB = new CallBack() { mFunc = () => { return; } };
    private CallBack mOnAddComboCB = new CallBack() { mFunc = () => { return; } };

    private int mEnemyDamageCount;

    #endregion

    #region ResultParam

    /// <summary>
    /// Unsigned values, so they can't hold negative numbers.
    /// </summary>
    private uint mClearF;
    private uint mFailedF;
    private uint mRetireF;

    // 友情コンボ
    private int mFriendlyCombo;

    private bool mAllReflectMode = false;        // 全員反射モード
    /// <summary>
    /// Public and writable, while the mode flag above is private.
    /// </summary>
    public bool mForceAllReflect = false;        // 全員反射モードを強制的にONにする

    #endregion

    #region Pause

    /// <summary>
    /// Public request flags, separate from the private pause state below them.
    /// </summary>
    public bool ReqPauseOn;
    public bool ReqPauseOff;

    private bool mPause;

    #endregion

    #region StepCaller

    /// <summary>
    /// Starts empty; its element type is parameterized by the main step enum.
    /// </summary>
    private List<StepChangeCaller<eMSTEP>> mMainStepCaller = new List<StepChangeCaller<eMSTEP>>();

    #endregion

    #region CameraSetted

    /// <summary>
    /// The forced-camera flag starts true, while the two option flags start false.
    /// </summary>
    public bool ForceFixCamera = true;
    private bool mOptionFixCamera;
    private bool mOptionDrawEffect;

    #endregion

    #region DualController

    public int MouseButtonInfo;

    #endregion

    #region Sync

    public bool syncCommunicationCheck;
    public bool syncCommunicationSet;
    /// <summary>
    /// Starts as the zero vector.
    /// </summary>
    public Vector3 DragDir = new Vector3();
    public bool CheckFlg = false;
    public bool CheckStart = false;
    public int syncSkillId = 0;
    public bool syncShotFlg = false;

    #endregion

    #region AttackLabel

    /// <summary>
    /// Readonly, with 0.5 as a time and 9 as a frame count.
    /// </summary>
    private readonly float ATKLABEL_UPDATE_TIME = 0.5f;
    private readonly int ATKLABEL_UPDATE_FRAME = 9;
    public bool mFlgAtkLabelStg = false;
    public bool mFlgAtkLabelStgPre = false;                 // 連打時は一回だけ呼ばれるように
    public int mCreateAtkEftCnt = 0;
    /// <summary>
    /// The big-element value is positive and the small-element value is negative, 0.5 against
    /// -0.25.
    /// </summary>
    public float ATKLABEL_SCALE_FRAME = 1.0f;
    public float ATKLABEL_SCALE_ELEMENT_BIG_FRAME = 0.5f;
    public float ATKLABEL_SCALE_ELEMENT_SMALL_FRAME = -0.25f;

    public int mDmg = 0;

    /// <summary>
    /// 必要コンボと描画半径の対応マップ
    /// </summary>
    private static Dictionary<int, float> mChargeCntRate = new Dictionary<int, float>()
    {
        { 1, 4.00f },
        { 2, 4.00f },
        { 3, 4.00f },
        { 4, 4.00f },
        { 5, 4.00f },
        { 6, 4.00f },
    };

    #endregion


    #region Result

    public float mMedalChargeRate = 0.0f;

    public GameObject mBossAppObj;
    public string mBossAtlasName = "resultboss_0000";

    /// <summary>
    /// The given rate is above 1 and the received rate below 1, 1.25 against 0.75.
    /// </summary>
    public readonly float GIVENDMG_RATE = 1.25f;
    public readonly float RECEVDMG_RATE = 0.75f;
    /// <summary>
    /// Readonly base of 20000, fixed at construction.
    /// </summary>
    public readonly int TURN_RESULT_BASE = 20000;

    private int mTotalGivenDmg = 0; // 与えたダメージ合計
    private int mTotalRecevDmg = 0; // 受けたダメージ合計
    private int mAttackResult = 0;  // 与えたダメージ評価
    private int mDefenceResult = 0; // 受けたダメージ評価
    private int mTurnResult = 0;    // 手数評価
    private int mTotalResult = 0;   // 総合評価
    /// <summary>
    /// Starts at 1, while the other results start at 0.
    /// </summary>
    private int mRank = 1;

    private bool mFlgReqKoroFaceAnim = false;
    private bool mFlgReqKoroFaceReturn = false;
    private eFacePattern mReqFace;

    /// <summary>
    /// The values fall in steps of 0.1 from MIN at 0.4 to MAX_PLUS at 0.
    /// </summary>
    private static Dictionary<eTryAreaRate, float> mTryAreaRateDict = new Dictionary<eTryAreaRate, float>()
    {
        { eTryAreaRate.MIN      , 0.4f },
        { eTryAreaRate.MIN_PLUS , 0.3f },
        { eTryAreaRate.BASE     , 0.2f },
        { eTryAreaRate.MAX      , 0.1f },
        { eTryAreaRate.MAX_PLUS , 0.0f },
    };
    /// <summary>
    /// This table starts higher than the base table, at 0.6, and reaches the same 0 at MAX_PLUS.
    /// </summary>
    private static Dictionary<eTryAreaRate, float> mTryAreaRateKnifeDict = new Dictionary<eTryAreaRate, float>()
    {
        { eTryAreaRate.MIN      , 0.6f },
        { eTryAreaRate.MIN_PLUS , 0.5f },
        { eTryAreaRate.BASE     , 0.3f },
        { eTryAreaRate.MAX      , 0.1f },
        { eTryAreaRate.MAX_PLUS , 0.0f },
    };
    /// <summary>
    /// Unlike the other two tables, this one never reaches 0; it bottoms out at 0.2, and MIN_PLUS
    /// and BASE share 0.4.
    /// </summary>
    private static Dictionary<eTryAreaRate, float> mTryAreaRateGunDict = new Dictionary<eTryAreaRate, float>()
    {
        { eTryAreaRate.MIN      , 0.5f },
        { eTryAreaRate.MIN_PLUS , 0.4f },
        { eTryAreaRate.BASE     , 0.4f },
        { eTryAreaRate.MAX      , 0.3f },
        { eTryAreaRate.MAX_PLUS , 0.2f },
    };

    #endregion

    #region TriCancelSE

    public bool mFlgTriCancelSE = false;

	#endregion

	#region Random

	/// <summary>
	/// Static and writable, so every instance shares one seed, and a write anywhere changes it for
	/// all.
	/// </summary>
	public static long mRandomSeed = 0x1234L;

	#endregion

	/// <summary>
	/// Readonly, so it is fixed once the object is built.
	/// </summary>
	private readonly float ZOOM_POS = 24f;

	#region FeverTime


	public bool mFlgFeverEft = false;			// フィーバータイムのエフェクトを再生するフラグ

	/// <summary>
	/// The delay starts at -1 and the slow value at 1, unlike the time and order values, which
	/// start at 0.
	/// </summary>
	private float mHitSlowTime = 0f;
	private float mHitSlowDelay = -1f;
	private float mHitSlowOrder = 0f;
	private float mHitSlow = 1f;
	private bool mbHitSlowStart = false;

	#endregion

	#region SPSkill


	private string mSPSkillName = string.Empty;	// 名前と説明文
	private string mSPSkillText = string.Empty;	// 名前と説明文
	/// <summary>
	/// Starts at NONE, the keep turn and both values start at 0, and the name and text start as
	/// empty strings.
	/// </summary>
	private ChrDefine.eSPSkill mSPSkill = ChrDefine.eSPSkill.NONE;
	private int mSPSkillKeepTurn;
	private float mSPSkillValue01;
	private float mSPSkillValue02;

	public AppCharacter mActiveSkillExecChr = null;

	#endregion

	#region Cutin


	private bool mFlgTeamSkillCutinPlaySE = false;

	#endregion

	#region Item


	private AppCharacter mUseItem = null;		// アクティブアイテム
	/// <summary>
	/// The index starts at 0 against a readonly maximum of 6.
	/// </summary>
	private int mUseItemIdx = 0;
	private readonly int ITEM_MAX = 6;

	/// <summary>
	/// Readonly, so it is fixed once the object is built.
	/// </summary>
	private readonly float BOMB_HIT_LENGTH = 4;

	#endregion

	#region DebugUI

	/// <summary>
	/// Unity Color channels run from 0 to 1, so an alpha of 0.15 makes each of these colors mostly
	/// transparent.
	/// </summary>
	public Color col_Attack = new Color( 1f, 1f, .88f, 0.15f );

	public Color col_red = new Color( 1f, 0.0f, 0.0f, 0.15f );
	public Color col_blue = new Color( 0.0f, 0.0f, 1.0f, 0.15f );

	#endregion

	#region MapPanelSpre

	/// <summary>
	/// Readonly base coordinates, with a z step of -1.
	/// </summary>
	public readonly float MAPBASE_X = -8.0f;
	public readonly float MAPBASE_Z = 8.5f;
	public readonly float MAPBASE_ADD_Z = -1.0f;

	#endregion

	#region StationSkill

	/// <summary>
	/// Readonly, so it is fixed once the object is built.
	/// </summary>
	public readonly float ADJUST_HITWALL_HEIGHT = 2.0f;

	#endregion

	#region PlayerParam / Sort

	//現在の登場位置
	public List< AppCharacter > mvPlListEntry = new List<AppCharacter>() ;

	//現在の登場位置に対応する、スワップする前の登場位置ID
	public List< int > mvPlListEntryNo = new List<int>() ;

	#endregion

	#region Tutorial

    bool mSetUP = false;
    bool mTapWait = false;
    bool mAnimWait = false;
	/// <summary>
	/// The three flags start false and the count at 0.
	/// </summary>
	int mEntryNum = 0;

	private Account.eTutorialStep mTutorialStep;
	/// <summary>
	/// Starts at NONE, while the private step has no initializer and starts at the enum's default.
	/// </summary>
	public Account.eTutorialStep mTutorialStepBattle = Account.eTutorialStep.NONE;

	private float mTutorialStepTime;

	#endregion

	#endregion
}
