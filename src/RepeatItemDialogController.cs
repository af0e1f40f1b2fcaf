using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The result screen's notice of the repeat-clear bonus (the reward for clearing a quest again):
/// its item (category and id) and count, closed with OK; IsClose tells when it was dismissed.
/// Built like ChapterClearDialogController.
/// </summary>
public class RepeatItemDialogController : DialogController {
    private static Transform mSkillWindow = null;
    private static Transform mCloseBtn = null;
    private static bool mIsClose = false;
    private static RepeatItemDialogController mInstance = null;

    public int mCategory;
    public int mItemId;
    public int mCount;

    public static void RepeatItemActionClose() {
        if (mInstance == null) { return; }
        var action = mInstance.callbacks[selector.submit];
        if (action != null) { action(); }
    }

    void Awake() {
        mInstance = this;
    }

    public static void setActive(int category, int count, int itemId) {
        if (mInstance == null) {
            // Nothing to show: the bonus counts as seen.
            mIsClose = true;
            return;
        }

        mInstance.gameObject.SetActive(true);
        mInstance.mCategory = category;
        mInstance.mItemId = itemId;
        mInstance.mCount = count;

        mSkillWindow = mInstance.gameObject.transform.Find("UI_layout_quest_repeat_clear");
        mCloseBtn = mSkillWindow.Find("window/ok_btn");
        Transform num = mSkillWindow.Find("window/item_base/num_item");
        if (num != null) {
            num.GetComponent<UILabel>().text = count.ToString();
        }
        CreateActionClose();
        mIsClose = false;
    }

    private static void CreateActionClose() {
        Action action = () => {
            mIsClose = true;
            mInstance.gameObject.SetActive(false);
            AudioManager2.Instance.ReqSE("se_Accept", null);
        };
        mInstance.callbacks[selector.submit] = action;
    }

    public static bool IsClose() {
        return mIsClose;
    }
}
