/*
 * Every lifecycle hook returns without changing anything; awakeControll's check for an object
 * named "Retire" ends the method either way.
 */
using UnityEngine;

/// <summary>
/// Retire telop control.
/// </summary>
public class RetireTelopControl : UIControllBase
{
    protected override void awakeControll()
    {
        if (gameObject.name == "Retire")
        {
            return;
        }
    }

    protected override void startControll()
    {
        return;
    }

    protected override void updateControll()
    {
        return;
    }

    protected override void destroyControll()
    {
        return;
    }
}
