/*
 * Moves a camera from the pose of a previous UP camera back to this object's own placed pose.
 * Awake stores that placed pose as a look-at point, found by CalcTargetPos, plus an offset from
 * that point. OnEnable acts only when the previous camera was UP: it copies that camera's pose and
 * starts a 0.25-second transition. While the transition runs, UpdateStandbyCam lerps the look-at
 * point and slerps the offset from the previous pose to the placed one, then ends the transition
 * itself. Outside that transition, Update leaves the transform alone.
 */
using UnityEngine;

// アップ前カメラ
public class BeforeUpCamera : CameraBase
{
    // カメラ待機時間
    private static readonly float mStandbySec_Normal   = 0.25f;
    /// <summary>
    /// Duration and elapsed time of the offset blend, followed by the same pair for the look-at
    /// blend; OnEnable resets each count to 0 and each duration to mStandbySec_Normal.
    /// </summary>
    private float mStandbySec_pos = 0.5f;
    private float mStandbyCnt_pos = 0.5f;
    private float mStandbySec_tgt = 0.5f;
    private float mStandbyCnt_tgt = 0.5f;

    // 旧カメラ位置
    private Vector3 mOldPos;
    private Vector3 mStartPos;
    private Vector3 mStartTargetPos;

    // 位置変更
    private Vector3 mOldTargetPos;
    private bool mIsStandby;

    public override void Awake()
    {
        base.Awake();

        mStartPos = transform.position;

        mOldPos = transform.position;
        // The placed look-at point is where the placed forward ray meets a world axis plane.
        mStartTargetPos = CalcTargetPos(transform.position, transform.rotation);
        // mStartPos is turned from a world position into an offset from that look-at point, so
        // UpdateStandbyCam rebuilds the end pose around mStartTargetPos.
        mStartPos = mStartPos - mStartTargetPos;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (CameraObj == null)
        {
            Debug.LogError("BattleCamera: CameraObj not found!!!");
            return;
        }

        if (Time.deltaTime < 0.0001f)
        {
            // ポーズ中
            return;
        }

        // Only the transition moves this camera; once it has ended, the final pose stays where it
        // was left.
        if (mIsStandby)
        {
            UpdateStandbyCam();
        }
    }

    void OnEnable()
    {
        if (SystemBase<BattleCameraSystem>.Instance == null)
        {
            return;
        }

        // The transition starts only when the previous camera was the UP camera; after any other
        // camera, this one keeps whatever pose it already has.
        if (SystemBase<BattleCameraSystem>.Instance.GetOldCameraId() == BattleCameraSystem.eBCamera.UP)
        {

            // チェイスの際と同様にupのラインから始まる形に
            Camera camObj = SystemBase<BattleCameraSystem>.Instance.GetOldCamera();
            if (camObj == null)
            {
                // 見つからないこともある
                return;
            }

            // テンプレの構成上、初期値としてセットしなければいけないので超特殊(こわい)
            mIsStandby = true;
            mStandbyCnt_pos = 0.0f;
            mStandbySec_pos = mStandbySec_Normal;
            mStandbyCnt_tgt = 0.0f;
            mStandbySec_tgt = mStandbySec_Normal;

            // 初期位置
            transform.position = camObj.transform.position;
            transform.rotation = camObj.transform.rotation;
            mOldPos = camObj.transform.position;

            // 初期先注視点
            mOldTargetPos = CalcTargetPos(transform.position, transform.rotation);
        }
    }

    void OnDisable()
    {
        if (SystemBase<EffectControlSystem>.Instance != null)
        {
            SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject, "eff_cm_2200_00");
        }
    }

    // カメラ待機中
    private void UpdateStandbyCam()
    {
        // A duration of zero snaps to the end look-at point and avoids dividing by zero.
        if (mStandbySec_tgt <= 0.0001f)
        {
            CameraTarget = mStartTargetPos;
        }
        else
        {
            // 注視点
            CameraTarget = Vector3.Lerp(mOldTargetPos, mStartTargetPos, mStandbyCnt_tgt / mStandbySec_tgt);
        }

        // オフセット
        Vector3 newOfs = mStartPos;

        // 現在のカメラ位置
        Vector3 oldOfs = mOldPos - CameraTarget;
        Vector3 nowOfs;
        if (mStandbySec_tgt <= 0.0001f)
        {
            nowOfs = newOfs;
        }
        else
        {
            // Slerp swings the offset around the look-at point instead of cutting straight across,
            // and it also blends the offset's length.
            nowOfs = Vector3.Slerp(oldOfs, newOfs, mStandbyCnt_pos / mStandbySec_pos);
        }
        Vector3 nowPos = CameraTarget + nowOfs;

        transform.position = nowPos;
        transform.LookAt(CameraTarget);


        // カウントアップ //
        bool isPos = false;
        bool isTgt = false;
        // The finished flags are read before the counts advance. So the call that draws with a
        // full count is the same call that ends the transition: at 60 frames per second, 0.25
        // seconds draws counts 0 through 15/60, 16 frames in all.
        if (mStandbyCnt_pos >= mStandbySec_pos)
        {
            isPos = true;
        }
        mStandbyCnt_pos = Mathf.Min(mStandbyCnt_pos + Time.deltaTime, mStandbySec_pos);

        if (mStandbyCnt_tgt >= mStandbySec_tgt)
        {
            isTgt = true;
        }
        mStandbyCnt_tgt = Mathf.Min(mStandbyCnt_tgt + Time.deltaTime, mStandbySec_tgt);

        if (isPos && isTgt)
        {
            // 停止
            mIsStandby = false;
            // Stores the end pose so that mOldPos and mOldTargetPos match what is on screen.
            mOldPos = transform.position;
            mOldTargetPos = CameraTarget;
        }
    }

    // 注視点計算
    private Vector3 CalcTargetPos(Vector3 pos, Quaternion rot)
    {
        // カメラに映る限界の位置を算出してそこを注視点とする

        Vector3 ret = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

        // 光線方向
        Vector3 fwd = rot * Vector3.forward;

        // The three planes pass through the world origin, one per axis, and the hit nearest the
        // origin wins. Plane.Raycast fails for a plane that is parallel to the ray or behind it.
        // So for a camera at (0, 10, -10) looking along (0, -1, 1), the x plane is skipped and the
        // other two both give (0, 0, 0).
        Plane plane0 = new Plane(Vector3.up, 0.0f);
        Plane plane1 = new Plane(Vector3.forward, 0.0f);
        Plane plane2 = new Plane(Vector3.right, 0.0f);

        bool isRet = false;
        float dist;
        if (plane0.Raycast(new Ray(pos, fwd), out dist)) {
            Vector3 cross = pos + fwd * dist;

            if (cross.magnitude < ret.magnitude)
            {
                ret = cross;
                isRet = true;
            }
        }
        if (plane1.Raycast(new Ray(pos, fwd), out dist)) {
            Vector3 cross = pos + fwd * dist;
            if (cross.magnitude < ret.magnitude)
            {
                ret = cross;
                isRet = true;
            }
        }
        if (plane2.Raycast(new Ray(pos, fwd), out dist)) {
            Vector3 cross = pos + fwd * dist;
            if (cross.magnitude < ret.magnitude)
            {
                ret = cross;
                isRet = true;
            }
        }

        // With no hit at all, the world origin is returned.
        return isRet ? ret : Vector3.zero;
    }
}
