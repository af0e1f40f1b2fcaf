/*
 * Drives the friend list screen through the FriendListStep machine run in updateControll. When the
 * lobby state raises requestList, a LoadJsons_GetFriendList loader is attached. Its finish
 * callback stores the result and moves to Init, which waits for the needed prefabs, builds the
 * card detail and card-up windows and fills the rows. ReleaseFriend attaches a release loader;
 * when it finishes, the released ID is queued and ListReset removes it from the local list and
 * refills the rows. In ListView the current ViewMode is applied every frame, and the back key goes
 * either to the sort dialog or to the method that view mode names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendList : FriendListBase<FriendListItem>
{
    /// <summary>
    /// Name of the scene object under which the detail and card-up windows are parented.
    /// </summary>
    private readonly string PARENT = "FriendListCamera";
    private GameObject m_Card;
    private GameObject m_Up;
    private ViewMode now_mode;
    private string onBackKeyMethod;
    /// <summary>
    /// IDs whose release has finished but which are still in getFriendList; ResettingList empties
    /// it.
    /// </summary>
    private List<string> removeIdList = new List<string>();
    private FriendListStep friendListStep;
    private LoadJsons_GetFriendList ljGetFriendList;
    private GetFriendList getFriendList;
    private LLState_Lobby_FriendList lobbyclass;

    public void ReleaseFriend(FriendData friendData)
    {
        // Releases are accepted only while the list is idle, so a second tap during a pending
        // release or load is ignored.
        if (this.friendListStep == FriendListStep.ListView)
        {
            LoadJsons_FriendRelease release = base.gameObject.AddComponent<LoadJsons_FriendRelease>();
            release.gameuser_id = friendData.gameuserId;
            release.onFinish = new Action<LoadJsons_FriendRelease>(this.OnResetList);
            this.friendListStep = FriendListStep.WaitGetFriendRelease;
        }
    }

    private void SetFriendList(GetFriendList value)
    {
        // The list is taken from the loader's field, and Init then rebuilds the rows from it.
        this.getFriendList = this.ljGetFriendList.getFriendList;
        this.friendListStep = FriendListStep.Init;
    }

    private void OnResetList(LoadJsons_FriendRelease ljFriendRelease)
    {
        this.removeIdList.Add(ljFriendRelease.gameuser_id);
        this.friendListStep = FriendListStep.ListReset;
    }

    protected override void awakeControll()
    {
        base.awakeControll();
        this.getFriendList = new GetFriendList();
        this.friendListStep = FriendListStep.ListView;
    }

    protected override void startControll()
    {
        base.startControll();
    }

    protected override void updateControll()
    {
        switch (this.friendListStep)
        {
            case FriendListStep.ReqGetFriendList:
                if (this.ljGetFriendList != null)
                {
                    UnityEngine.Object.Destroy(this.ljGetFriendList);
                }
                this.ljGetFriendList = base.gameObject.AddComponent<LoadJsons_GetFriendList>();
                this.ljGetFriendList.onFinish = new Action<GetFriendList>(this.SetFriendList);
                // Both request fields are set to 1 for every fetch.
                this.ljGetFriendList.friend_status = 1;
                this.ljGetFriendList.update_flag = 1;
                // On this callback the loader is removed and the screen changes to the
                // LLState_Lobby_Friend state, leaving the list.
                this.ljGetFriendList.onDataStatusAfter = c =>
                {
                    UnityEngine.Object.Destroy(ljGetFriendList);
                    this.GoToHome();
                };
                this.friendListStep = FriendListStep.WaitGetFriendList;
                break;

            case FriendListStep.WaitGetFriendList:
                break;

            case FriendListStep.Init:
                // Proceeds only when the sort dialog prefabs, the normal card detail prefab and
                // the card-up prefab have all arrived; otherwise the step stays Init and retries
                // on the next frame.
                if (!(!base.IsReadyDialogPrefab || (!this.prefabNormalCardDetail || !this.prefabCardUp)))
                {
                    this.InitList();
                    this.SettingList();
                    this.friendListStep = FriendListStep.ListView;
                }
                break;

            case FriendListStep.ListReset:
                this.ResettingList();
                this.friendListStep = FriendListStep.ListView;
                break;

            case FriendListStep.ListView:
                // lobbyclass is first assigned here, so the back-key check below does nothing
                // until ListView has run once.
                this.lobbyclass = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_FriendList>();
                if (this.lobbyclass.requestList)
                {
                    this.friendListStep = FriendListStep.ReqGetFriendList;
                    this.lobbyclass.requestList = false;
                }
                // The view mode is reapplied every frame, so a now_mode change from SetDetailView
                // or GoToCardList takes effect on the next ListView frame.
                this.SetViewMode(this.now_mode);
                break;
        }
        if ((this.lobbyclass != null) && this.lobbyclass.onBackKey)
        {
            this.lobbyclass.onBackKey = false;
            // An open sort dialog takes the back key first; otherwise the method named by the
            // current view mode is invoked on this object.
            if (base.GetIsActiveDialog())
            {
                base.OnCloseDialog();
            }
            else
            {
                base.SendMessage( this.onBackKeyMethod);
            }
        }
    }

    private void GoToCardList()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
        // A back press in card detail closes an open card-up window before it leaves the detail
        // view.
        if (this.cardUpWindow.gameObject.activeSelf)
        {
            this.cardUpWindow.SetView(false);
        }
        else
        {
            // SetViewMode applies the mode switch in ListView; the footer is shown again here.
            this.now_mode = ViewMode.CardList;
            LobbyFooterController.SetVisibilty(true);
        }
    }

    private void GoToHome()
    {
        APEvent_Lobby_ChildBase.changeState(typeof(LLState_Lobby_Friend));
    }

    private void InitList()
    {
        // Both windows start hidden. The detail window's back button calls GoToCardList on this
        // object, and the detail window is linked to the card-up window.
        this.m_Card = UnityEngine.Object.Instantiate(this.prefabNormalCardDetail) as UnityEngine.GameObject;
        SetParent(this.m_Card, GameObject.Find(PARENT).transform);
        this.normalCardDetail = this.m_Card.AddComponent<NormalCardDetail>();
        this.normalCardDetail.SetFavotiteButtonAppear(false);
        this.normalCardDetail.SetView(false);
        this.normalCardDetail.SetBackButtonMethod(base.gameObject, "GoToCardList");
        this.m_Up = UnityEngine.Object.Instantiate(this.prefabCardUp) as UnityEngine.GameObject;
        SetParent(this.m_Up, GameObject.Find(PARENT).transform);
        this.cardUpWindow = this.m_Up.AddComponent<CardUpWindow>();
        this.cardUpWindow.SetView(false);
        this.normalCardDetail.SetCardUpWindow(this.cardUpWindow);
    }

    private void OnDisable()
    {
        if (this.m_Card || this.m_Up)
        {
            LobbyFooterController.SetVisibilty(true);
        }
        // Setting Init means the next enable rebuilds the windows that OnEnable destroys, using
        // the list already held.
        this.friendListStep = FriendListStep.Init;
    }

    private void OnEnable()
    {
        // Each showing starts in list mode and drops the previous windows.
        this.now_mode = ViewMode.CardList;
        if (this.m_Card)
        {
            UnityEngine.Object.Destroy(this.m_Card.gameObject);
        }
        if (this.m_Up)
        {
            UnityEngine.Object.Destroy(this.m_Up.gameObject);
        }
    }

    protected override void SortList()
    {
        if (this.getFriendList != null)
        {
            Debug.Log ("FriendList Begin Sort.........SortType::{0}", this.nowSortType);
            switch (this.nowSortType)
            {
                case FriendSortType.PlayTime:
                    this.getFriendList.friendList.Sort((Comparison<FriendData>)((x, y) => x.lastLoginDate.datetime.CompareTo(y.lastLoginDate.datetime)));
                    break;

                case FriendSortType.UnitLevel:
                    this.getFriendList.friendList.Sort((Comparison<FriendData>)((x, y) => (y.inventoryLeader.level - x.inventoryLeader.level)));
                    break;

                case FriendSortType.UnitAttribute:
                    this.getFriendList.friendList.Sort((Comparison<FriendData>)((x, y) => x.inventoryLeader.chara_element - y.inventoryLeader.chara_element));
                    break;

                case FriendSortType.UnitHP:
                    this.getFriendList.friendList.Sort((Comparison<FriendData>)((x, y) => (y.inventoryLeader.hitPoint - x.inventoryLeader.hitPoint)));
                    break;

                case FriendSortType.UnitAttack:
                    this.getFriendList.friendList.Sort((Comparison<FriendData>)((x, y) => (y.inventoryLeader.attack - x.inventoryLeader.attack)));
                    break;
            }
        }
    }

    protected override void SettingList()
    {
        if (this.getFriendList != null)
        {
            // Rows are only ever added, up to friendNum. The loop below hides any row beyond
            // friendList.Count, so surplus rows from a longer earlier list stay hidden rather than
            // being removed.
            base.CreateListItem(this.getFriendList.friendNum);
            if (this.items != null)
            {
                int num = 0;
                foreach (FriendListItem item in this.items)
                {
                    if (num < this.getFriendList.friendList.Count)
                    {
                        NGUITools.SetActive(item.gameObject, true);
                        item.SetFriendDataEx(this.getFriendList.friendList[num], true);
                    }
                    else
                    {
                        NGUITools.SetActive(item.gameObject, false);
                    }
                    num++;
                }
            }
            UserProfile ownerProfile = ParameterUserProfile.OwnerProfile;
            // Shows the friend count against the owner's limit, such as 12/50; with no list loaded
            // it reads 0 against the limit.
            this.Label_num.text = $"{this.getFriendList.friendNum}/{ownerProfile.maxFriend}";
        }
        else
        {
            UserProfile profile = ParameterUserProfile.OwnerProfile;
            this.Label_num.text = $"0/{profile.maxFriend}";
        }
    }

    protected override void ResettingList()
    {
        if (0 < this.removeIdList.Count)
        {
            foreach (string str in this.removeIdList) {
                string id = str;
                // The lambda captures the local id copy. Each id removes at most one matching
                // friend, and an id that is not found is skipped.
                var data = this.getFriendList.friendList.Find(x => x.gameuserId == id);
                if (null != data)
                {
                    this.getFriendList.friendList.Remove(data);
                    // friendNum tracks the remaining count so that SettingList shows the right
                    // total.
                    this.getFriendList.friendNum = this.getFriendList.friendList.Count;
                }
            }
            this.removeIdList.Clear();

            // Rows are refilled only when something was removed.
            this.SettingList();
        }
    }

    protected override void SetDetailView(DetailMode mode)
    {
        ECC_ScrollReset component = GameObject.Find("FriendList/scroll_view").GetComponent<ECC_ScrollReset>();
        // The scroll-reset component on the list is turned off before the switch to detail mode;
        // the view itself changes when SetViewMode next runs.
        component.enabled = false;
        switch (mode)
        {
            case DetailMode.Normal:
                this.now_mode = ViewMode.NormalCardDetail;
                break;
        }
    }

    private void SetViewMode(ViewMode mode)
    {
        // Each mode sets its own back-key method: list mode names Event_Select_Back, and detail
        // mode names GoToCardList.
        this.onBackKeyMethod = null;
        switch (mode)
        {
            case ViewMode.CardList:
                NGUITools.SetActiveChildren(base.gameObject, true);
                if (null != this.normalCardDetail)
                {
                    this.normalCardDetail.SetView(false);
                }
                this.onBackKeyMethod = "Event_Select_Back";
                break;

            case ViewMode.NormalCardDetail:
                NGUITools.SetActiveChildren(base.gameObject, false);
                if (null != this.normalCardDetail)
                {
                    this.normalCardDetail.SetView(true);
                }
                this.onBackKeyMethod = "GoToCardList";
                break;
        }
    }

    public enum FriendListStep
    {
        ReqGetFriendList = 0,
        WaitGetFriendList = 1,
        WaitGetFriendRelease = 2,
        Init = 3,
        ListReset = 4,
        ListView = 5,
    }

    public enum ViewMode
    {
        CardList = 0,
        NormalCardDetail = 1,
    }
}
