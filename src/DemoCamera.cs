/*
 * Drives an animated demo camera anchored to the BattleCameraSystem target. On each unpaused
 * frame, Update moves this object onto the target's pose and hides characters near the camera. It
 * also advances the timer for the clip that PlayDemo started on the Controller child. When that
 * clip's length has passed and auto reset is on, control goes back to the previous camera.
 * mChrList holds the characters hidden in the last frame, so each pass and OnDisable can show them
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

// デモカメラ
public class DemoCamera : CameraBase
{
    // カメラの演出時間
    private float mAnmTime;
    // カメラの演出時間経過
    private float mAnmTimeCnt;
    // カメラの自動リセットフラグ
    private bool mIsAutoReset;
    // 視界可視
    private bool mIsVisible;

    // 見えなくする半径
    public float mVisibleSphereRad = 2.0f;
    // 半径内にいるキャラ
    private List<AppCharacter> mChrList = new List<AppCharacter>();

    public override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.deltaTime < 0.0001f)
        {
            // ポーズ中
            return;
        }

        // シーン上の位置
        if (SystemBase<BattleCameraSystem>.Instance.Target != null)
        {
            // The root copies the target's position and rotation, so the animated Controller child
            // moves the camera relative to the target.
            transform.position = SystemBase<BattleCameraSystem>.Instance.Target.transform.position;
            transform.rotation = SystemBase<BattleCameraSystem>.Instance.Target.transform.rotation;
        }
        else
        {
            // Without a target, the root sits at the world origin.
            transform.position = Vector3.zero;
            transform.rotation = Quaternion.identity;
        }

        // カメラ位置に映るキャラを不可視にする
        UpdateCameraVisible();

        // 演出時間
        UpdateParam();
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Shows again every character hidden by the last visibility pass, skipping destroyed entries,
    /// so none stay hidden after this camera is switched off.
    /// </summary>
    void OnDisable()
    {
        // カメラ位置のオブジェクトを再可視にする
        foreach (AppCharacter chr in mChrList)
        {
            if (chr == null)
            {
                continue;
            }
            chr.setDraw(true);
        }
        mChrList.Clear();

        if (SystemBase<EffectControlSystem>.Instance != null)
        {
            SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject, "eff_cm_2100_00");
            SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject, "eff_cm_2200_00");
        }
    }

    // デモ再生
    public float PlayDemo(string anmName, bool isAutoReset = true, bool isVisible = true)
    {
        // コントローラーを探す
        Transform cont = this.gameObject.transform.Find("Controller");

        mAnmTime = 0.0f;
        // A missing Controller, Animation or clip returns 0. That also leaves the timer idle,
        // because UpdateParam needs mAnmTime to be above 0.
        if (cont == null || cont.animation == null)
        {
            return mAnmTime;
        }

        // アニメーションが存在していない
        if (cont.animation[anmName] == null)
        {
            return mAnmTime;
        }

        // アニメーションを再生
        cont.animation[anmName].layer = -1;
        cont.animation.Play(anmName);
        // The clip length is both returned to the caller and used as the timer limit, so a
        // 3-second clip switches back after 3 seconds of unpaused frames.
        mAnmTime = cont.animation[anmName].length;
        mAnmTimeCnt = 0.0f;
        mIsAutoReset = isAutoReset;
        mIsVisible = isVisible;

        return mAnmTime;
    }

    // 演出時間の更新
    private void UpdateParam()
    {
        // 時間カウント
        mAnmTimeCnt = Mathf.Min(mAnmTimeCnt + Time.deltaTime, mAnmTime);
        // The count is clamped to mAnmTime, so this end test fires once and resets both values.
        // After that the timer stays idle until the next PlayDemo.
        if (mAnmTime > 0.0f && mAnmTimeCnt >= mAnmTime)
        {
            // アニメーション終了
            mAnmTimeCnt = 0.0f;
            mAnmTime = 0.0f;

            if (mIsAutoReset)
            {
                // 前のカメラに戻す
                SystemBase<BattleCameraSystem>.Instance.SelectCamera(SystemBase<BattleCameraSystem>.Instance.GetOldCameraId());
            }
        }
    }

    // カメラ位置に映るキャラを不可視にする
    private void UpdateCameraVisible()
    {
        // 可視化を戻す
        foreach (AppCharacter chr in mChrList)
        {
            if (chr == null)
            {
                continue;
            }
            chr.setDraw(true);
        }
        mChrList.Clear();

        if (gameObject.activeSelf == false)
        {
            return;
        }
        // When PlayDemo passed isVisible as false, no character is hidden.
        if (mIsVisible == false)
        {
            return;
        }

        AppCharacter selfChr = null;
        if (SystemBase<BattleCameraSystem>.Instance.Target != null)
        {
            selfChr = SystemBase<BattleCameraSystem>.Instance.Target.GetComponent<AppCharacter>();
        }
        // The sphere is centred on the Camera's own position, which the animation moves, not on
        // this root. selfChr, which is null when there is no target, goes in the array passed as
        // the last argument.
        mChrList.AddRange(BattleCameraSystem.GetOverlapChr(mVisibleSphereRad, CameraObj.gameObject.transform.position, new[] { selfChr }));
        foreach (AppCharacter chr in mChrList)
        {
            if (chr == null)
            {
                continue;
            }
            chr.setDraw(false);
        }
    }

    //====================
    // 現在のカメラをシェイクさせる
    public void ReqShake(int type)
    {
        // Enum.ToObject does not check the range, so an int outside the defined values gives an
        // undefined eShakeType value.
        CameraShake.eShakeType cType = (CameraShake.eShakeType)(int)System.Enum.ToObject(typeof(CameraShake.eShakeType), type);
        SystemBase<BattleCameraSystem>.Instance.ShakeCurrentCamera(cType);
    }
}
