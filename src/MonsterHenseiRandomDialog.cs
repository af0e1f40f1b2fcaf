/*
 * Shows a popup of random-pick choices over a MonsterHenseiMenu and reports which one the user
 * chose. The menu is handed in through SetHenseiMenu. awakeControll wires each named button to a
 * handler. Each choice handler forwards a MonsterHenseiMenu.RandomType to that menu through
 * Unity's SendMessage, under the name OnRandomDialogButton, and then hides the popup. The close
 * button only plays the cancel sound and hides the popup, so no choice is sent.
 */
using UnityEngine;

public class MonsterHenseiRandomDialog : UIControllBase
{
    private MonsterHenseiMenu henseiMenu;

    /// <summary>
    /// Shows or hides the whole dialog object; every handler ends by calling it with false, so the
    /// dialog closes after one press.
    /// </summary>
    public void SetView(bool flag)
    {
        NGUITools.SetActive(gameObject, flag);
    }

    public void SetHenseiMenu(MonsterHenseiMenu menu)
    {
        henseiMenu = menu;
    }

    private void OnCloseButton()
    {
        SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
        SetView(false);
    }

    private void OnTotalButton()
    {
        // Without a menu set, the press is dropped but the dialog still closes; SendMessage
        // reaches each component on the menu's object that has an OnRandomDialogButton method.
        if (henseiMenu != null)
        {
            henseiMenu.SendMessage("OnRandomDialogButton", MonsterHenseiMenu.RandomType.TotalType);
        }
        SetView(false);
    }

    private void OnSpiritButton()
    {
        if (henseiMenu != null)
        {
            henseiMenu.SendMessage("OnRandomDialogButton", MonsterHenseiMenu.RandomType.SpiritType);
        }
        SetView(false);
    }

    private void OnSkillButton()
    {
        if (henseiMenu != null)
        {
            henseiMenu.SendMessage("OnRandomDialogButton", MonsterHenseiMenu.RandomType.SkillType);
        }
        SetView(false);
    }

    private void OnBodyButton()
    {
        if (henseiMenu != null)
        {
            henseiMenu.SendMessage("OnRandomDialogButton", MonsterHenseiMenu.RandomType.BodyType);
        }
        SetView(false);
    }

    private void OnApButton()
    {
        if (henseiMenu != null)
        {
            henseiMenu.SendMessage("OnRandomDialogButton", MonsterHenseiMenu.RandomType.ApType);
        }
        SetView(false);
    }

    protected override void awakeControll()
    {
        // Each button is looked up by child name and a missing one is skipped, so that choice is
        // simply not offered; the handler is named by string, so these strings must match the
        // method names below.
        UIButton widget = getWidgetContainer<UIButton>("Button");
        if (widget != null)
        {
            AddEventTrigger(widget.gameObject, this, "OnCloseButton", "onClick");
        }
        widget = getWidgetContainer<UIButton>("total_btn");
        if (widget != null)
        {
            AddEventTrigger(widget.gameObject, this, "OnTotalButton", "onClick");
        }
        widget = getWidgetContainer<UIButton>("passion_btn");
        if (widget != null)
        {
            AddEventTrigger(widget.gameObject, this, "OnSpiritButton", "onClick");
        }
        widget = getWidgetContainer<UIButton>("calm_btn");
        if (widget != null)
        {
            AddEventTrigger(widget.gameObject, this, "OnSkillButton", "onClick");
        }
        widget = getWidgetContainer<UIButton>("nature_btn");
        if (widget != null)
        {
            AddEventTrigger(widget.gameObject, this, "OnBodyButton", "onClick");
        }
        widget = getWidgetContainer<UIButton>("charisma_btn");
        if (widget != null)
        {
            AddEventTrigger(widget.gameObject, this, "OnApButton", "onClick");
        }
    }

    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
    }

    protected override void destroyControll()
    {
    }
}
