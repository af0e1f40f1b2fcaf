/*
 * Destroys only this component in Awake, leaving its GameObject, so it never runs during play.
 */
using UnityEngine;

public class ECC_Memo : MonoBehaviour
{
  private void Awake()
  {
    Object.Destroy((Object) this);
  }
}
