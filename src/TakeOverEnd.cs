using System;

/// <summary>
/// The reply of EndTakeover: the game user ID of the account moved to this device.
/// </summary>
[Serializable]
public class TakeOverEnd : ISetting
{
	public string gameuserId { get; set; }
}
