/*
 * State for the AssetBundleViewer screen; back returns to LLState_BootFrame.
 */
using UnityEngine;


public class LLState_AssetBundleViewer : LLState_Base<AssetBundleViewer>
{
    public override void OnBackButton() {
        BackGroundFrame.next_state = new LLState_BootFrame();
    }
}
