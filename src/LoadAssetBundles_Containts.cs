/*
 * Loader for asset bundles on the local path type. getfilename puts the name under a platform-name
 * folder before resolving it, so "x" becomes "<platform>/x". getPath exposes that resolved path to
 * outside callers.
 */
using System.Security.Cryptography;


public class LoadAssetBundles_Containts : ILoadAssetBundleUser
{
    public bool IsCacheChecked = false;
    public bool IsCachingUsed = false;
	public static LoaderSetting.pathType mytype = LoaderSetting.pathType.AssetBundleFromLocal;

	protected override string getfilename (string name)
	{
		return  LoaderSetting_Method.getApiPath ( string.Format( "{0}/{1}" ,LoaderSetting_Method.getPlatformName(),name), mytype);
	}
                
    public string getPath(string name){
        return getfilename(name);
    }
	
	public override LoaderSetting.pathType getStreamType() {
		return mytype;
	}
}
