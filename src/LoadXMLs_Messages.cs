/*
 * XML loader for message files; both path and stream type use the Messages path type.
 */
using System.Security.Cryptography;

public class LoadXmls_Messages : ILoadXmlUser
{
		
	public static LoaderSetting.pathType mytype = LoaderSetting.pathType.Messages;

	protected override string getfilename (string name)
	{
		return LoaderSetting_Method.getApiPath ( name, mytype);
	}
	
	public override LoaderSetting.pathType getStreamType() {
		return mytype;
	}
}
