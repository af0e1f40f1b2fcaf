/*
 * Runs the Twitter PIN sign-in and tweet posting. Auth fetches a request token and opens the
 * authorization page, Approval trades that token and the typed PIN for an access token, and Tweet
 * posts using the stored access token. The callbacks show result dialogs whose texts come from a
 * comma-separated message string. After a successful sign-in or tweet, a social-linkage entry is
 * sent to the server before the success dialog appears. Which screen's controllers and messages
 * are used depends on whether a QuestResult location exists.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using UnityEngine;

public class TwitterCaller : MonoBehaviour
{
	const string PLAYER_PREFS_TWITTER_USER_ID       = "TwitterUserID";
	const string PLAYER_PREFS_TWITTER_USER_SCREEN_NAME = "TwitterUserScreenName";
	const string PLAYER_PREFS_TWITTER_USER_TOKEN    = "TwitterUserToken";
	const string PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET = "TwitterUserTokenSecret";

    static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);

    /// <summary>
    /// This is true while a QuestResult instance exists; it decides both the message source and
    /// which controller stores the token and counts tweets.
    /// </summary>
    bool mbFromQuestResult { get { return LocationEntityBase<QuestResult>.getInstance() != null; } }

	/// <summary>
	/// These fields are static, so the tokens outlive this component and all instances share them.
	/// Auth must succeed before Approval, and Approval or SetResponse must run before Tweet.
	/// </summary>
	static RequestTokenResponse m_RequestTokenResponse;
	static AccessTokenResponse m_AccessTokenResponse;

	public void SetResponse(AccessTokenResponse response)
	{
		m_AccessTokenResponse = response;
	}

	public void Auth()
	{
		StartCoroutine(Twitter.GetRequestToken(Define._twitter_key, Define._twitter_secret
		,                                      new RequestTokenCallback(OnRequestTokenCallback)));
	}

	public void Approval(UILabel pin)
	{
		// pin.text is the PIN the user typed after visiting the authorization page.
		StartCoroutine(Twitter.GetAccessToken(Define._twitter_key, Define._twitter_secret, m_RequestTokenResponse.Token, pin.text
		, new AccessTokenCallback(OnAccessTokenCallback)));
	}

	public void Tweet(UILabel tweet)
	{
		StartCoroutine(Twitter.PostTweet(tweet.text, Define._twitter_key, Define._twitter_secret, m_AccessTokenResponse
		, new PostTweetCallback(OnPostTweet)));
	}
	
	private void OnRequestTokenCallback(bool success, RequestTokenResponse response)
	{
        // In the message fields, 0 and 1 are the success title and body and 2 is its button text,
        // with 3 to 5 the same for failure; this callback's failure dialog uses fields 0 to 2.
        string[] message = Messages.get(GetMessageCurrentLocationTransform()).Split(',');

		if (success) {
			string dump = "OnRequestTokenCallback - succeeded";
			dump += "\n    Token : " + response.Token;
			print(dump);
			
			m_RequestTokenResponse = response;
			Twitter.OpenAuthorizationPage(response.Token);

		} else {
            var setting = new[] { new { key = DialogController.selector.submit, val = new DialogController.Customize()
            { text = message[2], action = new System.Action(() => { DialogController.setActive(false); }) } }
            }.ToDictionary(obj => obj.key, obj => obj.val);

            DialogController.setActive(message[0], message[1], setting);
			print("OnRequestTokenCallback - failed.");
		}
	}

    private void OnAccessTokenCallback(bool success, AccessTokenResponse response)
    {
        string[] message = Messages.get(GetMessageCurrentLocationTransform()).Split(',');

        if (success) {
            // Starts a polling load of the owner profile.
            LoadStreamPolling.Create(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile);

			string dump = "OnAccessTokenCallback - succeeded";
			dump += "\n    UserId : " + response.UserId;
			dump += "\n    ScreenName : " + response.ScreenName;
			print(dump);
			
			m_AccessTokenResponse = response;
            if (mbFromQuestResult)
                TwitterDialogController.SaveTwitter_Save(response);
            else
                APEvent_Lobby_OtherTwitter.SaveTwitter_Save(response);

            // The OK action turns the Twitter button back on and calls ChangeAuthEnable(false) on
            // whichever screen is active, then closes the dialog.
            var setting = new[] { new { key = DialogController.selector.submit, val = new DialogController.Customize()
            { text = message[2], action = new System.Action(() => {

                if (!mbFromQuestResult) {
                    APEvent_Lobby_OtherTwitter.SetTwitterButtonActive(true);
                    APEvent_Lobby_OtherTwitter.ChangeAuthEnable(false);
                } else {
                    TwitterDialogController.SetTwitterButtonActive(true);
                    TwitterDialogController.ChangeAuthEnable(false);
                }

                DialogController.setActive(false);
            }) } }
            }.ToDictionary(obj => obj.key, obj => obj.val);


            System.Action action = new System.Action(() => {
                DialogController.setActive(message[0], message[1], setting);
            });

            DateTime time_stamp = DateTime.UtcNow;
            // Type 1 marks a sign-in; the success dialog is held back until the social-linkage
            // load finishes.
            PostSocialTwitter(action, 1, time_stamp);
            
		} else {
            var setting = new[] { new { key = DialogController.selector.submit, val = new DialogController.Customize()
            { text = message[5], action = new System.Action(() => { DialogController.setActive(false); }) } }
            }.ToDictionary(obj => obj.key, obj => obj.val);

            DialogController.setActive(message[3], message[4], setting);

			print("OnAccessTokenCallback - failed.");
		}
	}

	private void OnPostTweet(bool success, string text)
	{
		print("OnPostTweet - " + (success ? "succedded." : "failed."));
        string[] message = Messages.get(GetMessageCurrentLocationTransform()).Split(',');

		if (success) {
            LoadStreamPolling.Create(ILoadJsonUserDefault<JsonData_OwnerProfile>.GetInstance() as LoadJsons_OwnerProfile);

            if (mbFromQuestResult) TwitterDialogController.TweetCountup();
            else                   APEvent_Lobby_OtherTwitter.TweetCountup();
       
            var setting = new[] { new { key = DialogController.selector.submit, val = new DialogController.Customize()
            { text = message[2], action = new System.Action(() => { DialogController.setActive(false); }) } }
            }.ToDictionary(obj => obj.key, obj => obj.val);


            System.Action action = new System.Action(() => {
                DialogController.setActive(message[0], message[1], setting);
            });

            DateTime time_stamp = DateTime.UtcNow;
            // If the response holds a timestamp shaped like weekday, month, day, h:m:s, +offset
            // and year, that timestamp is parsed to UTC, passed through GetJstTime and replaces
            // the current time; otherwise UtcNow is sent.
            if (text != null && !text.Equals(string.Empty)) {
                Match match = Regex.Match(text, @"\w+\s\w+\s\d+\s\d+\:\d+\:\d+\s\+\d+\s\d+");
                if (match.Success) {
                    string internetdate = match.Value.ToString();
                    time_stamp = DateTime.ParseExact(internetdate, "ddd MMM d HH':'mm':'ss zzz yyyy", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AdjustToUniversal);
                    time_stamp = MyDateTime.GetJstTime(time_stamp);
                }
            }
            // Type 2 marks a posted tweet.
            PostSocialTwitter(action, 2, time_stamp);
		} else {
            var setting = new[] { new { key = DialogController.selector.submit, val = new DialogController.Customize()
            { text = message[5], action = new System.Action(() => { DialogController.setActive(false); }) } }
            }.ToDictionary(obj => obj.key, obj => obj.val);

            DialogController.setActive(message[3], message[4], setting);
		}
	}

    void PostSocialTwitter(System.Action callback, int social_type, DateTime date)
    {
        // Any earlier LoadJsons_SocialLinkage is destroyed first, so a fresh one carries this
        // request's type and date.
        var load = gameObject.GetComponent<LoadJsons_SocialLinkage>();
        if (load != null) Destroy(load);
        load = gameObject.AddComponent<LoadJsons_SocialLinkage>();

        load.social_type = social_type;
        load.create_date = LoadJsons_SocialLinkage.GetUnixTimeStamp(date);
        // The queued entry pairs a condition, the load's isLoaded, with the callback that shows
        // the success dialog.
        QueboxCollection.createQueboxAndAddQue("PostSocialReview",

            () => { return load.isLoaded(); },
            () => { callback(); }
        );
    }

    UnityEngine.Transform GetMessageCurrentLocationTransform()
    {
        // Lobby_Other is used whenever no QuestResult exists.
        if (mbFromQuestResult) return LocationEntityBase<QuestResult>.getInstance().transform;
        else                   return LocationEntityBase<Lobby_Other>.getInstance().transform;
    }
}
