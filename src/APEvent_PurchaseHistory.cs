/*
 * Leaves the premium ticket history screen by its back button or by Escape, returning to product
 * selection and removing the history additive state if one exists.
 */
using UnityEngine;

/// <summary>
/// 今まで受け取ったプレミアムチケット履歴
/// </summary>
public class APEvent_PurchaseHistory : APEvent_PurchaseBase
{
	protected virtual void Event_Select_Back()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		changeState( typeof( LLState_PurchaseSelectProduct ) );
		var history = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance(typeof(LLState_PurchaseHistory));
		if(history != null){
			LocationEntityBase<BackGroundFrame>.RemoveLocation( history );
		}
	}

	void Update()
	{
		// Escape is handled only while pressEscKey is not yet set, and is ignored while LoadBase
		// reports loading; the flag is set before acting so later checks in the same frame see the
		// press as taken.
		GameObject popup_window = GameObject.Find( "popup_window" ); // ダイアログが立ち上がっていない。
		if(EscKeyController.pressEscKey == false && popup_window == null) {
			// UnityRemocon 対策
			if( Application.platform == RuntimePlatform.Android ){
				if (Input.GetKeyDown(KeyCode.Escape)){
			        if (LoadBase.isLoading()){
			            return;
			        }
					EscKeyController.pressEscKey = true;
			        Event_Select_Back();
				}
			}else{
				if (Input.GetKeyDown("escape")){
			        if (LoadBase.isLoading()){
			            return;
			        }
					EscKeyController.pressEscKey = true;
			        Event_Select_Back();
				}
			}
		}
		EscKeyController.ReleaseCheck();	// EscKeyController.pressEscKey はフレーム単位で解放しましょう。
	}
}
