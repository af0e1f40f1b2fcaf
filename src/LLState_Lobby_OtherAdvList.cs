/*
 * Binds LLState_Lobby_ChildBase to Lobby_OtherAdvList, passing startup_setactive through, default
 * false.
 */
using UnityEngine;

public class LLState_Lobby_OtherAdvList : LLState_Lobby_ChildBase<Lobby_OtherAdvList>
{
	public LLState_Lobby_OtherAdvList(bool startup_setactive = false) : base(startup_setactive){}
}
