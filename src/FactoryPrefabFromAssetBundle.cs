/*
 * Specialises the generic asset-bundle factory to GameObject assets, adding no members.
 */
using UnityEngine;

public class FactoryPrefabFromAssetBundle : FactoryAssetFromAssetBundle<GameObject>{}
