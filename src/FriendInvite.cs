/*
 * Runs the friend-invite page, which shows the player's own ID and invite count and offers buttons
 * to copy, mail or post that ID. Set-up binds the buttons and hides both labels until data
 * arrives. Each frame, updateControll walks a small step machine. In View it watches the lobby
 * state's requestData flag; on a request it attaches a fresh JSON loader whose onFinish is
 * SetInviteTopData and then waits. SetInviteTopData fills and shows the labels and puts the
 * machine back in View.
 */
using UnityEngine;

public class FriendInvite : UIControllBase 
{
	# region View member variables

	public enum FriendInviteStep
	{
		View,
		ReqInviteTopData,
		WaitInviteTopData,
	}

	private FriendInviteStep friendInviteStep = FriendInviteStep.View;

	private bool bFailure = false;

	private GameObject btn_copy;
	private GameObject btn_mail;
	private GameObject btn_twitter;

	private UIInput field_id;
	private UILabel Label_my_id_num;
	private UILabel Label_invite_num;

	#endregion

	private LoadJsons_GetInviteTopData ljGetInviteTopData;
	private LoadJsons_InviteUser ljInviteUser;

	#region Button

	void OnCopyButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE ("se_Click");
		string myId = this.Label_my_id_num.text;
		// The localized text is split on commas into title, body and button label, so it must hold
		// at least three comma-separated parts; myId is passed in as a format argument.
		string[] msgs = Messages.get (transform, "FriendInvite.CopyId",myId).Split(',');

		// The ID copied is the label's text, which is the twelve-digit padded form set by
		// SetInviteTopData.
		AndroidTools.SetClipBoard (myId);
		DialogController.setActive (new[]{msgs[0],msgs[1]}, new System.Collections.Generic.Dictionary<DialogController.selector, DialogController.Customize>{
			{DialogController.selector.submit, new DialogController.Customize{
					text = msgs[2],
					action = () => {
						DialogController.setActive (false, false);
					}
				}}
		});

	}




	void OnTwitterButton()
	{
		gameObject.AddComponent<APEvent_Lobby_OtherFriendInvite>().Event_Tweet_process(this.Label_my_id_num.text);
	}


	void OnFacebookButton()
	{
		SystemBase<AudioManager2>.Instance.ReqSE ("se_Accept");
	}



	/// <summary>
	///メールボタン
	/// </summary>
	void OnMailButton()
	{
		string myId = this.Label_my_id_num.text;
		// The result is split on commas into subject and body; SocialMail.linefeed is passed in so
		// the message template can place line breaks around the ID.
		string[] msgs = Messages.get (transform, "FriendInvite.OnMailButton",
			SocialMail.linefeed,myId).Split(',');
		string subject = msgs[0];
		string body = msgs[1];
		SocialMail.Send (subject, body, string.Empty);

	}
	#endregion

	/// <summary>
	/// 招待トップデータ
	/// </summary>
	private void SetInviteTopData()
	{
		var values =  ISettingGetter<JsonData_GetInviteTopData, InviteTopData>.GetAll ();
		int i = 0;
		foreach(var val in values)
		{

			// Only the first entry is used: i becomes 1 after it, and the next pass breaks. With
			// no entries the labels stay hidden, yet the step still returns to View below.
			if (0 < i) break;

			// D12 pads to twelve digits, so a userUid of 12345 shows as 000000012345.
			this.Label_my_id_num.text = string.Format ("{0:D12}", val.Value.userUid);
			this.Label_invite_num.text = val.Value.numInvite.ToString ();

			this.Label_my_id_num.enabled = true;
			this.Label_invite_num.enabled = true;

			i++;

		}
		friendInviteStep = FriendInviteStep.View;
	}

	#region override
	protected override void awakeControll ()
	{
		Transform tfBtnCopy = this.getWidgetContainerTransform<UIButton>("btn_copy");
		if(tfBtnCopy)
		{
			this.btn_copy = tfBtnCopy.gameObject;
			AddEventTrigger(this.btn_copy, this, "OnCopyButton", "onClick");
		}
		Transform tfBtnTwitter = this.getWidgetContainerTransform<UIButton>("btn_twitter");
		if(tfBtnTwitter)
		{
			this.btn_twitter = tfBtnTwitter.gameObject;
			AddEventTrigger(this.btn_twitter, this, "OnTwitterButton", "onClick");
		}

		Transform tfBtnFacebook = this.getWidgetContainerTransform<UIButton>("btn_mail");
		if(tfBtnFacebook)
		{
			this.btn_mail = tfBtnFacebook.gameObject;
			AddEventTrigger(this.btn_mail, this, "OnMailButton", "onClick");
		}
		Transform tfFieldId = this.getWidgetTransform<UIWidget>("field_id");
		if(tfFieldId)
		{
			this.field_id = tfFieldId.GetComponent<UIInput>();
		}
		this.Label_my_id_num = this.getWidget<UILabel>("Label_my_id_num");
		this.Label_invite_num = this.getWidget<UILabel>("Label_invite_num");
		// Both labels stay hidden until SetInviteTopData enables them, so no placeholder ID shows
		// before the data arrives.
		this.Label_my_id_num.enabled = false;
		this.Label_invite_num.enabled = false;


		friendInviteStep = FriendInviteStep.View;
	}

	protected override void startControll ()
	{
	}
	protected override void updateControll ()
	{
		switch (friendInviteStep)
		{
		case FriendInviteStep.View:
		{
			LLState_Lobby_OtherFriendInvite lobby = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_OtherFriendInvite>();
			if(lobby.requestData)
			{
				friendInviteStep = FriendInviteStep.ReqInviteTopData;
				// Clearing the flag makes each request start one fetch only.
				lobby.requestData = false;
			}
		}
			break;
		case FriendInviteStep.ReqInviteTopData:
			// A loader left from an earlier request is destroyed first, so only the newest loader
			// stays on the object.
			if(this.ljGetInviteTopData != null)
			{
				Destroy(this.ljGetInviteTopData);
			}
			this.ljGetInviteTopData = gameObject.AddComponent<LoadJsons_GetInviteTopData>();
			this.ljGetInviteTopData.onFinish = this.SetInviteTopData;
			friendInviteStep = FriendInviteStep.WaitInviteTopData;
			break;
		// SetInviteTopData returns the step to View, so each showing of the page fetches anew.
		case FriendInviteStep.WaitInviteTopData:
			break;
		}
	}

	protected override void destroyControll ()
	{
	}
	#endregion
}
