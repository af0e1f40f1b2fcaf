/*
 * Fills in and shows the level-up dialog that appears on the quest result screen, then reacts when
 * it is closed. Awake stores the live component in a static field, and every static method acts on
 * it, so Awake must run before the others. setActive activates the dialog and looks up its labels.
 * It compares the player's profile before the quest with the quest end result to show level, max
 * stamina and max friend values, then registers the close action under selector.submit.
 * LevelUpActionClose runs that registered action, and IsClose reports whether it has run since
 * setActive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// レベルアップ画面
/// </summary>
public class LevelUpDialogController : DialogController {

	
	/// <summary>
	/// Static, so these references are shared by every instance and are overwritten each time
	/// setActive runs.
	/// </summary>
	private static Transform mSkillWindow;
	//ボタン参照
	private static Transform mCloseBtn;	
	

    //現在のレベル
    private static UILabel mLevelNumLabel;
    //AP総数
    private static UILabel mAPNumLabel;
    //friend
    private static UILabel mFriendNumLabel;
    //メッセージ
    private static UILabel mTextLabel;

    /// <summary>
    /// 閉じる処理終了したかの判定フラグ
    /// </summary>
    private static bool mIsClose;

    //-----------------------------
    static LevelUpDialogController mInstance;

	static Action mCloseAction;
	/// <summary>
	/// インスタンス取得.
	/// </summary>
	/// <returns>The instance.</returns>
	public static LevelUpDialogController getInstance()
	{
		// Stays null until some instance's Awake has run.
		return mInstance;
	}
	/// <summary>
	/// クエスト終了後のリザルト画面でアクションを起こした時、表示のためのメソッドを実行する。
	/// </summary>
	public static void LevelUpActionClose()
	{
		if (mInstance == null) {
						return;
				}
		// Runs whatever setActive stored under selector.submit through CreateActionClose; a null
		// entry is skipped.
		Action action = mInstance.callbacks [selector.submit];
		if (action != null)
		{
			action();
		}
	}
	void Awake()
	{
		// The most recent Awake wins, so the static methods always act on the last instance
		// created.
		mInstance = this;
	}

	// Use this for initialization
	void Start () {
	}
	public static void setActive() {

        if (mInstance == null)
        {
            return;
        }
        mInstance.gameObject.SetActive(true);
        mSkillWindow = mInstance.gameObject.transform.Find("UI_layout_quest_levelup");

        mCloseBtn = mSkillWindow.Find("window/ok_btn");

        mLevelNumLabel = mSkillWindow.Find("window/level_base/num_level").GetComponent<UILabel>();
        // An early return here leaves the close action unregistered and mIsClose unchanged.
        if (null == mLevelNumLabel)
        {
            Debug.LogError("window/level_base/num_level is NotFound -------------------");
            return;
        }

        mAPNumLabel = mSkillWindow.Find("window/ap_base/num_ap").GetComponent<UILabel>();
        if (null == mAPNumLabel)
        {
            Debug.LogError("window/ap_base/num_ap is NotFound -------------------");
            return;
        }
        mFriendNumLabel = mSkillWindow.Find("window/friend_base/num_friend").GetComponent<UILabel>();
        if (null == mFriendNumLabel)
        {
            Debug.LogError("window/friend_base/num_friend is NotFound -------------------");
            return;
        }

        mTextLabel = mSkillWindow.Find("window/text_message").GetComponent<UILabel>();
        if (null == mTextLabel)
        {
            Debug.LogError("window/text_message is NotFound -------------------");
            return;
        }

        //閉じるボタンイベント登録
        CreateActionClose();

		Dictionary<string, QuestEndResult> QuestEndResult = QuestEndGetter.GetAll ();

		// クエスト終了時のデータを取得
		QuestEndResult result = QuestEndResult["0"];

		int beforeLevel = LocationEntityBase<Quest>.getInstance().questtelegram.profile.level;
		int afterLevel  = result.status.level;
		mLevelNumLabel.supportEncoding = true;
		// The level always shows as a change, e.g. 5 and 6 give "[ffffff]5→[ff0000]6[-]", with
		// supportEncoding letting the colour tags render.
		mLevelNumLabel.text = string.Format("[ffffff]{0}→[ff0000]{1}[-]", beforeLevel, afterLevel);

		int beforeMaxStamina = LocationEntityBase<Quest>.getInstance().questtelegram.profile.maxStamina;
		int afterMaxStamina  = result.status.MaxStamina;
		mAPNumLabel.supportEncoding = true;
		// An unchanged value such as 20 shows plainly as "20"; 20 becoming 22 shows the coloured
		// arrow form.
		if (beforeMaxStamina == afterMaxStamina)
		{
			mAPNumLabel.text = string.Format("{0}", afterMaxStamina);
		}
		else
		{
			mAPNumLabel.text = string.Format("[ffffff]{0}→[ff0000]{1}[-]", beforeMaxStamina, afterMaxStamina);
		}

		int beforeMaxFriend = LocationEntityBase<Quest>.getInstance().questtelegram.profile.maxFriend;
		int afterMaxFriend = result.status.MaxFriend;
		mFriendNumLabel.supportEncoding = true;
		if (beforeMaxFriend == afterMaxFriend)
		{
			mFriendNumLabel.text = string.Format("{0}",afterMaxFriend);
		}
		else
		{
			mFriendNumLabel.text = string.Format("[ffffff]{0}→[ff0000]{1}[-]",beforeMaxFriend,afterMaxFriend);
		}

		// クエスト終了時、表示されているメッセージを設定
		mTextLabel.text = string.Format ("行動力が回復しました");

		// Reset so IsClose stays false until the registered close action runs.
		mIsClose=false;
	}
	/// <summary>
	/// クエスト終了後のリザルト画面でアクションを起こした時、表示の為のイベント登録メソッド。
	/// </summary>
	private static void CreateActionClose()
	{
			// The lambda reads the static fields when it runs, not when it is created.
			Action act = () => {
				
				mIsClose = true;
                //選択肢を閉じる
                mInstance.gameObject.SetActive(false);
				SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept", null);

				// Both objects are looked up by absolute scene path, so a renamed hierarchy makes
				// these calls return null.
				GameObject parent = GameObject.Find("QuestResult/UILayer/Panel/QuestResultDialogController/Page1/get_card/grid");
				GameObject dialogController = GameObject.Find ("QuestResult/UILayer/Panel/QuestResultDialogController");

                //報酬ドロップがあった場合
                if (dialogController.GetComponent<QuestResultDialogController>().mResult.commonDropList != null)
				{
					for (int j = 0; j < (dialogController.GetComponent<QuestResultDialogController>().mResult.commonDropList.Length); j++) {

                        // Slot names use two-digit indexes, e.g. j = 3 looks up
                        // "Item_03/ItemBox/item_00", one slot per entry in commonDropList.
                        GameObject item_icon = parent.transform.Find("Item_" + j.ToString("D2") + "/ItemBox/item_00").gameObject;
						item_icon.GetComponent<SpriteRenderer>().sortingOrder = 10;
					}
				}

			};

            // Only the submit entry is built, and its action replaces any earlier callback under
            // that key.
            Dictionary<selector, Customize> datas = new Dictionary<selector, Customize>
            {   //①「確認」ボタンに割り当てる
                {selector.submit, new Customize{
                    action = act,
                    text = mCloseBtn.Find("Label").GetComponent<UILabel>().text}}
            };

            //イベントを登録
            mInstance.callbacks[selector.submit] = datas[selector.submit].action;
	}
	/// <summary>
	/// レベルアップ画面での閉じる処理を行ったかの取得
	/// </summary>
	public static bool IsClose()
	{
		// True only after the close action has run since the last setActive.
		return mIsClose;
	}
    private void Initialize()
    {
		
		dialoginstance.SetActive(false);
	}
}
