/*
 * Handles the age choice before buying premium tickets. The under-16 and 16-and-over buttons show
 * a confirmation dialog and apply their age only on accept, while 20-and-over applies at once.
 * Applying stores the age on the Purchase location and switches to product selection.
 */
using UnityEngine;

/// <summary>
/// 年齢確認
/// </summary>
public class APEvent_PurchaseConfirmAge : APEvent_PurchaseBase
{
	protected virtual void Event_Select_Back()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		backState();
	}

	protected void Event_Select_16under()
	{

		// Both younger choices use the same message key; the accept callback applies the age and
		// the other callback just closes the dialog.
		var texts = Messages.get(LocationEntityBase<Purchase>.getInstance().transform, "APEvent_Purchase.AcceptParent" ).Split(',');

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		DialogController.setActive(texts, ()=>{
			changeLocation(PaymentControll.SelectAge.under16);
			DialogController.setActive(false);
		}, ()=>
		{
			DialogController.setActive(false);
		});
	}

	protected void Event_Select_16over()
	{
		var texts = Messages.get(LocationEntityBase<Purchase>.getInstance().transform, "APEvent_Purchase.AcceptParent" ).Split(',');

		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		DialogController.setActive(texts, ()=>
		{
			changeLocation(PaymentControll.SelectAge.over16);
			DialogController.setActive(false);
		}, ()=>
		{
			DialogController.setActive(false);
		});
	}

	protected void Event_Select_20over()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeLocation(PaymentControll.SelectAge.over20);
	}

	/// <summary>
	/// 年齢を選択先での値を登録
	/// </summary>
	private void changeLocation(PaymentControll.SelectAge age)
	{
		// When a lobby footer controller exists, its 0.3 s tap wait is started as a coroutine on
		// BackGroundFrame.
		var fcontroller = LobbyFooterController.getInstance();
		if (fcontroller != null)
		{
			LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(fcontroller.coroutineWaitTapFooter(0.3f));
		}

		LocationEntityBase<Purchase>.getInstance().SetAge(age);
		// changeState does nothing unless the Purchase location's state is an LLState_Purchase.
		changeState( typeof( LLState_PurchaseSelectProduct ) );
	}
}
