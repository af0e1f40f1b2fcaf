/*
 * Declares a location type that adds nothing to LocationDefault.
 */
using UnityEngine;


public class AssetBundleViewer : LocationDefault<AssetBundleViewer> {}
