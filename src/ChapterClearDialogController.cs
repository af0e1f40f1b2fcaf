/*
 * Shows the chapter-clear notice and records when it is dismissed. setActive shows the dialog,
 * finds the ok button, registers a submit action in the callbacks table and resets mIsClose.
 * ChapterClearActionClose runs that action, which sets mIsClose, hides the dialog and plays the
 * accept sound. IsClose therefore reads false from each setActive until the close action runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterClearDialogController : DialogController {
    private static Transform mSkillWindow = null;
    private static Transform mCloseBtn = null;
    private static bool mIsClose = false;
    private static ChapterClearDialogController mInstance = null;

    public static ChapterClearDialogController getInstance() {
        return mInstance;
    }

    public static void ChapterClearActionClose() {
        if (mInstance == null) { return; }
        // Runs the action registered by CreateActionClose, so setActive must have run first.
        var action = mInstance.callbacks[selector.submit];
        if (action != null) { action(); }
    }

    // Use this for initialization
    void Awake() {
        mInstance = this;
    }

    // Use this for initialization
    void Start() {
    }

    public static void setActive() {
        if (mInstance == null) { return; }

        mInstance.gameObject.SetActive(true);

        mSkillWindow = mInstance.gameObject.transform.Find("UI_layout_quest_chapter_clear");
        mCloseBtn = mSkillWindow.Find("window/ok_btn");
        CreateActionClose();
        // Reset on each showing so that a close from an earlier showing does not carry over.
        mIsClose = false;
    }

    private static void CreateActionClose() {
        Action action = () => {
            mIsClose = true;
            mInstance.gameObject.SetActive(false);
            AudioManager2.Instance.ReqSE("se_Accept", null);
        };

        var arg = new Dictionary<selector, Customize>(){
            {selector.submit, new Customize{
                    action = action,
                    text = mCloseBtn.Find("Label").GetComponent<UILabel>().text
                }
            }
        };

        mInstance.callbacks[selector.submit] = arg[selector.submit].action;
    }

    public static bool IsClose() {
        return mIsClose;
    }

    private void Initialize() {
        dialoginstance.SetActive(false);
    }
}
