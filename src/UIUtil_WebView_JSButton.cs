using UnityEngine;

/// <summary>
/// JavaScript処理
/// </summary>
public class UIUtil_WebView_JSButton : MonoBehaviour
{
	/// <summary>
	/// 対象WebViewObject
	/// </summary>
	[SerializeField]
	protected WebViewObject webViewObject;
	/// <summary>
	/// 実行するJavaScriptの文字列
	/// </summary>
	[SerializeField]
	protected string js;

	/// <summary>
	/// NGUI sends OnClick; nothing runs when no web view is assigned.
	/// </summary>
	void OnClick()
	{
		if (webViewObject != null)
		{
			webViewObject.EvaluateJS(js);
		}
	}
}
