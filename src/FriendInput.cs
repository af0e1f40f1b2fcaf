/*
 * Runs a friend-invite popup as a per-frame step machine. In View it waits for the lobby state's
 * requestData flag, then adds a LoadJsons_GetInviteTopData component whose finish callback fills
 * the popup from the first InviteTopData entry. The send button moves the machine to SendInvite,
 * where the entered ID is validated and either rejected with a dialog or sent through a fresh
 * LoadJsons_InviteUser component. Failure and finish callbacks share bFailure to decide whether
 * the success dialog appears. Each dialog text comes from a comma-separated message of title, body
 * and button label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FriendInput : UIControllBase
{
	public enum FriendInputStep
	{
		View,
		SendInvite,
		WaitInvite,
		ReqInviteTopData,
		WaitInviteTopData,
	}
	/// <summary>
	/// Changed by button handlers and load callbacks, and acted on only in updateControll.
	/// </summary>
	FriendInputStep friendInputStep = FriendInputStep.View;
	LoadJsons_GetInviteTopData ljGetInviteTopData;
	LoadJsons_InviteUser ljInviteUser;
	bool bFailure = false;
	
	GameObject window;
	GameObject btn_send;
	GameObject btn_copy;
	GameObject obj_serial;
	GameObject obj_copy;
	UIInput field_id;
	UILabel input_code;
	UILabel Label_my_id_num;
	UILabel Label_title;
	UILabel Label_text;
	
	/// <summary>
	/// 送信ボタン
	/// </summary>
	private void OnSendButton()
	{
		AudioManager2.Instance.ReqSE("se_Accept", null);
		// Only sets the step; the input is read on the next updateControll.
		friendInputStep = FriendInputStep.SendInvite;
	}

	
	
	/// <summary>
	/// 入力したユーザーに招待を送信
	/// </summary>
	/// <param name="uid"></param>
	private void SendInvite(int uid)
	{
		ljInviteUser = gameObject.GetComponent<LoadJsons_InviteUser>();
		if(ljInviteUser != null)
		{
			// An earlier request component is removed before the new one is added, so only the
			// latest one reports back to this controller.
			Destroy(ljInviteUser);
		}
		
		// Reset here so a failure from an earlier request cannot suppress this request's success
		// dialog.
		bFailure = false;
		ljInviteUser = gameObject.AddComponent<LoadJsons_InviteUser>();
		ljInviteUser.user_uid			= uid;
		ljInviteUser.onFinish			= OnFinishInvite;
		ljInviteUser.onFailure			= OnFailureInvite;
	}
	
	/// <summary>
	/// 招待送信エラー
	/// </summary>
	/// <param name="status"></param>
	private void OnFailureInvite(int status)
	{
		string[] data = null;
		// Unlisted statuses clear bFailure, so OnFinishInvite then shows the success dialog.
		switch((LoadJsons_InviteUser.DataStatus)status)
		{
		default:
			bFailure = false;
			break;
		case LoadJsons_InviteUser.DataStatus.invalid_invite:
			//自分のUIDを入力のチェック
			if( string.Format("{0:D12}", ljInviteUser.user_uid) != Label_my_id_num.text )
			{
				data = Messages.get(transform, "FriendInput.InvalidInvite").Split(',');
			}
			else
			{
				data = Messages.get(transform, "FriendInput.InputIDMyself").Split(',');
			}
			
			bFailure = true;
			break;
		case LoadJsons_InviteUser.DataStatus.invalid_uid:
			data = Messages.get(transform, "FriendInput.InvalidUid").Split(','); 

			bFailure = true;
			break;
		}
		
		// The split message supplies the title, body and button label in that order.
		if(bFailure)
		{
			// Dialog Open
			DialogController.setActive(
				new string[] {
					data[0]	// Title
					, data[1]	// Message
				}
				, new Dictionary<DialogController.selector, DialogController.Customize>() {
					{ DialogController.selector.submit, new DialogController.Customize() {
						text = data[2], // 表示文字列
						action = () => { DialogController.setActive(false,false); }
					} }
				}
			);
		}
	}
	
	/// <summary>
	/// 招待送信完了
	/// </summary>
	/// <param name="parames"></param>
	private void OnFinishInvite(List<InviteUserData> parames)
	{
		// If a failure was reported first, bFailure suppresses the success dialog and the
		// lock-down of the input; the step still returns to View.
		if(!bFailure)
		{
			string[] data = Messages.get(transform, "FriendInput.SuccessInvite").Split(',');
			// Dialog Open
			DialogController.setActive(
				new string[] {
					data[0]	// Title
					, data[1]	// Message
				}
				, new Dictionary<DialogController.selector, DialogController.Customize>() {
					{ DialogController.selector.submit, new DialogController.Customize() {
						text = data[2], // 表示文字列
						action = () => { DialogController.setActive(false,false); }
					} }
				}
			);

			if(Label_text)
			{
				Label_text.text = Messages.get(transform, "FriendInput.AlreadyInput");
			}

			if(btn_send)
			{
				btn_send.SetActive(false);
			}

			if(field_id)
			{
				field_id.enabled = false;
			}

			//シリアルコピー
			if(obj_serial)
			{
				obj_serial.GetComponent<BoxCollider>().enabled = false;
			}
		}
		
		friendInputStep = FriendInputStep.View;
	}

	
	private void OnCopyButton()
	{
		AudioManager2.Instance.ReqSE("se_Accept", null);
		string Texts = Label_my_id_num.text;
		// The ID is passed into the message and copied to the clipboard as it is shown.
		string[] data = Messages.get(transform, "FriendInput.CopyId", Texts).Split(',');
		AndroidTools.SetClipBoard(Texts);
		DialogController.setActive(
			new string[] {
				data[0]	// Title
				, data[1]	// Message
			}
			, new Dictionary<DialogController.selector, DialogController.Customize>() {
				{ DialogController.selector.submit, new DialogController.Customize() {
					text = data[2], // 表示文字列
					action = () => { DialogController.setActive(false,false); }
				} }
			}
		);
		
	}
	
	
	/// <summary>
	///  招待トップデータの表示
	/// </summary>
	private void SetInviteTopData()
	{
		// Only the first entry is used.
		Dictionary<string, InviteTopData> data = ISettingGetter<JsonData_GetInviteTopData, InviteTopData>.GetAll();
		int count = 0;
		foreach(KeyValuePair<string, InviteTopData> v in data)
		{
			// 1匹めを取得したらbreak. InviteTopData.jsonは1匹のみ.
			if(0 < count)
			{
				break;
			}
			if(window)
			{
				// The window is hidden in awakeControll and shown only once data arrives.
				window.SetActive(true);
			}

			
			if(Label_my_id_num)
			{
				Label_my_id_num.text = string.Format("{0:D12}", v.Value.userUid);
			}
			// Status 0 leaves input open and shows the copy area; any other value locks the send
			// button, field and serial collider and shows the invite history ID.
			if(v.Value.inviteStatus == 0)
			{
				if(obj_copy)
				{
					obj_copy.SetActive(true);
				}
				if(Label_text)
				{
					//入力受け付ける
					Label_text.text = Messages.get(transform, "FriendInput.Infomation");
				}
			}
			else
			{
				if(Label_text)
				{
					//すでに入力している
					Label_text.text = Messages.get(transform, "FriendInput.AlreadyInput");
				}

				if(btn_send)
				{
					btn_send.SetActive(false);
				}

				if(field_id)
				{
					field_id.enabled = false;
				}

				//シリアルコピー
				if(obj_serial)
				{
					obj_serial.GetComponent<BoxCollider>().enabled = false;
				}

				// 招待履歴
				if(input_code)
				{
					input_code.text = string.Format("{0:d12}", v.Value.inviteHistoryId);
				}
			}
			
			count++;
		}
		
	}

	protected override void destroyControll()
	{
	}

	protected override void awakeControll()
	{
		// The serial field supplies the input component, its label for the history ID, and the
		// collider that is later disabled.
		Transform child = transform.FindChild("popup_window/field_serial");
		if(child)
		{
			obj_serial = child.gameObject;
			field_id = child.GetComponent<UIInput>();
			
			input_code = child.GetComponentInChildren<UILabel>();
		}
		
		child = transform.FindChild("popup_window/Label_title");
		if(child)
		{
			Label_title = child.GetComponentInChildren<UILabel>();
			Label_title.text = Messages.get(transform, "FriendInput.Title");
		}
		
		
		child = transform.FindChild("popup_window/Label");
		if(child)
		{
			Label_text = child.GetComponentInChildren<UILabel>();
		}

		//コピー
		child = transform.FindChild("popup_window/copy");
		if(child)
		{
			child.gameObject.SetActive(true);
			
			child = child.FindChild("field_id/Label_id");
			if(child)
			{
				Label_my_id_num = child.GetComponent<UILabel>();
			}
		}

		//コピー
		child = transform.FindChild("popup_window/copy");
		if(child)
		{
			obj_copy = child.gameObject;

			child = obj_copy.transform.FindChild("btn_copy");
			if(child)
			{
				btn_copy = child.gameObject;
				AddEventTrigger(btn_copy,this, "OnCopyButton", "onClick");
			}
		}

		//おくるボタン
		child = transform.FindChild("popup_window/btn_ok");
		if(child)
		{
			btn_send = child.gameObject;
			AddEventTrigger(btn_send,this, "OnSendButton", "onClick");
		}

		child = transform.FindChild("popup_window");
		if(child)
		{
			window = child.gameObject;
			// Kept hidden until invite top data is applied.
			window.SetActive(false);
		}
		
		friendInputStep = FriendInputStep.View;
	}

	protected override void startControll()
	{
	}

	protected override void updateControll()
	{
		switch(friendInputStep)
		{
		case FriendInputStep.View:
			LLState_Lobby_OtherFriendInput state_other = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_OtherFriendInput>() as LLState_Lobby_OtherFriendInput;
			if(state_other.requestData)
			{
				friendInputStep = FriendInputStep.ReqInviteTopData;
				// The flag is cleared so one request triggers one load.
				state_other.requestData = false;
			}
			break;
		case FriendInputStep.ReqInviteTopData:
			if(ljGetInviteTopData != null)
			{
				Destroy(ljGetInviteTopData);
			}
			// SetInviteTopData does not change the step, so the machine stays in WaitInviteTopData
			// after the load.
			ljGetInviteTopData = gameObject.AddComponent<LoadJsons_GetInviteTopData>();
			ljGetInviteTopData.onFinish		= SetInviteTopData;
			friendInputStep = FriendInputStep.WaitInviteTopData;
			break;
		case FriendInputStep.WaitInviteTopData:
			break;
		case FriendInputStep.SendInvite:
			//1.入力なし
			//2.入力あり
			if(string.IsNullOrEmpty(field_id.value))
			{
				//入力なし
				string[] data = Messages.get(transform, "FriendInput.InPutNone").Split(',');
				if(data != null)
				{
					
					DialogController.setActive(
						new string[] {
							data[0]	// Title
							, data[1]	// Message
						}
						, new Dictionary<DialogController.selector, DialogController.Customize>() {
							{ DialogController.selector.submit, new DialogController.Customize() {
								text = data[2], // 表示文字列
								action = () => { DialogController.setActive(false,false); }
							} }
						}
					);
				}
				friendInputStep = FriendInputStep.View;
			}
			else
			{
				//入力あればUID数値変換
				int uid;
				// Text that is not an integer, including numbers beyond the int range, gets the
				// same InPutNone dialog as empty input.
				if(int.TryParse(field_id.value, out uid))
				{
					SendInvite(uid);
					// Stays waiting until OnFinishInvite sets the step back to View.
					friendInputStep = FriendInputStep.WaitInvite;
				}
				else
				{
					string[] data = Messages.get(transform, "FriendInput.InPutNone").Split(',');
					if(data != null)
					{
						// Dialog Open
						DialogController.setActive(
							new string[] {
								data[0]	// Title
								, data[1]	// Message
							}
							, new Dictionary<DialogController.selector, DialogController.Customize>() {
								{ DialogController.selector.submit, new DialogController.Customize() {
									text = data[2], // 表示文字列
									action = () => { DialogController.setActive(false,false); }
								} }
							}
						);
					}
					friendInputStep = FriendInputStep.View;
				}
			}
			
			break;
		case FriendInputStep.WaitInvite:
			break;
		}
	}


}
