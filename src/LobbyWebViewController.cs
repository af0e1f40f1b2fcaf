/*
 * Keeps one static anchor object for a lobby web view. Enable first tears down any existing web
 * view under it, then renames the anchor to its Parameter and builds components on it. Disable
 * destroys the web view child and renames the anchor "_:disable".
 */
using UnityEngine;


public class LobbyWebViewController : MonoBehaviour
{
	private static VALVORIASendMessageTelegram webview_anchor = null;
	private void Attach_WebView_Anchor (VALVORIASendMessageTelegram args)
	{
		webview_anchor = args;
	}
	
	public static void Enable ()
	{
		Disable ();
		
		if (webview_anchor != null) {
			webview_anchor.gameObject.name = webview_anchor.Parameter;
			LoaderAttatch.CreateAutoComponentObject (webview_anchor.gameObject);
		}
	}
	public static void Disable ()
	{
		if (webview_anchor != null) {
			var woi = webview_anchor.gameObject.GetComponentInChildren<UIUtil_WebView> ();
			if (woi != null) {
				Destroy (woi.gameObject);
			}
			webview_anchor.gameObject.name = "_:disable";
		}
	}
}
