/*
 * Base component for per-character animation states: subclasses override getAnimNo, Init and Exec,
 * and Unity's Update calls Exec each frame. Awake looks up the owning AppCharacter, resets the
 * timers, step and end time, then calls the subclass Init, so Init runs before the first Exec and
 * can use Owner. Base Exec advances both timers. Subclasses call it first, switch on AnimStep,
 * move forward with NextStep, and leave the state through AnimEndCheck or Owner.animReq.
 */
using UnityEngine;

public class AnimBase : MonoBehaviour {
    // アニメタイム
    public AppCharacter Owner;
    /// <summary>
    /// Seconds since the state began, summed from Owner.DeltaTime rather than Time.deltaTime.
    /// </summary>
    public float mAnimTime;
    public int mAnimStep;
    /// <summary>
    /// Seconds since the last NextStep, which resets it to zero.
    /// </summary>
    public float mAnimStepTime;
    /// <summary>
    /// Added to every hokanTime passed through MotionPlay and MotionPlayChild; it can only be
    /// written, through HokanTime.
    /// </summary>
    private float mHokanTime;

    /// <summary>
    /// A negative value means no end time is known; AnimEndCheck ignores the end until a subclass
    /// stores a clip length here.
    /// </summary>
    public float mAnimEndTime = -1.0f;

    /// <summary>
    /// Passed to Owner.animReq once the end time is reached; an empty string turns that automatic
    /// hand-off off.
    /// </summary>
    public string mAnimReqName = "AnimKAMAE";

    //-------------------------------------------------------------------------
    public float AnimTime
    {
        get { return mAnimTime; }
        set { this.mAnimTime = value; }
    }
    public int AnimStep
    {
        get { return mAnimStep; }
        set { this.mAnimStep = value; }
    }
    public float AnimStepTime
    {
        get { return mAnimStepTime; }
        set { this.mAnimStepTime = value; }
    }
    public string AnimReqName
    {
        get { return mAnimReqName; }
        set { this.mAnimReqName = value; }
    }
    public float AnimEndTime
    {
        get { return mAnimEndTime; }
        set { this.mAnimEndTime = value; }
    }

    public float HokanTime
    {
        set { this.mHokanTime = value; }
    }


    // 列挙
    public enum eANIMNO
    {
        /// <summary>
        /// Values count up from -1 in declaration order, so KAMAE is 0. Inserting a member shifts
        /// every later number, and NUM equals the number of members from KAMAE onward.
        /// </summary>
        NONE=-1,                 
        KAMAE,                   // 構え
        WARMUP01,                // 予備動作
        WARMUP02,                // 予備動作
        READY,                   // 待機
        SHOTREADY,               // 待機
        FORWARD_STEP,            // 前進
        DASH,                    // かけ足
        ATK_W,                   // 攻撃
        ATK_M,                   // 攻撃
        ATK_S,                   // 攻撃
        SPATK,
        SPATK2,
        ATK_TATA,
        DAMAGE_W,                // ダメージ
        DAMAGE_BUTT,             // ダメージ
        BACK_DAMAGE,             // 後ろに下がりながらダメージ
        BACK_STEP,               // 後ろにさがりながらガード
        STUN,                    // 気絶
        TAKEON,
        DOWN,                    // ダウン
        DOWN_BOUND_O,            // ダウン（バウンド）
        TATA_DOWN_BOUND_O,
        DAMAGE_UKI,
        DAMAGE_TATA,
        GUARD_STAND,             // ガード間待機
        DEAD,
        DEAD_PLAYER,             // 味方死亡演出
        SUPPORT,                 // 剣をかまえながらの待機
        WIN01,                   // 勝利
        WIN02,                   // 勝利
        CHARGE,
        SKILL_KAMAE,             // スキル構え
        SKILL_USE,               // スキル使用
        ENTRY,
        ESCAPES,

        //---- この間に動作パターンを入れる ----------
        ENEMY_ENTRYNORMAL,
        ENEMY_MOVENONE,
        ENEMY_MOVENORMAL,
        ENEMY_MOVERANDOM,               //ランダム
        ENEMY_MOVESPIRAL,               //斬新
        ENEMY_MOVEZIGZAG_H,             //X
        ENEMY_MOVEZIGZAG_V,             //Y
        ENEMY_MOVEZIGZAG,               //XY
        ENEMY_MOVEINFINITE,             //∞
        ENEMY_MOVESQUARE,               //□
        ENEMY_MOVEDIAMOND,              //◇
        ENEMY_MOVESPIRAL_NONSTOP,
        ENEMY_MOVEZIGZAG_H_NONSTOP,
        ENEMY_MOVEZIGZAG_V_NONSTOP,
        ENEMY_MOVEZIGZAG_NONSTOP,
        ENEMY_MOVEINFINITE_NONSTOP,
        ENEMY_MOVESQUARE_NONSTOP,
        ENEMY_MOVEDIAMOND_NONSTOP,
        ENEMY_MOVETARGET,
        ENEMY_ESCAPES,
        ENEMY_MOVEANIME_MAX,

        ENEMY_ATTACKNONE,
        ENEMY_ATTACKMELEE,              //近接型
        ENEMY_ATTACKRANGED,             //遠距離型
        ENEMY_ATTACKMELEECIRCLE,        //近接集団型
        ENEMY_ATTACKRANGEDCIRCLE,       //中距離型
        ENEMY_ATTACKLINE,               //近接集団攻撃型
        ENEMY_ATTACKFAN,                //扇型
        ENEMY_ATTACKMAX,
        ENEMY_NERVOUS,                  //怯んでいる
        ENEMY_BIND,                     //バインド
        ENEMY_DAMAGE,                   //ダメージ

        //----------------------------------
        NUM,
    }

    //-------------------------------------------------------------------------
    void Awake() {
        // An AppCharacter must sit on the same GameObject, because Exec reads Owner.DeltaTime
        // every frame.
        this.Owner = GetComponent<AppCharacter>();

        this.mAnimTime = 0;
        this.mAnimStep = 0;
        this.mAnimStepTime = 0;
        this.mAnimEndTime = (-1);
        this.mAnimReqName = "AnimKAMAE";

        // Init is virtual, so this runs the subclass setup after the fields above are reset.
        this.Init();
    }

    //-------------------------------------------------------------------------
    // Use this for initialization
    void Start () {
	
	}
	
	//-------------------------------------------------------------------------
	// Update is called once per frame
	void Update () {
        this.Exec();
    }

    //-------------------------------------------------------------------------
    public virtual eANIMNO getAnimNo()
    {
        return eANIMNO.NONE;
    }

    //-------------------------------------------------------------------------
    // 初期化
    public virtual void Init()
    {
    }

    //-------------------------------------------------------------------------
    // メイン更新
    public virtual void Exec() {
        // Both timers advance by the owner's DeltaTime, so every subclass step test measures time
        // on that clock.
        this.AnimTime += this.Owner.DeltaTime;
        this.AnimStepTime += this.Owner.DeltaTime;
    }

    //-------------------------------------------------------------------------
    public virtual bool AnimEndCheck()
    {
        // All three conditions must hold: an end time is set (>= 0), elapsed time has reached it,
        // and a follow-up name exists. Example: AnimEndTime 1.2 and AnimTime 1.25 request
        // AnimReqName; with AnimEndTime -1 nothing happens.
        if (this.AnimEndTime >= 0 && this.AnimTime >= this.AnimEndTime && this.AnimReqName.Length > 0)
        {
            Owner.animReq(this.AnimReqName);
            return true;
        }
        return false;
    }

    //-------------------------------------------------------------------------
    public void NextStep(int step) {
        // Only the step and the step timer reset; AnimTime keeps counting from the state's start.
        this.mAnimStep = step;
        this.mAnimStepTime = 0f;
    }

    //-------------------------------------------------------------------------
    public static bool IsAnimEnd(GameObject gobj) {
        // A missing object counts as finished.
        if (gobj == null) {
            return true;
        }
        Animation anim = gobj.GetComponent<Animation>();
        if (anim) {
            // A state counts as playing only while its time is strictly between 0 and its length.
            // An object with no Animation, or whose states are all at 0 or past their end, returns
            // true.
            foreach (AnimationState stat in anim) {
                if (stat.time < stat.length
                    && stat.time > 0) {
                    return false;
                }
            }
        }
        return true;
    }

    //-------------------------------------------------------------------------
    // アニメ再生
    public void MotionPlay(string name, float hokanTime = 0f, float speed = 1f) {
        // The stored HokanTime is added to the per-call value; for example, HokanTime 0.1 and
        // hokanTime 0.2 pass 0.3 to Owner.MotionPlay.
        this.Owner.MotionPlay(name, this.mHokanTime + hokanTime, speed);
    }

    public void MotionPlayChild(string name, GameObject child, float hokanTime = 0f) {
        this.Owner.MotionPlayChild(name, child, this.mHokanTime + hokanTime);
    }
}
