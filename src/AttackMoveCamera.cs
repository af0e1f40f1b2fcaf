/*
 * Positions a battle camera that follows the BattleCameraSystem target while trying to keep that
 * target's own enemy in frame. OnEnable takes over from the previous camera. It copies that
 * camera's pose, turns the offset direction by its yaw and snaps to a starting spot. On every
 * unpaused frame, UpdateFollowCam eases the look-at point toward the target and slerps the camera
 * offset toward a desired one. Both paths size the offset with
 * BattleCameraSystem.CalcSphereInCamera, using the enemy distance capped at mSphereLenMax, and
 * then push the camera out to at least mCameraLenMin. mOldPos and mOldTargetPos carry the previous
 * frame's pose from one call to the next.
 */
using UnityEngine;

/**
 *	キャラ引き寄せ攻撃
 */
public class AttackMoveCamera : CameraBase
{
    // 最小
    private static readonly float mCameraLenMin = 32.0f;
    // 最大
    private static readonly float mSphereLenMax = 4.0f;

    // カメラ待機秒数
    private float mStandbySec = 0.5f;
    // カメラ待機カウント
    private float mStandbyCnt = 0.0f;
    // カメラ待機位置
    private Vector3 mStandbyPos;
    private Vector3 mStandbyTargetPos;

    // 旧カメラ位置
    private Vector3 mOldPos;
    private Vector3 mOldTargetPos;

    // カメラオフセット値
    public Vector3 mCameraOfs = new Vector3(0, 13, -12);
    // カメラオフセット値(アタック)
    public Vector3 mCameraOfsBreak = new Vector3(0, 13, -12);
    public Vector3 mCameraOfsDir;

    public override void Awake()
    {
        base.Awake();

        // ベクトルを正規化
        mCameraOfsDir = Vector3.Normalize(mCameraOfs);

        // Seeds the previous position, so the first follow frame starts from where this object was
        // placed if OnEnable finds no previous camera.
        mOldPos = transform.position;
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
            Debug.LogError("AttackMoveCamera: CameraObj not found!!!");
            return;
        }

        // A near-zero frame time is treated as a pause, and returning here also keeps the
        // per-frame slerp from advancing while paused.
        if (Time.deltaTime < 0.0001f)
        {
            // ポーズ中
            return;
        }

        UpdateFollowCam();
    }

    void OnEnable()
    {
        if (SystemBase<BattleCameraSystem>.Instance == null)
        {
            return;
        }

        // チェイスの際と同様に戦闘時のラインから始まる形に
        GameObject camObj = SystemBase<BattleCameraSystem>.Instance.GetOldCameraObj();
        if (camObj == null)
        {
            return;
        }

        // 初期位置
        transform.position = camObj.transform.position;
        transform.rotation = camObj.transform.rotation;
        mOldPos = camObj.transform.position;

        // 初期注視点
        mOldTargetPos = SystemBase<BattleCameraSystem>.Instance.GetOldCameraTarget();

        //------------------------
        // カメラパラメータ(オフセット) XZ変更
        Vector3 dir = transform.worldToLocalMatrix.GetRow(2);
        Quaternion q = Quaternion.AngleAxis(Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, Vector3.up);

        mCameraOfsDir = q * Vector3.Normalize(mCameraOfs);


        // 注視点をセットする
        CameraTarget = SystemBase<BattleCameraSystem>.Instance.Target.transform.position;
        mOldTargetPos = CameraTarget;

        // 球の半径
        GameObject enemyObj = null;
        AppCharacter chr = SystemBase<BattleCameraSystem>.Instance.Target.GetComponent<AppCharacter>();
        if (chr != null)
        {
            enemyObj = chr.GetTarget();
        }

        // カメラＹ値算出(カメラに球が映るように)
        Vector3 ofs;

        float sphRad = 0.0f;
        if (enemyObj != null)
        {
            // キャラクター間の距離
            sphRad = (enemyObj.transform.position - CameraTarget).magnitude;
        }
        // The enemy distance is capped at 4 units, so a far-away enemy does not keep pushing the
        // camera further back.
        if (sphRad > mSphereLenMax)
        {
            // 最大値になっている時
            sphRad = mSphereLenMax;
        }
        // The returned value is used as a length along the unit offset direction, so ofs points
        // along mCameraOfsDir with that length.
        float tmpY = BattleCameraSystem.CalcSphereInCamera(sphRad, CameraObj);
        ofs = mCameraOfsDir * tmpY;
        //------------------------

        // 現在のカメラオフセット値
        Vector3 nowOfs = ofs;

        // 現在のカメラ位置
        Vector3 nowPos = CameraTarget + nowOfs;

        // 距離算出
        Vector3 diff = nowPos - CameraTarget;
        // Keeps the camera at least 32 units from the look-at point. A 20-unit offset is stretched
        // along its own direction to 32. A near-zero offset has no direction, so the camera is put
        // straight above the target instead.
        if (diff.magnitude < mCameraLenMin)
        {
            // カメラ最短距離以内ならば距離を伸ばす
            if (diff.magnitude < 0.0001f)
            {
                diff = Vector3.up * mCameraLenMin;
                nowPos = CameraTarget + diff;
            }
            else
            {
                diff.Normalize();
                diff *= mCameraLenMin;
                nowPos = CameraTarget + diff;
            }
        }
        // Setting mOldPos here makes the first follow frame slerp from this pose rather than from
        // the previous camera's pose.
        transform.position = nowPos;
        mOldPos = transform.position;
        transform.LookAt(CameraTarget);
    }

    // カメラ更新
    private void UpdateFollowCam()
    {
        if (SystemBase<BattleCameraSystem>.Instance.Target == null)
        {
            // 再生時に追尾するターゲットを設定できていないので、先に抜ける
            return;
        }

        //------ 注視点指定
        CameraTarget = SystemBase<BattleCameraSystem>.Instance.Target.transform.position;
        // The look-at point moves part of the way from last frame's point to the target's
        // position. The fraction is Utility.EaseCurve.EaseIn of the gap divided by 12, so the
        // catch-up rate depends on how far the target is from the last point.
        CameraTarget = Vector3.Lerp(mOldTargetPos, CameraTarget, CalcDistanceRate(mOldTargetPos, CameraTarget, 12));
        mOldTargetPos = CameraTarget;

        // 球の半径
        GameObject enemyObj = null;
        AppCharacter chr = SystemBase<BattleCameraSystem>.Instance.Target.GetComponent<AppCharacter>();
        if (chr != null)
        {
            enemyObj = chr.GetTarget();
        }

        // カメラＹ値算出(カメラに球が映るように)
        Vector3 ofs;
        // With no enemy, or with BattleSystem in AllReflectMode, mCameraOfsBreak is used as it is,
        // without the yaw that was applied to mCameraOfsDir.
        if (enemyObj != null && !SystemBase<BattleSystem>.Instance.AllReflectMode)
        {
            float sphRad = (enemyObj.transform.position - CameraTarget).magnitude;
            if (sphRad > mSphereLenMax)
            {
                // 最大値になっている時
                sphRad = mSphereLenMax;
            }
            float tmpY = BattleCameraSystem.CalcSphereInCamera(sphRad, CameraObj);
            ofs = mCameraOfsDir * tmpY;
        }
        else
        {
            // 全反射の時のカメラポジションから変更しない
            ofs = mCameraOfsBreak;
        }

        // 現在のカメラオフセット値
        Vector3 oldOfs = mOldPos - CameraTarget;
        // Slerp blends both the direction and the length of the offset, moving 3 percent of the
        // way toward the desired offset each frame, so the speed of the approach depends on the
        // frame rate.
        Vector3 nowOfs = Vector3.Slerp(oldOfs, ofs, 0.03f);

        // 現在のカメラ位置
        Vector3 nowPos = CameraTarget + nowOfs;

        // キャラ選択ビューのためのカウントアップ
        // 停止中にも行われるのは想定外の挙動とはならないと見た
        mStandbyCnt = Mathf.Min(mStandbyCnt + Time.deltaTime, mStandbySec);

        // 距離算出
        Vector3 diff = nowPos - CameraTarget;
        // Applies the same 32-unit minimum as OnEnable, after the slerp, so smoothing can never
        // bring the camera closer than that.
        if (diff.magnitude < mCameraLenMin)
        {
            // カメラ最短距離以内ならば距離を伸ばす
            if (diff.magnitude < 0.0001f)
            {
                diff = Vector3.up * mCameraLenMin;
                nowPos = CameraTarget + diff;
            }
            else
            {
                diff.Normalize();
                diff *= mCameraLenMin;
                nowPos = CameraTarget + diff;
            }
        }

        transform.position = nowPos;
        mOldPos = transform.position;
        transform.LookAt(CameraTarget);
    }

    //-------------------------------------------------------
    // easeCurveを使った値
    private float CalcDistanceRate(Vector3 pos1, Vector3 pos2, float limit)
    {
        // 距離を計算してeaseCurveの値を返す //

        float len = (pos2 - pos1).magnitude;
        float res = Utility.EaseCurve.EaseIn.Get(len / limit);

        return res;
    }

    // はみ出る分だけしか滑らせないようにするので、こっちのパターンは不要かと
    private float CalcDistanceRate(float pos1, float pos2, float limit)
    {
        // 距離を計算してeaseCurveの値を返す //

        float res = Utility.EaseCurve.EaseIn.Get((pos2 - pos1) / limit);

        return res;
    }
}
