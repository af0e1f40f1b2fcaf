/*
 * Serializable holder that exposes a read-only GameObject reference assigned in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class ECC_Prefab
{
  [SerializeField]
  private GameObject _gameObject;

  public GameObject gameObject
  {
    get
    {
      return this._gameObject;
    }
  }
}
