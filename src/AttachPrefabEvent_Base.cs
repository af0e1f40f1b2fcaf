using UnityEngine;
using System;

/// <summary>
/// コンポーネント単位でイベントを付けるための雛形.コメント参照.
/// 雛形がクソ汚いんで使うとしても継承したほうがいい.
/// </summary>
public abstract class AttachPrefabEvent_Base : MonoBehaviour
{
    /// <summary>
    /// VRモード.
    /// </summary>
    protected bool vr = true;

    /// <summary>
    /// Holds the name of the private handler below. The two must stay identical.
    /// </summary>
    public static readonly string methodname_OpenURL = "Event_Button_Select_OpenURL";


    /// <summary>
    /// イベント発火前の処理をオーバーライドする.
    /// エフェクト等オンオフ処理を入れるなど.
    /// </summary>
    protected virtual void PreAction() { }
    /// <summary>
    /// 上記の後処理.
    /// </summary>
    protected virtual void PostAction() { }
    /// <summary>
    /// イベント発火条件をオーバーライドする.
    /// trueが返ってくるとイベントを実行する.
    /// </summary>
    protected virtual bool IsActive() { return vr; }

    /// <summary>
    /// 説明用.
    /// </summary>
    private void dummy() { }

    /// <summary>
    /// 説明用.
    /// </summary>
    private void Dummy() { }

    /// <summary>
    /// リンクを開くだけ.
    /// リンク文字列はHolder参照.
    /// </summary>
    private void Event_Button_Select_OpenURL()
    {
        // Without a Holder or an OpenURL entry, nothing plays and nothing opens. The cast throws
        // if the entry is not a string.
        Holder hol = gameObject.GetComponent<Holder>();
        Holder.Keys hkey = Holder.Keys.OpenURL;
        if (hol != null && hol.entries.ContainsKey(hkey))
        {
            SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
            string url = (string)hol.entries[Holder.Keys.OpenURL];
            Application.OpenURL(url);
        }
    }

    /// <summary>
    ///  読み込み完了後にコールバックを呼ぶ.
    /// </summary>
    /// <param name="_callback"></param>
    public void callAPI<T>(Action _callback) where T : ILoadStreamUser
    {
        // Adds a new T on every call.
        T noi = gameObject.AddComponent<T>();
        // Two calls in the same frame build the same key. The first lambda polls the added
        // component. The second needs a non-null _callback.
        QueboxCollection.createQueboxAndAddQue(this.GetHashCode() + "" + Time.time.ToString(), () => { return noi.isLoaded(); }, () => { _callback(); });
    }
}
