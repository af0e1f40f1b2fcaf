using UnityEngine;

/// <summary>
/// プレミアムチケット購入の基底クラス
/// </summary>
public class APEvent_PurchaseBase : AttachPrefabEvent_Base
{
	/// <summary>
	/// 前のステートに戻る
	/// </summary>
	protected void backState()
	{
		// Does nothing when the Purchase state is not an LLState_Purchase.
		var ltscr = LocationEntityBase<Purchase>.getInstance().state as LLState_Purchase;
		if (ltscr != null)
		{
			ltscr.Back();
		}
	}

	/// <summary>
	/// ステートを変更する
	/// loc.state を更新してくれないので
	/// </summary>
	/// <param name="next_state"></param>
	protected void changeState( System.Type next_state )
	{
		var ltscr = LocationEntityBase<Purchase>.getInstance().state as LLState_Purchase;
		if (ltscr != null)
		{
			ltscr.changeState( next_state );
		}
	}

}
