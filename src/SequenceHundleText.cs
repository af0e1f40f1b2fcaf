/*
 * Types out one line of sequence dialogue. On the first View it fetches the message with the
 * player's nickname, splits it into speaker and text, and logs it. It also looks up the name,
 * message, next-icon and log-button objects. It then reveals the text one step per interval,
 * skipping over bracketed markup. A touch while typing shows the whole text at once. Once done, it
 * clears both labels and stops the icon tween.
 */
using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// Sequence message box.
/// </summary>
public class SequenceMessageBox
{
	public string user;
	public string message;
}


/// <summary>
/// Sequence hundle message.
/// </summary>
public class SequenceHundleText: ISequenceHundle {
	/// <summary>
	/// This is the index of the next character to reveal. A value of 0 also triggers loading the
	/// message in View.
	/// </summary>
	public int message_position = 0;
	SequenceMessageBox message_instance;

	GameObject m_User;
	GameObject m_Message;
	GameObject m_Icon;
	GameObject m_Log;
	
	public SequenceHundleText(MonoBehaviour from , UriElement item )
		:base(from , item  ){
	}

	public override ISequenceHundle postVALVORIA(ILoadPrefabsDecorator valvoria )
	{
		return this;
	}
	public override void close ()
	{
	}
	
	/// <summary>
	/// Finishing needs both the full text shown and touched set. A touch that skips typing clears
	/// touched again, so finishing then takes a further touch.
	/// </summary>
	public override bool isFinish()
	{
		//先ずは確定して読み込みの終わってるメッセージ位置のやつなら数値的に問題なき筈
		return ( message_position >= message_instance.message.Length ) && touched;
	}

	public override System.Collections.IEnumerator View()
	{
		if (message_position == 0) {

			string nickName = "!nickName!";
			if (ParameterUserProfile.OwnerProfile != null) {
				nickName = ParameterUserProfile.OwnerProfile.nickname;
			}
			string messages = Messages.get (LocationEntityBase<VSequence>.getInstance().transform , element.name ,new object[]{nickName});

			message_instance = new SequenceMessageBox ();
			// Splits at commas: the first part is the speaker and the second part is the text. For
			// example, "Guide, Hello, there" gives user "Guide" and message "Hello".
			message_instance.user = messages.Split (new char[]{ ',' }) [0].Trim ();
			message_instance.message = messages.Split (new char[]{ ',' }) [1].Trim ();
			SequenceLogPanelController.getInstance().messagecollection.Add( message_instance );

			m_User = ISequenceHundle.getCharacter (ISequenceHundle.chara_categ.playername);
			m_Message = ISequenceHundle.getCharacter (ISequenceHundle.chara_categ.message);
			m_Icon = ISequenceHundle.getCharacter (ISequenceHundle.chara_categ.nexticon);
			m_Log = ISequenceHundle.getCharacter (ISequenceHundle.chara_categ.logbutton);
		}

		m_User.GetComponentInChildren<UILabel> ().text = message_instance.user;
		string _str = message_instance.message;
		m_Icon .SetActive(true);
		TweenAlpha ta = m_Icon.GetComponentInChildren<TweenAlpha>();
		if (ta == null) {
			ta = m_Icon.AddComponent<TweenAlpha>();
			ta.from = 0.0f;
			ta.style = UITweener.Style.Loop;
		}
		ta.ResetToBeginning();
		ta.enabled = false;
		m_Icon.GetComponentInChildren<UILabel> ().alpha = 0.01f;
		UILabel _messagebox = m_Message.GetComponentInChildren<UILabel> ();
		_messagebox.text = _str;
		_messagebox.text = string.Empty;
		// These depths put the speaker label above the log-button label, and the message label
		// below both.
		m_Log.GetComponentInChildren<UILabel> ().depth = 98;
		m_User.GetComponentInChildren<UILabel> ().depth = 99;
		_messagebox.depth = 10;
		StringBuilder sb = new StringBuilder ();
		string _w = string.Empty;
		// This reset means every View replays the text from the first character.
		message_position = 0;
		while (!isFinish()) {
			 if (_str.Length > 0 && message_position < _str.Length) {
				//n秒ごとに一文字を表示させる
				_w = _str.Substring (message_position, 1);
				// A '[' starts a markup tag. The scan advances to the matching ']' so the whole
				// tag appears in one step. For example, "[b]Hi" at position 0 stops at 2.
				if (_w == "["){
					//[align= -> [ ... ]までスキップする
					while ( _w != "]" ){
						message_position ++;
						_w = _str.Substring (message_position,1);
					}
				}
				// The pre-increment reveals everything up to and including the current position.
				// For example, at position 4 the label shows five characters.
				_messagebox.text = message_instance.message.Substring ( 0 , ++message_position );
			}
			if ( touched == true ){
				message_position = message_instance.message.Length;
				_messagebox.text = message_instance.message;
				touched = false;
			}

			if (m_User.GetComponentInChildren<UILabel> ().text == string.Empty) {
				m_User.GetComponentInChildren<UILabel> ().text = message_instance.user;
			}

			//アイコンの表示
			if ( message_position >= message_instance.message.Length && !ta.enabled)
			{
				// The next icon starts blinking only once the whole text is visible.
				ta.enabled = true;
			}
			// This sets the reveal rate at one step per MyConfigure.interval_seqence_message_time
			// seconds. A whole markup tag counts as a single step.
			yield return new WaitForSeconds ( MyConfigure.interval_seqence_message_time );
		}
		
		m_User.GetComponentInChildren<UILabel> ().text = string.Empty;
		m_Message.GetComponentInChildren<UILabel> ().text = string.Empty;
		// Leaves the icon tween at a near-zero value, reset and disabled, ready for the next
		// message.
		ta.value = 0.01f;
		ta.ResetToBeginning();
		ta.enabled = false;
	}
}
