/*
 * XML loader for prefab settings; mytype has no initializer, so it holds the enum default until
 * assigned.
 */
using System.Security.Cryptography;

public class LoadXmls_Prefabsetting : ILoadXmlUser
{
	public static LoaderSetting.pathType mytype;

	protected override string getfilename (string name)
	{
		return LoaderSetting_Method.getApiPath ( name, mytype);
	}
	
	public override LoaderSetting.pathType getStreamType() {
		return mytype;
	}
}
