/*
 * Plays an `SsSprite` animation after the screen mask is lifted, while switching off the camera
 * that renders this object's layer. Closing through the "btn" trigger restores that camera, shows
 * the `GachaResultDetail` character again and hides this object.
 */
using UnityEngine;

/// <summary>
/// SsSpriteの動きを制御したけ舞ケースクラス
/// </summary>
public class GachaResultAnim : UIControllBase
{
    private Camera cutinCamera;
    private Camera lobyCamera;
    private bool enableFlag;
    private SsSprite ssSprite;
    private GachaResultDetail gachaDetail;

    protected override void awakeControll()
    {
        Transform trans = getWidgetTransform<UIWidget>("btn");
        if (trans)
        {
            AddEventTrigger(trans.gameObject, this, "ObjectClose");
        }
        // キューティンカメラはいらない
        cutinCamera = findObject<Camera>("CutinCamera");
        if (cutinCamera)
        {
            UICamera uiCamera = cutinCamera.GetComponent<UICamera>();
            if (uiCamera)
            {
                Destroy(uiCamera);
            }
        }
        lobyCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        if(lobyCamera)
        {
            // The previous enabled state is stored so `ObjectClose` restores it instead of forcing
            // the camera on.
            enableFlag = lobyCamera.enabled;
            lobyCamera.enabled = false;
        }

        // detailの取得
        gachaDetail = transform.parent.GetComponentInChildren<GachaResultDetail>();

        ssSprite = GetComponentInChildren<SsSprite>();
        // Stays paused until `AnimPlay` runs through the mask callback, 0.1 seconds after start.
        ssSprite.PlayAtStart = false;
        ssSprite.Pause();

    }
    protected override void startControll()
    {
        OneTimeMaskManager.OutMask(typeof(LLState_Lobby_GachaResult) , 0.1f , new EventDelegate(this,"AnimPlay"));
    }

    protected override void updateControll()
    {
    }

    protected override void destroyControll()
    {
    }

    void ObjectClose()
    {
        if(lobyCamera)
        {
            lobyCamera.enabled = enableFlag;
        }
        if(gachaDetail)
        {
            gachaDetail.SetCharactorVisibility(true);
        }
        gameObject.SetActive(false);
    }

    private void AnimPlay()
    {
        ssSprite.Play();
    }
    /// <summary>
    /// Resumes playback and rewinds to frame 0.
    /// </summary>
    private void AnimRestart()
    {
        ssSprite.Play();
        ssSprite.AnimFrame = 0;
    }
}
