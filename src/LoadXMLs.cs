/*
 * Reads XML text assets from Resources and makes their node lists reachable by GameObject name.
 * LoaderStart creates one child object per entry in UriOfXml.uris, named after the entry's key and
 * holding the nodes that its XPath selects from its file. LoadXMLData's static helpers find that
 * object by name and read from its list.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

public class LoadXMLs : LoadBase
{
    protected override void LoaderStart(){
        foreach(KeyValuePair<string, Xmlset> item in UriOfXml.uris){
            Xmlset xmlset = item.Value;

            GameObject g = new GameObject();
            LoadXMLData xmldata = g.AddComponent<LoadXMLData>();
            xmldata.nodelist = access(xmlset.path, xmlset.node);
            g.name = item.Key;
            g.transform.parent = gameObject.transform;
        }    
    }

    public static XmlNodeList access( string path, string node ){
        return access( path ).SelectNodes(node);
    }

    public static XmlDocument access( string path ){
        // Everything from the first dot on is dropped: "data/items.xml" becomes "data/items", but
        // "a.b.xml" becomes "a".
        string file = path.Split('.')[0];

        TextAsset text = Resources.Load(file) as TextAsset;
        XmlDocument document = new XmlDocument();
        // With a null resolver, external DTDs and entities are not fetched while parsing.
        document.XmlResolver = null;

        // A missing asset leaves the document empty, so callers get an empty node list rather than
        // an exception.
        if (text != null)
        {
            document.LoadXml(text.text.ToString());
        }

        return document;
    }
}

public class LoadXMLData : MonoBehaviour{
    public XmlNodeList nodelist { get; set; }

    public static XmlNodeList findXMLNodeList(string name){
        return GameObject.Find(name).GetComponent<LoadXMLData>().nodelist;
    }

    public static XmlNode getItem(string name, string path, int index){
        // Takes the first node of the stored list, selects path beneath it and returns the
        // zero-based index-th match, or null when index is out of range.
        return findXMLNodeList( name ).Item(0).SelectNodes( path ).Item(index);
    }
}
