// Stand-in for the Gree unity-webview native plug-in (WebViewObject): no browser; it keeps what it was asked to open, show and run, and passes the page's messages to the registered callback.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	/// <summary>
	/// Every URL any web view was asked to open, oldest first, so the Player and tests can see
	/// what was opened after the view itself is gone.
	/// </summary>
	public static readonly List<string> OpenedUrls = new List<string>();

	/// <summary>
	/// The page this view shows, or null before LoadURL.
	/// </summary>
	public string Url { get; private set; }

	public bool Visible { get; private set; }

	/// <summary>
	/// Insets from the screen edges in pixels: left, top, right, bottom.
	/// </summary>
	public int[] Margins { get; private set; } = new int[4];

	/// <summary>
	/// The scripts run in the page, oldest first.
	/// </summary>
	public readonly List<string> EvaluatedScripts = new List<string>();

	Action<string> callback;

	public void Init(Action<string> cb)
	{
		callback = cb;
	}

	public void LoadURL(string url)
	{
		Url = url;
		OpenedUrls.Add(url);
	}

	public void EvaluateJS(string js)
	{
		EvaluatedScripts.Add(js);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Margins = new int[] { left, top, right, bottom };
	}

	public void SetVisibility(bool visibility)
	{
		Visible = visibility;
	}

	/// <summary>
	/// Load progress of the page in percent: the stand-in has the page it was given at once, so
	/// 100 for that URL and 0 for any other.
	/// </summary>
	public int Progress(string url)
	{
		return url != null && url == Url ? 100 : 0;
	}

	/// <summary>
	/// A message from the page's script ("OpenURL,..." and the like), as the native side passes
	/// it to the callback given to Init. The Player and tests call this in place of the page.
	/// </summary>
	public void CallFromJS(string message)
	{
		if (callback != null)
		{
			callback(message);
		}
	}
}

// The game also names these Gree SDK namespaces in using lines but takes nothing from them.
namespace Gree
{
	internal static class NamespaceMarker
	{
	}
}

namespace Gree.Unity
{
	internal static class NamespaceMarker
	{
	}
}

namespace Gree.Unity.Native
{
	internal static class NamespaceMarker
	{
	}
}
