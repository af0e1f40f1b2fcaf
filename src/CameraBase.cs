/*
 * Base class for the battle cameras. It holds the look-at point they compute and the Camera they
 * drive. Awake finds that Camera on this object, then on any child, then on a child named Camera,
 * in that order. Subclasses call base.Awake first so CameraObj is set before their own setup.
 */
using UnityEngine;

// カメラベース
public class CameraBase : MonoBehaviour
{
    // カメラの注視点
    public Vector3 CameraTarget { get; set; }
    // カメラ
    public Camera CameraObj { get; set; }

    public virtual void Awake()
    {
        CameraObj = this.camera;
        if (CameraObj == null)
        {
            CameraObj = this.transform.GetComponentInChildren<Camera>();
            if (CameraObj == null)
            {
                Transform tmpCamObj = this.gameObject.transform.FindChild("Camera");
                if (tmpCamObj != null)
                {
                    CameraObj = tmpCamObj.GetComponent<Camera>();
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
