/*
 * Close-up camera that frames an attacker and its target. SetupPosition copies the previous battle
 * camera's pose, picks which side of the attack line to shoot from, and starts a standby phase.
 * Update eases from the old view to that side over mStandbySec, then switches to slow per-frame
 * following. Each frame it also shows again the characters hidden last frame and hides others that
 * lie inside mVisibleSphereRad and nearer the camera than the farther combatant; OnDisable shows
 * them again, reactivates the stage and removes two effects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/*
-----------------------------------------------------------------------------
UpdateStandbyCam() : 更新処理
-----------------------------------------------------------------------------
*/
public class FinishCamera : CameraBase {
    /// <summary>
    /// Radius of the sphere around the camera used to find characters that may block the shot.
    /// </summary>
    public float mVisibleSphereRad = 10.0f;

    //--------------------------
    private Vector3 mOldPos = Vector3.zero;
    private Vector3 mOldTargetPos = Vector3.zero;
    private bool mIsStandby = true;
    /// <summary>
    /// Length of the standby ease in seconds; mStandbyCnt is clamped to it.
    /// </summary>
    public readonly float mStandbySec = 1.0f;
    private float mStandbyCnt = 0.0f;
    private Vector3 mCameraOfsTarget;
    private List<AppCharacter> mChrList = new List<AppCharacter>();
    /// <summary>
    /// Only its direction is used: Awake normalizes it, so (3,1,3) becomes about (0.69,0.23,0.69).
    /// The length comes from mCameraLenMin and the sphere scale.
    /// </summary>
    public Vector3 mCameraOfs = new Vector3(3.0f, 1.0f, 3.0f);
    /// <summary>
    /// Minimum distance from camera to target. SetupPosition sets it to FinishCameraLen or
    /// OtherCameraLen, and it also sets the length of the target offset.
    /// </summary>
    private float mCameraLenMin = 2.0f;
    //--------------------------
    public float FinishCameraLen = 2.0f;
    public float OtherCameraLen = 2.5f;
    //--------------------------
    public Vector3 OrgPos {
        get;
        set;
    }
    public Vector3 OrgTargetPos {
        get;
        set;
    }
    public AppCharacter AtkChr {
        get;
        set;
    }
    public AppCharacter AtkTargetChr {
        get;
        set;
    }

    public override void Awake()
    {
        base.Awake();

        this.mCameraOfs.Normalize();
        this.mOldPos = this.transform.position;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Frames with almost no delta return early, which also leaves the hidden characters as
        // they are.
        if (Time.deltaTime < 0.0001f) {
            return;
        }
        
        // With either combatant missing, the camera stays where it is, and UpdateCameraVisible
        // only shows the hidden characters again.
        if (this.CameraObj != null && this.AtkChr != null && this.AtkTargetChr != null) {
            if (this.mIsStandby) {
                this.UpdateStandbyCam();
            }
            else {
                this.UpdateFollowCam();
            }
        }

        this.UpdateCameraVisible();
    }

    public void SetupPosition(bool isFinish)
    {
        if (SystemBase<BattleCameraSystem>.Instance == null) {
            return;
        }
        var oldCamObj = SystemBase<BattleCameraSystem>.Instance.GetOldCameraObj();
        if (oldCamObj == null) {
            return;
        }

        if (this.AtkTargetChr == null) {
            return;
        }

        // Resetting these restarts the ease each time a new shot is set up.
        this.mIsStandby = true;
        this.mStandbyCnt = 0.0f;
        
        if (isFinish) {
            this.mCameraLenMin = this.FinishCameraLen;
        }
        else {
            this.mCameraLenMin = this.OtherCameraLen;
        }

        //----
        this.transform.position = oldCamObj.transform.position;
        this.transform.rotation = oldCamObj.transform.rotation;

        this.mOldPos = oldCamObj.transform.position;
        this.mOldTargetPos = SystemBase<BattleCameraSystem>.Instance.GetOldCameraTarget();

        //----
        Vector3 ofs = new Vector3(-this.mCameraOfs.x, this.mCameraOfs.y, this.mCameraOfs.z);
        Vector3 attackVec = this.AtkChr.transform.position - this.AtkTargetChr.transform.position;
        // LookRotation faces from the target toward the attacker; rotating the offsets by it
        // places them relative to the attack direction.
        Quaternion rot = Quaternion.LookRotation(attackVec);
        Vector3 ofsR = rot * this.mCameraOfs;
        Vector3 ofsL = rot * ofs;

        Vector3 vec = this.transform.position - this.AtkChr.transform.position;
        vec.Normalize();
        float dotR = Vector3.Dot(ofsR, vec);
        float dotL = Vector3.Dot(ofsL, vec);

        // The side whose offset points most along the current camera direction from the attacker
        // wins, so the camera stays on its current side instead of swinging across the line. If
        // the old camera lies on ofsR's side, dotR is larger and ofsR is chosen.
        if (dotR > dotL) {
            this.mCameraOfsTarget = ofsR * this.mCameraLenMin;
        }
        else {
            this.mCameraOfsTarget = ofsL * this.mCameraLenMin;
        }

        // The Org values record where the shot began.
        this.OrgPos = this.mOldPos;
        this.OrgTargetPos = this.mOldTargetPos;
    }

    void OnEnable() {
        
    }

    void OnDisable() {
        foreach (var chr in this.mChrList) {
            if (chr == null) {
                continue;
            }
            chr.setDraw(true);
        }
        this.mChrList.Clear();
        if (SystemBase<BattleSystem>.Instance != null) {
            SystemBase<BattleSystem>.Instance.SetStageActive(true);
        }
        if (SystemBase<EffectControlSystem>.Instance != null) {
            SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject, "eff_cm_2100_00");//spirit
            SystemBase<EffectControlSystem>.Instance.RemoveEft(this.gameObject, "eff_cm_2101_00");//black_spirit
        }
    }

    //-------------------------------------------------------------------------
    private void UpdateStandbyCam()
    {
        // Adding 1 pads the distance between the combatants, and half of it is the radius given to
        // CalcSphereInCamera, whose result scales the offset; combatants 3 apart give radius 2.
        float dis = (this.AtkTargetChr.transform.position - this.AtkChr.transform.position).magnitude;
        dis = dis + 1.0f;
        float scale = BattleCameraSystem.CalcSphereInCamera(dis / 2.0f, this.CameraObj);

        Vector3 ofs = this.mCameraOfsTarget * scale;
        this.CameraTarget = this.AtkTargetChr.transform.position;
        // The ease factor runs from 0 to 1 as mStandbyCnt/mStandbySec, and mOldTargetPos is
        // overwritten every frame, so each lerp starts from the previous frame's target, not from
        // a fixed start.
        this.CameraTarget = Vector3.Lerp(this.mOldTargetPos, this.CameraTarget, Utility.EaseCurve.EaseOut.Get(this.mStandbyCnt / this.mStandbySec));
        this.mOldTargetPos = this.CameraTarget;

        Vector3 distnace = this.mOldPos - this.CameraTarget;
        // Vector3.Slerp turns the offset from mOldPos toward the goal offset and blends its length
        // linearly; mOldPos stays fixed until standby ends.
        Vector3 rot = Vector3.Slerp(distnace, ofs, Utility.EaseCurve.EaseOut.Get(this.mStandbyCnt / this.mStandbySec));
        Vector3 pos = this.CameraTarget + rot;

        Vector3 testDistance = pos - this.CameraTarget;
        // Keeps the camera at least mCameraLenMin from the target; an offset near zero has no
        // direction, so straight up is used instead.
        if (testDistance.magnitude < this.mCameraLenMin) {
            if (testDistance.magnitude < 0.0001f) {
                testDistance = Vector3.up * this.mCameraLenMin;
                pos = this.CameraTarget + testDistance;
            }
            else {
                testDistance.Normalize();
                testDistance = testDistance * this.mCameraLenMin;
                pos = this.CameraTarget + testDistance;
            }
        }

        this.transform.position = pos;
        this.transform.LookAt(this.CameraTarget);

        // The test comes before the increment, so one more frame runs at the full ease value
        // before following begins; the stored pose then seeds the follow phase.
        if (this.mStandbyCnt >= this.mStandbySec) {
            this.mIsStandby = false;
            this.mOldPos = this.transform.position;
            this.mOldTargetPos = this.CameraTarget;
        }
        this.mStandbyCnt = Mathf.Min(this.mStandbyCnt + Time.deltaTime, this.mStandbySec);
    }

    //-------------------------------------------------------------------------
    private void UpdateFollowCam()
    {
        float dis = (this.AtkTargetChr.transform.position - this.AtkChr.transform.position).magnitude;
        dis = dis + 1.0f;
        float scale = BattleCameraSystem.CalcSphereInCamera(dis / 2.0f, this.CameraObj);

        Vector3 ofs = this.mCameraOfsTarget * scale;
        this.CameraTarget = this.AtkTargetChr.transform.position;
        // The factors apply per frame, not per second: each frame the target closes 10% of the gap
        // and the offset turns 2% toward the goal.
        this.CameraTarget = Vector3.Lerp(this.mOldTargetPos, this.CameraTarget, 0.1f);
        this.mOldTargetPos = this.CameraTarget;
        Vector3 distnace = this.mOldPos - this.CameraTarget;
        Vector3 rot = Vector3.Slerp(distnace, ofs, 0.02f);
        Vector3 pos = this.CameraTarget + rot;
        Vector3 testDistance = pos - this.CameraTarget;
        if (testDistance.magnitude < this.mCameraLenMin) {
            if (testDistance.magnitude < 0.0001f) {
                testDistance = Vector3.up * this.mCameraLenMin;
                pos = this.CameraTarget + testDistance;
            }
            else {
                testDistance.Normalize();
                testDistance = testDistance * this.mCameraLenMin;
                pos = this.CameraTarget + testDistance;
            }
        }
        this.transform.position = pos;
        // Storing the result makes the next frame's slerp start from this pose, so the camera
        // keeps closing a fraction of the remaining gap.
        this.mOldPos = this.transform.position;
        this.transform.LookAt(this.CameraTarget);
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

        if (!gameObject.activeSelf || this.AtkChr == null || this.AtkTargetChr == null) {
            return;
        }

        //--- 非表示
        this.mChrList.AddRange(BattleCameraSystem.GetOverlapChr(this.mVisibleSphereRad, this.transform.position, new[] { this.AtkChr, this.AtkTargetChr }));

        float len1 = (this.AtkChr.transform.position - this.transform.position).magnitude;
        float len2 = (this.AtkTargetChr.transform.position - this.transform.position).magnitude;
        // The larger of the two distances is used: characters nearer the camera than the farther
        // combatant are hidden. With the attacker at 3 and the target at 5, overlapping characters
        // closer than 5 are hidden.
        float lenMin = Mathf.Max(len1, len2);

        foreach (var chr in this.mChrList) {
            if (chr == null) {
                continue;
            }
            var dis = (chr.transform.position - this.transform.position).magnitude;
            if (dis >= lenMin) {
                continue;
            }
            
            chr.setDraw(false);
        }
    }
}
