using System;

/// <summary>
/// A row of the InviteUser answer; the screen only needs to know that the call is over.
/// </summary>
[Serializable]
public class InviteUserData : ISetting
{
}
