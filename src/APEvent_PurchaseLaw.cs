/*
 * The law screen's back button plays the cancel sound, returns to product selection and removes
 * the law additive state when it is present.
 */
using UnityEngine;

/// <summary>
/// プレミアムチケット購入時の法令表示
/// </summary>
public class APEvent_PurchaseLaw : APEvent_PurchaseBase
{
	protected virtual void Event_Select_Back()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		changeState( typeof( LLState_PurchaseSelectProduct ) );
		var law = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_PurchaseLaw));
		if(law != null){
			LocationEntityBase<BackGroundFrame>.RemoveLocation( law );
		}
	}
}
