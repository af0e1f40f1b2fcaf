/*
 * XML loader for V sequence settings. setParams throws on a document with no first child.
 * Otherwise, it asks the VSequence_UI location to load with an empty callback and then passes the
 * document to base. Errors go to base first and are then logged as a warning.
 */
using UnityEngine;
using System;
using System.Xml;

public class LoadXmls_VSequencesetting : ILoadXmlUser
{
	
	public static LoaderSetting.pathType mytype = LoaderSetting.pathType.VSequence;

	protected override string getfilename (string name)
	{
		return LoaderSetting_Method.getApiPath ( name, mytype);
	}
	
	public override LoaderSetting.pathType getStreamType() {
		return mytype;
	}

	public override void OnError (object message) {
        base.OnError (message);
		Debug.LogWarning ("LoadXmls_VSequencesetting.missing : {0}",message);
    }

	public override void setParams  <T>(T val) {
		if ((val as XmlDocument).FirstChild == null) throw new Exception();

		// On Loaded VSequence, Load Location --> VSequence_UI !
		Action callback = () => {return;};
		// The location load is requested before base.setParams stores the document.
		LocationEntityBase<VSequence_UI>.LoadLocation(callback);
		
		base.setParams (val);
	}
}
