using System;
using System.Xml;
using System.Xml.XPath;
using UnityEngine;

/// <summary>
/// Resolves XML layout nodes for prefabs placed in the hierarchy.
/// </summary>
public class UriPrefabs : LoadUri
{
	//---------------------------------------------------------------------------------------
	//　ヒエラルキー配置ノードの設定を取得するメソッド
	//---------------------------------------------------------------------------------------
	public static System.Xml.XmlElement getConfigure(Transform tf, object contentId)
	{
		return _setOnMnual( FactoryUriList.get( getUriParent( tf ) ) ,contentId);
	}

	/// <summary>
	/// Select<see cref="UriElements"/> and convert on the transform,contentId.
	/// 设定对象提取
	/// </summary>
	/// <returns>The uri elements.</returns>
	/// <param name="tf">Tf.</param>
	/// <param name="contentId">Content identifier.</param>
	public static UriElements getUriElements(Transform tf, object contentId)
	{
		System.Xml.XmlElement src = _setOnMnual(FactoryUriList.get( getUriParent( tf ) ) ,contentId);
		return src != null ? convertElements( src ) : null;
	}

	/// <summary>
	/// Selects the first node matching the content identifier.
	/// </summary>
	/// <returns>The matching element, or null.</returns>
	/// <param name="list">List.</param>
	/// <param name="contentId">Content identifier.</param>
	protected static System.Xml.XmlElement _setOnMnual( XmlDocument list ,object contentId)
	{
		// contentId must not be null; ToString() on it would throw.
		var tempnode = list.SelectNodes( getSelectNodeString(contentId.ToString()) );

		// Only the first match is used; later duplicates for the same id are ignored.
		return tempnode != null && tempnode.Count > 0 ?
			((XmlElement)tempnode.Item( 0 )) : null;
	}
	/// <summary>
	/// Sets the child node from the content identifier.
	/// </summary>
	/// <returns>The target.</returns>
	/// <param name="target">Target.</param>
	/// <param name="contentId">Content identifier.</param>
	public static LoadPrefabs setChildnodeFromIndex( LoadPrefabs target, object contentId)
	{
		target. childnode = _setOnMnual( getConfigure( target ) ,contentId);
		return target;
	}
	/// <summary>
	/// Gets the custom configure, or the list of the parent uri.
	/// </summary>
	/// <returns>The configure document.</returns>
	private static XmlDocument getConfigure( LoadPrefabs target)
	{
		// A per-target custom configure takes priority over the list keyed by the parent uri.
		return target. custom_configure != null ? target. custom_configure :
			FactoryUriList.get( LoadUri.getUriParent( target.transform ) );
	}
	//---------------------------------------------------------------------------------------
	//　ゲームシーン使用するウェハルートに格納された子ノードの設定を取得するメソッド
	//---------------------------------------------------------------------------------------
	public static void loadSetting( LoadPrefabs target, LoadPrefabs parent = null )
	{
		XmlElement treeNode;

		// A child node set beforehand (for example from an include) skips the lookup by transform
		// path.
		if( target.childnode != null )
		{
			treeNode = target.childnode;
		}
		else
		{
			XmlDocument src = getConfigure( target );
			XmlNodeList list = src.SelectNodes( getSelectNodeString( target.transform ) );

			//ワイルドカードによる設定
			if( list.Count == 0 )
			{
				// Falls back to the wildcard path only when the exact path matches nothing.
				list = src.SelectNodes( getSelectNodeStringWildcard( target.transform ) );
			}
			//start building hierarchy.
			treeNode = ( XmlElement )list.Item( 0 );
		}

		try {

			if( treeNode != null )
			{
				// Settings are applied only when the node has a non-empty elements child;
				// otherwise the target keeps its previous values.
				XmlElement node = ( XmlElement )MyXmls.XmlElement( treeNode
					,LoaderSetting.XmlKeys.elements.ToString());
				

				if( node != null && node.ChildNodes.Count > 0 )
				{

					target.elements =
						convertElements( treeNode );

					// Each attribute missing on this node is inherited from the parent, and stays
					// null when there is no parent.
					target.basedirectory =
						MyXmls.XmlAttributeValue( treeNode ,LoaderSetting.XmlKeys.basedir.ToString())?? (parent != null ? parent.basedirectory : null);
					
					target.decorator =
						MyXmls.XmlAttributeValue( treeNode ,LoaderSetting.XmlKeys.decorat.ToString()) ?? (parent != null ? parent.decorator : null);
					
					target.assetbundle =
						MyXmls.XmlAttributeValue( treeNode ,LoaderSetting.XmlKeys.assetbundle.ToString())?? (parent != null ? parent.assetbundle : null);
				}
			}
		}
		catch( Exception e )
		{
			// Failures are logged and swallowed so one bad node does not stop loading of the
			// others.
			Debug.Log( "missing xml.elements ------\n{0}\n{1}\n{2}\n{3}\n------" 
			         ,target ,parent ,treeNode ,MyXmls.XmlElement( treeNode 
			    ,LoaderSetting.XmlKeys.elements.ToString()));

			Debug.LogError( e.ToString());
		}
	}
}
