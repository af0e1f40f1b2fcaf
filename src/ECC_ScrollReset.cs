/*
 * Returns the sibling UIScrollView to drag amount zero each time the object is re-enabled.
 */
using UnityEngine;

public class ECC_ScrollReset : MonoBehaviour
{
  private UIScrollView view;

  private void Start()
  {
    this.view = this.GetComponent<UIScrollView>();
  }

  private void OnEnable()
  {
    // On the first OnEnable, which runs before Start, view is still null, so resets apply from the
    // second enable onward.
    if ((UnityEngine.Object) this.view == (UnityEngine.Object) null)
      return;
    this.view.SetDragAmount(0.0f, 0.0f, false);
  }
}
