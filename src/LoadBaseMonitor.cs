/*
 * Copies LoadBase's loading and masking flags into public fields every frame, as a singleton
 * component that is added lazily to the BackGroundFrame object.
 */
using UnityEngine;

public class LoadBaseMonitor : MonoBehaviour
{
    public string log;
    private static LoadBaseMonitor instance;
    public bool isloading;
    public bool masking;
    [SerializeField]
    public System.Collections.Generic.List<string> loading_monitor = new System.Collections.Generic.List<string>();

    void OnDestroy()
    {
        // Clearing the static reference makes the next getInstance call add a fresh component.
        instance = null;
    }

    public static LoadBaseMonitor getInstance()
    {
        if (instance == null)
        {
            instance = BackGroundFrame.getInstance().gameObject.AddComponent<LoadBaseMonitor>();
        }
        return instance;
    }

    void Update()
    {
        isloading   = LoadBase.isLoading();
        masking     = LoadBase.isMasking();
    }
}
