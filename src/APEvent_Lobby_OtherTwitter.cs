/*
 * Runs the Twitter link and tweet screens. Copies sit on objects named auth, twitter and
 * Label_notice, and they share static state. The first Awake adds one TwitterCaller to the
 * grandparent object and loads the saved token once. On the auth screen the PIN controls stay
 * hidden until Auth is pressed. On the tweet screen the buttons stay disabled unless a token was
 * saved earlier, and the text box can be filled once from twitter_message_uid. Tweets are sent
 * only from the yes choice of a confirmation dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;

internal class APEvent_Lobby_OtherTwitter : APEvent_Lobby_ChildBase
{
	#region define
	
	// 各オブジェクトの保持先
	private static Dictionary<string, GameObject> m_auth_objects = new Dictionary<string, GameObject>();
	
	private static UILabel m_pin		= null;					// PIN
	private static UILabel m_twit		= null;					// ツイート
	private static TwitterCaller	m_TwitterCaller	= null;		// TwitterCaller
	private static Savedata_OtherTwitter twitter;
	private static SaveGame savetwitter;

	/// <summary>
	/// Button i and saved colour i line up by index. SetTwitterButtonActive depends on this to
	/// restore the colours.
	/// </summary>
	private static UIButton[] mTwitterButton = null;
	private static bool mIsButtonActive = false;
	private static List<Color> mDefaultButtonColor = new List<Color>();

	/// <summary>
	/// Read by the twitter Awake and then set to null, so the prefill happens only once per value.
	/// </summary>
	public static string twitter_message_uid;	// クエストのシェアに必須


	#endregion
	
	#region private function
	
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return typeof(LLState_Lobby_OtherFriendInvite);
	}
	
	#endregion
	
	#region event function

	private void Awake()
	{
		// Unity's overloaded == makes a destroyed component compare as null, so a new caller is
		// added if the old host is gone.
		if( m_TwitterCaller == null ){
			m_TwitterCaller = this.transform.parent.transform.parent.gameObject.AddComponent<TwitterCaller>();
		}

		if( savetwitter==null ){
			savetwitter = BackGroundFrame.getSaveInstance();
			// The load has to come before the twitter branch, which reads twitter.twitter_relay.
			m_TwitterCaller.SetResponse( SaveTwitter_Load() );
		}
		
		// 認証画面の場合
		if( name.Equals( "auth" ) ){
			m_pin = this.gameObject.transform.FindChild("field_pin").GetComponentInChildren<UILabel>();
			
			// Cleared before adding because Dictionary.Add throws on a duplicate key when the auth
			// screen opens again.
			m_auth_objects.Clear();
			m_auth_objects.Add( "btn_approval", this.transform.FindChild( "btn_approval" ).gameObject );
			m_auth_objects.Add( "field_pin", this.transform.FindChild( "field_pin" ).gameObject );
			m_auth_objects.Add( "Label_pin_string", this.transform.FindChild( "Label_pin_string" ).gameObject );
			
			// 初期化時は無効化
			ChangeAuthEnable( false );
		}
		// ツイート画面の場合
		else if( name.Equals( "twitter" ) ){
			InitTwitterButton( this.gameObject.transform.Find( "btn_twitter" ).gameObject );
			// InitTwitterButton has just disabled the buttons. They are enabled again only if a
			// token was saved before.
			if (twitter.twitter_relay )
			{
				SetTwitterButtonActive( true );
			}
			m_twit = this.gameObject.transform.FindChild("field_twitter").GetComponentInChildren<UILabel>();

			// 記録機能(ガチャ、クエスト、育成、進化)からの下地作成
			if (LocationEntityBase<Lobby_Other>.getInstance() != null && twitter_message_uid != null)
			{
				string RecordText = Messages.get( LocationEntityBase<Lobby_Other>.getInstance().transform, "APEvent_Lobby_OtherTwitter.Body", twitter_message_uid );
				this.gameObject.transform.FindChild("field_twitter").GetComponentInChildren<UIInput>().value = RecordText;
				twitter_message_uid = null;
			}
		}
		// 注意書きを追加
		else if( name.Equals( "Label_notice" ) ){
			var text = Messages.get( LocationEntityBase<Lobby_Other>.getInstance().transform, "APEvent_Lobby_OtherTwitter.Notice" );
			this.GetComponent<UILabel>().text = text;
		}
	}
	
	public static void ChangeAuthEnable( bool enable )
	{
		foreach( GameObject obj in m_auth_objects.Values ){
			obj.SetActive( enable );
		}
	}

	/// <summary>
	/// ツイート画面で真っ先に呼ばれる
	/// このタイミングでButtonを無効化
	/// </summary>
	private void InitTwitterButton( GameObject obj )
	{
		// Saves each button's default colour, then shows the disabled colour. It resets
		// mIsButtonActive to false, so a later SetTwitterButtonActive(true) is not skipped.
		mTwitterButton = obj.GetComponents<UIButton>();
		mDefaultButtonColor.Clear();
		foreach( var Tmp in mTwitterButton)
		{
			mDefaultButtonColor.Add( Tmp.defaultColor );
		}
		for( int i = 0; i < mTwitterButton.Length; ++i )
		{
			mTwitterButton[i].defaultColor = mTwitterButton[i].disabledColor;
			mTwitterButton[i].isEnabled = false;
		}
		mIsButtonActive = false;
	}

	/// <summary>
	/// ツイートボタンを有効化/無効化
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public static void SetTwitterButtonActive( bool b )
	{
		// Does nothing before InitTwitterButton or when the state is unchanged. For example, after
		// Init, calling it with true restores the colours and enables the buttons, and a second
		// call with true does nothing.
		if (mTwitterButton == null)
		{
			return;
		}
		if (mIsButtonActive == b )
		{
			return;
		}

		if (mTwitterButton == null)
		{
			return;
		}

		for ( int i = 0; i < mTwitterButton.Length; ++i )
		{
			if( !b ){
				mTwitterButton[i].defaultColor = mTwitterButton[i].disabledColor;
			  }else{
				mTwitterButton[i].defaultColor = mDefaultButtonColor[i];
			}
			mTwitterButton[i].isEnabled = b;
		}
		mIsButtonActive = b;
	}

	/// <summary>
	/// SocialImpossibleへ移動.
	/// </summary>
	private void Event_Select_Social()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState( typeof(LLState_Lobby_OtherSocial) );
	}

	/// <summary>
	/// 認証ページ→ブラウザへ遷移
	/// </summary>
	private void Event_Select_Auth()
	{
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Click" );
		m_TwitterCaller.Auth();
		ChangeAuthEnable( true );
	}

	/// <summary>
	/// 認証ページの→認証ボタン押下
	/// </summary>
	private void Event_Select_Approval()
	{
		// An empty or null PIN plays the cannot-click sound and is not sent.
		if( m_pin.text != null && m_pin.text != string.Empty ){
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Click" );
			m_TwitterCaller.Approval( m_pin );
		} else {
			SystemBase<AudioManager2>.Instance.ReqSE( "se_CannotClick" );
		}
	}

	/// <summary>
	/// ツイートページの押下
	/// </summary>
	private void Event_Select_Tweet()
	{
		// The confirmation message is split on commas into title, yes label and no label, so it
		// needs at least three parts. The dialog body is the tweet text.
		if( m_twit.text != null && m_twit.text != string.Empty ){
			SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );

			// ツイート確認ダイアログを表示
			var dat	= Messages.get( LocationEntityBase<Lobby_Other>.getInstance().transform ).Split(',');
			var custom = new Dictionary<DialogController.selector, DialogController.Customize>();
			custom.Add( DialogController.selector.yes, new DialogController.Customize() { text=dat[1], action=()=> {
				DialogController.setActive( false );
				m_TwitterCaller.Tweet( m_twit );
			}}  );
			custom.Add( DialogController.selector.no, new DialogController.Customize() { text=dat[2], action=()=> {
				DialogController.setActive( false );
			}}  ) ;
			DialogController.setActive( dat[0], m_twit.text, custom );
		} else {
			SystemBase<AudioManager2>.Instance.ReqSE( "se_CannotClick" );
		}
	}

	#endregion
	#region public function
	
	/// <summary>
	/// Marks the account as linked and stores the token with the whole record.
	/// </summary>
	public static void SaveTwitter_Save( AccessTokenResponse response )
	{
		twitter.twitter_relay = true;
		twitter.response = response;
		savetwitter.Store(twitter);
	}
	
	public static AccessTokenResponse SaveTwitter_Load()
	{
		// When nothing is stored, an unlinked record is created in memory only, and the returned
		// response is null.
		twitter = savetwitter.Read<Savedata_OtherTwitter>();
		if(twitter==null)
		{
			twitter = new Savedata_OtherTwitter(){twitter_relay=false, tweet_count=0};
		}
		return twitter.response;
	}
	
	public static void TweetCountup()
	{
		// Changes only the in-memory record. It is written when SaveTwitter_Save next stores it.
		twitter.tweet_count++;
	}

	#endregion
}


public class Savedata_OtherTwitter: ISavedata
{
	public AccessTokenResponse response { get; set; }
	public bool twitter_relay { get; set; }
	public int tweet_count { get; set; }
}
