/*
 * Fills a LoadScenes target's elements from the first node that matches its transform in the URI
 * list named after the target. When nothing matches, elements is left unchanged.
 */
using System.Xml;
using System.Xml.XPath;
using UnityEngine;


/// <summary>
/// ゲームシーンムービーのロードシーンに適用
/// </summary>
public class UriScenes : LoadUri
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
			// Only the first match is converted, even if the selector matches several nodes.
			XmlElement tempnode = ( XmlElement )list.Item( 0 );

			target.elements =
				convertElements( tempnode );
		}
	}
}
