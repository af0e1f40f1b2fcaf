// Stand-in for the Twitter OAuth plug-in (Twitter, RequestTokenResponse, AccessTokenResponse): no network is used;
// every call answers as a service this app is not authorised for, so the game's failure path runs.
using System;
using System.Collections;
using UnityEngine;

public class RequestTokenResponse
{
	public string Token { get; set; }
	public string TokenSecret { get; set; }
}

public class AccessTokenResponse
{
	public string Token { get; set; }
	public string TokenSecret { get; set; }
	public string UserId { get; set; }
	public string ScreenName { get; set; }
}

public static class Twitter
{
	// The callbacks are the game's delegate types (RequestTokenCallback, AccessTokenCallback,
	// PostTweetCallback), which live in the game's assembly; they are invoked as (bool, object).
	public static IEnumerator GetRequestToken(string consumerKey, string consumerSecret, Delegate callback)
	{
		yield return null;
		callback.DynamicInvoke(false, null);
	}

	public static IEnumerator GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string pin, Delegate callback)
	{
		yield return null;
		callback.DynamicInvoke(false, null);
	}

	public static IEnumerator PostTweet(string text, string consumerKey, string consumerSecret, AccessTokenResponse response, Delegate callback)
	{
		yield return null;
		callback.DynamicInvoke(false, null);
	}

	public static void OpenAuthorizationPage(string requestToken)
	{
		Application.OpenURL("https://api.twitter.com/oauth/authorize?oauth_token=" + requestToken);
	}
}
