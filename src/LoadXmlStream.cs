/*
 * Loader step that parses the text as an XmlDocument and passes it to the callback.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Text;


/// <summary>
/// ローダー メッセージ テキスト
/// </summary>
public class LoadXmlStream : ILoadStreamingAssets
{

	#region [inherited]
	
	/// <summary>
	/// ロード完了後の処理
	/// </summary>
	/// <param name="callback">Callback.</param>

	protected override void ExecuteAction<T> (Action<T> callback, string str)
	{
		XmlDocument xml = new XmlDocument ();
		// With no resolver, external entities and DTDs are not fetched.
		xml.XmlResolver = null;
		if (str != null) {
			byte[] binary = Encoding.UTF8.GetBytes (str);
			MemoryStream mStream = new MemoryStream (binary);
			mStream.Flush ();
			mStream.Position = 0;
			xml.Load (mStream);
		}
		// The callback gets null unless T is XmlDocument or one of its base types; a null string
		// gives an empty document.
		callback (xml as T);

	}

	protected override void ExecuteAction<T> (Action<T> callback, WWW www)
	{

		ExecuteAction (callback, (www==null)?System.String.Empty:www.text);
	}
	#endregion
}
