/*
 * Back returns to the Other lobby. Tweeting stores the given uid in APEvent_Lobby_OtherTwitter's
 * static field before switching to the OtherTwitter state.
 */
using System;

internal class APEvent_Lobby_OtherFriendInvite : APEvent_Lobby_ChildBase
{
	protected override Type backState()
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Cancel", null);
		return typeof(LLState_Lobby_Other);
	}

    public void Event_Tweet_process(string uid)
	{
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept", null);
		APEvent_Lobby_OtherTwitter.twitter_message_uid = uid;
		changeState(typeof(LLState_Lobby_OtherTwitter));
	}

	private void Update()
	{
	}
}
