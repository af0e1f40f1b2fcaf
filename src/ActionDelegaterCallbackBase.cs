/*
 * Default IActionDelegate for non-uGUI triggers: its pre and post actions do nothing unless
 * overridden, and isTrigger runs a condition that can be replaced.
 */
using UnityEngine;
using System;

/// <summary>
/// uGUI以外のイベントトリガーを取る場合に使用.
/// </summary>
public class ActionDelegaterCallbackBase : IActionDelegate
{
    /// <summary>
    /// 対象のオブジェクト.
    /// </summary>
    protected GameObject target;

    /// <summary>
    /// Returns true until setTrigger swaps it out.
    /// </summary>
    public System.Func<bool> trigger = delegate { return true; };

    public ActionDelegaterCallbackBase(GameObject obj)
    {
        target = obj;
    }

    public virtual void preAction() { }
    public virtual void postAction() { }
    public bool isTrigger() { return trigger(); }
    public void setTrigger(Func<bool> func) { trigger = func; }
}
