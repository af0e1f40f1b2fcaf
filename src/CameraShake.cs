/*
 * Shakes a camera with an iTween position shake on a child object created in Awake. PlayShake
 * starts the Play coroutine, which runs the tween from mHashList for the chosen type and calls
 * Stop after the wait time from mParamList. Update copies the child's local position onto this
 * object every frame, so the shake offset is what moves the camera. Stop ends the tween and the
 * coroutine and zeroes the child; it also runs on disable and when the frame time is near zero.
 * IsITweenMove blocks a new shake while one is running.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
    /// <summary>
    /// These values are used as indexes into mParamList and mHashList, so their order here must
    /// match the order of both arrays.
    /// </summary>
    public enum eShakeType
    {
        NORMAL_HIT,	      // キャラヒット
        ENEMY_TURN_HIT,   // 敵ターンヒット
        STRONG_HIT,       // 強ヒット
        WEAK_HIT,         // 弱ヒット
    };

    private struct ShakeParam
    {
        public Vector3 mAmount;
        public float mTime;
        public iTween.EaseType mEaseType;
    };

    public bool IsITweenMove { get; set; }

    private GameObject mShakeObj = null;

    // 対象のカメラ
    private Camera mCamera = null;

    // シェイクのパラメータ
    private ShakeParam[] mParamList = 
    {
        // NORMAL_HIT
        new ShakeParam
        {
            mAmount = new Vector3( 1.0f, 0.0f, 1.0f ) * 1.4f,
            mTime = 0.2f,
            mEaseType = iTween.EaseType.easeInOutCubic,
        },
        // ENEMY_TURN_HIT
        new ShakeParam
        {
            mAmount = new Vector3( 1.0f, 1.0f, 0.0f ) * 0.1f,
            mTime = 0.2f,
            mEaseType = iTween.EaseType.easeInOutQuad,
        },
        // STRONG_HIT
        new ShakeParam
        {
            mAmount = new Vector3( 1.0f, 0.0f, 1.0f ) * 0.5f,
            mTime = 0.15f,
            mEaseType = iTween.EaseType.easeInOutQuad,
        },
        // WEAK_HIT
        new ShakeParam
        {
            mAmount = new Vector3( 1.0f, 1.0f, 0.0f ) * 0.25f,
            mTime = 0.50f,
            mEaseType = iTween.EaseType.easeInOutCubic,
        },
    };

    // シェイクのtween名
    private Hashtable[] mHashList =
    {
        // NORMAL_HIT
        iTween.Hash("name", "cameraShake", "oncomplete", "OnComplete", "amount", new Vector3( 1.0f, 0.0f, 1.0f ) * 1.4f, "time", 0.2f , "easetype", iTween.EaseType.easeInOutQuad),

        // ENEMY_TURN_HIT
        iTween.Hash("name", "cameraShake", "oncomplete", "OnComplete", "amount", new Vector3( 1.0f, 1.0f, 0.0f ) * 0.1f, "time", 1.2f , "easetype", iTween.EaseType.easeInOutQuad),
        
        // STRONG_HIT
        iTween.Hash("name", "cameraShake", "oncomplete", "OnComplete", "amount", new Vector3( 1.0f, 0.0f, 1.0f ) * 0.5f, "time", 0.15f, "easetype", iTween.EaseType.easeInOutQuad),
        
        // WEAK_HIT
        iTween.Hash("name", "cameraShake", "oncomplete", "OnComplete", "amount", new Vector3( 1.0f, 1.0f, 0.0f ) * 0.25f, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCubic),
    };

    private void Awake()
    {
        // 自分のカメラを取得
        mCamera = this.GetComponent<Camera>();
        if (mCamera == null)
        {
            Debug.LogError("CameraShake: camera not found");
            Destroy(this);
        }

        mShakeObj = FactoryPrefab.Initialize(new GameObject("ShakeObj"), this.gameObject);
    }

    void Start()
    {
        mShakeObj.transform.localPosition = Vector3.zero;
        mShakeObj.transform.localEulerAngles = Vector3.zero;
    }

    void Update()
    {
        // Copies rather than adds, so this object's local position becomes the shake offset and it
        // sits at its parent's origin when no shake is running.
        this.gameObject.transform.localPosition = mShakeObj.transform.localPosition;

        // A near-zero frame time is treated as a pause, and pausing cancels the shake instead of
        // freezing it.
        if (Time.deltaTime < 0.0001f)
        {
            Stop();
        }
    }

    void OnDisable()
    {
        Stop();
    }

    public void Stop()
    {
        iTween.StopByName(mShakeObj, "cameraShake");
        // The coroutine was started by name, so it can be stopped by that same name.
        StopCoroutine("Play");
        IsITweenMove = false;
        mShakeObj.transform.localPosition = Vector3.zero;
        mShakeObj.transform.localEulerAngles = Vector3.zero;
    }

    public void PlayShake(eShakeType type)
    {
        // A request made while a shake is running is dropped, not queued.
        if (IsITweenMove)
        {
            return;
        }

        Debug.Log("PlayShake = {0}", type.ToString());

        iTween.StopByName(mShakeObj, "cameraShake");
        StopCoroutine("Play");
        StartCoroutine("Play", type);
    }

    private IEnumerator Play(eShakeType type)
    {
        // iTween
        iTween.ShakePosition(mShakeObj, mHashList[(int)type]);

        IsITweenMove = true;
        // IsITweenMove is set once the tween has started, and Stop clears it after this wait.
        yield return new WaitForSeconds(mParamList[(int)type].mTime);
        Stop();
        yield break;
    }
}
