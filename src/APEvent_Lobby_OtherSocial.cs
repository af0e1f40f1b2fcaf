/*
 * Runs the lobby social sub-screen. The review button reads a URL from the message table and
 * records a review post through a fresh LoadJsons_SocialLinkage. The URL opens in the browser only
 * after a queued check sees that load finish. The Twitter button moves to the Twitter state.
 */
using System;
using UnityEngine;
using BestHTTP;



internal class APEvent_Lobby_OtherSocial : APEvent_Lobby_ChildBase
{
	#region define

	#endregion
	
	#region private function
	
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return typeof(LLState_Lobby_Other);
	}
	
	#endregion
	
	#region event function

	private void Event_Move_ReviewPage()
	{
		// The URL is captured by the callback and trimmed before opening.
		string url = GetUrl_Android();

		Action Callback = () =>
		{
			Application.OpenURL( url.Trim() );
		};

		SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );
		PostSocialReview( Callback );
	}

	/// <summary>
	/// Twitterへ移動.
	/// </summary>
	private void Event_Select_Twitter()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState( typeof(LLState_Lobby_OtherTwitter) );
	}

	#endregion

	#region private function

	/// <summary>
	/// iPhone広告URLを取得.
	/// </summary>
	private string GetUrl_iPhone()
	{
		return Messages.get( LocationEntityBase<Lobby_Other>.getInstance().transform );
	}

	/// <summary>
	/// Android広告URLを取得.
	/// </summary>
	private string GetUrl_Android()
	{
		return Messages.get( LocationEntityBase<Lobby_Other>.getInstance().transform );
	}

	/// <summary>
	/// 共通広告URLを取得.
	/// </summary>
	private string GetUrl_Common()
	{
		return Messages.get( LocationEntityBase<Lobby_Other>.getInstance().transform );
	}

	/// <summary>
	/// レビューページへ遷移.
	/// </summary>
	private void PostSocialReview( System.Action callback )
	{
		// Any older LoadJsons_SocialLinkage is destroyed first. Unity defers Destroy to the end of
		// the frame, so the old and new components can both exist briefly. social_type is 0, and
		// create_date is a Unix timestamp of the current UTC time. The queued item waits until
		// r.isLoaded() is true, then runs the callback.
		int type = 0;
		LoadJsons_SocialLinkage r = this.gameObject.GetComponent<LoadJsons_SocialLinkage>();
		if (r != null)
		{
			Destroy( r );
		}
		r = this.gameObject.AddComponent<LoadJsons_SocialLinkage>();
		r.social_type = type;
		r.create_date = LoadJsons_SocialLinkage.GetUnixTimeStamp( DateTime.UtcNow );
		QueboxCollection.createQueboxAndAddQue("PostSocialReview", () => r.isLoaded(), () =>
		{
			callback.Invoke();
		});
	}

	#endregion
}
