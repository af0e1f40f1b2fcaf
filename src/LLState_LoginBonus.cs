/// <summary>
/// The daily login bonus sheet (entered after the login check when a bonus is due): loads LoginBonus,
/// which receives the daily and the event bonus; closing it goes to the lobby.
/// </summary>
public class LLState_LoginBonus : LLState_Base<LoginBonus>
{
}
