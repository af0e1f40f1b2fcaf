/*
 * Base for animator controllers. Each setter first calls LPDNGUI.UIPanelStatic with false on this
 * object, then forwards to the first Animator on this object or its children, and does nothing
 * further when there is none.
 */
using UnityEngine;

public class ECC_Animator_ControllBase : MonoBehaviour
{
  /// <summary>
  /// The search runs again on every access, so an Animator added later is found by the next call.
  /// </summary>
  protected Animator anim
  {
    get
    {
      return this.gameObject.GetComponentInChildren<Animator>();
    }
  }

  public void setBool(string name, string[] typelist)
  {
    LPDNGUI.UIPanelStatic(this.gameObject, false);
    if ((UnityEngine.Object) this.anim == (UnityEngine.Object) null)
      return;
    // One-hot: the bool matching name becomes true and every other listed bool false.
    foreach (string index in typelist)
      this.anim.SetBool(index, name == index);
  }

  public void SetInteger(int id, int val)
  {
    LPDNGUI.UIPanelStatic(this.gameObject, false);
    if ((UnityEngine.Object) this.anim == (UnityEngine.Object) null)
      return;
    this.anim.SetInteger(id, val);
  }

  public void SetFloat(int id, int val)
  {
    LPDNGUI.UIPanelStatic(this.gameObject, false);
    if ((UnityEngine.Object) this.anim == (UnityEngine.Object) null)
      return;
    this.anim.SetFloat(id, (float) val);
  }
}
