/*
 * Switches visibility between objectA and objectB on a real-time cycle of twice Interval seconds,
 * with A shown in the first half and B in the second. Start and OnEnable resync the shown side to
 * the clock. Update calls UpdateVisible only when the phase crosses into the other half. Either
 * the whole objects are activated, or, when objectAChild is false, the UIWidget components on each
 * object are enabled or disabled; those components are cached on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ECC_DisplayAlternately : MonoBehaviour
{
  public GameObject objectA;
  public GameObject objectB;
  public bool objectAChild = true;
  public bool objectBChild = true;
  public float Interval = 0.5f;
  private List<UIWidget> _widgetsA;
  private List<UIWidget> _widgetsB;
  private bool turn;

  private void Start()
  {
    // Real time keeps the cycle running while timeScale is zero; e.g. Interval 0.5 at 3.7 seconds
    // gives f = 0.7, the second half, so B shows.
    float f = Time.realtimeSinceStartup % (this.Interval * 2f);
    if ((double) f < (double) this.Interval)
      this.turn = true;
    else if ((double) this.Interval <= (double) f && this.turn)
      this.turn = false;
    this.UpdateVisible(this.turn);
  }

  private void OnEnable()
  {
    float f = Time.realtimeSinceStartup % (this.Interval * 2f);
    if ((double) f < (double) this.Interval)
      this.turn = true;
    else if ((double) this.Interval <= (double) f && this.turn)
      this.turn = false;
    this.UpdateVisible(this.turn);
  }

  private void Update()
  {
    float f = Time.realtimeSinceStartup % (this.Interval * 2f);
    // turn remembers the shown side, so UpdateVisible runs only on the frame the phase enters the
    // other half.
    if ((double) f < (double) this.Interval && !this.turn)
    {
      this.turn = true;
      this.UpdateVisible(this.turn);
    }
    else
    {
      if ((double) this.Interval > (double) f || !this.turn)
        return;
      this.turn = false;
      this.UpdateVisible(this.turn);
    }
  }

  public void UpdateVisible(bool sideA)
  {
    if (this.objectAChild)
    {
      NGUITools.SetActive(this.objectA, sideA);
      NGUITools.SetActive(this.objectB, !sideA);
    }
    else
    {
      // Widgets are taken from the object itself, not its children, and only once; widgets added
      // afterwards are not toggled.
      if (this._widgetsA == null)
      {
        this._widgetsA = new List<UIWidget>();
        UIWidget[] components = this.objectA.GetComponents<UIWidget>();
        this._widgetsA.AddRange((IEnumerable<UIWidget>) components);
      }
      if (this._widgetsB == null)
      {
        this._widgetsB = new List<UIWidget>();
        UIWidget[] components = this.objectB.GetComponents<UIWidget>();
        this._widgetsB.AddRange((IEnumerable<UIWidget>) components);
      }
      if (this._widgetsA != null)
        this._widgetsA.ForEach((Action<UIWidget>) (c => c.enabled = sideA));
      if (this._widgetsB == null)
        return;
      this._widgetsB.ForEach((Action<UIWidget>) (c => c.enabled = !sideA));
    }
  }
}
