/*
 * Handles the product list screen. Back leaves through the purchase state's Back, the law button
 * opens the law screen as an additive state only once, and history switches states. Escape closes
 * the law screen when an object named PurchaseLaw exists, and otherwise acts as the back button.
 */
using UnityEngine;

/// <summary>
/// 値段一覧
/// </summary>
public class APEvent_PurchaseSelectProduct : APEvent_PurchaseBase
{
	/// <summary>
	/// 選択したプロダクトIDを保持する
	/// </summary>
	public string ProductID { get; set; }

	protected virtual void Event_Select_Back()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		backState();
	}

	void Event_Select_Law()
	{
		// Skips when a law additive state already exists, so repeated taps do not stack screens.
		if(LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_PurchaseLaw)) != null){
			//もうすでにあります
			return;
		}

		BackGroundFrame.additive_state = (ILocationLoaderOnStateCallable) new LLState_PurchaseLaw();
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
	}

	void Event_Select_History()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		// History replaces the current purchase state, unlike the law screen, which is added on
		// top.
		changeState( typeof( LLState_PurchaseHistory) );
	}

	void Update()
	{
		GameObject popup_window = GameObject.Find( "popup_window" ); // ダイアログが立ち上がっていない。
		// Looked up every frame so Escape can tell whether the law screen is shown.
		GameObject purchase_law = GameObject.Find( "PurchaseLaw" );
		if(EscKeyController.pressEscKey == false && popup_window == null) {
			// UnityRemocon 対策
			if( Application.platform == RuntimePlatform.Android ){
				if (Input.GetKeyDown(KeyCode.Escape)){
			        if (LoadBase.isLoading()){
			            return;
			        }
					EscKeyController.pressEscKey = true;
					// With the law screen shown, Escape repeats the law screen's back steps
					// instead of leaving product selection.
					if(purchase_law != null){
						SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
						changeState( typeof( LLState_PurchaseSelectProduct ) );
						var law = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_PurchaseLaw));
						if(law != null){
							LocationEntityBase<BackGroundFrame>.RemoveLocation( law );
						}
					}else{
			        	Event_Select_Back();
					}
				}
			}else{
				if (Input.GetKeyDown("escape")){
			        if (LoadBase.isLoading()){
			            return;
			        }
					EscKeyController.pressEscKey = true;
					if(purchase_law != null){
						SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
						changeState( typeof( LLState_PurchaseSelectProduct ) );
						var law = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_PurchaseLaw));
						if(law != null){
							LocationEntityBase<BackGroundFrame>.RemoveLocation( law );
						}
					}else{
			        	Event_Select_Back();
					}
				}
			}
		}
		EscKeyController.ReleaseCheck();	// EscKeyController.pressEscKey はフレーム単位で解放しましょう。
	}
}
