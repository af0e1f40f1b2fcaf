/// <summary>
/// Asset bundle list loader that uses the WWW list path type.
/// </summary>
public class LoadXmls_AssetBundleList : ILoadXmls_ABList {
	
	protected override LoaderSetting.pathType mytype() {
		return LoaderSetting.pathType.AssetBundleList_Of_WWW;
	}
}
