/*
 * Binds sequence UI parts to the sequence handler by category as they are attached: the message
 * window, player name area, character, log button, log window and next icon. A screen touch closes
 * the log panel if it is open and otherwise marks the static sequencer as touched. The log button
 * toggles the log panel, and Skip forwards to the handler's skip.
 */
using UnityEngine;
using System.Xml.Serialization;
using MessagePack;

internal class APEvent_VSequence_UI : AttachPrefabEvent_Base
{
	public static ISequenceHundle sequencer = null;

	private void	Attach_MessageWindow( VALVORIASendMessageTelegram args ) => ISequenceHundle.setCharaceter(ISequenceHundle.chara_categ.message, args.element, args.gameObject );
	private void	Attach_PlayerNameArea( VALVORIASendMessageTelegram args ) => ISequenceHundle.setCharaceter(ISequenceHundle.chara_categ.playername, args.element, args.gameObject );

	private void	Attach_Charancter( VALVORIASendMessageTelegram args ) => ISequenceHundle.setCharaceter(ISequenceHundle.chara_categ.chara, args.element, args.gameObject );

	private void	Attach_LogButton( VALVORIASendMessageTelegram args ) => ISequenceHundle.setCharaceter(ISequenceHundle.chara_categ.logbutton, args.element, args.gameObject );
	private void	Attach_LogWindow( VALVORIASendMessageTelegram args ) => ISequenceHundle.setCharaceter(ISequenceHundle.chara_categ.logwindow, args.element, args.gameObject );
	private void	Attach_NextIcon( VALVORIASendMessageTelegram args ) => ISequenceHundle.setCharaceter(ISequenceHundle.chara_categ.nexticon, args.element, args.gameObject );


	private void	Event_The_Touch_Screen()
	{
		// Touches are ignored while the base class reports inactive.
		if( IsActive() == false ) return;

		bool logviewing = SequenceLogPanelController.getInstance().gameObject.activeSelf;

		//ログ画面をクローズ
		if( logviewing )
		{
			SequenceLogPanelController.setActive( !logviewing );
		}
		else
		{
			sequencer.touched = true;
		}
	}

	private void	Event_The_Touch_LogView() => StaticEvent_The_Touch_LogView() ;
	public static	void	StaticEvent_The_Touch_LogView() {
		//必要コントローラが揃っていない場合は実行しない
		if (SequenceLogPanelController.getInstance() == null) return;

		bool logviewing = SequenceLogPanelController.getInstance().gameObject.activeSelf;



		//ログ画面をクローズ
		SequenceLogPanelController.setActive( !logviewing );




	}



	private void	Event_Select_Skip()
	{
		Debug.Log("call Event_Select_Skip");
		ISequenceHundle.executeSkip();
	}
}
