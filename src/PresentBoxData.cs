using System;

/// <summary>
/// One present in the present box (GetPresentBoxData): its id (index) and what it holds.
/// </summary>
[Serializable]
public class PresentBoxData : ISetting
{
	public PresentData[] present { get; set; }
}
