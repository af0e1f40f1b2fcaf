/// <summary>
/// Resolves bundle names with the WWW path type and drops the platform-folder prefix that the base
/// class adds.
/// </summary>
public class LoadAssetBundles_WWWContaints : LoadAssetBundles_Containts
{
	public static new LoaderSetting.pathType mytype = LoaderSetting.pathType.AssetBundleFromWWW;

	protected override string getfilename (string name){
		return LoaderSetting_Method.getApiPath ( name ,mytype);
	}
	
	public override LoaderSetting.pathType getStreamType() {
		return mytype;
	}
}
