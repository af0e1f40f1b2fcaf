/*
 * Frames an enemy attack in two phases. SetupPosition_Enemy starts from the previous camera's pose
 * and picks a spot near the attacking enemy held in AtkEnemy. While mIsEnemyUp is set,
 * UpdateToEnemy holds the camera there, pushed out to at least mCameraLenMin and aimed at the
 * enemy. After EnemyUpWait seconds, Update calls SetupPosition_PlayerToEnemy, which places the
 * camera behind and above AtkEnemyTargetPl, facing the enemy. UpdatePlayerToEnemy then keeps that
 * position and re-aims at the enemy each frame. Both properties must be set before the setup
 * calls, and AtkEnemy must stay set while the camera updates.
 */
using UnityEngine;

// 敵攻撃カメラ
public class EnemyAttackCamera : CameraBase
{
    public AppCharacter AtkEnemy { get; set; }
    public AppCharacter AtkEnemyTargetPl { get; set; }

    // カメラ待機時間
    public static readonly float StandbySec;
    private float mStandbyCnt = 0.0f;

    // 旧カメラ位置
    private Vector3 mOldPos;

    // 旧注視点
    private Vector3 mOldTargetPos;

    // 位置変更カメラ位置用
    private Vector3 mCurrentPos;

    // 敵上カメラオフセット値
    public Vector3 mCameraOfs_Enemy = new Vector3(0, 3, 5);
    // プレイヤーから敵カメラオフセット値
    public Vector3 mCameraOfs_PlayerToEnemy = new Vector3(0, 5, -5);

    // 最小
    private static readonly float mCameraLenMin = 25.0f;

    // カメラ上昇待機
    private float mEnemyUpWaitCount;
    // カメラ上昇時間
    public static readonly float EnemyUpWait = 0.4f;
    // カメラ上昇
    private bool mIsEnemyUp;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (CameraObj == null)
        {
            Debug.LogError("EnemyAttackCamera: CameraObj not found!!!");
            return;
        }

        if (Time.deltaTime < 0.0001f)
        {
            // ポーズ中
            return;
        }

        // まずは敵上にして、カメラが動いている感、明らかに回り込んでいる感を出す
        if (mIsEnemyUp)
        {
            UpdateToEnemy();

            mEnemyUpWaitCount = Mathf.Min(mEnemyUpWaitCount + Time.deltaTime, EnemyUpWait);
            if (mEnemyUpWaitCount >= EnemyUpWait)
            {
                // プレイヤーから敵のカメラに変更する

                SetupPosition_PlayerToEnemy();
                mIsEnemyUp = false;
            }
        }

        // 敵上からプレイヤーまでのカメラに移行
        if (mIsEnemyUp == false)
        {
            UpdatePlayerToEnemy();
        }
    }

    void OnEnable()
    {
    }

    // 敵を見ているカメラ
    private void UpdateToEnemy()
    {
        // カメラ位置
        Vector3 nowPos = mCurrentPos;
        // A lerp factor of 1 gives nowPos itself; the look-at point below likewise becomes the
        // enemy's position.
        Vector3 nowTarget = Vector3.Lerp(mOldPos, nowPos, 1.0f);


        //------ 注視点指定
        CameraTarget = Vector3.Lerp(mOldTargetPos, AtkEnemy.transform.position, 1.0f);

        // 距離算出
        Vector3 diff = nowTarget - CameraTarget;
        // Keeps the camera at least 25 units from the enemy. For an unrotated enemy, the default
        // offset (0, 3, 5) has a length of about 5.83, so the camera moves along that same
        // direction to about (0, 12.9, 21.4) from the enemy. A zero offset puts the camera
        // straight above the enemy.
        if (diff.magnitude < mCameraLenMin)
        {
            // カメラ最短距離以内ならば距離を伸ばす
            if (diff.magnitude < 0.0001f)
            {
                diff = Vector3.up * mCameraLenMin;
                nowTarget = CameraTarget + diff;
            }
            else
            {
                diff.Normalize();
                diff *= mCameraLenMin;
                nowTarget = CameraTarget + diff;
            }
        }

        transform.position = nowTarget;
        mOldPos = transform.position;

        transform.LookAt(CameraTarget);

        mStandbyCnt = Mathf.Min(mStandbyCnt + Time.deltaTime, StandbySec);
    }

    // 敵からプレイヤーを見るカメラ
    private void UpdatePlayerToEnemy()
    {
        // カメラ位置
        Vector3 nowPos = mCurrentPos;

        // SetupPosition_PlayerToEnemy fixes this position; only the aim follows the enemy as it
        // moves.
        transform.position = nowPos;
        mOldPos = transform.position;


        //------ 注視点指定
        CameraTarget = AtkEnemy.transform.position;
        transform.LookAt(CameraTarget);


        // キャラ選択ビューのためのカウントアップ
        // 停止中にも行われるのは想定外の挙動とはならないと見た
        mStandbyCnt = Mathf.Min(mStandbyCnt + Time.deltaTime, StandbySec);

    }

    // 敵を見るカメラセットアップ
    public void SetupPosition_Enemy()
    {
        if (AtkEnemy == null)
        {
            Debug.LogError("SetupPosition_Enemy: AtkEnemy={0}", AtkEnemy);
            return;
        }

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
        // 初期注視点
        mOldTargetPos = SystemBase<BattleCameraSystem>.Instance.GetOldCameraTarget();


        // Y軸回転を掛ける(敵のY軸回転です)
        Quaternion rot = AtkEnemy.transform.rotation;
        // オフセット
        Vector3 ofs = mCameraOfs_Enemy;
        // 回転計算
        ofs = rot * ofs;

        // 旧カメラ位置
        mOldPos = camObj.transform.position;

        // 現在のカメラ位置(敵上カメラ位置を取得)
        mCurrentPos = AtkEnemy.transform.position + ofs;

        // Starts the enemy-side phase and restarts its timer; Update then runs that phase.
        mEnemyUpWaitCount = 0.0f;
        mIsEnemyUp = true;
        mStandbyCnt = 0.0f;
    }

    // プレイヤーから敵を見るカメラセットアップ
    public void SetupPosition_PlayerToEnemy()
    {
        if (AtkEnemy == null || AtkEnemyTargetPl == null)
        {
            Debug.LogError("SetupPosition_PlayerToEnemy: AtkEnemy={0}, AtkEnemyTargetPl={1}", AtkEnemy, AtkEnemyTargetPl);
            return;
        }

        // X軸変更
        Vector3 dir = AtkEnemy.transform.position - AtkEnemyTargetPl.transform.position;
        // 敵プレイヤー間の距離(これに合わせた回転)
        Quaternion q;
        q = new Quaternion();
        q.SetLookRotation(dir, Vector3.up);
        Vector3 l = mCameraOfs_PlayerToEnemy;
        // 回転計算
        l = q * l;

        // 旧カメラ位置
        mOldPos = transform.position;
        // 現在のカメラ位置(自身のカメラオフセット値を取得)
        mCurrentPos = AtkEnemyTargetPl.transform.position + l;


        mStandbyCnt = 0.0f;


        Vector3 nowPos = mCurrentPos;

        // The pose is applied immediately, so the switch shows no blend from the enemy-side
        // position.
        transform.position = nowPos;
        mOldPos = transform.position;


        //------ 注視点指定
        CameraTarget = AtkEnemy.transform.position;
        transform.LookAt(CameraTarget);
    }
}
