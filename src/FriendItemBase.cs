/*
 * Base class for one row of a friend list. The list creates each row and calls CreateIcon for slot
 * 0 and slot 1, which replaces named placeholder children with copies of a card prefab. It then
 * calls SetFriendData, which fills the name, time and level labels and binds the leader and
 * sub-leader monsters to those cards. The monsterJoin property hands out the leader card's data.
 */
using System;
using UnityEngine;

public class FriendItemBase : UIControllBase
{
    protected UnityEngine.GameObject btn_detail;
    protected FriendData _frienddata;
    protected UILabel Label_friendName;
    protected UILabel Label_time;
    protected UILabel Label_level;
    /// <summary>
    /// Two card slots, sized in the constructor: index 0 holds the leader and index 1 the
    /// sub-leader.
    /// </summary>
    protected UICardControll[] uiCardControll;

    public FriendItemBase()
    {
        this.uiCardControll = new UICardControll[2];
    }

    public void SetButtonMethod(UnityEngine.GameObject target, string clickmethod, string longpressmethod)
    {
    }

    protected virtual void OnDetailButton()
    {
    }

    private void SetIcon(TrnMonster trnMonster, int idx = 0) {
        // A slot without a card, a null monster or an inventoryId of 0 leaves the card as it is.
        if ((null != this.uiCardControll[idx]) && ((trnMonster != null) && (trnMonster.inventoryId != 0))) {
            TrnMonster target = trnMonster;
            int inventoryId = trnMonster.inventoryId;
            // The monster's index is overwritten with its inventoryId as text, so 105 becomes
            // "105". That string is the key for the MstMonster table lookup on the next line, and
            // the passed object itself is changed.
            target.index = inventoryId.ToString();
            this.uiCardControll[idx].monsterJoin = new MonsterJoin { mst = ISettingGetter<LitJson.JsonData, MstMonster>.table(trnMonster.index), trn = trnMonster };
            this.uiCardControll[idx].LabelParam = UICardControll.LabelParamEnum.Level;
        }
    }

    public static string GetTimeAgoString(TimeSpan timespan)
    {
        string str;
        // Only the largest non-zero unit is shown: 1 day 5 hours gives the day form, 3 hours 20
        // minutes gives the hour form, and 45 seconds yields 0 minutes.
        if (timespan.Days != 0)
        {
            str = $"{timespan.Days}日前";
        }
        else if (timespan.Hours != 0)
        {
            str = $"{timespan.Hours}時間前";
        }
        else
        {
            str = $"{timespan.Minutes}分前";
        }
        return str;
    }

    public void CreateIcon(UnityEngine.Object prefabCard, int idx = 0) {
        // Runs once per slot; a slot already filled, or a null prefab, is skipped.
        if ((null == this.uiCardControll[idx]) && (prefabCard != null)) {
            // The placeholder name is the slot number plus one in two digits, so slot 0 finds
            // card_01 and slot 1 finds card_02; that child is expected to exist.
            UnityEngine.Transform component = this.findObject<UnityEngine.Transform>($"card_{idx+1:d2}");
            UnityEngine.GameObject target = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(prefabCard);
            SetParent(target, component.parent.gameObject);
            this.uiCardControll[idx] = target.AddComponent<UICardControll>();
            if (this.uiCardControll[idx]) {
                UnityEngine.Transform transform = this.uiCardControll[idx].transform;
                transform.localPosition = component.localPosition;
                transform.localRotation = component.localRotation;
                transform.localScale = component.localScale;
                // The copy takes over the placeholder's local position, rotation and scale under
                // the same parent, and then the placeholder is removed.
                UnityEngine.Object.Destroy(component.gameObject);
            }
        }
    }

    public void SetFriendData(FriendData frienddata, bool checkNew)
    {
        this._frienddata = frienddata;
        if (null != this.Label_friendName)
        {
            this.Label_friendName.text = this._frienddata.nickname;
        }
        if (null != this.Label_time)
        {
            this.Label_time.text = this._frienddata.timeAgoString;
        }
        if (null != this.Label_level)
        {
            this.Label_level.text = this._frienddata.level.ToString();
        }
        this.SetIcon(this._frienddata.inventoryLeader, 0);
        if ((this._frienddata.inventorySubLeader != null) && (this._frienddata.inventorySubLeader.inventoryId != 0))
        {
            this.SetIcon(this._frienddata.inventorySubLeader, 1);
        }
        // The new-mark goes only on the leader card and is set when the friend's flag is non-zero;
        // the sub-leader card's mark is always cleared.
        if (checkNew)
        {
            if (null != this.uiCardControll[0])
            {
                this.uiCardControll[0].New = frienddata.flag != 0;
            }
            if (null != this.uiCardControll[1])
            {
                this.uiCardControll[1].New = false;
            }
        }
    }

    protected override void awakeControll()
    {
        this.Label_friendName = base.getWidget<UILabel>("friend_name");
        this.Label_time = base.getWidget<UILabel>("time");
        this.Label_level = base.getWidget<UILabel>("level_num");
    }

    protected override void destroyControll()
    {
    }

    public MonsterJoin monsterJoin
    {
        get
        {
            UnityEngine.Debug.Log("FriendItemBase : return leader");
            // Reads slot 0, so CreateIcon must have filled it first.
            return this.uiCardControll[0].monsterJoin;
        }
    }

    protected virtual void OnCardClick(UICardControll ucc)
    {
    }

    protected virtual void OnCardLongPress(UICardControll ucc)
    {
    }

    protected override void startControll()
    {
    }
    protected override void updateControll()
    {
    }
}
