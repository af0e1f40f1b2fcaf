/// <summary>
/// The shop's item list, opened from the shop top.
/// </summary>
public class LLState_Lobby_ShopItem : LLState_Lobby_ChildBase<Lobby_ShopItem>
{
	public LLState_Lobby_ShopItem(bool startup_setactive = false) : base(startup_setactive){}
}
