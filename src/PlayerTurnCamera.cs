/*
 * Camera placed at a fixed offset in a player character's local frame. SetupPosition_Player copies
 * the previous battle camera's pose and target, then computes mCurrentPos from PlChr's rotation
 * and mCameraOfs_Player. While mIsPlayerUp is set, each Update puts the camera there, looking at
 * PlChr and kept at least mCameraLenMin away. Each frame it also hides the characters returned for
 * a sphere around the camera and shows them again on the next frame or when disabled.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/*
-----------------------------------------------------------------------------
Player ←→ Enemy カメラ
-----------------------------------------------------------------------------
*/
public class PlayerTurnCamera : CameraBase {
	//--------------------------
    public static readonly float PlayerUpWait = 0.1f;
    public static readonly float PlayerUpWait2 = 0.6f;

    public static readonly float StandbySec = 0.2f;

    public float mVisibleSphereRad = 6.0f;

    /// <summary>
    /// Minimum camera-to-target distance enforced in UpdateToEnemy.
    /// </summary>
    private static readonly float mCameraLenMin = 4.0f;

    //--------------------------
    // 位置
    public Vector3 mCameraOfs_Player = new Vector3(0.0f, 3.0f, 5.0f);

    //--------------------------
    // 変数
    private bool mIsPlayerUp = true;
    private float mPlayerUpWaitCount = 0.0f;

    private float mStandbyCnt = 0.0f;

    private Vector3 mOldPos;
    private Vector3 mOldTargetPos;

    /// <summary>
    /// World position computed in SetupPosition_Player; only that method writes it.
    /// </summary>
    private Vector3 mCurrentPos;
    
    private List<AppCharacter> mChrList = new List<AppCharacter>();

    //--------------------------
    public AppCharacter PlChr {
        get;
        set;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if (this.CameraObj == null) {
            Debug.LogError("EnemyAttackCamera: CameraObj not found!!!");
            return;
        }
        // Frames with almost no delta skip both the move and the visibility pass.
        if (Time.deltaTime < 0.0001f) {
            return;
        }

        //------
        if (this.mIsPlayerUp) {
            // 相手をみる
            this.UpdateToEnemy();

            this.mPlayerUpWaitCount = Mathf.Min(this.mPlayerUpWaitCount + Time.deltaTime, PlayerTurnCamera.PlayerUpWait);
        }

        //------
        this.UpdateCameraVisible();
    }

    //-------------------------------------------------------------------------
    void OnEnable() {

    }

    //-------------------------------------------------------------------------
    void OnDisable() {
        foreach (var item in this.mChrList) {
            if (item == null) {
                continue;
            }
            item.setDraw(true);
        }
        this.mChrList.Clear();
    }

    //-------------------------------------------------------------------------
    // 相手をみる
    private void UpdateToEnemy()
    {
        // カメラ
        Vector3 endPos = mCurrentPos;
        // A lerp factor of 1.0 returns the end point, so the camera goes straight to mCurrentPos
        // and aims at PlChr's current position without easing.
        Vector3 pos = Vector3.Lerp(this.mOldPos, endPos, 1.0f);
        this.CameraTarget = Vector3.Lerp(this.mOldTargetPos, this.PlChr.transform.position, 1.0f);

        Vector3 testDistance = pos - this.CameraTarget;
        // Offsets shorter than 4 are pushed out to 4 along the same direction, or straight up if
        // they are almost zero. The default offset is sqrt(34), about 5.83, so the clamp does not
        // act while PlChr stays where it was at setup.
        if (testDistance.magnitude < PlayerTurnCamera.mCameraLenMin) {
            if (testDistance.magnitude < 0.0001f) {
                testDistance = Vector3.up * PlayerTurnCamera.mCameraLenMin;
                pos = CameraTarget + testDistance;
            }
            else {
                testDistance.Normalize();
                testDistance = testDistance * PlayerTurnCamera.mCameraLenMin;
                pos = CameraTarget + testDistance;
            }
        }

        this.transform.position = pos;
        this.mOldPos = this.transform.position;
        this.transform.LookAt(this.CameraTarget);
        this.mStandbyCnt = Mathf.Min(this.mStandbyCnt + Time.deltaTime, PlayerTurnCamera.StandbySec);
    }


    //-------------------------------------------------------------------------
    public void SetupPosition_Player()
    {
        // PlChr is required; without it nothing is set up.
        if (this.PlChr == null) {
            Debug.LogError("SetupPosition_Player: PlChr={0}", this.PlChr);
            return;
        }

        if (SystemBase<BattleCameraSystem>.Instance == null) {
            return;
        }
        var oldCamObj = SystemBase<BattleCameraSystem>.Instance.GetOldCameraObj();
        if (oldCamObj == null) {
            return;
        }

        //-----
        this.transform.position = oldCamObj.transform.position;
        this.transform.rotation = oldCamObj.transform.rotation;

        // The old target and position are stored, but with lerp factors of 1.0 the first
        // UpdateToEnemy replaces them.
        this.mOldTargetPos = SystemBase<BattleCameraSystem>.Instance.GetOldCameraTarget();

        Quaternion rot = this.PlChr.transform.rotation;
        Vector3 ofs = this.mCameraOfs_Player;
        ofs = rot * ofs;

        this.mOldPos = oldCamObj.transform.position;
        this.mCurrentPos = this.PlChr.transform.position + ofs;

        // Resetting the counters and the flag starts each new turn from the beginning.
        this.mPlayerUpWaitCount = 0.0f;
        this.mIsPlayerUp = true;
        this.mStandbyCnt = 0.0f;
    }

    //-------------------------------------------------------------------------
    private void UpdateCameraVisible()
    {
        //--- 再表示
        foreach (var chr in this.mChrList) {
            if (chr == null) {
                continue;
            }
            chr.setDraw(true);
        }
        this.mChrList.Clear();

        if (!gameObject.activeSelf) {
            return;
        }

        //--- 非表示
        this.mChrList.AddRange(BattleCameraSystem.GetOverlapChr(this.mVisibleSphereRad, this.transform.position, new[] { this.PlChr }));
        foreach (var chr in this.mChrList) {
            if (chr == null) {
                continue;
            }
            chr.setDraw(false);
        }
    }

}
