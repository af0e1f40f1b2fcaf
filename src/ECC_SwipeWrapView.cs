/*
 * Forwards NGUI press and drag events from a collider object to its ECC_WrapView. Events are
 * ignored while this component is disabled, its object is inactive, or no view is linked.
 * ECC_WrapView adds this component to each child BoxCollider in its Awake.
 */
using UnityEngine;

public class ECC_SwipeWrapView : MonoBehaviour
{
  public ECC_WrapView wrapView;

  private void OnPress(bool isPressed)
  {
    if (!this.enabled || !NGUITools.GetActive(this.gameObject) || !((Object) this.wrapView != (Object) null))
      return;
    this.wrapView.Press(isPressed);
  }

  private void OnDrag(Vector2 delta)
  {
    if (!this.enabled || !NGUITools.GetActive(this.gameObject) || !((Object) this.wrapView != (Object) null))
      return;
    this.wrapView.Drag(delta);
  }
}
