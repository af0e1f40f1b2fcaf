/*
 * Adds debug logging to the loaded object and raises its parent panel's depth to 999.
 */
using UnityEngine;

public class VALVORIADebug : VALVORIADefault
{
    public override void PostAction()
    {
        base.PostAction();

        PlayebleDebugLog.getInstance().initialize(newpref);

        parent_transform.GetComponent<UIPanel>().depth = 999;
    }
}
