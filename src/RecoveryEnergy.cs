using System;

/// <summary>
/// The reply of a stamina recovery (RecoveryEnergy): the stamina after it.
/// </summary>
[Serializable]
public class RecoveryEnergy : ISetting
{
	public int stamina { get; set; }
}
