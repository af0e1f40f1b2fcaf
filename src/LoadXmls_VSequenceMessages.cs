/*
 * XML loader for V sequence messages; both path and stream type use the VSequenceMessage path
 * type.
 */
using System.Security.Cryptography;

public class LoadXmls_VSequenceMessages : ILoadXmlUser
{
		
	public static LoaderSetting.pathType mytype = LoaderSetting.pathType.VSequenceMessage;

	protected override string getfilename (string name)
	{
		return LoaderSetting_Method.getApiPath ( name, mytype);
	}
	
	public override LoaderSetting.pathType getStreamType() {
		return mytype;
	}
}
