/*
 * Wraps an IActionDelegate so that callers can run its pre-action, post-action and trigger check
 * through one object. Each call forwards straight to the wrapped instance.
 */
using System;
using UnityEngine;


/// <summary>
/// ActionModelとデリゲート用クラスの橋渡しクラス.
/// </summary>
public class ActionDelegater
{

    /// <summary>
    /// ActionClassのインスタンス.
    /// </summary>
    IActionDelegate action;

    public ActionDelegater(IActionDelegate obj)
    {
        action = obj;
    }

    public static ActionDelegater getInstance(IActionDelegate obj)
    {
        return new ActionDelegater(obj);
    }



    /// <summary>
    /// 前アクションを呼ぶ関数.
    /// </summary>
    public void preAction() { new Action(action.preAction)(); }
    public void postAction() { new Action(action.postAction)(); }
    public bool isTrigger() { return new Func<bool>(action.isTrigger)(); }
    
    /// <summary>
    /// Replaces the trigger condition that isTrigger later reads from the wrapped object.
    /// </summary>
    public void setTrigger(Func<bool> method) { action.setTrigger(method); }


}
