/// <summary>
/// The takeover screen over the title (from its takeover button): loads Takeover, whose
/// APEvent_Takeover reads the transfer ID and code and moves the account to this device.
/// </summary>
public class LLState_Takeover : LLState_Base<Takeover>
{
}
