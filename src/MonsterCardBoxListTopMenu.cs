/*
 * Top menu of the card box list. On awake it finds the MonsterCardBox on its parent and registers
 * itself with it. It then sets the title, wires the character tab, item tab and expand button to
 * the box's handlers, and resets item mode so the list opens on characters. The remaining methods
 * let the box enable tab taps and show or hide the expand and collection buttons.
 */
using UnityEngine;

public class MonsterCardBoxListTopMenu : TrnMonsterListTopMenuBase
{
    MonsterCardBox cardboxRoot = null;
    GameObject collection;

    public MonsterCardBoxListTopMenu()
    {

    }
    
    protected override void awakeControll()
    {
        base.awakeControll();

        // This is null when the parent has no MonsterCardBox. In that case the tab and expand
        // wiring below is skipped, but the title is still set.
        cardboxRoot = this.transform.parent.GetComponent<MonsterCardBox>();
        if (cardboxRoot != null)
        {
            cardboxRoot.SetCardBoxListTopMenu(this);
        }

        // Only the first comma-separated part is used. When there is no comma, title[0] is the
        // whole message.
        string[] title = Messages.get( LocationEntityBase<Lobby_Monster>.getInstance().transform, "Monster.CardBoxTitle").Split(',');
        if (title != null)
        {
            SetTitle(title[0]);
        }
        if (tab_chara != null && cardboxRoot != null)
        {
            tab_chara.SetActive(true);
            AddEventTrigger(tab_chara, cardboxRoot, "onClickchara", "onClick");
        }
        if (tab_item != null && cardboxRoot != null)
        {
            tab_item.SetActive(true);
            AddEventTrigger(tab_item, cardboxRoot, "onClickItem", "onClick");
        }
        // Forces character mode on open, whatever value the shared static flag was left with.
        MonsterLibraryMode.m_IsItemMode = false;

        // The collection button is optional. Without that child, collection stays null and
        // setCollectionButton does nothing.
        var colTransform = transform.Find("collection_btn");
        if (colTransform) {
            collection = colTransform.gameObject;
        }

        setCollectionButton(true);

        if (btn_03 != null && cardboxRoot != null)
        {
            AddEventTrigger(btn_03, cardboxRoot, "onCleckExpand", "onClick");
        }
        setExpandButton(true);
    }

    /// <summary>
    /// Toggles only the colliders, so the tabs stay visible but ignore taps while inactive.
    /// </summary>
    public void setTab( bool active )
    {
        if (tab_chara != null)
        {
            tab_chara.GetComponent<BoxCollider>().enabled = active;
        }
        if (tab_item != null)
        {
            tab_item.GetComponent<BoxCollider>().enabled = active;
        }
    }

    public void setExpandButton(bool active)
    {
        if (btn_03 != null)
        {
            btn_03.SetActive(active);
        }
    }
    public void setCollectionButton(bool active) {
        if (collection != null) {
            collection.SetActive(active);
        }
    }
}
