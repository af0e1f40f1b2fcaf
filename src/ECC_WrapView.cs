/*
 * Endless NGUI carousel. Children are laid out itemSize apart along one axis, and dragging moves
 * this transform. WrapContent moves any child that lies more than half the loop length from the
 * panel centre to the opposite end. The child nearest the centre becomes the snap target, and
 * after release Update eases this transform toward it by returnRatio each frame. Awake caches the
 * axis and panel and hooks every collider. Start sorts children by name, lays them out, wraps once
 * and finds the UIRoot. onNewPage receives a 1-based index whenever the centred child changes.
 */
using System;
using UnityEngine;

public class ECC_WrapView : MonoBehaviour
{
  public ECC_WrapView.Movement movement = ECC_WrapView.Movement.Horizontal;
  private bool mPressed = false;
  private bool mDragStarted = false;
  private UIRoot mRoot = (UIRoot) null;
  private BetterList<Transform> mChildren = new BetterList<Transform>();
  private int nowRecentId = 0;
  [SerializeField]
  public Action<int> onNewPage;
  public int itemSize = 100;
  /// <summary>
  /// Set to true and never changed here, so the first drag event of each press only marks the drag
  /// as started and moves nothing.
  /// </summary>
  private bool smoothDragStart = true;
  private Vector3 targetPos = Vector3.zero;
  /// <summary>
  /// Fraction of the remaining gap covered per frame after release; e.g. 0.1 leaves 90% of the gap
  /// after one frame.
  /// </summary>
  public float returnRatio = 0.1f;
  private Transform mTrans;
  private UIPanel mPanel;
  private bool mHorizontal;
  /// <summary>
  /// Axis mask set by CachePanel: (1,0) keeps only the x part of a drag, (0,1) only the y part.
  /// </summary>
  private Vector2 scale;

  public static int SortByName(Transform a, Transform b)
  {
    return string.Compare(a.name, b.name);
  }

  public static int SortHorizontal(Transform a, Transform b)
  {
    return a.localPosition.x.CompareTo(b.localPosition.x);
  }

  /// <summary>
  /// Descending y, so the higher child comes first, matching a list laid out downward.
  /// </summary>
  public static int SortVertical(Transform a, Transform b)
  {
    return b.localPosition.y.CompareTo(a.localPosition.y);
  }

  public void Press(bool isPressed)
  {
    // A new press clears mDragStarted, so the first Drag of that press is skipped.
    if (isPressed)
      this.mDragStarted = false;
    this.mPressed = isPressed;
  }

  public void Drag(Vector2 delta)
  {
    if (this.smoothDragStart && !this.mDragStarted)
    {
      this.mDragStarted = true;
    }
    else
    {
      // BasedOnDelta lets NGUI decide from the touch movement whether the release still counts as
      // a click.
      UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
      // pixelSizeAdjustment converts screen pixels into UI units so the content follows the finger
      // at any root scale; before Start finds the root, delta is used unscaled.
      if ((UnityEngine.Object) this.mRoot != (UnityEngine.Object) null)
        delta *= this.mRoot.pixelSizeAdjustment;
      // For example, a horizontal view with delta (12, 5) moves by (12, 0).
      Vector2 move = Vector2.Scale(delta, this.scale);
      this.mTrans.localPosition += (Vector3) move;
    }
  }

  [ContextMenu("Sort Based on Scroll Movement")]
  public void SortBasedOnScrollMovement()
  {
    if (!this.CachePanel())
      return;
    this.mChildren.Clear();
    for (int index = 0; index < this.mTrans.childCount; ++index)
      this.mChildren.Add(this.mTrans.GetChild(index));
    if (this.mHorizontal)
      this.mChildren.Sort(new BetterList<Transform>.CompareFunc(ECC_WrapView.SortHorizontal));
    else
      this.mChildren.Sort(new BetterList<Transform>.CompareFunc(ECC_WrapView.SortVertical));
    // Positions follow the new sorted order; earlier positions are discarded.
    this.ResetChildPositions();
  }

  [ContextMenu("Sort Alphabetically")]
  public void SortAlphabetically()
  {
    if (!this.CachePanel())
      return;
    this.mChildren.Clear();
    for (int index = 0; index < this.mTrans.childCount; ++index)
      this.mChildren.Add(this.mTrans.GetChild(index));
    this.mChildren.Sort(new BetterList<Transform>.CompareFunc(ECC_WrapView.SortByName));
    this.ResetChildPositions();
  }

  public void WrapContent()
  {
    // Half the length of one full loop; e.g. itemSize 100 with 5 children gives 250, so a child
    // more than 250 from the centre jumps 500 the other way.
    float halfExtent = (float) this.itemSize * (float) this.mChildren.size * 0.5f;
    Vector3[] worldCorners = this.mPanel.worldCorners;
    for (int index = 0; index < 4; ++index)
    {
      Vector3 worldCorner = worldCorners[index];
      // The corners are moved into this transform's local space so they compare with child local
      // positions, which stay fixed while this transform is dragged.
      worldCorner = this.mTrans.InverseTransformPoint(worldCorner);
      worldCorners[index] = worldCorner;
    }
    // Corners 0 and 2 are opposite, so their midpoint is the panel centre.
    Vector3 center = Vector3.Lerp(worldCorners[0], worldCorners[2], 0.5f);
    // Starting from the current target and index means that with no children nothing changes.
    Vector3 newTarget = this.targetPos;
    int recentId = this.nowRecentId;
    float minDistance = float.MaxValue;
    if (this.mHorizontal)
    {
      for (int index = 0; index < this.mChildren.size; ++index)
      {
        Transform mChild = this.mChildren[index];
        float x = mChild.localPosition.x - center.x;
        // Each call makes at most one jump per child, so a child more than three half-extents away
        // settles over later calls.
        if ((double) x < -(double) halfExtent)
        {
          mChild.localPosition += new Vector3(halfExtent * 2f, 0.0f, 0.0f);
          x = mChild.localPosition.x - center.x;
        }
        else if ((double) x > (double) halfExtent)
        {
          mChild.localPosition -= new Vector3(halfExtent * 2f, 0.0f, 0.0f);
          x = mChild.localPosition.x - center.x;
        }
        if ((double) Mathf.Abs(x) < (double) minDistance)
        {
          recentId = index;
          minDistance = Mathf.Abs(x);
          // Negating the child position gives the offset for this transform that puts that child
          // at its parent's origin.
          newTarget = -mChild.localPosition;
        }
      }
    }
    else
    {
      for (int index = 0; index < this.mChildren.size; ++index)
      {
        Transform mChild = this.mChildren[index];
        float y = mChild.localPosition.y - center.y;
        if ((double) y < -(double) halfExtent)
        {
          mChild.localPosition += new Vector3(0.0f, halfExtent * 2f, 0.0f);
          y = mChild.localPosition.y - center.y;
        }
        else if ((double) y > (double) halfExtent)
        {
          mChild.localPosition -= new Vector3(0.0f, halfExtent * 2f, 0.0f);
          y = mChild.localPosition.y - center.y;
        }
        if ((double) Mathf.Abs(y) < (double) minDistance)
        {
          recentId = index;
          minDistance = Mathf.Abs(y);
          newTarget = -mChild.localPosition;
        }
      }
    }
    this.targetPos = newTarget;
    // onNewPage fires only when the centred child changes, not on every call.
    if (this.nowRecentId == recentId)
      return;
    this.nowRecentId = recentId;
    this.OnNewPage(this.nowRecentId);
  }

  public void SetCenterId(int centerId)
  {
    // The current index and out-of-range ids are ignored. Position and target are set together, so
    // the view jumps without easing.
    if (this.nowRecentId == centerId || 0 > centerId || centerId >= this.mChildren.size)
      return;
    this.nowRecentId = centerId;
    Transform mChild = this.mChildren[this.nowRecentId];
    this.targetPos = -mChild.localPosition;
    this.mTrans.localPosition = this.targetPos;
    this.OnNewPage(this.nowRecentId);
  }

  protected bool CachePanel()
  {
    switch (this.movement)
    {
      case ECC_WrapView.Movement.Horizontal:
        this.scale.x = 1f;
        this.scale.y = 0.0f;
        this.mHorizontal = true;
        break;
      case ECC_WrapView.Movement.Vertical:
        this.scale.x = 0.0f;
        this.scale.y = 1f;
        this.mHorizontal = false;
        break;
    }
    this.mTrans = this.transform;
    this.mPanel = NGUITools.FindInParents<UIPanel>(this.gameObject);
    return true;
  }

  private void Awake()
  {
    this.CachePanel();
    // Every BoxCollider under this object, including its own, gets a forwarder pointing back here,
    // so a swipe on any item drags the view.
    BoxCollider[] componentsInChildren = this.gameObject.GetComponentsInChildren<BoxCollider>();
    foreach (BoxCollider boxCollider in componentsInChildren)
    {
      ECC_SwipeWrapView eccSwipeWrapView = ((Component) boxCollider).gameObject.AddComponent<ECC_SwipeWrapView>();
      eccSwipeWrapView.wrapView = this;
    }
    // The target starts equal to the current position, so Update moves nothing before the first
    // wrap.
    this.targetPos = this.transform.localPosition;
  }

  private void Start()
  {
    // Sorting also lays out the children, so WrapContent can then choose the centred child and set
    // targetPos.
    this.SortAlphabetically();
    this.WrapContent();
    this.mRoot = NGUITools.FindInParents<UIRoot>(this.gameObject);
  }

  private void Update()
  {
    if (this.mPressed)
    {
      // While held, wrapping waits until the content is more than 30% of an item from the target;
      // e.g. itemSize 100 needs more than 30 units.
      if ((double) this.itemSize * 0.3 >= (double) Vector3.Distance(this.mTrans.localPosition, this.targetPos))
        return;
      this.WrapContent();
    }
    else if ((double) Vector3.Distance(this.mTrans.localPosition, this.targetPos) > 1.0)
    {
      // Easing continues while the gap is over 1 unit; the next branch then snaps exactly.
      Vector3 vector3 = Vector3.Lerp(this.mTrans.localPosition, this.targetPos, this.returnRatio);
      this.mTrans.localPosition = vector3;
      this.WrapContent();
    }
    else
    {
      // A distance of exactly zero means the view has settled, so no wrap is needed.
      if ((double) Vector3.Distance(this.mTrans.localPosition, this.targetPos) <= 0.0)
        return;
      this.mTrans.localPosition = this.targetPos;
      this.WrapContent();
    }
  }

  private void ResetChildPositions()
  {
    for (int index = 0; index < this.mChildren.size; ++index)
    {
      Transform mChild = this.mChildren[index];
      // Horizontal items run rightward at x = index × itemSize, and vertical ones run downward;
      // e.g. index 2 with itemSize 100 sits at x 200 or y -200.
      mChild.localPosition = !this.mHorizontal ? new Vector3(0.0f, (float) -(index * this.itemSize), 0.0f) : new Vector3((float) (index * this.itemSize), 0.0f, 0.0f);
    }
  }

  private void OnNewPage(int id)
  {
    if (this.onNewPage == null)
      return;
    this.onNewPage(id + 1);
  }

  public enum Movement
  {
    Horizontal,
    Vertical,
  }
}
