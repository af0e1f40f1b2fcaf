using System;

/// <summary>
/// Where a character stands on the home screen (Json/LoadJsons_HomeCardParam.txt): the row's
/// index is the character's master index, x/y its position and scale its size.
/// </summary>
[Serializable]
public class HomeCardParam : ISetting
{
	public float x { get; set; }
	public float y { get; set; }
	public float scale { get; set; }
}
