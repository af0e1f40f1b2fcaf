/*
 * Keeps a table of camera GameObjects indexed by eBCamera, switches which one is active, and
 * delays camera switches and screen shakes with timers counted down in Update. Only the UP slot is
 * ever filled: Start and each Update look it up by scene path until it is found, and it stays
 * inactive until selected. SelectCamera records the previously current id so the Old getters can
 * reach the camera that was active before the last switch. A shake request is held in one set of
 * fields, so a newer request replaces one still waiting. Static helpers compute a camera distance
 * that fits a sphere and list the characters inside a sphere.
 */
using UnityEngine;

public class BattleCameraSystem : SystemBase<BattleCameraSystem>
{
    /// <summary>親カメラ</summary>
    public enum eBCamera
    {
        NONE,
        UP,
        MAX
    }

    private enum eShakeOrder
    {
        CURRENT,
        SELECT,
    }

    private const float DefaultShakeDelay = 0.0f;
    /// <summary>
    /// Sized MAX so every eBCamera value below MAX indexes it; the NONE slot is never filled here,
    /// so selecting NONE switches every filled slot off and returns null.
    /// </summary>
    private GameObject[] mCameraList = new GameObject[(int)eBCamera.MAX];
    private GameObject mCameraTarget;
    private eBCamera mOldCamera = 0;
    /// <summary>
    /// Starts at 0, which is NONE, so the current-camera getters return null until another camera
    /// is selected.
    /// </summary>
    private eBCamera mCurrentCamera = 0;
    private eBCamera mOrderCamera = 0;
    private float mSelectCameraOrderTime = 0;
    private bool mReqSelectCameraOrder = false;
    public eBCamera PrevSlowCameraId { get; set; } = eBCamera.NONE;
    public bool RevTargetDir { get; set; } = false;

    private eBCamera mShakeOrderCamera = 0;
    private float mShakeOrderTime = 0;
    private CameraShake.eShakeType mShakeOrderType = 0;
    private bool mReqShakeOrder = false;
    private eShakeOrder mShakeOrder = 0;


    private void Start()
    {
        UpdateCameraObj();
    }

    private void Update()
    {
        UpdateCameraObj();
        UpdateShakeCamera();

        // A delayed switch fires once its timer reaches zero; SelectCamera clears the request
        // flag, so it fires only once.
        if (mReqSelectCameraOrder)
        {
            mSelectCameraOrderTime -= Time.deltaTime;
            if (mSelectCameraOrderTime <= 0.0f)
            {
                SelectCamera(mOrderCamera);
            }
        }
    }

    private void UpdateCameraObj()
    {
        if (mCameraList[(int)eBCamera.UP] == null)
        {
            // Retried every frame while the object is missing; once found it is switched off, so
            // it stays inactive until SelectCamera activates it.
            mCameraList[(int)eBCamera.UP] = GameObject.Find("/QuestMainMenu/Camerabox/CameraUp");

            if (mCameraList[(int)eBCamera.UP] != null)
            {
                mCameraList[(int)eBCamera.UP].SetActive(false);
            }
        }
    }

    public eBCamera DevSelectCamera { get { return GetCurrentCameraId(); } set { SelectCamera(value); } }

    /// <summary>
    /// An explicit target replaces Target first, even when the camera does not change, and any
    /// delayed switch from SelectCameraOrder is cancelled. Reselecting the current id returns its
    /// object without touching activation, and it also sets the old id equal to the current one.
    /// </summary>
    public GameObject SelectCamera(eBCamera select, GameObject target = null)
    {
        // カメラターゲットの指定がある場合に更新
        if (target != null)
        {
            Target = target;
        }

        mOldCamera = mCurrentCamera;
        mReqSelectCameraOrder = false;

        if (mCurrentCamera == select)
        {
            return GetCurrentCameraObj();
        }

        GameObject result = null;

        mCurrentCamera = select;

        // Walks every slot so that only the selected one ends active; if the selected slot is
        // empty, all filled slots are switched off and null is returned.
        for (int i = 0; i < mCameraList.Length; i++)
        {
            if (mCameraList[i] == null)
            {
                continue;
            }

            if (i == (int)select)
            {
                mCameraList[i].SetActive(true);
                result = mCameraList[i];
            }
            else
            {
                mCameraList[i].SetActive(false);
            }
        }

        return result;
    }

    /// <summary>
    /// The camera is overwritten by the latest call but the delay only grows: a pending 0.5 s order
    /// followed by a 0.2 s one still waits 0.5 s. Time left over from an order that SelectCamera
    /// cancelled also acts as the minimum for the next order.
    /// </summary>
    public void SelectCameraOrder(eBCamera select, float time)
    {
        mOrderCamera = select;
        if (mSelectCameraOrderTime < time)
        {
            mSelectCameraOrderTime = time;
        }
        mReqSelectCameraOrder = true;
    }

    /// <summary>
    /// Only the upper bound is checked; a filled slot is expected to carry a CameraBase, and its
    /// CameraObj is the Camera returned.
    /// </summary>
    public Camera GetCamera(eBCamera select)
    {
        if (mCameraList.Length <= (int)select)
        {
            return null;
        }

        if (mCameraList[(int)select] == null)
        {
            return null;
        }

        CameraBase cmp = mCameraList[(int)select].GetComponent<CameraBase>();

        return cmp.CameraObj;
    }

    public GameObject GetCameraObject(eBCamera select)
    {

        if (mCameraList.Length <= (int)select)
        {
            return null;
        }
        return mCameraList[(int)select];
    }

    public GameObject GetCurrentCameraObj()
    {
        if (mCameraList[(int)mCurrentCamera] == null)
        {
            return null;
        }

        return mCameraList[(int)mCurrentCamera];
    }

    public Camera GetCurrentCamera()
    {
        if (mCameraList[(int)mCurrentCamera] == null)
        {
            return null;
        }

        CameraBase cmp = mCameraList[(int)mCurrentCamera].GetComponent<CameraBase>();
        return cmp.CameraObj;
    }

    public eBCamera GetCurrentCameraId()
    {
        return mCurrentCamera;
    }

    /// <summary>
    /// Reads the target point from the active camera's CameraBase, or gives Vector3.zero when that
    /// component is absent.
    /// </summary>
    public Vector3 GetCurrentCameraTarget()
    {
        GameObject obj = GetCurrentCameraObj();
        CameraBase cmp = obj.GetComponent<CameraBase>();
        if (cmp == null)
        {
            return Vector3.zero;
        }
        return cmp.CameraTarget;
    }


    public Vector3 GetOldCameraTarget()
    {
        GameObject obj = GetOldCameraObj();
        CameraBase cmp = obj.GetComponent<CameraBase>();
        if (cmp == null)
        {
            return Vector3.zero;
        }
        return cmp.CameraTarget;
    }

    public GameObject GetOldCameraObj()
    {
        if (mCameraList[(int)mOldCamera] == null)
        {
            return null;
        }

        return mCameraList[(int)mOldCamera];
    }

    public Camera GetOldCamera()
    {
        if (mCameraList[(int)mOldCamera] == null)
        {
            return null;
        }

        CameraBase cmp = mCameraList[(int)mOldCamera].GetComponent<CameraBase>();
        return cmp.CameraObj;
    }

    public eBCamera GetOldCameraId()
    {
        return mOldCamera;
    }

    public GameObject Target
    {
        get { return mCameraTarget; }
        set
        {
            mCameraTarget = value;
        }
    }

    /// <summary>
    /// The camera is resolved when the shake fires, not now, so a switch during the delay shakes
    /// the newly current camera.
    /// </summary>
    public void ShakeCurrentCamera(CameraShake.eShakeType type, float time = DefaultShakeDelay)
    {
        mShakeOrderTime = time;
        mShakeOrderType = type;
        mReqShakeOrder = true;
        mShakeOrder = eShakeOrder.CURRENT;
    }

    /// <summary>
    /// Unlike ShakeCurrentCamera, this fixes the camera id now; either call overwrites any shake
    /// still waiting.
    /// </summary>
    public void ShakeSelectCamera(CameraShake.eShakeType type, eBCamera select, float time = DefaultShakeDelay)
    {
        mShakeOrderCamera = select;
        mShakeOrderTime = time;
        mShakeOrderType = type;
        mReqShakeOrder = true;
        mShakeOrder = eShakeOrder.SELECT;
    }

    /// <summary>
    /// Stops shakes already playing on the camera objects; a request still waiting in the shake
    /// fields is not cleared and can start afterwards.
    /// </summary>
    public void ShakeStop()
    {
        for (int i = 0; i < mCameraList.Length; i++)
        {
            if (mCameraList[i] == null)
            {
                continue;
            }

            CameraShake cmp = mCameraList[i].GetComponent<CameraShake>();
            if (cmp == null)
            {
                continue;
            }

            cmp.Stop();
        }
    }

    private static int mDebugCount = 0;
    private void UpdateShakeCamera()
    {
        mDebugCount++;

        // The delay is checked before it is decremented, so a zero delay fires on the next Update,
        // and 0.1 s at 60 fps fires about six frames later.
        if (mReqShakeOrder)
        {
            if (mShakeOrderTime <= 0.0f)
            {
                if (mShakeOrder == eShakeOrder.CURRENT)
                {
                    mShakeOrderCamera = GetCurrentCameraId();
                }

                Camera cam = GetCamera(mShakeOrderCamera);

                if (cam == null)
                {
                    // Leaving the request set means the shake is tried again every frame until the
                    // camera and its CameraShake exist.
                    return;
                }

                CameraShake cameraShake = cam.GetComponent<CameraShake>();
                if (cameraShake == null)
                {
                    return;
                }

                // While the battle system reports IsFinishSlow the shake is dropped, not
                // postponed, because the request is still cleared below.
                if (!SystemBase<BattleSystem>.Instance.IsFinishSlow)
                {
                    cameraShake.PlayShake(mShakeOrderType);
                }

                mReqShakeOrder = false;
            }

            // Clamped at zero so the timer never goes negative while a request waits for its
            // camera.
            mShakeOrderTime = Mathf.Max(mShakeOrderTime - Time.deltaTime, 0.0f);
        }
    }

    /// <summary>
    /// Forwards to the UpCamera component on the UP camera; does nothing when that camera or
    /// component is missing.
    /// </summary>
    public void MoveCameraUp(Vector3 pos, float cnt,float zoom)
    {
        if (mCameraList[(int)eBCamera.UP] != null)
        {
            UpCamera cameraup = mCameraList[(int)eBCamera.UP].GetComponent<UpCamera>();
            if (cameraup)
            {
                Debug.Log("カメラ移動");
                cameraup.startUpCameraMove(pos, cnt, zoom);
            }
        }
    }

    public void MoveReturnCameraUp( float cnt)
    {
        if (mCameraList[(int)eBCamera.UP] != null)
        {
            UpCamera cameraup = mCameraList[(int)eBCamera.UP].GetComponent<UpCamera>();
            if (cameraup)
            {
                Debug.Log("カメラ移動");
                cameraup.returnUpCameraMove(cnt);
            }
        }
    }

    /// <summary>
    /// Returns the distance at which a sphere of radius r just fits the view, r / sin(half the
    /// angle). Unity's fieldOfView is vertical, so on portrait screens the angle is scaled by
    /// aspect to use the narrower width. Example: r = 1 at 60° with aspect 1.78 gives 1 / sin 30° =
    /// 2; with aspect 0.5 the angle becomes 30° and the result is about 3.86.
    /// </summary>
    public static float CalcSphereInCamera(float r, Camera cam)
    {
        float fov;
        if (cam.aspect >= 1.0f)
        {
            fov = cam.fieldOfView;
        }
        else
        {
            fov = cam.fieldOfView * cam.aspect;
        }
        return r / Mathf.Sin(fov / 2.0f * Mathf.PI / 180.0f);
    }

    public static AppCharacter[] GetOverlapChr(float r,Vector3 pos,AppCharacter[] ignore = null)
    {
        System.Collections.Generic.List<AppCharacter> lst = new System.Collections.Generic.List<AppCharacter>();

        // Only colliders on the Layer3D and Map layers are tested.
        int layerMask = (1 << LayerMask.NameToLayer("Layer3D")) | (1 << LayerMask.NameToLayer("Map"));
        Collider[] col =  Physics.OverlapSphere(pos, r, layerMask);

        foreach (var ball in col)
        {
            // The AppCharacter must sit on the collider's own GameObject; a character with several
            // such colliders is added once per collider.
            AppCharacter chr = ball.gameObject.GetComponent<AppCharacter>();
            if (chr == null)
            {
                continue;
            }

            if (ignore != null)
            {
                // Ignore entries are matched by GameObject, and null entries are skipped.
                bool isFind = false;
                foreach (AppCharacter igchr in ignore)
                {
                    if (igchr == null)
                    {
                        continue;
                    }

                    if (igchr.gameObject == chr.gameObject)
                    {
                        isFind = true;
                        break;
                    }
                }

                if (isFind)
                {
                    continue;
                }
            }

            lst.Add(chr);
        }

        return lst.ToArray();
    }

    public bool PlayDemoCamera(string animName, out float time, GameObject target = null, bool isAutoReset = false, bool isVisible = true)
    {
        time = 0.0f;
        return false;
    }
}
