/*
 * XML loader for prefab part settings; both path and stream type use the PrefabParts path type.
 */
using System.Security.Cryptography;

public class LoadXmls_PrefabPartssetting : ILoadXmlUser
{
		
	public static LoaderSetting.pathType mytype = LoaderSetting.pathType.PrefabParts;

	protected override string getfilename (string name)
	{
		return LoaderSetting_Method.getApiPath ( name, mytype);
	}
	
	public override LoaderSetting.pathType getStreamType() {
		return mytype;
	}
}
