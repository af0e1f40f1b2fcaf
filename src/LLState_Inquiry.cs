using UnityEngine;

/// <summary>
/// The inquiry page opened over the title (APEvent_BootFrame); APEvent_Inquiry removes it on back.
/// </summary>
public class LLState_Inquiry : LLState_Base<Inquiry>
{
}
