/*
 * Copies text to the Android clipboard through Unity's Java bridge, choosing the legacy clipboard
 * call or the ClipData route by the major OS version. The static constructor caches the current
 * Activity once, and only on Android. SetClipBoard relies on that cached handle and returns early
 * on any other platform.
 */
using System;
using UnityEngine;

public class AndroidTools
{
	private static AndroidJavaClass unityPlayer;
	private static AndroidJavaClass customActivity;
	private static AndroidJavaObject currentActivity;
	
	// single construct
	static AndroidTools ()
	{
		if (Application.platform != RuntimePlatform.Android)
			return;
		unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	}

	/// <summary>
	/// バージョンを取得
	/// </summary>
	public static int GetVersion()
	{
		string str = UnityEngine.iPhoneSettings.systemVersion;
		// Keeps only the part before the first dot, so "4.4.2" gives 4; int.Parse throws if that
		// part is not a number.
		int ver = int.Parse( str.Split('.')[0] );

		return ver;
	}

// クリップボード
	public static void SetClipBoard(string stringText)
	{
		if (Application.platform != RuntimePlatform.Android )
			return;

		// Android 3以降かどうか.
		int version = GetVersion();

		// Android 3以下
		if ( version < 3 ) 
		{
			AndroidJavaObject clipbd = currentActivity.
					Call<AndroidJavaObject>("getSystemService", "clipboard");
			clipbd.Call("setText", stringText);

			// Disposes the clipboard service handle. The shared static handles stay usable.
			clipbd.Dispose();
		}
		else
		{
			// The ClipData route is posted to the Activity's UI thread; the lambda captures
			// stringText and runs later, after this method has returned.
			currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
				AndroidJavaObject obj =
					currentActivity.Call<AndroidJavaObject>("getSystemService", "clipboard"); 
				AndroidJavaClass ClipDataClass = new AndroidJavaClass("android.content.ClipData"); 
				AndroidJavaObject clip = 
							ClipDataClass.CallStatic<AndroidJavaObject>("newPlainText", "simple text", stringText); 
				obj.Call("setPrimaryClip", clip); 
			}));
		}
	}
}
