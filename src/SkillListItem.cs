/*
 * On awake it looks up the explanation and title labels by name and keeps them in private fields;
 * the other lifecycle hooks do nothing.
 */
using UnityEngine;

public class SkillListItem : UIControllBase
{
    private UILabel Label_explanation;
    private UILabel Label_title;

    protected override void awakeControll()
    {
        this.Label_explanation = base.getWidget<UILabel>("Label_explanation");
        this.Label_title = base.getWidget<UILabel>("Label_title");
    }

    protected override void destroyControll()
    {
    }

    protected override void startControll()
    {
    }

    protected override void updateControll()
    {
    }
}
