/*
 * Runs the inquiry screen's buttons. Copy builds one text from the current local time, the saved
 * user ID and the nickname, puts it on the clipboard and shows a one-button confirmation dialog.
 * The URL button opens an address taken from the message table. Back removes the inquiry location,
 * then restores the boot frame view and the title banner. Start fills the notice and ID labels
 * when those children exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;


/// <summary>
/// お問い合わせ
/// </summary>
public class APEvent_Inquiry : AttachPrefabEvent_Base
{
	#region define

	#endregion
	
	#region private function

	/// <summary>
	/// Looked up again on each access. Event_Select_Back hands it to RemoveLocation so that only
	/// the inquiry state is removed.
	/// </summary>
	private ILocationLoaderOnState currentstate{
		get{return BackGroundFrame.getInstance().getAdditionStateInstance(typeof(LLState_Inquiry));} 
	}

	#endregion
	// ---------------------------------------------
	// イベント
	// ---------------------------------------------
	#region event function

	/// <summary>
	/// ボタン選択：コピー.
	/// </summary>
	private void Event_Select_Copy()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		
		// クリップボードにテキストをコピー
		Savedata_Title pData = TitleControl.SaveTitle_Load();
		// Both Messages.get calls below receive this same array, in the order time, userUidD12,
		// nickname.
		var param = new object[]
		{
			DateTime.Now.ToString( "yyyy年M月d日HH時mm分ss秒" ),
			pData.userUidD12,
			pData.nickname
		};
		string g_url = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "APEvent_Inquiry.Event_Select_Copy", param);
		AndroidTools.SetClipBoard( g_url );

		// ダイアログの表示
		var submit_text = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "APEvent_Inquiry.Event_Select_Copy_Button", param).Split(',');
		var custom = new Dictionary<DialogController.selector, DialogController.Customize>();
		// The button message is split on commas. Parts 0 and 1 become the dialog's two strings and
		// part 2 the submit label, so a message with fewer than three parts throws
		// IndexOutOfRangeException here. The submit action only closes the dialog.
		custom.Add( DialogController.selector.submit, new DialogController.Customize(){ text=submit_text[2], action= ()=> {
			DialogController.setActive( false );
		}} );
		DialogController.setActive( new string[]{ submit_text[0], submit_text[1] }, custom );
	}
	
	/// <summary>
	/// ボタン選択：URLリンク
	/// </summary>
	private void Event_Select_URL()
	{
		string url = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform, "APEvent_Inquiry.URL");
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Accept" );
		Application.OpenURL( url );
	}
	
	/// <summary>
	/// ボタン選択：前のメニューへもどる
	/// </summary>
	public void Event_Select_Back()
	{
		SystemBase<AudioManager2>.Instance.ReqSE( "se_Cancel" );

		LocationEntityBase<BackGroundFrame>.RemoveLocation( this.currentstate );
		
		// ライセンス認証用のWebviewが出ていた時でも表示を復帰させる
		APEvent_BootFrame.SelectOff();
		
		// メニューにいくので復帰させる
		TitleControl.dispBanner( true );
	}

	private void Start()
	{
		// 注意書きを追加
		var transform = this.transform.FindChild( "scroll_view/Label_notice" );
		// The local variable hides Component.transform, which is why the lookups use
		// this.transform. A missing child label is skipped silently.
		if( transform != null ){
			var notice = Messages.get(LocationEntityBase<BackGroundFrame>.getInstance().transform);
			transform.GetComponent<UILabel>().text = notice;
		}
		
		// IDを表示
		transform = this.transform.FindChild( "field_id/Label_id" );
		if( transform != null ){
			Savedata_Title pData = TitleControl.SaveTitle_Load();
			transform.GetComponent<UILabel>().text = pData.userUidD12;
		}
	}

	#endregion
}
