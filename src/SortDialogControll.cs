/*
 * Runs a sort-choice dialog whose buttons are built from the names of enum T. CreateButton
 * instantiates one button per enum member into a scroll grid, then a coroutine freezes and
 * unfreezes the scroll panel around a grid reposition. OpenDialog stores a receiver, shows the
 * dialog and ticks the current choice. A button tap sends the chosen enum index to the receiver by
 * SendMessage and closes the dialog. awakeControll must have filled the lists and scroll
 * references before CreateButton or OpenDialog run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


//並び替えボタンの型として使用する列挙型のコンテナ型
//列挙子自体に意味は必要ない。

public class SortDialogControll<T> : UIControllBase where T : IConvertible{


    private UIPanel uiPanel;
    private UIButton closeBtn;
    private UILabel Label_title;

    private GameObject scrollObj;
    private UIPanel uiScrollPanel;
    private UIGrid uiScrollGrid;

    /// <summary>
    /// Set to false when a reposition is requested and to true by the grid's onReposition callback;
    /// the coroutine polls it.
    /// </summary>
    private bool gridRepositionFinish;

    /// <summary>
    /// Parallel to sortButtons: entry i is the name given to button i, which is also enum member i.
    /// </summary>
    private List<string> sortButtonNames;
    private List<GameObject> sortButtons;

    private GameObject receiverObject;
    /// <summary>
    /// Default message name, replaced only when OpenDialog receives a non-empty methodName.
    /// </summary>
    private string receiverMethodName = "ListSort";



    /// <summary>
    /// 既存の表示リストのボタン状態を操作する
    /// </summary>
    /// <param name="activeToggle">有効にするボタン</param>
    private void SetToggle(int activeToggle)
    {

        // activeToggle must be a valid index into sortButtons, so buttons must be created before
        // OpenDialog is called.
        UIToggle[] toggles = sortButtons[activeToggle].GetComponentsInChildren<UIToggle>();
        foreach (UIToggle toggle in toggles)
        {
            toggle.value = true;
        }
    }


    /// <summary>
    /// ボタンタッチイベント受付メソッド　管理マネージャに受付メソッドのメッセージを送る
    /// </summary>
    void OnSortButton()
    {
        if(UILongPressEvent.current)
        {
            // IndexOf maps the tapped button's name back to its enum position; a name not in the
            // list yields -1, which is still sent.
            int sortSelector = sortButtonNames.IndexOf(UILongPressEvent.current.name);

            if (receiverObject != null)
            {
                receiverObject.SendMessage(receiverMethodName, sortSelector);
            }
        }

        // The dialog closes even when no current event object exists and nothing is sent.
        CloseDialog();
    }


    /// <summary>
    /// ボタンリポジション時にスクロールパネルのスタティックを切り替える 
    /// </summary>
    /// <param name="value"></param>
    private void UIPanelStatic(bool value)
    {
        uiScrollPanel.widgetsAreStatic = value;
    }

    /// <summary>
    /// しないとグリッドのリポジションが正常に行われない
    /// </summary>
    private void UIReposition()
    {
        // With sorted set, the grid orders children by name, which is why CreateButton prefixes
        // names with a two-digit index.
        uiScrollGrid.sorted = true;
        gridRepositionFinish = false;
        uiScrollGrid.onReposition = OnRepositionGrid;
        // repositionNow makes the grid lay out its children on its next update, after which
        // onReposition fires.
        uiScrollGrid.repositionNow = true;
    }

    private void OnRepositionGrid()
    { 
        gridRepositionFinish = true;
    }

    /// <summary>
    /// リポジションを通知し終わるまで確保
    /// </summary>
    private void refreshUIPanelStatic()
    {
        StartCoroutine(RepositionCoroutine());
    }

    /// <summary>
    /// Sequence across frames: frame 1 clears widgetsAreStatic, frame 2 requests the reposition, it
    /// then polls each frame until OnRepositionGrid runs, and one frame later restores
    /// widgetsAreStatic.
    /// </summary>
    private IEnumerator RepositionCoroutine()
    {

        //1フレーム目でスクロールを停止
        UIPanelStatic(false);

        //次フレームで、グリッドの再配置を通知（リポジジョンは次フレームでないと機能しない）
        yield return 0;
        UIReposition();

        //グリッドの再配置が終わるまで待つ
        yield return 0;
        while (!gridRepositionFinish)
        {
            yield return 0;
        }
        
        //グリッドの再配置が終わったのでリストのスクロールを再開する
        yield return 0;
        UIPanelStatic(true);
    }

    /// <summary>
    /// ボタンを作成したらスクロール再開リクエスト
    /// </summary>
    /// <param name="prefabButton"></param>
    /// <param name="buttonTexts"></param>
    protected void CreateButton(UnityEngine.Object prefabButton, string[] buttonTexts)
    {
        // Non-enum T creates nothing and skips the reposition coroutine.
        if (!typeof(T).IsEnum) return;
        
        int i = 0;
        string sortName;
        GameObject newbtn;

        // buttonTexts must have at least as many entries as T has members, since it is indexed by
        // the same counter.
        foreach (string s in Enum.GetNames(typeof(T)))
        {

            newbtn = Instantiate(prefabButton) as GameObject;
            SetParent(newbtn, uiScrollGrid.gameObject);

            // Example: member 3 named Level becomes "03 Level"; the zero padding keeps name order
            // equal to enum order up to 100 members.
            sortName = string.Format("{0:00} {1}", i, s);

            newbtn.name = sortName;

            UILabel[] labels = newbtn.GetComponentsInChildren<UILabel>(true);
            foreach (UILabel uiLabel in labels)
            {
                // Every label under the button, including inactive ones, gets the same text.
                uiLabel.text = buttonTexts[i];
            }

            LPDNGUI.AddEventTrigger(newbtn, this, "OnSortButton", "onClick");

            sortButtonNames.Add(sortName);
            sortButtons.Add(newbtn);
            i++;
        }

        // Restarts the static/reposition coroutine so the new buttons get laid out.
        refreshUIPanelStatic();
    }



    /// <summary>
    /// init処理 キャッシュ作成
    /// </summary>
    protected override void awakeControll()
    {
        // The lists are created here, so CreateButton and OnSortButton depend on awake having run.
        sortButtonNames = new List<string>();
        sortButtons = new List<GameObject>();
        
        uiPanel = GetComponent<UIPanel>();

        Label_title = getWidget<UILabel>("title");
        if (Label_title != null) Label_title.text = "並べ替え";
        closeBtn = getWidgetContainer<UIButton>("Button");
        // The close button plays a cancel sound before closing, while tapping the fade sprite
        // closes without sound.
        if (closeBtn != null) AddEventTrigger(closeBtn.gameObject, this, "onCloseButton", "onClick");
        UISprite sprite = getWidget<UISprite>("fade");
        if (sprite != null) AddEventTrigger(sprite.gameObject, this, "CloseDialog", "onClick");

        Transform scroll = findObject<Transform>("SortScroll");

        // Without a SortScroll child the scroll panel and grid stay null, and CreateButton or the
        // coroutine would then fail.
        if (scroll)
        {
            scrollObj = scroll.gameObject;
            uiScrollPanel = scrollObj.GetComponentInChildren<UIPanel>();
            uiScrollGrid = scrollObj.GetComponentInChildren<UIGrid>();
        }
    }

    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
    }

    /// <summary>
    /// 並べ替えダイアログを出す
    /// </summary>
    /// <param name="receiver">受け取る側(カードリストとかAタブとか)</param>
    /// <param name="activeToggle">現在有効な並べ替え</param>
    /// <param name="methodName"></param>
    public void OpenDialog(GameObject receiver, int activeToggle, string methodName = null)
    {
        //送り側のマネージャ情報を受け取る
        receiverObject = receiver;
        if (!string.IsNullOrEmpty(methodName))
            receiverMethodName = methodName;

        //指定された並び替えのボタンを押下済みフラグ状態にする
        uiPanel.alpha = 1f;
        // NGUITools.SetActive reactivates the object hidden by CloseDialog before the toggle is
        // set.
        NGUITools.SetActive(this.gameObject, true);
        SetToggle(activeToggle);
    }

	public void onCloseButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		CloseDialog();
	}
	
    /// <summary>
    /// ダイアログを閉じる
    /// </summary>
    public void CloseDialog()
    {
        // Closing only deactivates the object; buttons, receiver and method name stay for the next
        // OpenDialog.
        NGUITools.SetActive(this.gameObject, false);
    }

    public void SetTitle(string title)
    { 
        // Looks the title widget up again rather than using the cached Label_title field.
        UILabel label = getWidget<UILabel>("title");
        if (label != null) label.text = title;
    }
}
