/*
 * Links a card item object to its NGUI card view. Assigning the view moves it under this item, and
 * each time the view or the MonsterJoin is assigned, the current MonsterJoin is pushed into the
 * view.
 */
using UnityEngine;

public class CardObjBase : ItemObjBase
{
    UICardControll _uiCardControll;
    MonsterJoin _monsterJoin;

    public UICardControll uiCardControll {
        get { return _uiCardControll; }
        // A MonsterJoin set before the view exists is kept, and it is handed to the view here once
        // the view is assigned.
        set { _uiCardControll = value; if (_uiCardControll) { SetChild(_uiCardControll.transform); SettingUI(); } }
    }

    public MonsterJoin monsterJoin {
        get { return _monsterJoin; }
        set { _monsterJoin = value; SettingUI(); } // 必ずイベントが起きる
    }

    public MonsterJoin monsterJoinNotUpdateNew {
        // Stores the data like monsterJoin, but passes it to the view's monsterJoinNotUpdateNew
        // setter instead.
        set { _monsterJoin = value; SettingUI(false); }
    }

    public void SetButtonEnable(bool flag)
    {
        if (_uiCardControll != null) _uiCardControll.SetButtonEnable(flag);
    }

    public void SetCardView(bool flag)
    {
        if (_uiCardControll) NGUITools.SetActive(_uiCardControll.gameObject, flag);
    }

    void SettingUI(bool setNew = true)
    {
        if (_uiCardControll) {
            if(setNew)
                _uiCardControll.monsterJoin = _monsterJoin;
            else
                _uiCardControll.monsterJoinNotUpdateNew = _monsterJoin;
        }
    }

    protected override void awakeItem() {}
    protected override void startItem() {}
    protected override void updateItem() {}
    protected override void destroyItem() {}
    protected override void SetVisible(bool visible)
    {
        if (_uiCardControll)
            _uiCardControll.gameObject.SetActive(visible);
    }
}
