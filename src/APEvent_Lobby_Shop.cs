using System;
using UnityEngine;

/// <summary>
/// The shop top's menu: the item list, the exchange list and the premium stone purchase. Back (and
/// the back key) returns home.
/// </summary>
internal class APEvent_Lobby_Shop : APEvent_Lobby_ChildBase
{
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel");
		return typeof(LLState_Lobby_Home);
	}

	void Event_Select_Item()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState(typeof(LLState_Lobby_ShopItem));
	}

	void Event_Select_Exchange()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		changeState(typeof(LLState_Lobby_ShopExchange));
	}

	/// <summary>
	/// Opens the purchase screens over the shop; they close themselves when left.
	/// </summary>
	void Event_Select_Purchase()
	{
		if (LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Purchase>() != null)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		BackGroundFrame.additive_state = new LLState_Purchase(null);
	}

	void Update()
	{
		var state = LocationEntityBase<BackGroundFrame>.getInstance().getAdditionStateInstance<LLState_Lobby_Shop>();
		if (state != null && state.onBackKey)
		{
			state.onBackKey = false;
			Event_Select_Back();
		}
	}
}
