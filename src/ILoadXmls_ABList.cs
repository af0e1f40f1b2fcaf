/*
 * Base for XML loaders of asset bundle lists. Each subclass picks a path type through mytype(),
 * which sets both the file path resolved by getApiPath and the reported stream type. A loaded
 * document is accepted only if it has at least one of the four asset-bundle list nodes; otherwise
 * setParams throws. isLoaded also requires that no error was recorded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class ILoadXmls_ABList : ILoadXmlUser
{
	protected abstract LoaderSetting.pathType mytype();

	protected ILoadXmls_ABList()
	{
	}
	protected override string getfilename (string name){
		return LoaderSetting_Method.getApiPath ( name ,mytype() );
	}
	
	public override LoaderSetting.pathType getStreamType() {
		return mytype();
	}

	public override void OnError (object message) {
		Debug.LogError ("www.error : {0}",message);
		base.OnError (message);
    }
	
	public override bool isLoaded(){
		return _isLoaded && error == null;
	}
	
	public override void setParams  <T>(T val) {
		if ( isAssetBundleList (val as System.Xml.XmlDocument) ) base.setParams (val);
		else throw new Exception();
	}
	
	private bool isAssetBundleList(System.Xml.XmlDocument d){
		List<string> l = new List<string>
			(new string[]{
				LoaderSetting.assetbundle_content_major_version,
				LoaderSetting.assetbundle_content_preloadid,
				LoaderSetting.assetbundle_content_id,
				LoaderSetting.assetbundle_content_tutorialid
			});
		
		// Returns true at the first node found. For example, a document that has only the tutorial
		// id node still passes, and a document with none of the four nodes returns false.
		foreach (string v in l){
			if ( d.SelectSingleNode (LoadUri.getSelectNodeString (v)) != null) return true;
		}
		
		return false;
	}

}
