/*
 * Loading state for the PurchasePay page. The flag raised on construction clears in Close or
 * through the callback added in Execute.
 */
using UnityEngine;

public class LLState_PurchasePay : LLState_PurchaseChild<PurchasePay>
{
	public LLState_PurchasePay () {
		LoadBase.isLoading (true,ToString());
	}
	public override void Close() {
		LoadBase.isLoading (false,ToString ());
		base.Close();
	}
	public override void Execute () {
		callback += () => {
			// The load wait uses the PurchaseLaw instance's OnLoaded, not PurchasePay's.
			if (LocationEntityBase<PurchaseLaw>.getInstance() != null) {
				LocationEntityBase<PurchaseLaw>.getInstance().OnLoaded = () => {
					LoadBase.isLoading (false,ToString());
				};
			}
			else{
				LoadBase.isLoading (false,ToString());
			}
		};
		base.Execute();
	}
}
