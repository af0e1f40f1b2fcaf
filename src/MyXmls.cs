/*
 * XPath helpers over an XmlElement: they fetch child nodes and attribute values, and copy every
 * attribute of an element into the same-named property through MyRefretion.convert.
 */
using UnityEngine;                                                                      
using System.Security;                                                                  
using System.Security.Cryptography;                                                     
using System.Security.Cryptography.X509Certificates;                                    
using System.Xml;
using System;

public class MyXmls {

	public static string XmlAttributeValue( XmlElement xmllist , string childname , int index = 0) {
		XmlElement e = XmlElement (xmllist, childname);
		// Returns null when no child matches childname or when the chosen attribute's value is
		// empty.
		return e == null || e.Attributes [index].Value == string.Empty ? null : e.Attributes [index].Value;
	}

	public static XmlNodeList XmlNodeList( XmlElement xmllist , string childname ) {
		return xmllist.SelectNodes (childname);
	}
	public static XmlElement XmlElement( XmlElement xmllist , string childname ) {
		// The as cast gives null when the first match is not an element.
		return xmllist.SelectSingleNode(childname) as XmlElement;
	}

	public static void fillXmlElements (XmlElement xmllist , string childname , Action<XmlElement> method ) {
		foreach (XmlElement element in XmlNodeList(xmllist , childname)) {
			method.Invoke (element);
		}
	}

	public static void setXmlElementAll<T>(ref T res, XmlElement p ) {
		foreach(XmlAttribute attribute in p.Attributes) {
			// Attributes with no matching property are skipped by convert.
			MyRefretion.convert( ref res , attribute.LocalName , attribute.Value );
		}
	}
}
