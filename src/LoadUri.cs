using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;


/// <summary>
/// Load uri.
/// </summary>
public class LoadUri
{
	public LoadUri(){
	}
	/// <summary>
	/// すべての親取得
	/// </summary>
	/// <returns>The uri name.</returns>
	/// <param name="tr">Tr.</param>
	public static string getUriName(Transform tr)
	{
		string _w = string.Empty;
		getParentName(tr , ref _w);
		return _w;
	}
	/// <summary>
	/// Walks to the root first, so the path reads from the root down, e.g. "/Root/Panel/Button".
	/// </summary>
	private static void getParentName(Transform tr  , ref string uri){
		if (tr.parent != null) {
			getParentName( tr.parent , ref uri );
		}
		uri += "/" + tr.name;
	}
	
	/// <summary>
	/// Climbs up to num levels and stops early at the root; num of 0 or less returns tr.
	/// </summary>
	public static Transform getParent(int num , Transform tr)
	{
		Transform _w = tr;
		if (_w.parent != null&& num>0) {
			_w = _w.parent;
			_w = getParent( --num , _w);
		}
		return _w;
	}
	/// <summary>
	/// 祖（先祖）取得
	/// </summary>
	/// <returns>The uri parent.</returns>
	/// <param name="tr">Tr.</param>
	public static string getUriParent(Transform tr)
	{
		if (tr.parent != null) {
			return getUriParent(tr.parent);
		}
		return tr.name;
	}
	
	public static Transform getRootTransform(Transform tr){
		if (tr.parent != null) {
			return getRootTransform(tr.parent );
		}
		return tr;
	}
	
	/// <summary>
	/// URIの第一階層と同じ名称のタイプを取得
	/// </summary>
	/// <returns>The type. ep</returns>
	/// <param name="tr">Tr.</param>
	public static System.Type getTypeAPEvent(Transform tr){
		// Builds a type name from the root object's name; GetType returns null when no such type
		// exists.
		return System.Type.GetType( string.Format (LoaderSetting.VALVORIAAttachEventName , getUriParent (tr) ));
	}


	/// <summary>
	/// Datas the combine xml.
	/// </summary>
	/// <param name="datainstance">Datainstance.</param>
	/// <param name="childname">Childname.</param>
	/// <param name="xmllist">Xmllist.</param>
	public static void DataCombineXml(DataAccess datainstance , string childname , ref XmlElement xmllist )
	{
		// The first child is a template: it is removed and one deep clone is appended per data
		// entry. A list with no child fails here.
		XmlDocument doc = xmllist.OwnerDocument;
		XmlNode cln = xmllist.FirstChild;
		xmllist.RemoveChild (cln);
		foreach(KeyValuePair<int, string> pair in datainstance.getData ()) {
			XmlNode nd_clone = cln.CloneNode (true);
			(nd_clone as XmlElement).SetAttribute ("name" , pair.Value );
			xmllist.AppendChild (nd_clone);
		}
	}
	
	protected static UriElements convertElements ( XmlElement nodelist )
	{
		UriElements _w_uri = new UriElements ();
			
		XmlElement _w_list = MyXmls.XmlElement ( nodelist 	, LoaderSetting.XmlKeys.elements.ToString ());
		string _node = LoaderSetting.XmlKeys.item.ToString ();
		XmlElement _dataclass = MyXmls.XmlElement ( nodelist , LoaderSetting.XmlKeys.databind .ToString());

		if ( _dataclass != null ){
			// Attribute order matters: the first attribute is the class name and the second is its
			// constructor argument.
			DataAccess _w_dataclass = MyRefretion.createInstance<DataAccess> ( _dataclass.Attributes[0].Value , new object[]{_dataclass.Attributes[1].Value });
			DataCombineXml (_w_dataclass , _node , ref _w_list);
		}

		// Elements are added in document order, so values keys run 0,1,2 as items appear.
		MyXmls.fillXmlElements (_w_list, _node, ( p ) => { _w_uri.Add ((XmlElement)p); } );
		return _w_uri;
	}
	
	/// <summary>
	/// Gets the select node string.
	/// </summary>
	/// <returns>The select node string.</returns>
	/// <param name="t">T.</param>
	protected static string getSelectNodeString(Transform t)
	{
		Transform p = t.parent;
		// Looks up by the parent's full path, so renaming or moving any ancestor changes the id.
		return "/data/content[@id='" + LoadUri.getUriName (p) + "']";
	}
	
	/// <summary>
	/// Gets the select node string wildcard.
	/// locationの文字列をワイルドカード化して検索する
	/// </summary>
	/// <returns>The select node string wildcard.</returns>
	/// <param name="t">T.</param>
	protected static string getSelectNodeStringWildcard(Transform t)
	{
		Transform p = t.parent;
		// Swaps the leading "/Root" for locationroot so content can match any location root.
		return "/data/content[@id='" + LoaderSetting.locationroot + LoadUri.getUriName (p).Substring( ("/" + LoadUri.getUriParent(p)).Length ) + "']";
	}

	/// <summary>
	/// Gets the select node string.
	/// </summary>
	/// <returns>The select node string.</returns>
	/// <param name="indexid">Indexid.</param>
	public static string getSelectNodeString( string indexid )
	{
		return "/data/content[@id='" + indexid  + "']";
	}


	public static ILocationEntity getLocation ( GameObject go )
	{
		// Reads the component from the hierarchy root; returns null if the root has none.
		return getRootTransform (go.transform).GetComponent<ILocationEntity> ();
	}



}
