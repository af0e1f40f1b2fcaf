/*
 * Loads an XmlDocument through LoadXmlStream and reports the result through two callbacks, both
 * no-ops until setAction replaces them. setAction must run before the load ends, because setParams
 * stores the document and then calls onloaded.
 */
using System;
using UnityEngine;
using System.Xml;
public abstract class ILoadXmlUser : ILoadStreamUser
{
	protected abstract string getfilename(string name);
	System.Action onloaded = ()=>{};
	System.Action onmissing = ()=>{};
	public XmlDocument data = null;
	void setHiddenLoadingList(){
		if(!ILoadStreamingAssets.HiddenLoadingList.Contains(typeof(XmlDocument))){
			ILoadStreamingAssets.HiddenLoadingList.Add(typeof(XmlDocument));
		}
	}
	protected override bool isLoadingDialogView ()
	{
		return false;
	}
	public override void setParams<T> (T val)
	{
		data = val as XmlDocument;
		onloaded();
		base.setParams (val);
	}
	public ILoadXmlUser Load(string name)
	{
		Load<XmlDocument, LoadXmlStream>(getfilename(name));
		return this;
	}
	public override void OnError (object message)
	{
		// The base OnError is not called here; the error is only recorded and onmissing runs.
		error = message;
		onmissing();
	}
	public ILoadXmlUser setAction(Action _onloaded, Action _onmissing)
	{
		onloaded = _onloaded;
		onmissing = _onmissing;
		return this;
	}
}
