// Stand-in for the Twitter OAuth plug-in (Twitter, RequestTokenResponse, AccessTokenResponse): no network is used.
// Each call answers through its callback with values made from the call itself: a request token from the consumer key,
// an access token and user from the request token and the PIN, a post answered with its own text. The authorization
// page is opened through Application.OpenURL (which the engine stand-in records).
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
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
		string token = Hash(consumerKey + "&" + DateTime.UtcNow.Ticks);
		callback.DynamicInvoke(true, new RequestTokenResponse { Token = token, TokenSecret = Hash(consumerSecret + "&" + token) });
	}

	/// <summary>Fails without a request token or a PIN; otherwise the user is the one the token and PIN name.</summary>
	public static IEnumerator GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string pin, Delegate callback)
	{
		yield return null;
		if (string.IsNullOrEmpty(requestToken) || string.IsNullOrEmpty(pin))
		{
			callback.DynamicInvoke(false, null);
			yield break;
		}
		string token = Hash(requestToken + "&" + pin);
		callback.DynamicInvoke(true, new AccessTokenResponse
		{
			Token = token,
			TokenSecret = Hash(consumerSecret + "&" + token),
			UserId = Convert.ToUInt32(token.Substring(0, 8), 16).ToString(),
			ScreenName = "user_" + pin,
		});
	}

	/// <summary>Fails without an access token; otherwise answers with the posted text.</summary>
	public static IEnumerator PostTweet(string text, string consumerKey, string consumerSecret, AccessTokenResponse response, Delegate callback)
	{
		yield return null;
		bool success = response != null && !string.IsNullOrEmpty(response.Token);
		callback.DynamicInvoke(success, success ? text : null);
	}

	public static void OpenAuthorizationPage(string requestToken)
	{
		Application.OpenURL("https://api.twitter.com/oauth/authorize?oauth_token=" + requestToken);
	}

	static string Hash(string s)
	{
		using (SHA1 sha = SHA1.Create())
		{
			return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(s ?? ""))).Replace("-", "").ToLowerInvariant().Substring(0, 24);
		}
	}
}
