using UnityEngine;
using System.Collections;

/// <summary>
///Actionの拡張クラス.
///並列処理向き.
/// </summary>
public abstract class ActionCoroutineInprementBase<T>:MonoBehaviour where T:class
{
    /// <summary>
    /// When null, preAction and postAction do nothing and isTrigger returns true.
    /// </summary>
    ActionDelegater filter;

    /// <summary>
    /// These four are started by name through StartCoroutine(string). Renaming one silently breaks
    /// its to* method. Each to* call first stops every coroutine on this component, including ones
    /// a subclass started, so only one state runs at a time.
    /// </summary>
    protected abstract IEnumerator ActionOfWait();
    protected abstract IEnumerator ActionOfIn();
    protected abstract IEnumerator ActionOfOut();
    protected abstract IEnumerator ActionOfReset();

    protected ActionCoroutineInprementBase ()
	{
	}

    /// <summary>
    /// 前アクション.
    /// </summary>
    protected void preAction() { if (filter != null) filter.preAction(); }
    /// <summary>
    /// 後アクション.
    /// </summary>
    protected void postAction() { if (filter != null) filter.postAction(); }
    /// <summary>
    /// アクション実行するための条件.
    /// </summary>
    /// <returns></returns>
    protected bool isTrigger() { if (filter != null)return filter.isTrigger(); return true; }

    
    /// <summary>
    /// 他のクラス初期化にも使用されているので virtual にしてある.
    /// </summary>
    public virtual T SetMessage(string str) { return this as T; }
    /// <summary>
    /// The base ignores val and only returns itself for chaining. If this object is not a T, "as"
    /// yields null.
    /// </summary>
    public virtual T setStepTime(float val) { return this as T; }

    /// <summary>
    /// デリゲートの登録.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public T setDelegater(IActionDelegate obj) { filter = new ActionDelegater(obj); return this as T; }

    /// <summary>
    /// waitのアクション.
    /// 待機中.
    /// </summary>
    /// <param name="waittime"></param>
    /// <returns></returns>
    public T toActionOfWait(float waittime) {WaitForSeconds ws = new WaitForSeconds(waittime); return this as T; }

    /// <summary>
    /// IN状態アクションのセット.
    /// </summary>
    /// <returns></returns>
    public T toActionOfIn() {StopAllCoroutines();StartCoroutine("ActionOfIn");return this as T; }

    /// <summary>
    /// OUT状態アクションのセット.
    /// </summary>
    /// <returns></returns>
    public T toActionOfOut() {StopAllCoroutines(); StartCoroutine("ActionOfOut"); return this as T; }

    /// <summary>
    /// RESET状態アクションのセット.
    /// </summary>
    /// <returns></returns>
    public T toActionOfReset() { StopAllCoroutines(); StartCoroutine("ActionOfReset"); return this as T; }
}
