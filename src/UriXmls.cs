/*
 * Converts the first node that matches the target's transform, in the URI list named after the
 * target, into the target's elements. When none matches, elements is left unchanged.
 */
using System.Xml;
using System.Xml.XPath;
using UnityEngine;

public class UriXmls : LoadUri
{
	//---------------------------------------------------------------------------------------
	//　ゲームシーン使用するウェハルートに格納された子ノードの設定を取得するメソッド
	//---------------------------------------------------------------------------------------
	public static void loadSetting( LoadScenes target )
	{
		XmlDocument src = FactoryUriList.get( target.name );
		XmlNodeList list = src.SelectNodes( getSelectNodeString( target.transform ) );
		
		//start building hierarchy.
		if( list.Item( 0 ) != null )
		{
			// Later matches are ignored; only item 0 is converted.
			XmlElement tempnode = ( XmlElement )list.Item( 0 );

			target.elements =
				convertElements( tempnode );
		}
	}
}
