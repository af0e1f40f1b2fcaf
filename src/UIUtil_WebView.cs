/*
 * Wraps a native WebViewObject shown over an area of the screen. View and ViewSelectScreen take
 * SendMessage telegrams, work out the URL and margins, create the web view and show it; LoadURL
 * does the same for a given URL after replacing any existing web view. ChangeEnable records
 * whether the view should show, and Update re-applies that whenever dialog state and visibility
 * disagree, so the view is hidden while a dialog is active.
 */
using Gree;
using UnityEngine;

/// <summary>
/// WebView表示コンポーネント
/// </summary>
public class UIUtil_WebView : MonoBehaviour
{

	public string url;
	/// <summary>
	/// Appended after the API base to form the notice page path; the space id goes at the end.
	/// </summary>
	private static readonly string webview_string = "/index.php?api=WebView&space_id=";

	/// <summary>
	/// 表示状態かどうか
	/// </summary>
	public bool IsVisible {
		get {
			return _isvisible && hundle != null;
		}
	}
	/// <summary>
	/// WebView表示サイズ
	/// </summary>
	public Vector4 Size;
	/// <summary>
	/// WebViewの本体
	/// </summary>
	public WebViewObject hundle;
	public System.Action<string> Callback = delegate(string msg) { return; };

	bool _isenable;
	bool _isvisible;
	bool loading;

	void View (VALVORIASendMessageTelegram args)
	{
		// The parameter has the form margins, '@', URL; the margins text is parsed into a Vector4.
		var t = args.Parameter.Split('@');
		var ta = MyRefretion.convertVector4(t[0].Trim());
		// Appending the current time makes the request URL change over time.
		url = t[1].Trim() + "?time=" + System.DateTime.Now.ToString();
		Size = ta;
		hundle = gameObject.AddComponent<WebViewObject>();  
		hundle.Init(this.Callback);
		hundle.LoadURL(url);
		// Margins are pixel gaps from the left, top, right and bottom screen edges, truncated to
		// int.
		hundle.SetMargins((int)Size.x,(int)Size.y,(int)Size.z,(int)Size.w);  
		ChangeEnable(true);
	}

	void ViewSelectScreen (VALVORIASendMessageTelegram args)
	{
		// The parameter is the notice space; its page is on the game's server.
		this.url = UIUtil_WebView.GetURL(args.Parameter + "," + LoaderSetting_Method.urltarget_instance.Api + webview_string);

		UIWidget w = gameObject.GetComponent<UIWidget> ();
		if (w != null) {
			Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
			Vector3[] corners = w.worldCorners;
			Vector3[] screencorners = new Vector3[4];
			for (var i = 0; i < corners.Length; i++) {
				screencorners[i] = cam.WorldToScreenPoint (corners [i]);
			}
			// NGUI corners run bottom-left, top-left, top-right, bottom-right and screen y grows
			// upward, so these are the gaps to each screen edge; on 1000x800 with corners at
			// (100,50) and (900,700) they are 100, 100, 100, 50.
			Size.x = Mathf.Abs (screencorners [0].x);
			Size.y = Mathf.Abs (Screen.height - screencorners [2].y);

			Size.z = Mathf.Abs (Screen.width - screencorners [2].x);
			Size.w = Mathf.Abs (screencorners [0].y);
		}

		hundle = gameObject.AddComponent<WebViewObject>();  
		hundle.Init(delegate(string msg) {
			var command = msg.Split(',');
			// Page messages are comma separated: OpenURL opens the second part externally,
			// ChangeState passes it to the lobby, and any message then deactivates the login
			// notice.
			if (command[0] == "OpenURL") {
				Application.OpenURL(command[1]);
			} else if (command[0] == "ChangeState") {
				APEvent_Lobby_Home.ChangeState(command[1]);
			}
			LocationEntityBase<LoginNotice>.getInstance().state.callNonActive();
		});

		hundle.LoadURL(url);
		loading = true;
		hundle.SetMargins((int)Size.x,(int)Size.y,(int)Size.z,(int)Size.w);  
		ChangeEnable(true);
	}

	public void ChangeEnable(bool enabled)
	{
		_isenable = enabled;

		if (hundle != null)
		{
			// Shown only while enabled and no dialog is active.
			_isvisible = _isenable && !DialogController.IsActiveDialog;

			hundle.SetVisibility(_isvisible);
		}
	}

	void Enable()
	{
		ChangeEnable(false);
	}

	void Update()
	{
		if (_isenable)
		{
			if (hundle != null)
			{
				// Equality means the view disagrees with the dialog state, such as still visible
				// after a dialog opened, so visibility is recomputed.
				if (_isvisible == DialogController.IsActiveDialog)
				{
					ChangeEnable(_isenable);
				}
			}
		}
		// Once a load has started, Progress is called with the URL every frame.
		if (loading) {
			hundle.Progress (url);
		}
	}

	void OnDestroy()
	{
		if (hundle)
		{
			Destroy(hundle);
		}
	}

	void OnDisable()
	{
		ChangeEnable(false);
	}



	public void SetViewSize ()
	{
		UIWidget w = gameObject.GetComponent<UIWidget>();
		if (w != null) {
			Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
			Vector3[] corners = w.worldCorners;
			Vector3[] screencorners = new Vector3[4];
			for(int i=0;i<corners.Length;i++){
				screencorners[i] = cam.WorldToScreenPoint(corners[i]);
			}
			Size.x = Mathf.Abs(screencorners[0].x);
			Size.y = Mathf.Abs(Screen.height - screencorners[2].y);
			
			Size.z = Mathf.Abs(Screen.width - screencorners[2].x);
			Size.w = Mathf.Abs(screencorners[0].y);
		}
	}

	public void SetViewSize (Transform baseTransform, Transform screenTransform)
	{
		if (baseTransform && screenTransform) {
			Bounds bb = NGUIMath.CalculateAbsoluteWidgetBounds (baseTransform);
			Bounds sb = NGUIMath.CalculateAbsoluteWidgetBounds (screenTransform);
			SetViewSize (bb, sb);
		}
	}
	
	public void SetViewSize (Bounds baseBounds, Bounds screenBounds)
	{
		// Gaps are measured in world units between the two bounds and scaled to pixels; screen
		// bounds 2 units wide on a 1000-pixel screen with a 0.5-unit left gap give a left margin
		// of 250.
		float min_x = Mathf.Abs (screenBounds.min.x - baseBounds.min.x);
		float min_y = Mathf.Abs (screenBounds.max.y - baseBounds.max.y);
		float max_x = Mathf.Abs (screenBounds.max.x - baseBounds.max.x);
		float max_y = Mathf.Abs (screenBounds.min.y - baseBounds.min.y);
		
		Vector3 sb = screenBounds.size;
		float wd = Screen.width;
		float ht = Screen.height;
		
		this.Size.x = (int) (wd * (min_x / sb.x));
		this.Size.y = (int) (ht * (min_y / sb.y));
		this.Size.z = (int) (wd * (max_x / sb.x));
		this.Size.w = (int) (ht * (max_y / sb.y));
	}
	
	public void LoadURL (string url)
	{
		// Any existing WebViewObject is destroyed and a fresh one made, so the callback and
		// margins apply to a new view.
		hundle = gameObject.GetComponent<WebViewObject>();
		if (hundle != null) {
			Destroy(hundle);
		}
		hundle = gameObject.AddComponent<WebViewObject>();  
		hundle.Init(this.Callback);

		hundle.SetMargins((int)Size.x,(int)Size.y,(int)Size.z,(int)Size.w);  
		hundle.LoadURL(url);
		loading = true;
		ChangeEnable (true);
	}

	/* staticメソッド */

	/// <summary>
	/// WebTypeの生成
	/// </summary>
	/// <param name="gobj">Gobj.</param>
	/// <param name="baseTransform">Base transform.</param>
	/// <param name="screenTransform">Screen transform.</param>
	public static UIUtil_WebView CreateWebView (GameObject gobj, Transform baseTransform, Transform screenTransform)
	{
		// 生成
		UIUtil_WebView utilWebView = gobj.AddComponent<UIUtil_WebView> ();
		
		// サイズ設定
		if (baseTransform && screenTransform) {
			utilWebView.SetViewSize (baseTransform, screenTransform);
		}
		return utilWebView;
	}

	/// <summary>
	/// Gets the URL.
	/// カンマ区切りの場合は 2番目 + 1番目の要素から、
	/// それ以外は「ID.html」として URLを組み立てる。
	/// </summary>
	/// <returns>The URL.</returns>
	/// <param name="urlID">URL ID.</param>
	public static string GetURL(string urlID)
	{
		// Example: "help" gives help.html, and "a,b" gives "ba".
		var _array = urlID.Split(',');
		string element = string.Empty;
		if (_array.Length > 2)
		{
			element = string.Format("{0}{1}", _array[1], _array[0]);
		}
		else if (_array.Length > 1)
		{
			element = string.Format("{0}{1}", _array[1], _array[0]);
		}
		else
		{
			element = string.Format("{0}.html", urlID);
		}
		Debug.Log("GetURL: {0}", element);
		return element;
	}
}
