/// <summary>
/// Asset bundle list loader that uses the local list path type.
/// </summary>
public class LoadXmls_AssetBundleList_OfLocal : ILoadXmls_ABList {
	
	protected override LoaderSetting.pathType mytype() {
		return LoaderSetting.pathType.AssetBundleList_Of_Local;
	}
}
