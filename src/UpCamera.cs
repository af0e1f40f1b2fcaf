/*
 * Overhead camera with two separate motions. Awake records the start position and finds where the
 * camera's forward ray meets the ground plane y=0, storing the position as an offset from that
 * point. startUpCameraMove and returnUpCameraMove set up a timed ease-out move, either toward a
 * point lowered by zoom or back to the Awake position, and Update advances it each frame. A
 * standby phase, when mIsStandby is set, blends the target and offset toward the start framing.
 */
using UnityEngine;

/*
-----------------------------------------------------------------------------
UpdateStandbyCam() : 更新処理
-----------------------------------------------------------------------------
*/

public class UpCamera : CameraBase {
    //--------------------------
    // 変数	
    private Vector3 mOldPos;
    private Vector3 mStartPos;
    private Vector3 mStartTargetPos;
    private Vector3 mOldTargetPos;

    private Vector3 mMoveStartPos;
    private Vector3 mMoveEndPos;
    private Vector3 mMoveDist;
    private Vector3 mDefaultPos;

    private float mMoveCnt;
    private float mMoveCntMax;
    private bool mIsMove;
    private bool mIsMoveReturn;



    private bool mIsStandby;

    /// <summary>
    /// The counters start equal to their durations, so a standby pass that begins without lowering
    /// them blends at t = 1 straight away.
    /// </summary>
    private float mStandbySec_pos = 0.25f;
    private float mStandbyCnt_pos = 0.25f;
    private float mStandbySec_tgt = 0.25f;
    private float mStandbyCnt_tgt = 0.25f;



    //-------------------------------------------------------------------------
    //プロパティ
    //-------------------------------------------------------------------------
    public bool IsMove
    {
        get { return mIsMove; }
    }

    //-------------------------------------------------------------------------
    public override void Awake()
    {
        base.Awake();

        // 補完用の距離計算
        mStartPos = this.transform.position;
        mOldPos = this.transform.position;
        mDefaultPos = this.transform.position;
        Vector3 dir = this.transform.rotation * Vector3.forward;
        // Ground plane y=0 with an upward normal; Raycast only succeeds when the forward ray meets
        // it in front of the camera, and otherwise mStartTargetPos keeps its default.
        Plane plane = new Plane(Vector3.up, 0.0f);
        float dis;
        if ( plane.Raycast( new Ray(this.transform.position, dir), out dis)){
            this.mStartTargetPos = this.transform.position + dir * dis;
        }

        // mStartPos becomes the offset from the ground point. A camera at (0,10,-10) looking down
        // at 45° hits (0,0,0), which gives the offset (0,10,-10).
        this.mStartPos = this.mStartPos - this.mStartTargetPos;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (this.CameraObj == null) {
            Debug.LogError("BattleCamera: CameraObj not found!!!");
            return;
        }
        if (Time.deltaTime < 0.0001f) {
            return;
        }

        if (this.mIsStandby)
        {
            UpdateStandbyCam();
        }

        if(this.mIsMove)
        {
            updateUpCameraMove();
        }
    }

    public void startUpCameraMove(Vector3 TargetPos,float time,float zoom)
    {
        // Starting from the current position lets a new move begin smoothly from wherever an
        // earlier one stopped.
        this.mMoveStartPos = this.transform.position;
        this.mMoveEndPos = TargetPos;
        // Only x and z come from TargetPos; the height is the Awake height minus zoom, so a
        // default y of 10 with zoom 3 ends at y 7.
        this.mMoveEndPos.y = this.mDefaultPos.y - zoom;
        this.mMoveDist = this.mMoveEndPos - this.mMoveStartPos;
        this.mMoveCnt = 0.0f;
        this.mMoveCntMax = time;
        this.mIsMove = true;
        this.mIsMoveReturn = false;
    }

    public void returnUpCameraMove(float time)
    {
        Debug.Log("returnUpCameraMove {0} / {1} /{2}", this.mDefaultPos.x, this.mDefaultPos.y, this.mDefaultPos.z);
        this.mMoveStartPos = this.transform.position;
        this.mMoveEndPos = this.mDefaultPos;
        this.mMoveDist = this.mMoveEndPos - this.mMoveStartPos;
        this.mMoveCnt = 0.0f;
        this.mMoveCntMax = time;
        this.mIsMove = true;
        this.mIsMoveReturn = true;
    }

    void updateUpCameraMove()
    {
        this.mMoveCnt += Time.deltaTime;

        if (this.mMoveCnt < this.mMoveCntMax)
        {
            float rate = this.mMoveCntMax - this.mMoveCnt;
            // Ease-out rate = 1 - (1 - t)^2 with t = cnt/max: a quarter of the way gives 0.4375,
            // halfway gives 0.75.
            rate = 1.0f - rate * rate / (this.mMoveCntMax * this.mMoveCntMax);

            //単純な横運動
            Vector3 pos = mMoveStartPos;
            pos.x += this.mMoveDist.x * rate;
            pos.y += this.mMoveDist.y * rate;
            pos.z += this.mMoveDist.z * rate;

            this.transform.position = pos;
        }

        // mIsMove clears only once the counter is strictly past the duration; callers can poll
        // IsMove to see when it does.
        if (this.mMoveCnt > this.mMoveCntMax && this.mIsMove == true)
        {
            this.mIsMove = false;
        }
    }

    void OnEnable() {
        if (SystemBase<BattleCameraSystem>.Instance == null) {
            return;
        }
    }

    private void UpdateStandbyCam() {
        Vector3 ofs = this.mStartPos;
        // A near-zero target duration avoids dividing by zero and jumps straight to the start
        // target.
        if (this.mStandbySec_tgt <= 0.0001f) {
            this.CameraTarget = this.mStartTargetPos;
        }
        else {
            this.CameraTarget = Vector3.Lerp(mOldTargetPos, this.mStartTargetPos, this.mStandbyCnt_tgt / this.mStandbySec_tgt);
        }

        Vector3 distance = this.mOldPos - this.CameraTarget;
        Vector3 rot;
        if (this.mStandbySec_tgt <= 0.0001f) {
            rot = ofs;
        }
        else {
            // The offset is slerped from the stored camera-to-target vector toward mStartPos, so
            // the camera swings around the target instead of moving in a straight line.
            rot = Vector3.Slerp(distance, ofs, this.mStandbyCnt_pos / this.mStandbySec_pos);
        }
        Vector3 pos = this.CameraTarget + rot;
        
        this.transform.position = pos;
        this.transform.LookAt(this.CameraTarget);

        bool posEnd=false;
        bool tgtEnd=false;
        // The end flags are read before the counters advance, so standby ends on the frame after
        // both counters reach their durations.
        if(this.mStandbyCnt_pos >= this.mStandbySec_pos) {
            posEnd=true;
        }
        this.mStandbyCnt_pos = Mathf.Min(this.mStandbyCnt_pos + Time.deltaTime, this.mStandbySec_pos);

        if(this.mStandbyCnt_tgt >= this.mStandbySec_tgt) {
            tgtEnd=true;
        }
        this.mStandbyCnt_tgt = Mathf.Min(this.mStandbyCnt_tgt + Time.deltaTime, this.mStandbySec_tgt);



        if (posEnd && tgtEnd) {
            this.mIsStandby = false;
            // The final pose is stored as the starting point for any later blend.
            this.mOldPos = this.transform.position;
            this.mOldTargetPos = this.CameraTarget;
        }
    }
}
