using System;

/// <summary>
/// What a card says when the player gets it, keyed by its master id.
/// </summary>
[Serializable]
public class CardGetSpeech : ISetting
{
	public string massage { get; set; }
}
