/// <summary>
/// The shop's exchange list, opened from the shop top.
/// </summary>
public class LLState_Lobby_ShopExchange : LLState_Lobby_ChildBase<Lobby_ShopExchange>
{
	public LLState_Lobby_ShopExchange(bool startup_setactive = false) : base(startup_setactive){}
}
