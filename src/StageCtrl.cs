/*
 * Hides this object's renderer when the active battle camera looks in the same direction as the
 * object's local Z axis, and shows it otherwise. LateUpdate runs this test every frame against the
 * camera from BattleCameraSystem, and OnDrawGizmos draws the same two directions in the editor.
 * Only POSITIVE_Z and NEGATIVE_Z are handled; the other settings log an error and leave the
 * renderer unchanged.
 */
using UnityEngine;

/*
    * ステージ関連処理(配下にKBDａ背景などがくっつく想定)
    */
public class StageCtrl : MonoBehaviour
{
    // カリング処理の基準軸
    public enum eAxisType
    {
        POSITIVE_X,
        NEGATIVE_X,
        POSITIVE_Y,
        NEGATIVE_Y,
        POSITIVE_Z,
        NEGATIVE_Z,
    };

    /// <summary>
    /// Selects which local axis serves as the facing normal; this is a public field set per
    /// instance.
    /// </summary>
    public eAxisType mAxisType = eAxisType.POSITIVE_Z;

    void Start ()
    {
    }

    /// <summary>
    /// LateUpdate runs after every Update, so any camera moves made in Update are already applied.
    /// </summary>
    void LateUpdate()
    {
        UpdateCulling();
    }

    private void UpdateCulling()
    {
        Vector3 axis = Vector3.forward;
        switch (mAxisType)	
        {
            case eAxisType.POSITIVE_Z:
            {
                Matrix4x4 mat = transform.localToWorldMatrix;
                // Column 2 of localToWorld gives the local Z axis expressed in world space.
                axis = mat.GetColumn(2);
                axis.Normalize();
            }
            break;

            case eAxisType.NEGATIVE_Z:
            {
                Matrix4x4 mat = transform.localToWorldMatrix;
                axis = -mat.GetColumn(2);
                axis.Normalize();
            }
            break;

            default:
                Debug.LogError("UpdateCulling: not process axis type");
                return;
        }

        Camera currentCamera = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
        // With no camera, the renderer keeps its previous state.
        if (currentCamera == null)
        {
            return;
        }
        Matrix4x4 camMat = currentCamera.cameraToWorldMatrix;
        // Unity cameras look down their own negative Z in camera space, so forward is the negated
        // third column.
        Vector3 camFowardVec = -camMat.GetColumn(2);
        camFowardVec.Normalize();

        // A plane through the object's position, with the chosen axis as its normal.
        Plane plane = new Plane(axis, transform.position);
        float enter;

        // Unity's Plane.Raycast returns false when the ray is parallel to the plane or meets it
        // behind the camera.
        if (plane.Raycast(new Ray(currentCamera.gameObject.transform.position, camFowardVec), out enter))
        {
            float dot = Vector3.Dot(axis, camFowardVec);
            // dot >= 0 means the camera looks along the axis; for example, a camera forward of
            // (0,0,1) with an axis of (0,0,1) gives 1 and hides the renderer, while facing against
            // the axis gives -1 and shows it.
            if (dot >= 0)
            {
                renderer.enabled = false;
            }
            else
            {
                renderer.enabled = true;
            }
        }
        else
        {
            // 所属するプレーンと交差しない場合は有効にしておく
            renderer.enabled = true;
        }
    }

    private void OnDrawGizmos()
    {
        Vector3 axis = Vector3.forward;
        switch (mAxisType)
        {
            case eAxisType.POSITIVE_Z:
            {
                Matrix4x4 mat = transform.localToWorldMatrix;
                axis = mat.GetColumn(2);
                axis.Normalize();
            }
            break;

            case eAxisType.NEGATIVE_Z:
            {
                Matrix4x4 mat = transform.localToWorldMatrix;
                axis = -mat.GetColumn(2);
                axis.Normalize();
            }
            break;

            default:
                Debug.LogError("UpdateCulling: not process axis type");
                return;
        }

        Camera currentCamera = SystemBase<BattleCameraSystem>.Instance.GetCurrentCamera();
        if (currentCamera == null)
        {
            return;
        }
        Matrix4x4 camMat = currentCamera.cameraToWorldMatrix;
        Vector3 camFowardVec = -camMat.GetColumn(2);
        camFowardVec.Normalize();

        // The blue sphere and ray at the object show its axis, and the second pair at the camera
        // shows the camera's forward direction.
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(transform.position, 0.2f);
        Gizmos.DrawRay(transform.position, axis);

        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(currentCamera.gameObject.transform.position, 0.2f);
        Gizmos.DrawRay(currentCamera.gameObject.transform.position, camFowardVec);
    }
}
