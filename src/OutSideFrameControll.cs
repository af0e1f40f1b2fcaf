/*
 * Each frame, copies the static FrameEnable flag onto this object's UIPanel.
 */
using UnityEngine;

public class OutSideFrameControll : MonoBehaviour {

    public static bool FrameEnable = false;

	void Update () {
        this.gameObject.GetComponent<UIPanel>().enabled = FrameEnable;
    }
}
