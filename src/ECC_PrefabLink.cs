/*
 * Instantiates the linked prefab once under this object during Awake, copies the prefab's local
 * scale, position and rotation, and then disables itself. The serialized isInstantiated flag
 * blocks repeat copies. The Execute context menu clears that flag to force another copy.
 */
using UnityEngine;

public class ECC_PrefabLink : MonoBehaviour
{
  public string InstanceName;
  public ECC_Prefab prefab;
  [SerializeField]
  private bool isInstantiated;

  [ContextMenu("Execute")]
  private void Execute()
  {
    this.isInstantiated = false;
    this.PrefabLinkInstantiated();
  }

  private void Awake()
  {
    this.PrefabLinkInstantiated();
  }

  private void PrefabLinkInstantiated()
  {
    // A missing prefab or an earlier copy skips instantiation but still reaches the disable below.
    if (this.prefab != null && (UnityEngine.Object) this.prefab.gameObject != (UnityEngine.Object) null && !this.isInstantiated)
    {
      this.isInstantiated = true;
      GameObject instance = Object.Instantiate((Object) this.prefab.gameObject) as GameObject;
      Transform transform = this.prefab.gameObject.transform;
      instance.name = !string.IsNullOrEmpty(this.InstanceName) ? this.InstanceName : this.prefab.gameObject.name;
      // Parent is set first so the local values assigned next are relative to this transform.
      instance.transform.parent = this.transform;
      instance.transform.localScale = transform.localScale;
      instance.transform.localPosition = transform.localPosition;
      instance.transform.localRotation = transform.localRotation;
    }
    this.enabled = false;
  }
}
