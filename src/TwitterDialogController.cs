using UnityEngine;

/// <summary>
/// The Twitter window of the quest result (UI_layout_twitter): the same link and tweet flow as
/// the Other menu's Twitter page (APEvent_Lobby_OtherTwitter), with its own buttons. The link is
/// kept in the same save record, so linking on either screen enables tweeting on both.
/// </summary>
public class TwitterDialogController : MonoBehaviour
{
	private static TwitterCaller m_TwitterCaller;
	private static Savedata_OtherTwitter twitter;
	private static SaveGame savetwitter;
	private static GameObject[] m_auth_objects = new GameObject[0];
	private static UIButton[] mTwitterButton;

	private UILabel m_pin;
	private UILabel m_twit;

	/// <summary>
	/// Reads the saved link, hides the PIN entry and wires the window's buttons.
	/// </summary>
	public void Initialize()
	{
		savetwitter = BackGroundFrame.getSaveInstance();
		twitter = savetwitter.Read<Savedata_OtherTwitter>() ?? new Savedata_OtherTwitter() { twitter_relay = false, tweet_count = 0 };

		m_TwitterCaller = gameObject.GetComponent<TwitterCaller>() ?? gameObject.AddComponent<TwitterCaller>();
		m_TwitterCaller.SetResponse(twitter.response);

		m_auth_objects = new GameObject[] {
			transform.Find("auth/btn_approval").gameObject,
			transform.Find("auth/field_pin").gameObject,
			transform.Find("auth/Label_pin_string").gameObject,
		};
		m_pin = transform.Find("auth/field_pin").GetComponentInChildren<UILabel>();
		m_twit = transform.Find("twitter/field_twitter").GetComponentInChildren<UILabel>();
		GameObject tweet = transform.Find("twitter/btn_twitter").gameObject;
		mTwitterButton = tweet.GetComponents<UIButton>();

		LPDNGUI.AddEventTrigger(transform.Find("auth/btn_auth").gameObject, this, "OnAuth");
		LPDNGUI.AddEventTrigger(m_auth_objects[0], this, "OnApproval");
		LPDNGUI.AddEventTrigger(tweet, this, "OnTweet");
		LPDNGUI.AddEventTrigger(transform.Find("btn_close").gameObject, this, "OnClose");

		ChangeAuthEnable(false);
		SetTwitterButtonActive(twitter.twitter_relay);
	}

	public static void ChangeAuthEnable(bool enable)
	{
		foreach (GameObject obj in m_auth_objects)
		{
			obj.SetActive(enable);
		}
	}

	public static void SetTwitterButtonActive(bool b)
	{
		if (mTwitterButton == null)
		{
			return;
		}
		foreach (var button in mTwitterButton)
		{
			button.isEnabled = b;
		}
	}

	public static void SaveTwitter_Save(AccessTokenResponse response)
	{
		twitter.twitter_relay = true;
		twitter.response = response;
		savetwitter.Store(twitter);
	}

	public static void TweetCountup()
	{
		twitter.tweet_count++;
	}

	private void OnAuth()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
		m_TwitterCaller.Auth();
		ChangeAuthEnable(true);
	}

	private void OnApproval()
	{
		if (!string.IsNullOrEmpty(m_pin.text))
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Click");
			m_TwitterCaller.Approval(m_pin);
		}
		else
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_CannotClick");
		}
	}

	private void OnTweet()
	{
		if (!string.IsNullOrEmpty(m_twit.text))
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
			m_TwitterCaller.Tweet(m_twit);
		}
		else
		{
			SystemBase<AudioManager2>.Instance.ReqSE("se_CannotClick");
		}
	}

	/// <summary>
	/// Back to the result window (the reverse of QuestResultDialogController.ClickTwitterButton).
	/// </summary>
	private void OnClose()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		transform.parent.Find("QuestResultDialogController").gameObject.SetActive(true);
		gameObject.SetActive(false);
	}
}
