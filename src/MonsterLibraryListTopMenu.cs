/*
 * Builds the top bar of the monster library list and wires its back, sort and filter buttons to
 * actions the owning screen supplies. awakeControll caches the widgets, hides the count labels,
 * divider and tabs, and registers this bar with a parent MonsterLibrary. The back button reaches
 * its receiver by method name through SendMessage, while sort and filter call delegates given
 * through SetSortAndFilterDialogMethod. Each handler does nothing, with no sound, until its
 * receiver has been set.
 */
using UnityEngine;
using System;

public class MonsterLibraryListTopMenu : UIControllBase
{
    private UIButton sortBtn;
    private UIButton filterBtn;
    private UIButton backBtn;

    private Transform _transform;
    private UILabel Label_down;
    private UILabel Label_up;
    private UISprite line;

    private UILabel title_name;

    private GameObject backbuttonTarget;
    private string backbuttonMethod;
    private System.Action onSortDialog;
    private System.Action onFilterDialog;

    protected GameObject tab_item;
    protected GameObject tab_chara;

    public MonsterLibraryListTopMenu()
    {
    }

    /// <summary>
    /// Writes molecular into Label_down and denominator into Label_up, and turns Label_up red when
    /// denominator is the larger; for example SetNumLabel(5, 3) shows "3" and a red "5", and
    /// SetNumLabel(3, 3) shows black. Only text and color change here, not whether the labels are
    /// active.
    /// </summary>
    public void SetNumLabel(int denominator, int molecular)
    {
        if (Label_down)
        {
            Label_down.text = molecular.ToString();
        }
        if (Label_up)
        {
            if (denominator > molecular)
            {
                Label_up.color = Color.red;
            }
            else
            {
                Label_up.color = Color.black;
            }
            Label_up.text = denominator.ToString();
        }

    }

    public void SetView(bool flag)
    {
        NGUITools.SetActive(gameObject, flag);
    }

    public void SetTitle(string title)
    {
        if (title_name != null)
        {
            title_name.text = title;
        }
    }

    /// <summary>
    /// The target receives clickmethod by name through SendMessage, so the string must match a
    /// method on one of the target's components.
    /// </summary>
    public void SetBackButtonMethod(GameObject target, string clickmethod)
    {
        backbuttonTarget = target;
        backbuttonMethod = clickmethod;
    }

    public void SetSortAndFilterDialogMethod(System.Action openSortDialog, System.Action openFilterDialog)
    {
        onSortDialog = openSortDialog;
        onFilterDialog = openFilterDialog;
    }

    private void OnBackButton()
    {
        // Both a live target and a non-empty method name are needed; otherwise the press is
        // ignored and no cancel sound plays.
        if (backbuttonTarget && !string.IsNullOrEmpty(backbuttonMethod))
        {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
            backbuttonTarget.SendMessage(backbuttonMethod);
        }
    }

    private void OnSortButton()
    {
        if (onSortDialog != null)
        {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            onSortDialog();
        }
    }

    private void OnFilterButton()
    {
        if (onFilterDialog != null)
        {
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            onFilterDialog();
        }
    }

    
    private MonsterLibrary libraryRoot;
    
    /// <summary>
    /// The handler names passed to AddEventTrigger are matched as strings against the private
    /// methods above, so renaming those methods stops the buttons from responding.
    /// </summary>
    protected override void awakeControll()
    {
        _transform = gameObject.transform;
        title_name = getWidget<UILabel>("title_name");
        Label_down = getWidget<UILabel>("Label_down");
        Label_up = getWidget<UILabel>("Label_up");
        line = getWidget<UISprite>("line");

        // The count labels and divider start hidden, and SetNumLabel does not show them again.
        if (Label_down != null)
        {
            NGUITools.SetActive(Label_down.gameObject, false);
        }
        if (Label_up != null)
        {
            NGUITools.SetActive(Label_up.gameObject, false);
        }
        if (line != null)
        {
            NGUITools.SetActive(line.gameObject, false);
        }

        backBtn = getWidgetContainer<UIButton>("btn_back");
        if (backBtn != null)
        {
            AddEventTrigger(backBtn.gameObject, this, "OnBackButton");
            backBtn.isEnabled = true;
        }

        sortBtn = getWidgetContainer<UIButton>("UI_btn_01");
        if (sortBtn != null)
        {
            AddEventTrigger(sortBtn.gameObject, this, "OnSortButton");
        }

        filterBtn = getWidgetContainer<UIButton>("UI_btn_02");
        if (filterBtn != null)
        {
            AddEventTrigger(filterBtn.gameObject, this, "OnFilterButton");
        }

        // The object must have a parent transform; that parent's MonsterLibrary, if any, gets a
        // reference to this bar.
        libraryRoot = gameObject.transform.parent.GetComponent<MonsterLibrary>();
        if (libraryRoot != null)
        {
            libraryRoot.SetLibraryListTopMenu(this);
        }


        string text = Messages.get(LocationEntityBase<Lobby_Other>.getInstance().transform, "APEvent_Lobby_Other.LibraryTitle");
        // Split never returns null, so texts[0] is the whole message when it has no comma; "A,B"
        // gives the title "A".
        string[] texts = text.Split(',');
        if (texts != null)
        {
            SetTitle(texts[0]);
        }

        tab_item = base.transform.FindChild("tab_item") != null ?
            base.transform.FindChild("tab_item").gameObject : null;
        if (tab_item != null)
        {
            tab_item.SetActive(false);
        }

        tab_chara = base.transform.FindChild("tab_cher") != null ?
            base.transform.FindChild("tab_cher").gameObject : null;
        if (tab_chara != null)
        {
            tab_chara.SetActive(false);
        }

        // Opening this bar always puts the shared library mode back to the non-item mode.
        MonsterLibraryMode.m_IsItemMode = false;

        var collectionGameObject = base.transform.FindChild("collection_btn/UI_btn_03");
        if(collectionGameObject != null) {
            collectionGameObject.gameObject.SetActive(false);
        }
    }

    protected override void startControll()
    {

    }



    protected override void updateControll()
    {

    }
}
