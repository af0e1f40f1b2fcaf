/*
 * XML loader for quest settings; the file path and stream type both come from the Quest path type.
 */
using UnityEngine;

public class LoadXmls_Questsetting : ILoadXmlUser{
	
	public static LoaderSetting.pathType mytype = LoaderSetting.pathType.Quest;

	protected override string getfilename (string name)
	{
		return LoaderSetting_Method.getApiPath ( name, mytype);
	}
	
	public override LoaderSetting.pathType getStreamType() {
		return mytype;
	}
}
