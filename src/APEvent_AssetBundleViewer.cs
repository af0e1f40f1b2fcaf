/*
 * Adds nothing to AttachPrefabEvent_Base; all behaviour is inherited.
 */
using UnityEngine;

class APEvent_AssetBundleViewer : AttachPrefabEvent_Base
{
}
