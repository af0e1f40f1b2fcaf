using UnityEngine;

/// <summary>
/// The gacha result screen, added over the lobby with the draw it shows (GachaResult reads it as
/// Setting). It goes when the lobby returns to the gacha top.
/// </summary>
public class LLState_Lobby_GachaResult : LLState_Lobby_Base<Lobby_GachaResult>
{
	public GachaMainResult Setting { get; private set; }

	public LLState_Lobby_GachaResult(GachaMainResult setting, bool startup_setactive = false) : base(startup_setactive)
	{
		Setting = setting;
	}

	public void RemoveLocation()
	{
		LocationEntityBase<BackGroundFrame>.RemoveLocation(this);
	}

	public override void OnBackButton()
	{
		onBackKey = true;
	}
}
