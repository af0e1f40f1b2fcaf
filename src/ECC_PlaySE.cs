/*
 * Requests the mSEName sound effect from AudioManager2 whenever the serialized mReqPlayId rises to
 * a higher whole number.
 */
using UnityEngine;

public class ECC_PlaySE : MonoBehaviour
{
  [SerializeField]
  public string mSEName;
  [SerializeField]
  [HideInInspector]
  protected float mReqPlayId;
  private int mOldReqPlayId;
  private bool req;

  private void Update()
  {
    // Floors are compared, so 1.0 through 1.9 count as one request; a drop, e.g. from 3 to 1,
    // plays nothing and only resets the baseline.
    if (Mathf.FloorToInt(this.mReqPlayId) == this.mOldReqPlayId)
      return;
    if (this.mOldReqPlayId < Mathf.FloorToInt(this.mReqPlayId))
    {
      SystemBase<AudioManager2>.Instance.ReqSE(this.mSEName, (string) null);
      Debug.Log("PlaySE = {0}", (object) this.mSEName);
    }
    this.mOldReqPlayId = Mathf.FloorToInt(this.mReqPlayId);
  }
}
